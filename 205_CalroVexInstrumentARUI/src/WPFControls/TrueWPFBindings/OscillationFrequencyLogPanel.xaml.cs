using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OscillationFrequencyLogPanel.xaml
    /// </summary>
    public partial class OscillationFrequencyLogPanel : UserControl
    {
        /// <summary>
        /// Only loads the XAML; bindings to the entries come from outside this class.
        /// </summary>
        public OscillationFrequencyLogPanel()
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
            // A hidden panel returns an empty string, so a parent concatenating several mode
            // panels picks up only the visible one.
            if (this.IsVisible)
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();

                s.Append(FreqTypeCombo.ToString());
                s.Append(PtsPerDec.ToString());
                // The trailing line break ends this panel's block so the next panel's text starts
                // on a new line.
                s.AppendLine();                

                return s.ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
