namespace CalroVex.Common.TriosRestApi.Infrastructure
{
    /// <summary>
    /// HTTP method enumeration for REST API routing.
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>GET request method.</summary>
        Get,

        /// <summary>POST request method.</summary>
        Post,

        /// <summary>PUT request method.</summary>
        Put,

        /// <summary>DELETE request method.</summary>
        Delete,

        /// <summary>PATCH request method.</summary>
        Patch
    }
}
