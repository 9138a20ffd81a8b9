/*
 * Declares two void delegate types: one takes a Character and its GameObject, the other a ulong
 * roleid and an EDanceFlag.
 */
using UnityEngine;

public delegate void PlayerCreatedDelegate(Character charracter, GameObject obj);
public delegate void PlayerDanceDelegate(ulong roleid, EDanceFlag danceFlag);
