/*
 * Gives the summary for the logarithmic frequency panel while it is visible: the frequency-type
 * text, then the points-per-decade text, then one line break.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses;
using CalroVex.CommonComponents.Variables;
using System.Linq;
using System.Windows.Threading;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    /// <summary>
    /// Interaction logic for OscillationFrequencyLogPanel.xaml
    /// </summary>
    public partial class OscillationFrequencyLogPanel : UserControl
    {

        public OscillationFrequencyLogPanel()
        {
            InitializeComponent();
        }

        #region public override funtions
        public override string ToString()
        {
            if (this.IsVisible)
            {

                StringBuilder builder = new StringBuilder();

                // The two parts are joined with no separator, and a hidden panel returns an empty
                // string.
                builder.Append(this.FreqTypeCombo.ToString());
                builder.Append(this.PtsPerDec.ToString());
                builder.AppendLine();
                return builder.ToString();
            }
            return string.Empty;
        }
        #endregion
    }
}
