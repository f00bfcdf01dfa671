using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings 
{
    /// <summary>
    /// Interaction logic for OscillationFrequencyLinearPanel.xaml
    /// </summary>
    public partial class OscillationFrequencyLinearPanel : UserControl
    {
        /// <summary>
        /// Code-behind holds no logic beyond the test summary; the entries are bound from outside,
        /// so this constructor only loads the XAML.
        /// </summary>
        public OscillationFrequencyLinearPanel()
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
            // IsVisible is false when this panel or any parent is hidden, so an inactive frequency
            // mode adds nothing to a parent summary.
            if (this.IsVisible)
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();

                // The type combo always leads; the point-count combos follow only while shown, so
                // the text tracks whichever of the two is active.
                s.Append(FreqTypeCombo.ToString());

                if (FreqPtCntTypeCombo1.IsVisible == true)
                {
                    s.Append(FreqPtCntTypeCombo1.ToString());
                }

                if (FreqPtCntTypeCombo2.IsVisible == true)
                {
                    s.Append(FreqPtCntTypeCombo2.ToString());
                }

                // No separator is added between entries, so the summary depends on each child's
                // own formatting.
                return s.ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
