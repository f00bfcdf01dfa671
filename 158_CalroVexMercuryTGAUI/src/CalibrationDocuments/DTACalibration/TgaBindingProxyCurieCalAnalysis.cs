using System.Windows;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.DTACalibration
{
    /// <summary>
    /// Freezable proxy whose Data property can carry a binding source into XAML elements that
    /// cannot inherit the data context.
    /// </summary>
    public class TgaBindingProxyCurieCalAnalysis : Freezable
    {
        /// <summary>
        /// Freezable needs this to make copies of the proxy of the same type.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new TgaBindingProxyCurieCalAnalysis();
        }

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Data.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(TgaBindingProxyCurieCalAnalysis), new UIPropertyMetadata(null));
    }
}
