/// <summary>The kinds of scene a model's animation clips are chosen for (see CharacterMeshTools.AttachAnimationClips).</summary>
public enum EActorAnimClassifyByScene
{
    Dungeon,
}
