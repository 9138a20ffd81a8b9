// Stand-in for the Apollo update SDK's version settings (SVersionVar): which update environment
// the version checks go to.
public static class SVersionVar
{
    /// <summary>The update environment: the server type's number (0 release, 1 staging).</summary>
    public static int ApolloEnv;

    public static void SetApolloEnv(int env)
    {
        ApolloEnv = env;
    }
}
