/*
 * Summarizes the express-mode image saving choice as text. The save checkbox always gets its own
 * line. The image time line is added only when the checkbox is checked, and each part ends with a
 * newline.
 */
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArFlowDataAcqExpressMode.xaml
    /// </summary>
    public partial class ArFlowDataAcqExpressMode : UserControl
    {
        #region Constructor

        public ArFlowDataAcqExpressMode()
        {
            InitializeComponent();
        }
        #endregion

        #region Properties

        #endregion

        #region TypeConverter

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(SaveImageChk.ToString());
            sb.AppendLine();
            // IsChecked is read through .Value, so it must be true or false here. An unchecked box
            // yields a single line containing only the checkbox text.
            if (SaveImageChk.IsChecked.Value == true)
            {
                sb.Append(ImageTime.ToString());
                sb.AppendLine();
            }

            return sb.ToString();
        }
        #endregion

    }
}
