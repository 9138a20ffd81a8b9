/*
 * Moves another player's avatar from server position updates. Each update for this role ID stores
 * a target position and rotation. If the jump exceeds maxMove, the avatar snaps there; otherwise a
 * SimpleAIContoller walks it toward the target. That one component is both the movement controller
 * and the auto-move target setter. The stand and dance states place the transform exactly on the
 * last received target.
 */
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// 其他人移动，响应同步信息，并且移动过去
/// </summary>
public class OtherPlayerMovement : BaseMovement {

    IAutoMove _autoMoveContorller;

    // 目标朝向
    private Quaternion _targetRotation;

    // 目标坐标
    private Vector3 _targetPosition;

    // 其实场景指针，用于查找传送门什么的
    FamilyMapManager familyMapManager = null;

    const float _minMove = 0.19f;
    float minMove = _minMove;

    // 超过该范围直接让他出现过界,该值受限于服务器同步频率，服务器是1秒同步一次
    const float _maxMove = 25.0f;
    /// <summary>
    /// Instance copy of the snap limit that IsMoveImmediatly reads.
    /// </summary>
    float  maxMove = _maxMove;

    protected override void InitControl(FamilyMapMove initInfo) {
        base.InitControl(initInfo);
        // Init passes this movement so that the controller can switch it to StandState when it
        // arrives.
        SimpleAIContoller simpleContoller = this.gameObject.AddComponent<SimpleAIContoller>();
        if(simpleContoller != null) {
            // 传入自己的引用
            simpleContoller.Init(this);
            _controller = simpleContoller;
            _autoMoveContorller = simpleContoller;
        }

        // 初次直接设置到相应位置
        _targetPosition = initInfo.pos;
        // The initial target matches the spawn point, so a stand state set before any update stays
        // in place.
        _targetRotation = Quaternion.Euler(initInfo.angle);
    }

    // 设置移动目标点
    private void SetTarget(Vector3 targetPosition) {
        if(_autoMoveContorller != null) {
            _autoMoveContorller.SetTarget(targetPosition);
        }
    }

    // 逻辑对象位置同步
    public void OnPlayerMove(FamilyMapMove info) {
        // Updates meant for other roles are ignored.
        if (info.roleId == _roleId) {
            _targetPosition = info.pos;
            _targetRotation = Quaternion.Euler(info.angle);

            // For example, a 30-unit jump is above 25 and snaps through SetStandState, while a
            // 10-unit move walks there.
            if(IsMoveImmediatly(_targetPosition)) {
                SetStandState();
            } else {
                SetMovingState();
                SetTarget(info.pos);
            }
        }
    }

    #region 实现几个状态的处理

    public override void SetStandState() {
        base.SetStandState();
        this.transform.position = _targetPosition;
        this.transform.rotation = _targetRotation;
    }

    protected override void SetDancingState() {
        base.SetDancingState();
        this.transform.position = _targetPosition;
        this.transform.rotation = _targetRotation;
    }
    #endregion

    #region 处理敲击效果

    public void OnClick() {
        MonoSingleton<FamilyMapManager>.GetInstance().OnClickPlayer(_roleId);
    }
    #endregion

    #region 内部工具函数
    private bool IsMoveImmediatly(Vector3 target) {
        if(this.transform != null) {
            float distance = (this.transform.position - target).magnitude;
            // Uses full 3D distance, height included; returns false when transform is null, so the
            // avatar walks instead of snapping.
            return distance > maxMove ? true : false;
        }
        return false;
    }

    #endregion
}
