/*
 * Turns joystick or keyboard input into a ground-plane movement direction relative to a fixed
 * camera and passes it to the assigned PlayerMovement. Init picks the family map camera and,
 * outside the family map state, the team PvE camera. The joystick events are subscribed while the
 * component is enabled.
 */
using UnityEngine;

public class UIFamilyMapJoyStickController : MonoBehaviour
{
    public float moveSpeed = 5f;
    public bool keyboard;

    //吧自己的岛的控制器脚本给他，这样joystick可以控制岛的移动
    private PlayerMovement reciveMoveInput;
    /// <summary>
    /// Init fills the team camera only when the top state is not FamilyMapState.
    /// </summary>
    private Transform fixFamilyMapCameraTransform;
    private Transform fixTeamPveMapCameraTransform;

    public void Init(PlayerMovement playerMovement)
    {
        reciveMoveInput = playerMovement;

        if (FamilyMapManager.GetInstance().fixCamera != null)
        {
            fixFamilyMapCameraTransform = FamilyMapManager.GetInstance().fixCamera.transform;
        }
        // The empty branch skips the team PvE camera lookup while in the family map state.
        if (Boot.GetInstance().RootStateMachine.TopState() as FamilyMapState != null) { }
        else if (TeamPveMapManager.GetInstance().fixCamera != null)
        {
            fixTeamPveMapCameraTransform = TeamPveMapManager.GetInstance().fixCamera.transform;
        }
    }
    private void OnEnable()
    {
        EasyJoystick.On_JoystickMove += OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd += OnJoystickMoveEnd;
    }
    private void OnDisable()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    /// <summary>
    /// Unsubscribing again here does no harm, since removing an absent handler from an event does
    /// nothing.
    /// </summary>
    private void OnDestroy()
    {
        EasyJoystick.On_JoystickMove -= OnJoystickMove;
        EasyJoystick.On_JoystickMoveEnd -= OnJoystickMoveEnd;
    }

    #region 自定义手柄
    /// <summary>
    /// Only the joystick named MapMoveJoyStick is handled. Releasing it sets a zero direction so
    /// movement stops.
    /// </summary>
    private void OnJoystickMoveEnd(MovingJoystick move)
    {
        if (move.joystickName == "MapMoveJoyStick")
        {
            if (reciveMoveInput != null)
            {
                reciveMoveInput.SetDirection(Vector3.zero);
            }
            else
            {
                ssLogger.LogError("OnJoystickMoveEnd reciveMoveInput null");
            }
        }
    }
    private void OnJoystickMove(MovingJoystick move)
    {
        if (move.joystickName == "MapMoveJoyStick")
        {
            float joyPositionX = move.joystickAxis.x;
            float joyPositionY = move.joystickAxis.y;

            // Zero axis input sends nothing here, so stopping relies on OnJoystickMoveEnd. This
            // branch drives movement in the family map state and the next one whenever a team PvE
            // camera was captured. Joystick directions are not normalized.
            if (joyPositionY != 0 || joyPositionX != 0)
            {
                if (fixFamilyMapCameraTransform != null && (Boot.GetInstance().RootStateMachine.TopState() as FamilyMapState) != null)
                {
                    Vector3 direction = ComputeDirectionBaseOnCamera(joyPositionX, joyPositionY);
                    if (reciveMoveInput != null)
                    {
                        reciveMoveInput.SetDirection(direction);
                    }
                    else
                    {
                        ssLogger.LogError("OnJoystickMoveEnd reciveMoveInput null");
                    }
                       
                }
                
            }
            if (joyPositionY != 0 || joyPositionX != 0)
            {
                if (fixTeamPveMapCameraTransform != null)
                {
                    Vector3 direction = ComputeDirectionBaseOnCamera(joyPositionX, joyPositionY);
                    if (reciveMoveInput != null)
                    {
                        reciveMoveInput.SetDirection(direction);
                    }
                    else
                    {
                        ssLogger.LogError("OnJoystickMoveEnd reciveMoveInput null");
                    }

                }

            }
        }
    }

    /// <summary>
    /// Right is flattened by zeroing y, and forward is Cross(right, up). For example, right (1,0,0)
    /// gives forward (0,0,1), so input (0,1) yields (0,0,1). Right is not renormalized after its y
    /// is dropped, so a right vector that had a y component gives a shorter result.
    /// </summary>
    Vector3 ComputeDirectionBaseOnCamera(float inputX, float inputY)
    {
        Vector3 cameraRight;
        if (Boot.GetInstance().RootStateMachine.TopState() as FamilyMapState != null)
        {
            cameraRight = fixFamilyMapCameraTransform.right;
        }
        else
        {
            cameraRight = fixTeamPveMapCameraTransform.right;
        }
        cameraRight.y = 0;

        Vector3 cameraForward = Vector3.Cross(cameraRight, Vector3.up);

        Vector3 direction = inputX * cameraRight + inputY * cameraForward;

        return direction;
    }
    #endregion


    /// <summary>
    /// With keyboard set, the axes are read every frame and the result is normalized, so any
    /// nonzero input moves at unit length. With no key pressed the vector is zero and the player
    /// stops.
    /// </summary>
    void Update()
    {
        if (keyboard)
        {
            float p_Horizontal = Input.GetAxis("Horizontal");
            float p_Vertical = Input.GetAxis("Vertical");

            Vector3 direction = ComputeDirectionBaseOnCamera(p_Horizontal, p_Vertical);

            if (reciveMoveInput != null)
            {
                reciveMoveInput.SetDirection(direction.normalized);
            }
        }
    }
}
