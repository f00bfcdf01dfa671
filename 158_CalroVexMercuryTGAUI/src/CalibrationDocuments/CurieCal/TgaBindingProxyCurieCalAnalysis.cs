/*
 * Freezable holder for one arbitrary Data value, a common WPF way to reach a DataContext from
 * elements outside the visual tree through resources.
 */
using System.Windows;

namespace CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal
{
    public class TgaBindingProxyCurieCalAnalysis : Freezable
    {
        public static readonly DependencyProperty DataProperty = DependencyProperty.Register(nameof (Data), typeof (object), typeof (TgaBindingProxyCurieCalAnalysis), new UIPropertyMetadata(null));

        /// <summary>
        /// Freezable needs this factory to create fresh instances when it is cloned.
        /// </summary>
        protected override Freezable CreateInstanceCore() => (Freezable) new TgaBindingProxyCurieCalAnalysis();

        public object Data
        {
            get => this.GetValue(DataProperty);
            set => this.SetValue(DataProperty, value);
        }
    }
}
