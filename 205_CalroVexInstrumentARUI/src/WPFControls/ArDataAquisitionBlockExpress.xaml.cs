namespace CalroVex.InstrumentARUI.WPFControls
{
    using System.Windows.Controls;

    using CalroVex.InstrumentGeneralUI;

    /// <summary>
    ///     Interaction logic for ArDataAcquisitionBlockExpress.xaml.
    /// </summary>
    public partial class ArDataAquisitionBlockExpress : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ArDataAquisitionBlockExpress" /> class.
        /// </summary>
        public ArDataAquisitionBlockExpress()
        {
            // Holds only the save-image checkbox and the image time row; no logic is added beyond
            // loading the XAML.
            this.InitializeComponent();
        }
        #endregion
    }
}
