using UnityEngine;

/// <summary>
/// Kept on a hero model: where the model's actions are (Actions/Hero/&lt;model folder&gt;), so an
/// action of it can be found by name.
/// </summary>
public class ActorResRef : MonoBehaviour
{
    /// <summary>The folder of the model's actions.</summary>
    public string actionFolder = string.Empty;

    /// <summary>The folder of the actions of a character table row's model.</summary>
    public static string GetActionFolder(PkgData.CharacterData data)
    {
        return data == null ? string.Empty : "Actions/Hero/" + data.PrefabName;
    }

    /// <summary>The path of one of the model's actions by name (e.g. "Win").</summary>
    public string GetActionPath(string actionName)
    {
        return actionFolder + "/" + actionName;
    }
}
