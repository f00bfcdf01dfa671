/*
 * A RadioButton styled from the TaRadioButtonStyle resource. Its ToString fills the
 * RadioIsSelected string with its content and returns an empty string when there is no content.
 */
using System.Windows.Controls;

using CalroVex.VelroLio.Properties;


namespace CalroVex.VelroLio.Controls
{
    public class TARadioButton : RadioButton
    {
        public TARadioButton()
        {
            Style = FindResource("TaRadioButtonStyle") as System.Windows.Style;
        }

        public override string ToString()
        {
            if (Content != null)
            {
                return string.Format(CommonStrings.RadioIsSelected, Content.ToString());
            }

            return string.Empty;
        }
    }
}
