namespace CalroVex.Utils
{
  /// <summary>
  /// Each contextKey selects one navigation pane.
  /// </summary>
  public interface INavigationProvider
  {
    //should the navigation pane be displayed
    bool ShouldShowContext(string contextKey);
    //does the nav pane handle itself (ie build the controls)
    bool IsPaneOwnerDrawn(string contextKey);
    //get the pane if it exists
    object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip);
  }
}
