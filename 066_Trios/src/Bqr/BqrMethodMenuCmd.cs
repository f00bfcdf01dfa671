/*
 * String command identifiers for Bqr method menu actions. The value of each constant equals its
 * own name, so a command string matches the identifier that holds it.
 */
namespace Trios.Bqr
{
  public static class BqrMethodMenuCmd
  {
    public const string BqrMethodCreateNew = "BqrMethodCreateNew";
    public const string BqrMethodOpen = "BqrMethodOpen";
    public const string BqrMethodClone = "BqrMethodClone";
    public const string BqrMethodSave = "BqrMethodSave";
    public const string BqrMethodSaveAll = "BqrMethodSaveAll";
    public const string BqrMethodRefresMethodLists = "BqrMethodRefresMethodLists";
    public const string BqrMethodOpenEditor = "BqrMethodOpenEditor";
    public const string BqrMethodRefreshDirectory = "BqrMethodRefreshDirectory";
    public const string BqrMethodClose = "BqrMethodClose";
  }
}
