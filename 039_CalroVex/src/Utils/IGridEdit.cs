/*
 * Declares indexed cell access with a lookup from cell back to its number, text and a default
 * value, and WPF routed events for cell and size changes.
 */
using System.Windows;

namespace CalroVex.Utils
{
  public interface IGridEdit
  {
    int GetCellCount { get; }
    object GetCell(int cellNumber);
    int CellNumberFromCell(object cell);
    string Text { get; set; }
    string DefaultValue { get; set; }

    event RoutedEventHandler CellChanged;
    event RoutedEventHandler GridSizeChanged;
  }
}
