/*
 * Frequency calculation modes, used internally; Linear is zero, the default.
 */
namespace CalroVex.CommonComponents.TartUI.G3.DocTabs
{
    internal enum FreqCalcType
    {
        Linear = 0,
        Log,
        PathLength,
        DMATable
    };
}
