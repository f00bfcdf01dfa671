using System.Windows;

namespace CalroVex.MercurySdtViews.Converters
{
    /// <summary>
    /// The converters of the SDT views, merged into the application resources (by the SDT views
    /// module and the SDT results experiment view); each is keyed by its class name.
    /// </summary>
    public class SDTConverters : ResourceDictionary
    {
        public SDTConverters()
        {
            Add(nameof(PreWeighEnumStateToLocalizedString), new PreWeighEnumStateToLocalizedString());
            Add(nameof(SensorLocationToInitial), new SensorLocationToInitial());
        }
    }
}
