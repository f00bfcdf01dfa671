using System.Windows;
using System.Windows.Controls;


namespace CalroVex.RheologyWpfControls
{
	/// <summary>
	/// Interaction logic for MotorModeBlock.xaml
	/// </summary>
	public partial class MotorModeBlock : UserControl
	{
		/// <summary>
		/// The combo box that sets the procedure motor mode is defined in the XAML; this class only
		/// loads it.
		/// </summary>
		public MotorModeBlock()
		{
			this.InitializeComponent();
		}


	}
}
