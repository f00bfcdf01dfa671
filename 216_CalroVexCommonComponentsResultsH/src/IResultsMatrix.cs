using System;

// General
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// A collection of all columns of data returned after a run, as well as value, point and column attachments, to do items and 
    /// calculator state.
    /// </summary>
    public interface IResultsMatrix : IResultsMatrixDataRead, 
                                      IResultsMatrixDataWrite, 
                                      IResultsMatrixDataReadWrite,
                                      IResultsMatrixComments,
                                      IResultsMatrixAttachments,
                                      IResultsMatrixBookmarks,
                                      IResultsMatrixDataReadWriteEx,
                                      IResultsMatrixToDo,
                                      ICloneable,
                                      IDeepCopyableFrom,
                                      IVeryFastSerializable,
                                      ITransactionable,
                                      IDisposable,
                                      IGraphLegendAndTextItems
    {
        /// <summary>
        /// Unique id of this matrix.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Back pointer to the parent ResultsZone which owns this matrix.
        /// </summary>
        ResultsZone Zone { get; }

        /// <summary>
        /// Back pointer to the parent ResultsFile which owns this matrix (can be null if matrix is not yet parented).
        /// </summary>
        ResultsFile File { get; }
    }
}
