using System.Windows;

namespace CalroVex.MercuryDscViews.Converters
{
    /// <summary>
    /// The converters of the DSC views, merged into the application resources; each is keyed by
    /// its class name.
    /// </summary>
    public class DSCConverters : ResourceDictionary
    {
        public DSCConverters()
        {
            Add(nameof(AutoSamplerDisableAndHeatFlowT1T4RowHeight0Multi), new AutoSamplerDisableAndHeatFlowT1T4RowHeight0Multi());
            Add(nameof(FloatPsiToFloatMpaConverter), new FloatPsiToFloatMpaConverter());
            Add(nameof(HeatFlowEnumToLocalizedString), new HeatFlowEnumToLocalizedString());
            Add(nameof(TzeroAndAutoSamplerAndT4ToEnabled), new TzeroAndAutoSamplerAndT4ToEnabled());
            Add(nameof(TzeroOrT4PToVisible), new TzeroOrT4PToVisible());
            Add(nameof(X3TypeToHeatFlowT4PX), new X3TypeToHeatFlowT4PX());
        }
    }
}
