/*
 * Runs a small state machine for a map character. StandState, MovingState, DanceState and
 * AttackState all wrap the same IMove controller. Update hands velocity and frame time to the
 * current state, and only MovingState forwards them to the controller. Switching state also
 * switches animation: Idle and Run loop, while dance and attack clips play once. Update then
 * chains a new dance clip or returns from attack to standing when a clip ends. Init places the
 * transform and builds the states, but only if _controller is already non-null; this class never
 * assigns it itself.
 */
using UnityEngine;
using System;

public class BaseMovement : MonoBehaviour
{
    public enum StateEnum
    {
        MoveState,
        StandState,
        DanceState,
        AttackState,
    }

    protected MoveState _currentMoveState;
    protected IMove _controller;

    /// <summary>
    /// Only read by this class and passed to the current state each frame.
    /// </summary>
    protected Vector3 velocity = new Vector3();
    public ulong _roleId;

    StandState _standState;
    MovingState _movingState;
    DanceState _danceState;
    AttackState _attackState;

    private Animation anim;

    public float moveSpeed = 5f;
    /// <summary>
    /// The two previous dance numbers, used by RealDanceSeedNum to avoid three identical clips in a
    /// row. Both start at 0, which a draw never produces.
    /// </summary>
    private int lastDanceAct;
    private int lastLastDanceAct;
    
    /// <summary>
    /// 动作随机种子
    /// </summary>
    private System.Random seed = new System.Random();

    public void Init(FamilyMapMove initInfo)
    {
        // Order matters: AfterInitControl builds states from _controller, so InitControl (or an
        // override) must run first.
        InitControl(initInfo);
        AfterInitControl();
    }
    
    protected virtual void InitControl(FamilyMapMove initInfo)
    {
        _roleId = initInfo.roleId;
        transform.position = initInfo.pos;
        transform.rotation = Quaternion.Euler(initInfo.angle);
    }
    
    private void AfterInitControl()
    {
        // anim is only found here, so before Init every Set* method changes state without touching
        // animation.
        anim = GetComponentInChildren<Animation>();
        if (_controller != null)
        {
            _standState = new StandState(_controller);
            _movingState = new MovingState(_controller);
            _danceState = new DanceState(_controller);
            _attackState = new AttackState(_controller);

            // Starts in stand state without playing Idle, since no transition happens.
            _currentMoveState = _standState;
        }
    }

    protected virtual void Update()
    {
        if (_currentMoveState != null)
        {
            _currentMoveState.Move(velocity, Time.deltaTime);
        }

        // With WrapMode.Once the dance clip stops, isPlaying turns false, and the next frame
        // cross-fades a fresh random dance, chaining clips for as long as the character dances.
        if (_currentMoveState == _danceState && anim != null && !anim.isPlaying)
        {
            int randomNum = RealDanceSeedNum();
            // For example, randomNum 2 plays "Dance02".
            anim.CrossFade("Dance0" + randomNum);
            anim.wrapMode = WrapMode.Once;
        }

        // Once the single strike clip finishes, the character returns to stand automatically.
        if (_currentMoveState == _attackState && anim != null && !anim.isPlaying)
        {
            SetStandState();
        }
    }

    /// <summary>
    /// Public entry point used by BaseDance; values outside the four cases do nothing.
    /// </summary>
    public void SetMovementState(StateEnum stateType)
    {
        switch (stateType)
        {
            case StateEnum.MoveState:
                SetMovingState();
                break;

            case StateEnum.StandState:
                SetStandState();
                break;

            case StateEnum.DanceState:
                SetDancingState();
                break;

            case StateEnum.AttackState:
                SetAttackState();
                break;
            default:
            break;
        }
    }

    public virtual void SetStandState()
    {
        // Creates the state lazily if Init did not build it.
        if (_standState == null && _controller != null)
        {
            _standState = new StandState(_controller);
        }

        // Re-requesting the current state does not restart its animation.
        if (_currentMoveState != _standState)
        {
            if (anim != null)
            {
                anim.CrossFade("Idle");
            }
            _currentMoveState = _standState;
            
            if (anim != null)
            {
                anim.wrapMode = WrapMode.Loop;
            }
        }
    }

    protected virtual void SetMovingState()
    {
        if (_movingState == null && _controller != null)
        {
            _movingState = new MovingState(_controller);
        }

        if (_currentMoveState != _movingState)
        {
            if (anim != null)
            {
                anim.CrossFade("Run");
            }
            
            _currentMoveState = _movingState;
            
            if (anim != null)
            {
                anim.wrapMode = WrapMode.Loop;
            }

            // Hook called once per switch into moving; the base version only logs.
            StartRun();
        }
    }
    
    protected virtual void StartRun()
    {
        ssLogger.Log("StartRun");
    }
    
    protected virtual void SetDancingState()
    {
        if (_danceState == null && _controller != null)
        {
            _danceState = new DanceState(_controller);
        }

        if (_currentMoveState != _danceState)
        {
            if (anim != null)
            {
                // Picks only the first clip; Update picks the following ones.
                int randomNum = RealDanceSeedNum();
                anim.CrossFade("Dance0" + randomNum);
                anim.wrapMode = WrapMode.Once;
            }
            
            _currentMoveState = _danceState;
        }
    }

    public virtual void SetAttackState()
    {
        if (_attackState == null && _controller != null)
        {
            _attackState = new AttackState(_controller);
        }

        if (_currentMoveState != _attackState)
        {
            if (anim != null)
            {
                anim.CrossFade("Atk01_Strike");
                anim.wrapMode = WrapMode.Once;
            }
            
            _currentMoveState = _attackState;
        }
    }

    private int RealDanceSeedNum()
    {
        // Next(1, 4) excludes 4, giving 1 to 3.
        int randomNum = seed.Next(1, 4);
        // Redraws only when the number equals both previous ones. For example, history 2,2 rejects
        // 2, while history 1,2 accepts any value, so a clip can repeat at most twice in a row.
        while (randomNum == lastDanceAct && randomNum == lastLastDanceAct)
        {
            randomNum = seed.Next(1, 4);
        }
        // Shifts the history so the next call compares against the two latest picks.
        lastLastDanceAct = lastDanceAct;
        lastDanceAct = randomNum;
        return randomNum;
    }
}

/// <summary>
/// Each state decides what to do with the per-frame velocity and time.
/// </summary>
public abstract class MoveState
{
    public Vector3 _velocity;
    protected IMove _controller;

    public MoveState(IMove controller)
    {
        _controller = controller;
    }
    public abstract void Move(Vector3 velocity, float time);
}

public class StandState : MoveState
{
    public StandState(IMove controller) : base(controller){}

    public override void Move(Vector3 velocity, float time)
    {
    }
}

public class MovingState : MoveState
{
    public MovingState(IMove controller)
        : base(controller)
    {

    }
    /// <summary>
    /// The only state that moves the character. It relies on the controller it was built with being
    /// non-null.
    /// </summary>
    public override void Move(Vector3 velocity, float time)
    {
        _controller.Move(velocity, time);
    }
}

public class DanceState : MoveState
{
    public DanceState(IMove controller)
        : base(controller)
    {

    }
    public override void Move(Vector3 velocity, float time)
    {
    }
}

public class AttackState : MoveState
{
    public AttackState(IMove controller)
        : base(controller)
    {

    }
    public override void Move(Vector3 velocity, float time)
    {
    }
}
