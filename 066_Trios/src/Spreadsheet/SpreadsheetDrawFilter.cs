/*
 * An Infragistics draw filter for the spreadsheet grid. GetPhasesToFilter asks only for the
 * after-draw phase of row-selector elements. DrawElement then paints a pushed right-pointing arrow
 * in the active row's selector, against its right edge, with the width taken from
 * SpreadsheetImageCache.
 */
using System.Drawing;

using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

using CalroVex.Common.General;

namespace Trios.Spreadsheet
{
    public class SpreadsheetDrawFilter : IUIElementDrawFilter

    {
        DrawPhase IUIElementDrawFilter.GetPhasesToFilter(ref UIElementDrawParams drawParams)
        {
            if (drawParams.Element is RowSelectorUIElement)
                return DrawPhase.AfterDrawElement;
            else
                return DrawPhase.None;
        }

        bool IUIElementDrawFilter.DrawElement(DrawPhase drawPhase, ref UIElementDrawParams drawParams)
        {
            if (drawPhase == DrawPhase.AfterDrawElement && drawParams.Element is RowSelectorUIElement)
            {
                UltraGridRow row = (UltraGridRow)drawParams.Element.GetContext(typeof(UltraGridRow));

                // we only draw on it the active row:
                if (row.IsActiveRow)
                {
                    var w = SpreadsheetImageCache.Instance.ImageWidth;
                    // The arrow box is as tall as the selector and ends at its right edge, for
                    // example from Right minus 16 to Right when the image width is 16.
                    var rect = new Rectangle(drawParams.Element.Rect.Right - w, drawParams.Element.Rect.Top, w, drawParams.Element.Rect.Height);
                    drawParams.DrawArrowIndicator(System.Windows.Forms.ScrollButton.Right, rect, UIElementButtonState.Pushed);
                    // Returning true marks the element as drawn by the filter; other rows return
                    // false.
                    return true;
                }
            }
            return false;
        }
    }
}
