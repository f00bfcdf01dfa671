/*
 * Gives the summary text for this panel, which is only the save-image checkbox's text and a line
 * break, and only while the panel is visible.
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
    /// Interaction logic for OscillationDataAcqExpressMode.xaml
    /// </summary>
    public partial class OscillationDataAcqExpressMode : UserControl
    {
        public OscillationDataAcqExpressMode()
        {
            InitializeComponent();
        }

        #region public override funtions
        public override string ToString()
        {
            // A hidden panel returns an empty string, so it adds nothing when summaries of several
            // panels are joined.
            if (IsVisible)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append(SaveImageChkBox.ToString());
                builder.AppendLine();

                return builder.ToString();
            }
            return string.Empty;
        }
        #endregion
    }
}
