/*
 * Declares three print line levels, valued 0 to 2.
 */
namespace CalroVex.Utils
{
  public enum PrintHeaderTypes
  {
    MainHeader = 0,
    SubHeader = 1,
    Regular = 2,
  }
}
