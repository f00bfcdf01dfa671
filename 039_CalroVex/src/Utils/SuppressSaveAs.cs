/*
 * Two values only: SaveAs and Always equal Yes (1), Neither equals No (0).
 */
namespace CalroVex.Utils
{
  public enum SuppressSaveAs
  {
    No = 0,
    Yes = 1,
    SaveAs = Yes,
    Always = Yes,
    Neither = No,
  }
}
