/// <summary>The result codes of the common (social) replies: 0 is success, anything else an error.</summary>
public enum CommErrCode
{
    COMM_SUCC = 0
}
