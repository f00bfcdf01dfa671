using System.Windows;
using System.Windows.Controls;



namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
    /// <summary>
    /// The DMA custom control. Contains all of the controls and bindings becessesary to produce the user controls for the DMA form
    /// </summary>
    public partial class CUtilites : UserControl
    {
        /// <summary>
        /// Constructor, Standard WPF Request
        /// </summary>
        public CUtilites()
        {
            // Builds the clock, sliders and check boxes declared in the matching XAML.
            this.InitializeComponent();
        }
    }
}
