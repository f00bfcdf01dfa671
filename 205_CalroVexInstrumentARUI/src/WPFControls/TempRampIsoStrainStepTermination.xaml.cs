/*
 * Code-behind of a WPF user control that only constructs itself from its paired XAML definition.
 */
using System.Windows;

using System.Windows.Controls;
using CalroVex.Rheology.AR;

namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for TempRampIsoStrainStepTermination.xaml
    /// </summary>
    public partial class TempRampIsoStrainStepTermination : UserControl
    {
        
        public TempRampIsoStrainStepTermination()
        {
            // Parses and attaches the XAML content, wiring up any named fields and event handlers
            // declared there.
            this.InitializeComponent();
        }
    }
}
