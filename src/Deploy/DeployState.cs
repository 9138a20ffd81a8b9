namespace Deploy
{
    /// <summary>
    /// Whether the player has unlocked a formation type.
    /// </summary>
    public class DeployState
    {
        public uint id;
        public bool isUnlock;
    }
}
