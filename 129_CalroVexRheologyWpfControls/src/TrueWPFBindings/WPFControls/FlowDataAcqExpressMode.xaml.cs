/*
 * Summarizes the express-mode flow data acquisition settings as text. The save-image check box's
 * text always comes first. The image time is added on its own line only when that box is checked.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using CalroVex.RheologyWpfControls.TrueWPFBindings;
using CalroVex.VelroLio;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls {
    /// <summary>
    /// Interaction logic for FlowDataAcqExpressMode.xaml
    /// </summary>
    public partial class FlowDataAcqExpressMode : UserControl {
        public FlowDataAcqExpressMode() {
            InitializeComponent();
        }

        public override string ToString() {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(SaveImageChk.ToString());
            stringBuilder.AppendLine();

            // With the box unchecked, the summary is just the check box line, and the image time
            // is left out.
            if (SaveImageChk.IsChecked.Value) {
                stringBuilder.Append(ImageTime.ToString());
                stringBuilder.AppendLine();
            }
            return stringBuilder.ToString();
        }

    }
}
