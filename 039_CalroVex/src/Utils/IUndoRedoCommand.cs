namespace CalroVex.Utils
{
  /// This an interface for undo/redo commands - most commands implements this interface
  public interface IUndoRedoCommand : ICommand
  {
    /// <summary>
    /// Do runs the command for the first time, Redo reapplies it after an Undo, and each returns
    /// false on failure.
    /// </summary>
    bool Do();
    bool Undo();
    bool Redo();
    string Name();
  }
}
