/*
 * Two-state choice for background comms; No is 0, the default.
 */
namespace CalroVex.CommonComponents.InstrumentAR
{
    public enum UseBackgroundComms
    {
        No,
        Yes
    }
}
