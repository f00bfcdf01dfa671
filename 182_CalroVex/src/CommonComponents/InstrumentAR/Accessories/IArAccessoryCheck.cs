/*
 * Per-accessory check on whether a run may start, given whether the start is automated.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    internal interface IArAccessoryCheck
    {
        bool CanStartRun(bool isAutomated);
    }
}
