using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Common;

/// <summary>
/// Keeps which models have their avatar assets made ready, by the model's asset path, so a
/// screen that shows looks (the avatar shop) loads them once and clears them when it closes.
/// </summary>
public class AvatarMgr : MonoSingleton<AvatarMgr>
{
    private HashSet<string> mPreparedAssets = new HashSet<string>();

    /// <summary>
    /// Makes the assets of character's model ready for its look on avatar: loads the model's
    /// bundles that are not loaded yet (their paths go to bundleList, see
    /// CharacterManager.LoadCharacterBundle) unless that model was made ready already.
    /// </summary>
    public IEnumerator PreProcessAvatarAsset(Character character, Avatar avatar, List<string> bundleList)
    {
        string path = avatar == null ? null : avatar.assetPath;
        if (path != null && mPreparedAssets.Contains(path))
        {
            yield break;
        }
        yield return MonoSingleton<CharacterManager>.GetInstance().LoadCharacterBundle(character, bundleList);
        if (path != null)
        {
            mPreparedAssets.Add(path);
        }
    }

    /// <summary>Forgets the assets made ready for the model at that path (null does nothing).</summary>
    public void ClearAvatarAsset(string assetPath)
    {
        if (assetPath != null)
        {
            mPreparedAssets.Remove(assetPath);
        }
    }

    /// <summary>Forgets the assets made ready for every model.</summary>
    public void ClearAllAvatarAssets()
    {
        mPreparedAssets.Clear();
    }
}
