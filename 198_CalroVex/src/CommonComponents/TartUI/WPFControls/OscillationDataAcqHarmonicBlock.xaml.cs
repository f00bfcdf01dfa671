/*
 * Harmonics options control that writes its settings as newline-separated text. The
 * use-additional-harmonics box is always written. Only when that box is checked are the multiwave
 * group and the analysis group added, each one only if its own box is checked.
 */
using System.Windows.Controls;
using System.Text;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationDataAcqHarmonicBlock.xaml
	/// </summary>
	public partial class OscillationDataAcqHarmonicBlock : UserControl
	{
		public OscillationDataAcqHarmonicBlock()
		{
			this.InitializeComponent();
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(UseAdditionalHarmonicsChkBox.ToString());
			sb.AppendLine();

			// now stuff underneath
			if (this.UseAdditionalHarmonicsChkBox.IsChecked.Value)
			{
				// multiwave
				if (MultiWave.IsChecked.Value)
				{
					// The two groups are tested independently, so none, one or both may appear.
					sb.Append(MultiWave.ToString());
					sb.AppendLine();
					sb.Append(MultiWaveGrid.ToString());
					sb.AppendLine();
					sb.Append(Multiplier.ToString());
					sb.AppendLine();
				}

				// analytics
				if (this.AnalysisOnly.IsChecked.Value)
				{
					sb.Append(AnalysisOnly.ToString());
					sb.AppendLine();
					sb.Append(AnalysisGrid.ToString());
					sb.AppendLine();
				}
			}
			return sb.ToString();
		}
	}
}
