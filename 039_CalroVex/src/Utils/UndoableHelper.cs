using System.Collections.Generic;
using System.Linq;

namespace CalroVex.Utils
{
  /// <summary>
  /// A document's undo and redo history: commands done are kept on the undo list, commands
  /// undone on the redo list; doing a new command clears the redo list. It answers the
  /// EditUndo and EditRedo menu commands.
  /// </summary>
  public class UndoableHelper : IUndoableHelper
  {
    private const string UndoCommand = "EditUndo";
    private const string RedoCommand = "EditRedo";

    private readonly Stack<IUndoRedoCommand> _undo = new Stack<IUndoRedoCommand>();
    private readonly Stack<IUndoRedoCommand> _redo = new Stack<IUndoRedoCommand>();

    public bool Do(IUndoRedoCommand cmd)
    {
      if (cmd == null || !cmd.Do())
        return false;
      _undo.Push(cmd);
      _redo.Clear();
      LastCmd = cmd;
      return true;
    }

    public bool MacroDo(IUndoRedoCommand cmd)
    {
      return Do(cmd);
    }

    public bool Undo()
    {
      if (_undo.Count == 0)
        return false;
      IUndoRedoCommand cmd = _undo.Pop();
      bool done = cmd.Undo();
      if (done)
        _redo.Push(cmd);
      LastCmd = cmd;
      return done;
    }

    public bool Redo()
    {
      if (_redo.Count == 0)
        return false;
      IUndoRedoCommand cmd = _redo.Pop();
      bool done = cmd.Redo();
      if (done)
        _undo.Push(cmd);
      LastCmd = cmd;
      return done;
    }

    public void Flush()
    {
      _undo.Clear();
      _redo.Clear();
      LastCmd = null;
    }

    /// <summary>
    /// Drops the listed commands from both lists, keeping the order of the others.
    /// </summary>
    public void Flush(List<object> toRemove)
    {
      if (toRemove == null || toRemove.Count == 0)
        return;
      Remove(_undo, toRemove);
      Remove(_redo, toRemove);
      if (LastCmd != null && toRemove.Contains(LastCmd))
        LastCmd = null;
    }

    private static void Remove(Stack<IUndoRedoCommand> stack, List<object> toRemove)
    {
      // ToArray lists the top first; pushing back in reverse keeps the order.
      IUndoRedoCommand[] kept = stack.ToArray().Where(c => !toRemove.Contains(c)).ToArray();
      stack.Clear();
      for (int i = kept.Length - 1; i >= 0; i--)
        stack.Push(kept[i]);
    }

    public bool CanUndo()
    {
      return _undo.Count > 0;
    }

    public bool CanRedo()
    {
      return _redo.Count > 0;
    }

    public bool TweakMenuItem(MenuItemWrapper mi)
    {
      switch (mi.MenuCmd)
      {
        case UndoCommand:
          mi.Enabled = CanUndo();
          return true;
        case RedoCommand:
          mi.Enabled = CanRedo();
          return true;
      }
      return false;
    }

    public bool HandleCmd(MenuItemWrapper mi)
    {
      switch (mi.MenuCmd)
      {
        case UndoCommand:
          Undo();
          return true;
        case RedoCommand:
          Redo();
          return true;
      }
      return false;
    }

    /// <summary>
    /// The name of the command the next undo undoes, or an empty string.
    /// </summary>
    public string UndoDescription
    {
      get { return _undo.Count > 0 ? _undo.Peek().Name() : string.Empty; }
    }

    public string RedoDescription
    {
      get { return _redo.Count > 0 ? _redo.Peek().Name() : string.Empty; }
    }

    /// <summary>
    /// The command last done, undone or redone.
    /// </summary>
    public IUndoRedoCommand LastCmd { get; private set; }

    public object LastObject
    {
      get { return LastCmd; }
    }
  }
}
