/*
 * Summarizes the discrete-frequency panel as text. The first line holds the content of the checked
 * unit radio button, a space and a resource string. Then both grids' text follows.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.VelroLio;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for OspFrequencyDiscretePanel.xaml
    /// </summary>
    public partial class OspFrequencyDiscretePanel : UserControl
    {
        public OspFrequencyDiscretePanel()
        {
            InitializeComponent();
        }

        #region helpder functions
        /// <summary>
        /// Return a string description of the control, in the absence of a real property.
        /// used to automatic testing of MVVM Bindings
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // A hidden panel yields an empty string.
            if (this.IsVisible)
            {
                System.Text.StringBuilder s = new System.Text.StringBuilder();

                // IsChecked is a nullable bool, and .Value throws InvalidOperationException when
                // it is null. If both buttons are checked, both contents are appended; if neither
                // is, only the space and resource text remain.
                if (FreqButton.IsChecked.Value)
                {
                    s.Append(FreqButton.Content);
                }

                if (AngularFreqButton.IsChecked.Value)
                {
                    s.Append(AngularFreqButton.Content);
                }

                s.Append(" ");

                // The suffix comes from the control library's resource file, so its wording can
                // differ by culture.
                s.Append(CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Properties.Resources.SummaryRadioSelectedText);
                s.AppendLine();
                // Both grids are appended whichever button is checked, with no separator between
                // their texts.
                s.Append(FreqGrid.ToString());
                s.Append(AngularFreqGrid.ToString());

                return s.ToString();
            }

            return string.Empty;
        }
        #endregion
    }
}
