using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspFrequencyLogPanel.xaml
    /// </summary>
    public partial class OspFrequencyLogPanel : UserControl
    {
        /// <summary>
        /// Only loads the XAML; the entries are bound from outside.
        /// </summary>
        public OspFrequencyLogPanel()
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
            // Returns an empty string while hidden so inactive modes add nothing.
            if (this.IsVisible)
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();

                s.Append(FreqTypeCombo.ToString());
                s.Append(PtsPerDec.ToString());
                // The closing line break keeps the next panel's text on a separate line.
                s.AppendLine();                

                return s.ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
