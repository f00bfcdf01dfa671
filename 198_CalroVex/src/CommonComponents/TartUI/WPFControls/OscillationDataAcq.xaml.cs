using System.Windows.Controls;


namespace CalroVex.CommonComponents.TartUI.WPFControls
{
	/// <summary>
	/// Interaction logic for OscillationDataAcq.xaml
	/// </summary>
	public partial class OscillationDataAcq : UserControl
	{
		/// <summary>
		/// Holds only an expander; it has no text override and so prints the default type name.
		/// </summary>
		public OscillationDataAcq()
		{
            this.InitializeComponent();
		}
	}
}
