/*
 * A user control whose ToString writes CheckBox's string on its own line. It adds ScalarEntry's
 * string on a second line only when CheckBox is checked.
 */
#region Using directives
using System.Text;
using System.Windows.Controls;
#endregion

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
    ///************************************************************************
    /// <summary>
    /// Interaction logic for SaveImageBlock.xaml
    /// </summary>
    ///************************************************************************
    public partial class SaveImageBlock : UserControl
    {
        public SaveImageBlock()
        {
            InitializeComponent();
        }

        public override string ToString()
        {
            StringBuilder strb = new StringBuilder();
            strb.Append(CheckBox.ToString());
            strb.AppendLine();
            // IsChecked.Value requires a definite checked or unchecked state; a null indeterminate
            // value throws InvalidOperationException.
            if(CheckBox.IsChecked.Value)
            {
                strb.Append(ScalarEntry.ToString());
                strb.AppendLine();
            }
            return strb.ToString();
        }
    }
}
