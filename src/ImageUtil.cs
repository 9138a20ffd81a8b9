using System.Collections;
using UnityEngine;
using Assets.Scripts.Common;

/// <summary>
/// Downloads pictures (portraits, activity icons) by URL and puts them on a texture widget, and
/// texts (the launch screen's terms and announcement).
/// </summary>
public class ImageUtil : Singleton<ImageUtil>
{
    public delegate void DownloadAvatarCallBack();

    /// <summary>Pictures downloaded so far, by URL, so a picture shown again is not downloaded again.</summary>
    private System.Collections.Generic.Dictionary<string, Texture> mLoaded = new System.Collections.Generic.Dictionary<string, Texture>();

    /// <summary>
    /// Coroutine: loads url and shows it on texture once it has arrived; a failed or empty URL
    /// leaves the texture as it was. onFinish runs after a successful load. The grab failure screen
    /// also passes null, true, true; nothing it does tells what they ask, so they are taken and not read.
    /// </summary>
    public IEnumerator DownloadAvatar(UITexture texture, string url, DownloadAvatarCallBack onFinish = null, object arg = null, bool flag1 = false, bool flag2 = false)
    {
        if (string.IsNullOrEmpty(url))
        {
            yield break;
        }
        Texture loaded;
        if (mLoaded.TryGetValue(url, out loaded))
        {
            if (texture != null)
            {
                texture.mainTexture = loaded;
            }
            if (onFinish != null)
            {
                onFinish();
            }
            yield break;
        }
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            ssLogger.LogWarning("ImageUtil.DownloadAvatar failed: " + url + " " + www.error);
            yield break;
        }
        mLoaded[url] = www.texture;
        if (texture != null)
        {
            texture.mainTexture = www.texture;
        }
        if (onFinish != null)
        {
            onFinish();
        }
    }

    /// <summary>Gets a downloaded text: the text and true, or null and false when the download failed.</summary>
    public delegate void DownLoadCallBack(string text, bool ok);

    /// <summary>Coroutine: downloads the text file at url and hands it to call.</summary>
    public IEnumerator DownloadTxtFile(string url, DownLoadCallBack call)
    {
        WWW www = new WWW(url);
        yield return www;
        if (!string.IsNullOrEmpty(www.error))
        {
            ssLogger.LogWarning("ImageUtil.DownloadTxtFile failed: " + url + " " + www.error);
            call(null, false);
            yield break;
        }
        call(www.text, true);
    }

    /// <summary>Lets go of the downloaded pictures (a screen that showed many portraits closed).</summary>
    public void GC()
    {
        mLoaded.Clear();
    }
}
