/*
 * Declares the same undo and redo calls as IUndoableDoc, adding a Flush that takes objects to
 * remove, menu item handling, the last command and object, and a separate MacroDo.
 */
using System.Collections.Generic;

namespace CalroVex.Utils
{
  public interface IUndoableHelper
  {
    bool Do(IUndoRedoCommand cmd);
    bool Undo();
    bool Redo();
    void Flush();
    void Flush(List<object> toRemove);
    bool CanUndo();
    bool CanRedo();
    bool TweakMenuItem(MenuItemWrapper mi);
    bool HandleCmd(MenuItemWrapper mi);
    string UndoDescription { get; }
    string RedoDescription { get; }
    IUndoRedoCommand LastCmd { get; }
    object LastObject { get; }
    bool MacroDo(IUndoRedoCommand cmd);
  }
}
