namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Exception for the DSC handlers; the status code defaults to 400 unless a caller passes
    /// another.
    /// </summary>
    internal class DscApiException : ApiException
    {
        public DscApiException(string code, string message, int statusCode = 400)
            : base(code, message, statusCode)
        {
        }
    }
}
