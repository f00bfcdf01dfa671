/*
 * Point count limits: 30,000,000 test points overall, and 1,000,000 each per step and per
 * autosave.
 */
namespace CalroVex.Rheology.ARES.InstrumentAresG3.DataPump
{
    internal static class DataConstants
    {
        internal const int MaxTestPoints = 30000000;
        internal const int MaxPointsStep = 1000000;
        internal const int MaxPointsAutoSave = 1000000;
    }
}
