namespace Facebook.Unity.Mobile
{
    /// <summary>
    /// Mobile facebook callback handler.
    /// </summary>
    internal interface IMobileFacebookCallbackHandler : IFacebookCallbackHandler
    {
        /// <summary>
        /// Raises the app invite complete event.
        /// </summary>
        /// <param name='message'> message result </param>
        void OnAppInviteComplete(string message);

        /// <summary>
        /// Raises the fetch deferred app link complete event.
        /// </summary>
        /// <param name='message'> message result </param>
        void OnFetchDeferredAppLinkComplete(string message);

        /// <summary>
        /// Raises the refresh current access token complete event.
        /// </summary>
        /// <param name='message'> message result </param>
        void OnRefreshCurrentAccessTokenComplete(string message);
    }
}
