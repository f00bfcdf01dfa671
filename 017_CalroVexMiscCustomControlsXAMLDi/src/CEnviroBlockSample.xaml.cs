using System.Windows.Controls;

namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
	/// <summary>
	/// Interaction logic for EnvBlockSample.xaml
	/// </summary>
	public partial class CEnvBlockSample : UserControl
	{
		public CEnvBlockSample()
		{
			InitializeComponent();
		}
	}
}
