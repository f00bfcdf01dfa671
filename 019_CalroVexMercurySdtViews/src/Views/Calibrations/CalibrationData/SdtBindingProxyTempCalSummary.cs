/*
 * A Freezable holding one object in its Data dependency property; placed in resources it can
 * inherit a DataContext, so elements outside the visual tree can bind through it.
 * CreateInstanceCore supplies the new instance that Freezable cloning needs.
 */
using System.Windows;

namespace CalroVex.MercurySdtViews.Views.Calibrations.CalibrationData
{
    public class SdtBindingProxyTempCalSummary : Freezable
    {
        protected override Freezable CreateInstanceCore()
        {
            return new SdtBindingProxyTempCalSummary();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(
            "Data",
            typeof(object),
            typeof(SdtBindingProxyTempCalSummary),
            new UIPropertyMetadata(null));
    }
}
