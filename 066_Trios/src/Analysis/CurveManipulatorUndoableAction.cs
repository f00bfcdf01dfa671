/*
 * Undoable curve-manipulator actions; None is 0, and the rest are fixed at 10, 11 and 12.
 */
namespace Trios.Analysis
{
    public enum CurveManipulatorUndoableAction
    {
        None,
        AdjustData = 10,
        Accept = 11,
        Reject = 12
    }
}
