using System;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    /// <summary>
    /// Exception related with Tga Handlers Api
    /// </summary>
    internal class TgaApiException : ApiException
    {
        /// <summary>
        /// Tga Api Exception
        /// </summary>
        public TgaApiException(string code, string message, int statusCode = 400) : base(code, message, statusCode)
        {
        }
    }
}
