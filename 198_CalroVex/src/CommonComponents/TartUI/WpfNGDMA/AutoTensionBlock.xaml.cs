/*
 * A WPF user control whose code-behind only loads its markup. The constructor calls
 * InitializeComponent, and any content, layout or behaviour of the block comes from the XAML
 * loaded by that call.
 */
namespace CalroVex.CommonComponents.TartUI.WpfNGDMA
{
    using System.Windows;
    using System.Windows.Controls;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
    using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
    using CalroVex.VelroLio.Controls;
    using CalroVex.CommonComponents.General;
    using CalroVex.CommonComponents.InstrumentAres;
    using CalroVex.CommonComponents.RheologyGeneral;

    /// <summary>
    /// Interaction logic for AutoTensionBlock.xaml
    /// </summary>
    public partial class AutoTensionBlock : UserControl
    {
        public AutoTensionBlock()
        {
            // Required to initialize variables
            this.InitializeComponent();
        }
    }
}
