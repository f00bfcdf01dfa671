/*
 * Carries an error code, message and HTTP status for failures on the DMA routes.
 */
namespace CalroVex.Common.TriosRestApi.Handlers
{
    internal class DmaApiException : ApiException
    {
        public DmaApiException(string code, string message, int statusCode) : base(code, message, statusCode)
        {
        }
    }
}
