namespace CalroVex.InstrumentARUI.WPFControls
{
    using System.Windows.Controls;

    using CalroVex.InstrumentGeneralUI;
    using CalroVex.VelroLio.SupportClasses;

    /// <summary>
    ///     Interaction logic for ArEnvironmentBlockExpress.xaml.
    /// </summary>
    public partial class ArEnvironmentalBlockExpress : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="ArEnvironmentalBlockExpress"/> class.
        /// </summary>
        public ArEnvironmentalBlockExpress()
        {
            // Temperature, inherit-temperature and equilibration-time rows come from XAML alone;
            // no handlers or data context are set here.
            this.InitializeComponent();
        }
        #endregion
    }
}
