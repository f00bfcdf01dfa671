/*
 * A user control that describes its state as text: the title label, then the ramp-start
 * temperature block only while it is visible, then the end temperature block, each block indented
 * four spaces and every part on its own line.
 */
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using Properties;
    using CommonComponents.General;
    using Utils;

    public partial class SoakTimesBlock : UserControl
    {
        public SoakTimesBlock()
        {
            this.InitializeComponent();
        }

        /// <summary> Gets the string description of the control's state. </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine(this.TitleLabel.Content.ToString());
            if (this.RampStartTempBlock.IsVisible) sb.AppendLine("    " + this.RampStartTempBlock);
            sb.AppendLine("    " + this.EndTempBlock);
            return sb.ToString();
        }
    }
}
