// Stand-in for the TDR library's error codes (tsf4g_tdr_csharp): the results a read can give.
namespace tsf4g_tdr_csharp
{
    public class TdrError
    {
        public enum ErrorType
        {
            TDR_NO_ERROR = 0,
            TDR_ERR_SHORT_BUF_FOR_READ = -2,
            TDR_ERR_NOT_SUPPORTED_VERSION = -9,
        }
    }
}
