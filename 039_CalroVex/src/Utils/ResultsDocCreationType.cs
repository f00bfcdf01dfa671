namespace CalroVex.Utils
{
  /// <summary>
  /// CreateViews, Add, and Display combine; for example, CreateViewsAddDisplay does all three.
  /// </summary>
  public enum ResultsDocCreationType
  {
    NoAction = 0,
    Add = 1,
    AddDisplay = 2,
    CreateViews = 3,
    CreateViewsAdd = 4,
    CreateViewsAddDisplay = 5,
  }
}
