/*
 * Reports the motor settings of whichever advanced strain panel is showing, as trimmed text.
 */
using System.Windows.Controls;
using System.Text;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArOrthoControlledStrainAdvanced.xaml
    /// </summary>
    public partial class ArOrthoControlledStrainAdvanced : UserControl
    {
        public ArOrthoControlledStrainAdvanced()
        {
            this.InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // OSP2DPanel wins. OSPFlowMotorBlock is read only when OSP2DPanel is hidden and
            // OSPFlowExpander is visible. If neither is visible, the result is an empty string.
            if (OSP2DPanel.IsVisible)
            {
                sb.AppendLine(OSP2DMotorBlock.ToString());
            }
            else
            {
                if (OSPFlowExpander.IsVisible)
                {
                    sb.AppendLine(OSPFlowMotorBlock.ToString());
                }
            }
            // Trim drops the line break that AppendLine added.
            return sb.ToString().Trim();
        }
    }
}
