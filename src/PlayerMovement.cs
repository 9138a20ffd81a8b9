/*
 * Moves the local player from joystick input and reports its position to the server. InitControl
 * adds a PlayerMoveController and a joystick controller that calls back into SetDirection. While
 * moving, Update reports every SEND_TIME seconds, and stopping sends one more report. The root
 * state machine's top state decides which map manager receives it: FamilyMapManager on
 * FamilyMapState, TeamPveMapManager otherwise.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 玩家自己的移动数据
/// </summary>
public class PlayerMovement : BaseMovement {

    /// <summary>
    /// 自己角色初始化的时候多加一个摇杆控制器组件
    /// </summary>
    /// <param name="initPos">初始化的默认播放位置</param>
    protected override void InitControl(FamilyMapMove initPos) {
        base.InitControl(initPos);
        // The joystick is added only if the move controller was created.
        _controller = this.gameObject.AddComponent<PlayerMoveController>();

        // 增加一个游戏摇杆控制器
        if (_controller != null) {
            UIFamilyMapJoyStickController joyStickController = this.gameObject.AddComponent<UIFamilyMapJoyStickController>();
            if (joyStickController != null) {
                joyStickController.Init(this);
            }
        }
    }

    public void SetDirection(Vector3 direction) {
        this.transform.LookAt(this.transform.position + direction);

        if (direction == Vector3.zero) {
            velocity = Vector3.zero;
            SetStandState();
        } else {
            // Velocity uses the facing set just above, so its length is always moveSpeed, whatever
            // the input's magnitude.
            velocity = this.transform.forward * moveSpeed;
            this.SetMovingState();
        }
    }


    // 定时发送给服务器同步位置
    float runningTimer = 0.0f;
    /// <summary>
    /// Replaced by FamilyMapManager.sendTime on each report, so the 1 second applies only until the
    /// first report.
    /// </summary>
    float SEND_TIME = 1.0f;

    /// <summary>
    /// 停下的时候上报当前位置
    /// </summary>
    public override void SetStandState() {
        base.SetStandState();
        ReportCurrentTransform();
    }

    protected override void StartRun() {
        base.StartRun();
    }

    protected override void Update() {
        base.Update();

        // 移动状态的时候同步时间间隔
        if (_currentMoveState != null) {
            if ((_currentMoveState is MovingState)) {
                runningTimer += Time.deltaTime;
                // ReportCurrentTransform resets the timer. With SEND_TIME at 1, a report goes out
                // about once a second while moving.
                if (runningTimer > SEND_TIME) {
                    ReportCurrentTransform();
                }
            }
        }
    }

    /// <summary>
    /// 内部上报当前的状态
    /// </summary>
    private void ReportCurrentTransform() {
        runningTimer = 0.0f;
        SEND_TIME = MonoSingleton<FamilyMapManager>.GetInstance().sendTime;
        // Family map state reports to FamilyMapManager; any other top state reports to
        // TeamPveMapManager.
        if (MonoSingleton<Boot>.GetInstance().RootStateMachine.TopState() is FamilyMapState) {
            MonoSingleton<FamilyMapManager>.GetInstance().RepotPos(this.transform.position, this.transform.rotation.eulerAngles);
        } else {
            MonoSingleton<TeamPveMapManager>.GetInstance().RepotPos(this.transform.position, this.transform.rotation.eulerAngles);
        }
    }
}
