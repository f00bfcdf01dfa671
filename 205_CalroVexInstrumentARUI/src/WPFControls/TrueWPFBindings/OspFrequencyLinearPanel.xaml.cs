using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspFrequencyLinearPanel.xaml
    /// </summary>
    public partial class OspFrequencyLinearPanel : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the combos are bound from outside.
        /// </summary>
        public OspFrequencyLinearPanel()
        {
            InitializeComponent();
        }
        #region helper functions
        /// <summary>
        /// Return a string description of the control, in the absence of a real property.  Used to
        /// conduct automatic testing of MVVM bindings.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A hidden panel yields an empty string, so only the active frequency mode shows in a
            // parent summary.
            if (this.IsVisible)
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();

                // The frequency type always comes first; each point-count combo is added only
                // while it is shown.
                s.Append(FreqTypeCombo.ToString());

                if (FreqPtCntTypeCombo1.IsVisible == true)
                {
                    s.Append(FreqPtCntTypeCombo1.ToString());
                }

                if (FreqPtCntTypeCombo2.IsVisible == true)
                {
                    s.Append(FreqPtCntTypeCombo2.ToString());
                }

                // Entries are joined with no separator, relying on each combo's own text.
                return s.ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
