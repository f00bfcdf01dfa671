/*
 * Contract for an item that maps a point to a UIElement.
 */
using System.Windows;

namespace CalroVex.VelroLio.Controls
{
    public interface ISuperComboItem
    {
        UIElement HitTestSelection(Point pointToCheck);
    }
}
