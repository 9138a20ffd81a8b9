using PkgCS;

/// <summary>Gets the server's answer to a request, or a package the server pushed.</summary>
public delegate void CSMsgDelegate(CSMsgResult result, CSPKG msg);
