using System.Windows;

namespace CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal
{
    /// <summary>
    /// A Freezable inherits the DataContext even from within resources, which is what allows it to
    /// act as a binding bridge.
    /// </summary>
    public class TgaBindingProxyCurieCalAnalysis : Freezable
    {
        // The source of the binding can only be resolved at runtime and a variable cannot be
        // set directly as a directive on the UserControl. In WPF the only choices available and 
        // accessible at XAML parsing are global static resources and Dependency Properties. 
        // This class just affords the proxy the ability to have a dependency property.
        // An object of this type is declared in the User Control XAML resources and
        // bound to as <element>.Resources.[object name].Data

        protected override Freezable CreateInstanceCore()
        {
            // Freezable cloning requires each subclass to return its own concrete type here.
            return new TgaBindingProxyCurieCalAnalysis();
        }
        public static readonly DependencyProperty DataProperty =
            DependencyProperty.Register("Data", typeof(object), typeof(TgaBindingProxyCurieCalAnalysis), new UIPropertyMetadata(null));

        public object Data
        {
            get { return GetValue(DataProperty); }
            set { SetValue(DataProperty, value); }
        }
    }
}
