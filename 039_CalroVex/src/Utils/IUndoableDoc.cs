/*
 * Declares command-based undo and redo, with availability checks, Flush and description text.
 */
namespace CalroVex.Utils
{
  public interface IUndoableDoc
  {
    bool Do(IUndoRedoCommand cmd);
    bool Undo();
    bool Redo();
    bool CanUndo();
    bool CanRedo();
    void Flush();
    string UndoDescription { get; }
    string RedoDescription { get; }
  }
}
