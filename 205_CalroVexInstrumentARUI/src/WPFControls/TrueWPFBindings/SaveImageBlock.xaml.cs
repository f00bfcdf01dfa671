/*
 * Code-behind for a check box paired with a scalar entry. ToString gives the check box's text,
 * then the entry's text only when the box is checked, each followed by a line break.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for SaveImageBlock.xaml
    /// </summary>
    public partial class SaveImageBlock : UserControl
    {
        public SaveImageBlock()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append(CheckBox);
            sb.AppendLine();
            if (CheckBox.IsChecked.Value)
            {
                sb.Append(ScalarEntry);
                sb.AppendLine();
            }
            return sb.ToString();
        }
    }
}
