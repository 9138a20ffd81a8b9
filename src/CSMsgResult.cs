/// <summary>How a request ended, as SSNetwork hands it to the request's callback.</summary>
public enum CSMsgResult
{
    /// <summary>The server answered; the package is the answer.</summary>
    Success = 0,
    /// <summary>The server did not answer within SSNetwork.REQUEST_TIMEOUT_SECONDS; the package is null.</summary>
    Timeout = 1
}
