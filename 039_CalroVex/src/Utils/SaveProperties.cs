namespace CalroVex.Utils
{
  /// <summary>
  /// No is zero, so default(SaveProperties) is No.
  /// </summary>
  public enum SaveProperties
  {
    No = 0,
    Yes = 1,
    // Names the main program's callers use; each asks for the settings to be saved.
    SaveNow = Yes,
    YesSaveProperties = Yes,
    SaveToXML = Yes,
    Save = Yes,
    All = Yes,
    Units = Yes,
    WorkspaceProperties = Yes,
  }
}
