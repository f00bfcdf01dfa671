/*
 * An activity handler that also carries a settable password string.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface ISetPasswordHandler : IActivityHandler
    {
        string Password { get; set; }
    }
}
