/*
 * Declares six file-open actions with explicit values from 0 to 5.
 */
namespace CalroVex.Utils
{
  public enum OnFileOpen
  {
    NoAction = 0,
    Display = 1,
    NewFile = 2,
    CopyAndOpenInPlace = 3,
    SwitchToResultsManager = 4,
    AlwaysOpen = 5,
  }
}
