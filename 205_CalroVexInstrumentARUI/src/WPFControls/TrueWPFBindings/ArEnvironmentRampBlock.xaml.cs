/*
 * Summarizes a temperature ramp setup as text built from this control's named children. The lines
 * are, in order: the start temperature with the inherit link, the equilibration time, the end
 * temperature, and the time at equilibrium end. These are followed by the combo text and, when it
 * is shown, the estimated time.
 */
using System.Text;
using System.Windows.Controls;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArEnvironmentRampBlock.xaml
    /// </summary>
    public partial class ArEnvironmentRampBlock : UserControl
    {
        #region PrivateMembers

        #endregion

        #region Constructor

        public ArEnvironmentRampBlock()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        #endregion

        #region TypeConverter

        public override string ToString()
        {
            StringBuilder arEnvironmentString = new StringBuilder();

            arEnvironmentString.Append(Temp.Text);
            arEnvironmentString.Append(" ");
            // An enabled temperature field adds its value and units. A disabled one leaves only
            // the label, a space and the inherit link's text.
            if (Temp.IsEnabled == true)
            {
                arEnvironmentString.Append(Temp.Scalar.Value);
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(Temp.Units);
                arEnvironmentString.Append(" ");
            }
            arEnvironmentString.Append(Link_ARProcedureInheritTemperature_L.ToString());
            arEnvironmentString.AppendLine();

            arEnvironmentString.Append(EquilTime.ToString());
            // The second link's text is joined with a space, and only while that link and all its
            // ancestors are visible.
            if (Link__E.IsVisible == true)
            {
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(Link__E.ToString());
            }
            arEnvironmentString.AppendLine();

            arEnvironmentString.Append(EndTemp.ToString());
            arEnvironmentString.AppendLine();

            arEnvironmentString.Append(TimeAtEquilEnd.ToString());
            arEnvironmentString.AppendLine();

            arEnvironmentString.Append(ProcedureSCombo.ToString());
            // When EstimatedTime is visible, its text follows the combo text with no separator and
            // a newline closes the string. Otherwise the string ends with the combo text and no
            // newline.
            if (EstimatedTime.IsVisible == true)
            {
                arEnvironmentString.Append(EstimatedTime.ToString());
                arEnvironmentString.AppendLine();
            }

            return arEnvironmentString.ToString();
        }

        #endregion
    }
}
