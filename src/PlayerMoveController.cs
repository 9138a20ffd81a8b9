using UnityEngine;

/// <summary>
/// 移动控制器，对应每个玩家的逻辑对象，每个逻辑对象对应一个表里移动控制器
/// </summary>
public class PlayerMoveController : MonoBehaviour,IMove {

    // 继续从原来地图上复制的actor
    private ActorRoot actor;

    /// <summary>
    /// 初始化碰撞检测，ActorRoot从以前的逻辑抽取
    /// </summary>
    void Start() {
        // The ActorRoot is added in Start, so Move must not run before Start or actor is null.
        actor = this.gameObject.AddComponent<ActorRoot>();
    }

    /// <summary>
    /// 内部移动接口函数
    /// </summary>
    /// <param name="velocity">移动方向和速度</param>
    /// <param name="time">移动花费时间</param>
    public void Move(Vector3 velocity, float time) {
        if (velocity != Vector3.zero) {
            VInt3 scaled = new VInt3(velocity * time);
            MoveActor(scaled);
            transform.position = actor.location;
        }
    }

    /// <summary>
    /// 内部移动的时候需要处理碰撞判定
    /// </summary>
    /// <param name="delta"></param>
    private void MoveActor(VInt3 delta) {
        VInt y;
        // Pathfinding may shorten the step to avoid collisions; the ground height it reports is
        // stored with the actor.
        actor.location += PathfindingUtility.Move(actor, delta, out y);
        actor.groundY = y;
    }

}
