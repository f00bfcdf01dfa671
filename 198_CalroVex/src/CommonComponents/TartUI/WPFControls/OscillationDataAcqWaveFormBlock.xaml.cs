/*
 * Writes the checkbox text on its own line, and adds the scalar entry line only when the box is
 * checked.
 */
using System.Windows.Controls;
using System.Text;


namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationDataAcqWaveFormBlock.xaml
	/// </summary>
	public partial class OscillationDataAcqWaveFormBlock : UserControl
	{
		public OscillationDataAcqWaveFormBlock()
		{
			this.InitializeComponent();
		}


		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(CheckBox.ToString());
			sb.AppendLine();

			// IsChecked must hold true or false here, because .Value on a null state throws.
			if (CheckBox.IsChecked.Value)
			{
				sb.Append(ScalarEntry.ToString());
				sb.AppendLine();
			}

			return sb.ToString();
		}
	}
}
