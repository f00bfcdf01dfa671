/*
 * Immutable code-and-message pair for one REST dialog warning; null inputs become empty strings,
 * so neither property is ever null.
 */
namespace CalroVex.CommonComponents.ApplicationSupport
{
    public sealed class RestApiDialogWarning
    {
        public RestApiDialogWarning(string code, string message)
        {
            Code = code ?? string.Empty;
            Message = message ?? string.Empty;
        }

        public string Code { get; }
        public string Message { get; }
    }
}
