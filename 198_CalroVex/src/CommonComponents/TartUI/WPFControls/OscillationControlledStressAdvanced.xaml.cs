using System.Windows.Controls;

namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationControlledStressAdvanced.xaml
	/// </summary>
	public partial class OscillationControlledStressAdvanced : UserControl
	{
		public OscillationControlledStressAdvanced()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// Only collects text while visible, so a hidden stress panel contributes an empty string.
		/// </summary>
		public override string ToString()
		{
			// used by advanced dialogs so only collect data if visible
			if (IsVisible)
			{
				return StressTypeCombo.ToString();
			}
			else
				return string.Empty;
		}
	}
}
