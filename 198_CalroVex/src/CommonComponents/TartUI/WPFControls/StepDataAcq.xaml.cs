/*
 * Step data-acquisition control that writes the sampling label and a space, then the lines for the
 * active sampling mode radio.
 */
using System.Text;
using System.Windows.Controls;


namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for StepDataAcq.xaml
	/// </summary>
	public partial class StepDataAcq : UserControl
	{
		public StepDataAcq()
		{
			this.InitializeComponent();
		}

		public override string ToString()
		{
			// build strings
			StringBuilder sb = new StringBuilder();
			sb.Append(SamplingLabel.ToString());
			sb.Append(" ");

			if (this.SamplingModeRadio0.IsChecked.Value)
			{
				sb.Append(SamplingModeRadio0.ToString());
				sb.AppendLine();
				sb.Append(TimeBetween.ToString());
				sb.AppendLine();

				// The sample checkbox line needs the box to be visible. The number of points needs
				// only its checked state, so a hidden but checked box still adds that line.
				if (SampleChk.IsVisible)
				{
					sb.Append(SampleChk.ToString());
					sb.AppendLine();
				}
				if (SampleChk.IsChecked.Value)
				{
					sb.Append(NumberPoints.ToString());
					sb.AppendLine();
				}
			}
			else
			{
				sb.Append(SamplingModeRadio1.ToString());
				sb.AppendLine();
			}
		 
			return sb.ToString();
		}
	}
}
