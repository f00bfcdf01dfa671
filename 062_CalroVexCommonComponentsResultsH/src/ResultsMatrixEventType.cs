/*
 * Lists the kinds of change a results matrix can signal: point and variable insertion and removal,
 * clearing, edits to values, flags, comments and attachments, dirty-state and reload notices, and
 * a few cell and formatting changes.
 */
using CalroVex.Common.ResultsHandler;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public enum ResultsMatrixEventType
    {
        InsertedPoints                                                      = 0
        ,RemovedPoints                                                      = 1
        ,InsertedVariables                                                  = 2
        ,RemovedVariables                                                   = 3

        ,MatrixCleared                                                      = 4
        ,ModifiedPointValues                                                = 5
        ,ModifiedPointFlags                                                 = 6
        ,ModifiedPointComments                                              = 7
        ,ModifiedPointAttachments                                           = 8

        ,ModifiedVariableFlags                                              = 9
        ,ModifiedVariableComments                                           = 10

        ,DirtyStateChanged                                                  = 11
        ,Reloaded                                                           = 12,
        /// <summary>
        /// CellDSA to TitleChanged continue at 13 through 17 without gaps, so every value from 0 to
        /// 17 has a name.
        /// </summary>
        CellDSA = 13,
        CellsAdded = 14,
        NotesChanged = 15,
        RowAdded = 16,
        TitleChanged = 17,
        // Members the main program's callers use.
        FormattingChanged = 1001,
        /// <summary>
        /// MatrixChanged and RangeChanged follow FormattingChanged at 1002 and 1003, leaving 18 to
        /// 1000 unnamed.
        /// </summary>
        MatrixChanged = 1002,
        RangeChanged = 1003,
    }
}
