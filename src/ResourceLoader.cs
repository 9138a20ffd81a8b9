using Assets.Scripts.Common;
using UnityEngine;

/// <summary>
/// Loads game assets by their path under Resources: prefabs, textures and other objects.
/// </summary>
public class ResourceLoader : MonoSingleton<ResourceLoader>
{
    /// <summary>
    /// The asset at path, or null when there is none.
    /// </summary>
    public static Object Load(string path)
    {
        return Resources.Load(path);
    }

    /// <summary>
    /// The asset at path, or null when there is none.
    /// </summary>
    public Object LoadObject(string path)
    {
        return Load(path);
    }
}
