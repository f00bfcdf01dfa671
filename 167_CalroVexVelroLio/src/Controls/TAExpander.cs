using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// OpenSource controls does not have the style set into
	/// the ExpanderControl.
	/// </summary>
	public class TAExpander : Expander
	{
		public TAExpander() : base()
		{
			// FindResource throws when "TaExpanderStyle" is not reachable at construction time.
			Style = FindResource("TaExpanderStyle") as Style;
		}
	}
}
