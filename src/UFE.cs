/// <summary>The fight engine; config holds its settings, set from the server's constants at role login.</summary>
public static class UFE
{
    public static UFEConfig config = new UFEConfig();
}
