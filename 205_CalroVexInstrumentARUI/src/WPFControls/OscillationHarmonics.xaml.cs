namespace CalroVex.InstrumentARUI.WPFControls
{
    using System.Windows;
    using System.Windows.Controls;
    using CalroVex.InstrumentGeneralUI;

    /// <summary>
    ///     Interaction logic for OscillationHarmonics.xaml.
    /// </summary>
    public partial class OscillationHarmonics : UserControl
    {
        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="OscillationHarmonics"/> class.
        /// </summary>
        public OscillationHarmonics()
        {
            // The two radio buttons ending in _0 and _1 share one base name; this class adds no
            // logic beyond loading the layout.
            this.InitializeComponent();
        }
        #endregion
    }
}
