/*
 * Declares a single readable and writable Text property and nothing else.
 */
namespace CalroVex.Utils
{
  public interface IErrorDisplay
  {
    string Text { get; set; }
  }
}
