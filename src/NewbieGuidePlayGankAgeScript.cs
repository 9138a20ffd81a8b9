/*
 * Step that pins the main camera's FixedCamera to a set angle and disables it. It then stores the
 * camera's local position and Euler rotation in BattleManager, sets hasNewbieGuideCameraTrans, and
 * completes at once.
 */
using UnityEngine;
using Assets.Scripts.Common;
using AGE;

public class NewbieGuidePlayGankAgeScript : NewbieGuideBaseScript 
{
    public const string NEWBIE_GUIDE_GANK_CAMERA_ACTION = "Actions/Scene/PVE_2000/cutscene_JiHuo";
    AGE.Action action;

    protected override void Initialize()
    {
        //写死一个左右对齐的镜头角度
        FixedCamera fc = Camera.main.GetComponent<FixedCamera>();
        if (null != fc)
        {
            // CalculateTransform runs after the new fingerAngle is set and before the component is
            // disabled, so the saved transform reflects this angle.
            fc.fingerAngle = new Vector3(45.89f, -1.149f, 0.0f);
            fc.CalculateTransform();
            fc.enabled = false;
        }

        //记录镜头位置
        MonoSingleton<BattleManager>.GetInstance().newbieGuideCameraTrans = new BattleManager.NewbieGuideCameraTrans();
        // The saved values are local position and Euler angles taken after the angle change, held
        // in a new NewbieGuideCameraTrans instance.
        MonoSingleton<BattleManager>.GetInstance().newbieGuideCameraTrans.position = Camera.main.transform.localPosition;
        MonoSingleton<BattleManager>.GetInstance().newbieGuideCameraTrans.rotate = Camera.main.transform.localRotation.eulerAngles;
        MonoSingleton<BattleManager>.GetInstance().hasNewbieGuideCameraTrans = true;

        base.Initialize();

        CompleteHandler();
    }
}
