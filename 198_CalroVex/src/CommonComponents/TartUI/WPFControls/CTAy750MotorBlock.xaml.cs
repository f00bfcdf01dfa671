/*
 * User control whose settings text is just the motor mode combo's ToString output, with no
 * separator or line break added.
 */
using System.Windows.Controls;
using System.Text;
using CalroVex.VelroLio.Controls;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using System.Windows;


namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for MotorModeBlock.xaml
	/// </summary>
	public partial class MotorModeBlock : UserControl
	{
		public MotorModeBlock()
		{
			this.InitializeComponent();
		}

		public override string ToString()
		{

			StringBuilder sb = new StringBuilder();
			sb.Append(MotorModeCombo.ToString());

			return sb.ToString();
		}

	}
}
