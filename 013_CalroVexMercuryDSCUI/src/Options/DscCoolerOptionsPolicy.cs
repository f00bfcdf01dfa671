using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.Mercury.DSCUI.Options
{
    /// <summary>
    /// Which cooler options the cooler options page shows for a model.
    /// </summary>
    public static class DscCoolerOptionsPolicy
    {
        /// <summary>
        /// Every model other than the DSC 2910, which the page handles itself, has a cortex that
        /// takes the wait-for-cooler-readiness setting.
        /// </summary>
        public static bool ShouldShowWaitForCoolerReadiness(MercuryInstrumentModels model)
        {
            return model != MercuryInstrumentModels.Dsc2910;
        }
    }
}
