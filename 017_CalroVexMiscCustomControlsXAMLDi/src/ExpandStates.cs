/*
 * Names the two states a node bar's ExpandState can take.
 */
namespace CalroVex.Misc.CustomControls.XAMLDialogTreeControl
{
  public enum ExpandStates
  {
    Expanded,
    Contracted
  }
}
