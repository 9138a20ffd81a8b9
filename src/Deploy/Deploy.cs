namespace Deploy
{
    /// <summary>
    /// One formation of the player: the formation type it is laid out in.
    /// </summary>
    public class Deploy
    {
        public uint mDeployType;

        public uint GetDeployType()
        {
            return mDeployType;
        }
    }
}
