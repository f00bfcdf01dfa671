/*
 * A WPF user control with no logic of its own beyond loading its XAML.
 */
using System.Windows;
using System.Windows.Controls;
namespace CalroVex.InstrumentARUI.WPFControls
{
    /// <summary>
    /// Interaction logic for NonContinuousStrain.xaml
    /// </summary>
    public partial class NonContinuousStrain : UserControl
    {
        public NonContinuousStrain()
        {
            // Loads the markup; named elements from the XAML are not usable before this runs.
            InitializeComponent();
        }
    }
}
