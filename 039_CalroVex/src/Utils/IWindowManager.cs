/*
 * Declares showing, closing and finding a document's window; closing also returns it.
 */
namespace CalroVex.Utils
{
  public interface IWindowManager
  {
    void DisplayDocumentWindow(IAppDoc document);
    IAppDocWindow CloseDocumentWindow(IAppDoc document);
    IAppDocWindow FindDocumentWindow(IAppDoc document);
  }
}
