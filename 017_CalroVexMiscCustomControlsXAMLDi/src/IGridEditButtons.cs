/*
 * Contract for add and remove buttons tied to an IGridEditExtended grid.
 */
namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface IGridEditButtons
  {
    bool ShowAddButton { get; set; }

    bool ShowRemoveButton { get; set; }

    void UpdateFunctionButtons();

    IGridEditExtended Grid { get; set; }
  }
}
