namespace PlayFab
{
    /// <summary>
    /// A custom http/https transport plugin that also carries the authentication key and entity token.
    /// </summary>
    public interface IPlayFabTransportPlugin : ITransportPlugin, IPlayFabPlugin
    {
        /// <summary>
        /// The transport carries the credentials itself, so requests sent through it need these set
        /// beforehand.
        /// </summary>
        string AuthKey { set; get; }
        string EntityToken { set; get; }
    }
}
