using System.Windows;
using System.Windows.Controls;

namespace CalroVex.VelroLio.Controls
{
	/// <summary>
	/// OpenSource controls does not have the style set into
	/// the TextBlockControl.
	/// </summary>
	public class TATextBlock : TextBlock
	{
		public TATextBlock() : base()
		{
			// FindResource throws when "TaTextBlockStyle" is not reachable at construction time.
			Style = FindResource("TaTextBlockStyle") as Style;
		}
	}
}
