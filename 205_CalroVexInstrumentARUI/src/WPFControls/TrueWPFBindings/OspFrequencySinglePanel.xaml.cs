/*
 * Reports the panel's summary as the trimmed text of its single frequency combo, whether or not
 * the panel is visible.
 */
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspFrequencySinglePanel.xaml
    /// </summary>
    public partial class OspFrequencySinglePanel : UserControl
    {
        public OspFrequencySinglePanel()
        {
            InitializeComponent();
        }
        #region override ToString
        public override string ToString()
        {
            // Trim strips any surrounding whitespace or newlines carried by the combo's own text.
            return FrequencySCombo.ToString().Trim();
        }
        #endregion
    }
}
