// Stand-in for the PlayFab client API: the shared pieces (request/result bases, error, plugin interfaces).
namespace PlayFab.SharedModels
{
    public class PlayFabRequestCommon
    {
    }

    public class PlayFabResultCommon
    {
    }
}

namespace PlayFab
{
    /// <summary>The server's answer to a call that failed.</summary>
    public class PlayFabError
    {
        public string ApiEndpoint;
        public string ErrorMessage;

        public string GenerateErrorReport()
        {
            return ApiEndpoint + ": " + ErrorMessage;
        }

        public override string ToString()
        {
            return GenerateErrorReport();
        }
    }

    public interface IPlayFabPlugin
    {
    }

    public interface ITransportPlugin : IPlayFabPlugin
    {
    }
}
