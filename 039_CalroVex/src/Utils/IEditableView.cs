/*
 * Declares cut, copy, paste and delete, each paired with a Can property.
 */
namespace CalroVex.Utils
{
  public interface IEditableView
  {
    bool CanCut { get; }
    bool CanDelete { get; }
    bool CanPaste { get; }
    bool CanCopy { get; }

    void Cut();
    void Copy();
    void Paste();
    void Delete();
  }
}
