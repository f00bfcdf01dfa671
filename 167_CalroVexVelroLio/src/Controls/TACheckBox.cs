using System.Text;
using System.Windows.Controls;


namespace CalroVex.VelroLio.Controls
{
    public class TACheckBox : CheckBox
    {
        public TACheckBox()
        {
            // The style is looked up at construction; a missing key makes FindResource throw
            // rather than return null.
            Style = FindResource("TaCheckBoxStyle") as System.Windows.Style;
        }

        public override string ToString()
        {
            var strBuild = new StringBuilder();

            // Null content gives an empty name, so the text still reads as ": On" or ": Off".
            strBuild.Append(Content == null ? "" : Content.ToString());
            strBuild.Append(": ");
            // An indeterminate state (null) counts as Off.
            strBuild.Append(IsChecked == true ? Properties.CommonStrings.On : Properties.CommonStrings.Off);

            return strBuild.ToString();
        }
    }
}
