/*
 * Builds this block's summary line from its acquisition-mode checkboxes, and only when transient
 * support is checked.
 */
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;
using CalroVex.VelroLio.SupportClasses;
using CalroVex.CommonComponents.Variables;
using System.Linq;
using System.Windows.Threading;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    /// <summary>
    /// Interaction logic for OscillationDataAcqModeBlock.xaml
    /// </summary>
    public partial class OscillationDataAcqModeBlock : UserControl
    {

        public OscillationDataAcqModeBlock()
        {
            InitializeComponent();
        }



    #region public override funtions
    public override string ToString()
    {
        StringBuilder builder = new StringBuilder();

        // When transient support is unchecked the summary is empty. Otherwise the mode label is
        // followed directly by the content of each checked option, with no separator, then one
        // line break.
        if (this.TransientSupported.IsChecked.Value)
        {

            builder.Append(this.AcqMode.Text);
            if (this.AcqModeCorrelation.IsChecked.Value)
            {
                builder.Append(this.AcqModeCorrelation.Content.ToString());
            }
            if (this.AcqModeTransient.IsChecked.Value)
            {
                builder.Append(this.AcqModeTransient.Content.ToString());
            }
            builder.AppendLine();
        }
        return builder.ToString();
    }
    #endregion
}

}
