/*
 * Gives the summary for the linear frequency panel while it is visible, joining the frequency-type
 * combo text with whichever point-count combo is shown.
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
    /// Interaction logic for OscillationFrequencyLinearPanel.xaml
    /// </summary>
    public partial class OscillationFrequencyLinearPanel : UserControl
    {

        public OscillationFrequencyLinearPanel()
        {
            InitializeComponent();
        }

        #region public override funtions
        public override string ToString()
        {
            if (this.IsVisible)
            {
                StringBuilder builder = new StringBuilder();

                builder.Append(this.FreqTypeCombo.ToString());
                // Each point-count combo is included only while it is visible, and no separators
                // or line breaks are added between the parts.
                if (this.FreqPtCntTypeCombo1.IsVisible)
                {
                    builder.Append(this.FreqPtCntTypeCombo1.ToString());
                }
                if (this.FreqPtCntTypeCombo2.IsVisible)
                {
                    builder.Append(this.FreqPtCntTypeCombo2.ToString());
                }

                return builder.ToString();
            }
            return string.Empty;
        }

    }
    #endregion
}
