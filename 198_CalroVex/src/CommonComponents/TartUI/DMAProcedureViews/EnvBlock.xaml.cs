/*
 * A user control whose text summary holds the temperature block's description, only while that
 * block is visible, then the soak block's description, each on its own line.
 */
using System.Text;
using System.Windows.Controls;
using CalroVex.VelroLio.Controls;

namespace CalroVex.CommonComponents.TartUI.DMAProcedureViews
{
    public partial class EnvBlock : UserControl
    {
        public EnvBlock()
        {
            this.InitializeComponent();
        }

        /// <summary> Gets the string description of the control's state. </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            if (this.TemperatureBlock.IsVisible)
            {
                sb.AppendLine(this.TemperatureBlock.ToString());
            }

            // The soak block is written whatever its visibility.
            sb.AppendLine(this.SoakBlock.ToString());
            
            return sb.ToString();
        }
    }
}
