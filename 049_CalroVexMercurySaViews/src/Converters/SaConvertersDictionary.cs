using System.Windows;

namespace CalroVex.MercurySaViews.Converters
{
    /// <summary>
    /// The converters of the SA views, merged into the application resources (by the SA views
    /// module and the SA results experiment view); each is keyed by its class name.
    /// </summary>
    public class SaConvertersDictionary : ResourceDictionary
    {
        public SaConvertersDictionary()
        {
            Add(nameof(WeightCalPoint2AndBusyToFalseMulti), new WeightCalPoint2AndBusyToFalseMulti());
            Add(nameof(WeightCalPoint3AndBusyToFalseMulti), new WeightCalPoint3AndBusyToFalseMulti());
            Add(nameof(WeightCalTypeToPanWeightMulti), new WeightCalTypeToPanWeightMulti());
        }
    }
}
