/*
 * Returns the condition type combo's text followed directly by the sampling type combo's text,
 * with no separator, as this control's settings summary.
 */
using System.Text;
using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationDataAcqTimeBlock.xaml
	/// </summary>
	public partial class OscillationDataAcqTimeBlock : UserControl
	{
		public OscillationDataAcqTimeBlock()
		{
			this.InitializeComponent();
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(ConditionTypeCombo.ToString());
			sb.Append(SamplingTypeCombo.ToString());

			return sb.ToString();
		}
	}
}
