using PlayFab.SharedModels;

namespace PlayFab
{
    /// <summary>
    /// This is a wrapper for Action[PlayFabError], used as the optional callback upon a failed API request.
    /// </summary>
    public delegate void ErrorCallback(PlayFabError error);
}
