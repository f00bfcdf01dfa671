/*
 * Gives the save-image summary: the checkbox text on its own line, followed by the scalar entry's
 * text on a second line only when the box is checked.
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
    /// Interaction logic for SaveImageBlock.xaml
    /// </summary>
    public partial class SaveImageBlock : UserControl
    {

        public SaveImageBlock()
        {
            InitializeComponent();
        }

        #region public override funtions
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.Append(this.CheckBox.ToString());
            builder.AppendLine();

            // With the box unchecked, the scalar entry's value is left out and only the checkbox
            // line is returned.
            if (this.CheckBox.IsChecked.Value)
            {
                builder.Append(this.ScalarEntry.ToString());
                builder.AppendLine();

            }
            return builder.ToString();
        }
        #endregion
    }

}
