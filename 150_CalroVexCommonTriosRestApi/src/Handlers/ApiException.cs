/*
 * Abstract base for API errors that carry an error code and an HTTP status; a null code becomes
 * "UNKNOWN" and the status defaults to 400.
 */
using System;

namespace CalroVex.Common.TriosRestApi.Handlers
{
    internal abstract class ApiException : Exception
    {
        public string Code { get; }
        public int StatusCode { get; }

        protected ApiException(string code, string message, int statusCode = 400)
            : base(message)
        {
            Code = code ?? "UNKNOWN";
            StatusCode = statusCode;
        }
    }
}
