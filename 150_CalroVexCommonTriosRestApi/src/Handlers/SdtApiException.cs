/*
 * Carries an error code, message and HTTP status, which defaults to 400 Bad Request.
 */
namespace CalroVex.Common.TriosRestApi.Handlers
{
    internal class SdtApiException : ApiException
    {
        public SdtApiException(string code, string message, int statusCode = 400)
            : base(code, message, statusCode)
        {
        }
    }
}
