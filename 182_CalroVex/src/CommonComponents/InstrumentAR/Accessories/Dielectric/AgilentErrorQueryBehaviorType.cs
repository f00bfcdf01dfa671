/*
 * Names how often error queries go with commands: none, per command, or per command and query.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    public enum AgilentErrorQueryBehaviorType
    {
        None,
        ErrorQueryPerCommand,
        ErrorQueryPerCommandAndQuery
    }
}
