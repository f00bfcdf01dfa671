/*
 * Contract for a grid of values with a count, a limit, and add, remove and reset operations.
 */
namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public interface IGridEditExtended
  {
    int Count { get; }

    int MaxValues { get; }

    void AddValue();

    void RemoveValue();

    void Reset();
  }
}
