using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// OpenSource controls does not have the style set into
	/// the GroupBoxControl.
	/// </summary>
	public class TAGroupBox : GroupBox
	{
		public TAGroupBox() : base()
		{
			// FindResource throws when "TaGroupBoxStyle" is not reachable at construction time.
			Style = FindResource("TaGroupBoxStyle") as Style;
		}
	}
}
