namespace CalroVex.Utils
{
  /// <summary>
  /// Called when a preference such as the unit mode changes.
  /// </summary>
  public interface IViewPreferences
  {
    //update the preferences in a view when it changes - ie the unit mode
    void UpdatePreferences();
  }
}
