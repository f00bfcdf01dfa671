/*
 * Summarizes a multi-mode temperature procedure as text, choosing the mode from four radio
 * buttons. The radios are tested in the order single, isothermal, ramp. The first checked one
 * decides the branch, and the later radios are not read. Every branch writes the same three
 * opening lines from its own set of numbered controls: the radio's text, the temperature line with
 * inherit text, and the equilibration time with the wait-for-temperature text. Isothermal adds a
 * total-time line, ramp adds rate, end temperature and end-equilibration lines, and the final
 * branch adds steps and end temperature. Each line ends with AppendLine, so the result always ends
 * with a newline.
 */
using System.Text;
using System.Windows.Controls;
using CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings;

namespace CalroVex.InstrumentARUI.WPFControls.TrueWPFBindings
{
    /// <summary>
    /// Interaction logic for ArEnvironmentMultiBlock.xaml
    /// </summary>
    public partial class ArEnvironmentMultiBlock : UserControl
    {
        #region PrivateMembers

        #endregion

        #region Constructor

        public ArEnvironmentMultiBlock()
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

            // IsChecked.Value is read on each radio that is tested, so a tested radio must not be
            // in the null state. For example, with SingleRadio checked the output is: radio text,
            // newline, "label value units inherit", newline, "equilibration wait", newline.
            if (SingleRadio.IsChecked.Value == true)
            {
                arEnvironmentString.Append(SingleRadio.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureTemperature2.Text);
                arEnvironmentString.Append(" ");
                // As in the other blocks, an enabled temperature field adds its scalar value and
                // units. A disabled field contributes only its label text and one space before the
                // inherit text.
                if (ProcedureTemperature2.IsEnabled == true)
                {
                    arEnvironmentString.Append(ProcedureTemperature2.Scalar.Value);
                    arEnvironmentString.Append(" ");
                    arEnvironmentString.Append(ProcedureTemperature2.Units);
                    arEnvironmentString.Append(" ");
                }
                arEnvironmentString.Append(InheritChk2.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEquilibrationTime2.ToString());
                arEnvironmentString.Append(" ");
                // Unlike the single-mode blocks, the wait checkbox text is always appended here,
                // whether or not the checkbox is visible.
                arEnvironmentString.Append(WaitForTempChk2.ToString());
                arEnvironmentString.AppendLine();
            }
            else if (IsothermalRadio.IsChecked.Value == true)
            {
                // The isothermal branch uses the unsuffixed controls, ProcedureTemperature,
                // InheritChk and WaitForTempChk, and not the numbered copies belonging to the
                // other modes.
                arEnvironmentString.Append(IsothermalRadio.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureTemperature.Text);
                arEnvironmentString.Append(" ");
                if (ProcedureTemperature.IsEnabled == true)
                {
                    arEnvironmentString.Append(ProcedureTemperature.Scalar.Value);
                    arEnvironmentString.Append(" ");
                    arEnvironmentString.Append(ProcedureTemperature.Units);
                    arEnvironmentString.Append(" ");
                }
                arEnvironmentString.Append(InheritChk.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEquilibrationTime.ToString());
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(WaitForTempChk.ToString());
                arEnvironmentString.AppendLine();

                // The total time line appears only in isothermal mode.
                arEnvironmentString.Append(ProcedureTotalTime.ToString());
                arEnvironmentString.AppendLine();
            }
            else if (RampRadio.IsChecked.Value == true)
            {
                // Ramp mode writes six lines in total, using the controls with suffix 3 together
                // with the rate, end temperature and end-equilibration fields.
                arEnvironmentString.Append(RampRadio.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureTemperature3.Text);
                arEnvironmentString.Append(" ");
                if (ProcedureTemperature3.IsEnabled == true)
                {
                    arEnvironmentString.Append(ProcedureTemperature3.Scalar.Value);
                    arEnvironmentString.Append(" ");
                    arEnvironmentString.Append(ProcedureTemperature3.Units);
                    arEnvironmentString.Append(" ");
                }
                arEnvironmentString.Append(InheritChk3.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEquilibrationTime3.ToString());
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(WaitForTempChk3.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureTemperatureRampRate.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEndTemperature.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEquilibrationTimeAtEnd.ToString());
                arEnvironmentString.AppendLine();
            }
            else                  // step temperature
            {
                // Reached whenever the single, isothermal and ramp radios are all unchecked. The
                // step radio itself is never tested, so this text is written even if StepRadio is
                // also unchecked.
                arEnvironmentString.Append(StepRadio.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureTemperature4.Text);
                arEnvironmentString.Append(" ");
                if (ProcedureTemperature4.IsEnabled == true)
                {
                    arEnvironmentString.Append(ProcedureTemperature4.Scalar.Value);
                    arEnvironmentString.Append(" ");
                    arEnvironmentString.Append(ProcedureTemperature4.Units);
                    arEnvironmentString.Append(" ");
                }
                arEnvironmentString.Append(InheritChk4.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEquilibrationTime4.ToString());
                arEnvironmentString.Append(" ");
                arEnvironmentString.Append(WaitForTempChk4.ToString());
                arEnvironmentString.AppendLine();

                // Step mode ends with the step count line and then the second end-temperature
                // field, giving five lines in total.
                arEnvironmentString.Append(ProcedureTemperatureSteps.ToString());
                arEnvironmentString.AppendLine();

                arEnvironmentString.Append(ProcedureEndTemperature2.ToString());
                arEnvironmentString.AppendLine();
            }

            return arEnvironmentString.ToString();
        }

        #endregion
    }
}
