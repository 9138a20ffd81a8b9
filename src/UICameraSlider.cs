/*
 * Zooms the main camera on the character creation screen by mapping the slider value to a point
 * between a start pose and an end pose. The + and - buttons step the slider by 0.1. Initialize
 * must run first, because it caches Camera.main and its original local pose, which SetNormal later
 * restores.
 */
using UnityEngine;

/// <summary>
/// 操作创建人物基本控制摄像机
/// </summary>
public class UICameraSlider : MonoBehaviour
{
    private Camera mCamera;
    public UISlider slider;
    

    private Vector3 mNormalPosition; //原始位置
    private Vector3 mNormalRotation; //原始旋转
    //改变摄像机的坐标和旋转值,以此达到放大缩小的目的
    public Vector3 avtStartPosition;//StartPos
    public Vector3 avtStartRotation;
    public Vector3 avtEndPosition;//EndPos
    public Vector3 avtEndRotation;
    /// <summary>
    /// 初始化
    /// </summary>
    public void Initialize()
    {
        UIEventListener.Get(transform.FindChild("Add").gameObject).onClick = AddSliderValue;
        UIEventListener.Get(transform.FindChild("Sub").gameObject).onClick = SubSliderValue;
        mCamera = Camera.main;
        // Stores the local pose, while ChangeCamera writes the world pose, so SetNormal restores
        // the original local placement.
        mNormalPosition = mCamera.transform.localPosition;
        mNormalRotation = mCamera.transform.localRotation.eulerAngles;
        ChangeCamera();
    }
    /// <summary>
    /// 滑动条+
    /// </summary>
    /// <param name="go"></param>
    void AddSliderValue(GameObject go)
    {
       slider.value += 0.1f;
       ChangeCamera();
    }
    /// <summary>
    /// 滑动条-
    /// </summary>
    /// <param name="go"></param>
    void SubSliderValue(GameObject go)
    {
        slider.value -= 0.1f;
        ChangeCamera();
    }
    /// <summary>
    /// 设置滑动条达到最小
    /// </summary>
    public void SetMin()
    {
        slider.value = 0.0f;
        ChangeCamera();
    }
    /// <summary>
    /// 恢复摄像机的原始位置和旋转
    /// </summary>
    public void SetNormal()
    {
        mCamera.transform.localPosition = mNormalPosition;
        mCamera.transform.localRotation = Quaternion.Euler(mNormalRotation);
    }
    /// <summary>
    /// 改变摄像机的位置
    /// </summary>
    public void ChangeCamera()
    {
        // Vector3.Lerp clamps the slider value to the range 0 to 1, so 0.5 gives the midpoint of
        // the two positions. Rotation blends the Euler angles one component at a time; for
        // example, Y going from 0 to 90 gives 45 at 0.5.
        mCamera.transform.position = Vector3.Lerp(avtStartPosition, avtEndPosition, slider.value);
        mCamera.transform.rotation = Quaternion.Euler(Vector3.Lerp(avtStartRotation, avtEndRotation, slider.value));      
        
    }
}
