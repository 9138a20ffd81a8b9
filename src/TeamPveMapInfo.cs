/*
 * Data holders for team PVE map objects. MonsterMapInfo describes a monster spot, and
 * ShuiJinMapInfo describes a crystal or summon-beast gathering spot. Each constructor copies its
 * arguments straight into public fields.
 */
using UnityEngine;
using PkgData;

public class MonsterMapInfo
{
    //坐标
    public Transform pos;
    //怪物结构体
    public MonsterPro monsterpro;
    //位置号
    public byte posNum;
    //是否被打
    public bool isInFighting;
    
    //模型
    public GameObject enemyObj;

    //怪物名称
    public GameObject enemyName;

    /// <summary>
    /// The constructor does not set enemyName, so it stays null until assigned elsewhere.
    /// </summary>
    public MonsterMapInfo(Transform apos, MonsterPro amonsterpro,byte aposNum, bool aIsInFighting, GameObject aEnemyObj)
    {
        pos = apos;
        monsterpro = amonsterpro;
        posNum = aposNum;
        isInFighting = aIsInFighting;
        enemyObj = aEnemyObj;
    }
}

public class ShuiJinMapInfo
{
    //坐标
    public Transform pos;

    //类型0为水晶，1为召唤兽
    public byte type;

    //是否被采集
    public bool isInGathering;

    //模型
    public GameObject ShuiJingObj;

    //Name
    public GameObject ShuiJingName;

    //水晶在服务器配表里的ID号
    public byte posNum;

    //水晶在客户端配表里的ID号
    public byte clientPosNum;

    /// <summary>
    /// The server-table and client-table IDs are taken as separate bytes. This constructor does not
    /// set ShuiJingName, which stays null until assigned.
    /// </summary>
    public ShuiJinMapInfo(Transform apos, byte atype, bool aIsInGathering, GameObject aShuiJingObj, byte aPosNum, byte aClientPosNum)
    {
        pos = apos;
        type = atype;
        isInGathering = aIsInGathering;
        ShuiJingObj = aShuiJingObj;
        posNum = aPosNum;
        clientPosNum = aClientPosNum;
    }
}
