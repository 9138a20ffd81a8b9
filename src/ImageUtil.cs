using System.Collections;
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Downloads pictures (portraits, activity icons) by URL and puts them on a texture widget.
/// </summary>
public class ImageUtil : Singleton<ImageUtil>
{
    public delegate void DownloadAvatarCallBack();

    /// <summary>
    /// Coroutine: loads url and shows it on texture once it has arrived; a failed or empty URL
    /// leaves the texture as it was. onFinish runs after a successful load.
    /// </summary>
    public IEnumerator DownloadAvatar(UITexture texture, string url, DownloadAvatarCallBack onFinish = null)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            ssLogger.LogWarning("ImageUtil.DownloadAvatar failed: " + url + " " + www.error);
            yield break;
        }
        if (texture != null)
        {
            texture.mainTexture = www.texture;
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }
}
