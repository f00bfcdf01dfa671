/*
 * Declares editable equation text and the underlying edit control, typed as object.
 */
namespace CalroVex.Utils
{
  public interface IEquationEdit
  {
    string Text { get; set; }
    object EditControl { get; }
  }
}
