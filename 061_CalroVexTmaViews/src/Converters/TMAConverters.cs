using System.Windows;

namespace CalroVex.TmaViews.Converters
{
    /// <summary>
    /// The converters of the TMA views, merged once into the application resources; each is keyed
    /// by its class name, which is how the views name them (StaticResource SampleShapeToLocalizedText).
    /// </summary>
    public class TMAConverters : ResourceDictionary
    {
        public TMAConverters()
        {
            Add("ProbeImageToProbeType", new ProbeImageToProbeType());
            Add("ProbeTypeEnumToLocalizedString", new ProbeTypeEnumToLocalizedString());
            Add("ProbeTypeNoneToStringUnknown", new ProbeTypeNoneToStringUnknown());
            Add("ProcParamTypeToLocalized", new ProcParamTypeToLocalized());
            Add("ProcParamTypeToUnit", new ProcParamTypeToUnit());
            Add("SampleShapeIntToText", new SampleShapeIntToText());
            Add("SampleShapeToDimensionText", new SampleShapeToDimensionText());
            Add("SampleShapeToDimensionUnits", new SampleShapeToDimensionUnits());
            Add("SampleShapeToDimensionVisibility", new SampleShapeToDimensionVisibility());
            Add("SampleShapeToLocalizedText", new SampleShapeToLocalizedText());
            Add("TestTypeRHToDescriptionText", new TestTypeRHToDescriptionText());
        }
    }
}
