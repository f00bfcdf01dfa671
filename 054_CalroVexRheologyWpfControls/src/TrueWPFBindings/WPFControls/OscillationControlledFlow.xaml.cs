using CalroVex.VelroLio.Controls;

using System.Windows;
using System.Windows.Controls;
using CalroVex.CommonComponents.Variables;
using CalroVex.VelroLio.SupportClasses;
using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;

namespace CalroVex.RheologyWpfControls.TrueWPFBindings.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationControlledFlow.xaml
	/// </summary>
	public partial class OscillationControlledFlow : UserControl
	{
		public OscillationControlledFlow()
		{
			InitializeComponent();
		}

    /// <summary>
		/// Provide the text for the summary control
		/// </summary>
		/// <returns>The settings as a huuman readable string</returns>
		public override string ToString()
		{
			return FlowVarCombo.ToString();
		}
	}
}
