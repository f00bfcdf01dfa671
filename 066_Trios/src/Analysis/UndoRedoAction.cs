/*
 * Says whether an operation is being done, undone or redone.
 */
namespace Trios.Analysis
{
    public enum UndoRedoAction
    {
        Do,
        Undo,
        Redo
    }
}
