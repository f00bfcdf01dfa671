/*
 * Writes the steady-state checkbox text and, only when it is checked, the three tolerance
 * settings, each on its own line.
 */
using System.Windows.Controls;
using System.Text;


namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	public partial class StepSteadyStateSensingBlock : UserControl
	{

		public StepSteadyStateSensingBlock()
		{
			this.InitializeComponent();
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();

			sb.Append(SteadyStateChk.ToString());

			if (this.SteadyStateChk.IsChecked.Value)
			{
				// The line break follows the checkbox only when details follow, so an unchecked
				// box yields a single line with no trailing newline.
				sb.AppendLine();
				sb.Append(PercentTolerance.ToString());
				sb.AppendLine();
				sb.Append(ToleranceOverTime.ToString());
				sb.AppendLine();
				sb.Append(ConsecutiveWithinTolerance.ToString());
				sb.AppendLine();
			}

			return sb.ToString();
		}
	}
}
