/*
 * Supplies a status panel that starts in state zero, and a grid draw filter that puts a right
 * arrow in the active row's selector. The filter asks only for the foreground phase of row
 * selectors, and then handles that phase itself.
 */
using Infragistics.Win;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.Utils;

namespace CalroVex.ThermalGeneral 
{
	public sealed class TempStatPanel : ThermalStatPanelBase
	{
		public TempStatPanel( IStatusBarLabel theLabelIn ) : base( theLabelIn )
		{
			State = 0;
		}
	}

	public class TableViewDrawFilter : IUIElementDrawFilter
	{
		private readonly int rowSelectorWidth = 32;
		public TableViewDrawFilter(int rowSelectorWidth)
		{
			this.rowSelectorWidth = rowSelectorWidth;
		}
		DrawPhase IUIElementDrawFilter.GetPhasesToFilter(ref UIElementDrawParams drawParams)
		{
			if (drawParams.Element is Infragistics.Win.UltraWinGrid.RowSelectorUIElement)
				return DrawPhase.BeforeDrawForeground;

			return DrawPhase.None;
		}

		bool IUIElementDrawFilter.DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
		{
			if ((drawPhase == DrawPhase.BeforeDrawForeground) && (drawParams.Element is Infragistics.Win.UltraWinGrid.RowSelectorUIElement))
			{
				Infragistics.Win.UltraWinGrid.UltraGridRow row = (Infragistics.Win.UltraWinGrid.UltraGridRow)drawParams.Element.GetContext(typeof(Infragistics.Win.UltraWinGrid.UltraGridRow));
				if (row.IsActiveRow == true)
				{
					Rectangle rect = drawParams.Element.Rect;
					// The arrow is placed 20 pixels left of the selector width at the element's
					// own Y, so a width of 32 gives x = 12.
					rect.Location = new Point(rowSelectorWidth - 20, rect.Y);
					drawParams.DrawArrowIndicator(ScrollButton.Right, rect, UIElementButtonState.Checked);
				}
				// Returns true for every row selector, active or not, which skips their default
				// foreground drawing.
				return true;
			}

			return false; // false means not to short circuit this method call
		}
	}
}
