using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationDataAcqRateBlock.xaml
	/// </summary>
	public partial class OscillationDataAcqRateBlock : UserControl
	{
		public OscillationDataAcqRateBlock()
		{
			this.InitializeComponent();
		}


		/// <summary>
		/// The label text leads the line because the database parses this string for data
		/// streaming; changing the label or the format breaks that parse.
		/// </summary>
		public override string ToString()
		{
			// this string will be parsed by the database for data streaming; thus the LABEL!!!
			return Label.Content.ToString() + " " + Combo.ToString() + "\n";
		}
	}
}
