/*
 * Moves a remote avatar toward a target point on each Move call. It turns the transform toward the
 * target with a damped slerp, then moves along its current forward. Speed drops near the target
 * and when the avatar faces away from it. The caller's velocity argument is not used; speed
 * depends only on the target. Once within endReachedDistance horizontally, it switches the owning
 * movement to StandState.
 */
using UnityEngine;

public class SimpleAIContoller : MonoBehaviour,IMove,IAutoMove {

    private BaseMovement moveControl;

    // 转身速度
    float ConstTurnSpeed = 10.0f;

    // 是否在进入终点的模式
    bool moving = false;

    Transform cacheTransform;

    // 超出范围达到目标,其他人会平滑一个距离，目标点是同步服务器的位置
    float endReachedDistance = 0.2f;

    // 匀速的速度
    float ConstSpeed = 5.0f;

    // 剩余距离小于这个比例的时候减速
    float slowdownDistance = 0.6f;

    // 最小速度比例
    protected float minMoveScale = 0.05f;
    Vector3 currentTarget = Vector3.zero;

    /// 传入自己的引用
    public void Init(BaseMovement aplayerMovement) {
        moveControl = aplayerMovement;
        cacheTransform = this.transform;

        // Starts at the current position, so a Move call before any SetTarget stops at once.
        currentTarget = this.transform.position;
    }

    /// 设置位置
    public void SetTarget(Vector3 target) {
        this.currentTarget = target;
    }

    /// 实现移动的接口
    public void Move(Vector3 velocity, float dt) {
        // 计算速度
        Vector3 velocityDir = CalculateVelocity(cacheTransform.position);
        
        // 朝向目标方向
        RotateTowards(currentTarget - cacheTransform.position);

        // 计算速度，直接移动
        this.transform.Translate(velocityDir * dt, Space.World);
    }


    private void OnTargetReached() {
        if(moveControl != null) {
            moveControl.SetMovementState(BaseMovement.StateEnum.StandState);
        }
    }

    Vector3 CalculateVelocity(Vector3 currentPosition) {
        // Height is dropped, so arrival and slowdown use horizontal distance only.
        Vector3 dirToEnd = currentTarget - cacheTransform.position;
        dirToEnd.y = 0;
        float distanceToEnd = dirToEnd.magnitude;
        if (distanceToEnd <= endReachedDistance) {
            OnTargetReached();
            return Vector3.zero;
        }

        // 减速的比例
        float slowdown = Mathf.Clamp01(distanceToEnd / slowdownDistance);

        Vector3 forward = cacheTransform.forward;
        float dot = Vector3.Dot(dirToEnd.normalized, forward);
        // For example, at 0.3 units away, slowdown is 0.5, so facing straight (dot 1) gives 5 × 1
        // × 0.5 = 2.5. Facing away uses minMoveScale 0.05 instead of a negative dot.
        float speed = ConstSpeed * Mathf.Max(dot, minMoveScale) * slowdown;

        if (Time.deltaTime > 0) {
            // Caps speed so one frame covers at most half the remaining distance; for example, 0.3
            // units at dt 0.02 caps at 7.5.
            speed = Mathf.Clamp(speed, 0, distanceToEnd / (Time.deltaTime * 2));
        }
        return forward * speed;
    }

    void RotateTowards(Vector3 dir) {
        if (dir == Vector3.zero)
            return;

        Quaternion rotation = cacheTransform.rotation;
        rotation = Quaternion.Slerp(rotation, Quaternion.LookRotation(dir), ConstTurnSpeed * Time.deltaTime);
        Vector3 euler = rotation.eulerAngles;
        // Zeroing pitch and roll keeps the avatar upright, so it turns only about the vertical
        // axis.
        euler.z = 0;
        euler.x = 0;
        rotation = Quaternion.Euler(euler);
        cacheTransform.rotation = rotation;
    }
}
