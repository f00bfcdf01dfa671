/*
 * Declares three small contracts. One is an event for instrument accessor changes, one holds hook
 * and unhook calls for a table view form, and one holds the grid, table type and layout operations
 * a table view exposes.
 */
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinGrid;

namespace CalroVex.ThermalGeneral
{
  public interface IAccessorEvents
  {
    event XmlRpc.BaseInterface.Helpers.AccessorChanged InstAccessorChanged;
  }

  public interface ITATableViewEvents
  {
    void HookTableViewEvent(TATableViewForm tableView);
    void UnhookTableViewEvent(TATableViewForm tableView);
  }

  internal interface ITATableView
  {
    UltraGrid UltraGrid1 { get; }

    SyteRobleDoc.TableViewType TableType { get; }

    void ResetToDefaultProperties();
    void SaveLayout();

    bool LoadLayout();
  }
}
