/*
 * Carries an error envelope: a Success flag, an untyped Data slot and an Error detail with a code
 * and a message, each type having a parameterless constructor.
 */
namespace CalroVex.Common.TriosRestApi
{
    public class DscErrorResponse
    {
        public bool Success { get; set; }
        public object? Data { get; set; }
        public DscErrorDetail? Error { get; set; }

        // Parameterless constructor for deserialization
        public DscErrorResponse()
        {
        }
    }

    public class DscErrorDetail
    {
        public string Code { get; set; }
        public string Message { get; set; }

        // Parameterless constructor for deserialization
        public DscErrorDetail()
        {
        }
    }
}
