/*
 * Identifies undoable results-document operations, with None at 0.
 */
namespace Trios
{
    public enum ResultsDocUndoableAction
    {
        None,
        Smooth = 10,
        /// <summary>
        /// Members without a value count up from Smooth: Reduce is 11, Trim 12, and so on up to
        /// TriggerRefreshGraphs at 25.
        /// </summary>
        Reduce,
        Trim,
        Keep,
        Manipulate,
        Shift,
        Rotate,
        BaselineSubtraction,
        LinearTransform,
        Desmear,
        AddUserScalar,
        RemoveUserScalar,
        ModifyUserScalar,
        RemoveAllUserScalars,
        LoadUserScalars,
        TriggerRefreshGraphs,

        ShowDialogAddition = 100,
    }
}
