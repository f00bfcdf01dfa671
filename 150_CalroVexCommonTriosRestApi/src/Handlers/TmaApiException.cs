namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Exception for the TMA handlers; the status code defaults to 400 unless a caller passes
    /// another, and all three values go unchanged to ApiException.
    /// </summary>
    internal class TmaApiException : ApiException
    {
        #region Constructor

        /// <summary>
        ///     Constructs a TmaApiException with a code, message and statusCode.
        /// </summary>
        /// <param name="code">Code that describes the error that occurred.</param>
        /// <param name="message">Error message to describe the error that occurred.</param>
        /// <param name="statusCode">HTTP status code associated with the error.</param>
        public TmaApiException(string code, string message, int statusCode = 400)
            : base(code, message, statusCode)
        { }

        #endregion
    }
}
