using UnityEngine;
/// <summary>
/// 捏脸界面需要的类
/// </summary>
public class UIAvatarChangeType : MonoBehaviour
{
    /// <summary>
    /// 捏脸类型枚举
    /// </summary>
    public enum AvatarChangeAbleType
    {
        /// <summary>
        /// Values start at 1, so a default 0 field matches no category.
        /// </summary>
        Hair = 1,
        Head = 2,
        Eyebrow = 3,
        Eyes = 4,
        Lips = 5,
        Decorate = 6,
        Color = 7,
       
    }
    /// <summary>
    /// 捏脸类型
    /// </summary>
    public AvatarChangeAbleType type;
}
