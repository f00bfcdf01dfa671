/*
 * Summarises the motor mode as the text content of the selected combo-box entry.
 */
namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    using System.Text;

    public partial class MotorModeBlock
    {
        public MotorModeBlock()
        {
            InitializeComponent();
        }
        
        public override string ToString()
        {
            var sb = new StringBuilder();
            
            // SelectedItem must be a non-null ComboBoxItem, or the cast or dereference fails.
            sb.Append(((System.Windows.Controls.ComboBoxItem)(this.MotorModeCombo.SelectedItem)).Content.ToString());
        
            return sb.ToString();
        }
    }
}
