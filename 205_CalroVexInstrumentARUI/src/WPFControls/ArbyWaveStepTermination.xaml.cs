namespace CalroVex.InstrumentARUI.WPFControls
{
    using System.Windows.Controls;

    using CalroVex.InstrumentGeneralUI;
    using CalroVex.VelroLio.SupportClasses;

    /// <summary>
    ///     Interaction logic for ArbyWaveStepTermination.xaml.
    /// </summary>
    public partial class ArbyWaveStepTermination : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ArbyWaveStepTermination"/> class.
        /// </summary>
        public ArbyWaveStepTermination()
        {
            // The XAML element names appear to follow a Link_ and Indirect_ naming pattern with
            // suffixes; this class adds no wiring of its own.
            this.InitializeComponent();
        }
        #endregion
    }
}
