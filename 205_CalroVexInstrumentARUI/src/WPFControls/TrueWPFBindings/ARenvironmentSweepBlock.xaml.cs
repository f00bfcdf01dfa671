/*
 * Renders this sweep control's settings as four lines of text: the start temperature with its
 * combo, the equilibration time, the end temperature, and the final combo. Each part is the named
 * child control's own text, separated by single spaces. The four lines are joined with AppendLine.
 */
using System.Text;
using System.Windows.Controls;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ARenvironmentSweepBlock.xaml
    /// </summary>
    public partial class ArEnvironmentSweepBlock : UserControl
    {
        #region PrivateMembers

        #endregion

        #region Constructor

        public ArEnvironmentSweepBlock()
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

            arEnvironmentString.Append(TempText.Text);
            arEnvironmentString.Append(" ");
            // Value and units follow only while the temperature field is enabled. For example, a
            // disabled field yields its label text, one space, then the combo text, with no number
            // in between.
            if (TempText.IsEnabled == true)
            {
                arEnvironmentString.Append(TempText.Scalar.Value);
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(TempText.Units);
                arEnvironmentString.Append(" ");
            }
            arEnvironmentString.Append(TempCombo.ToString());
            arEnvironmentString.AppendLine();

            arEnvironmentString.Append(EquilibrationTime.ToString());
            // The checkbox text joins the equilibration line only when the checkbox is actually
            // shown, since IsVisible also reflects hidden ancestors.
            if (EquilibrationChk.IsVisible == true)
            {
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(EquilibrationChk.ToString());
            }
            arEnvironmentString.AppendLine();

            arEnvironmentString.Append(EndTemp.ToString());
            arEnvironmentString.AppendLine();

            // No AppendLine follows, so the returned string ends with this combo's text rather
            // than a newline.
            arEnvironmentString.Append(TemperatureSCombo.ToString());

            return arEnvironmentString.ToString();
        }

        #endregion
    }
}
