/// <summary>The result code a reply's iResult carries on success.</summary>
public static class ssResultCode
{
    public const int RESULT_SUCCESS = 0;
}
