using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// A to-do item for the user to enter pertaining to a matrix.
    /// </summary>
    public interface IResultsMatrixToDo
    {
        /// <summary>
        /// True if the matrix has a calculator and supports the calculator active flag.
        /// </summary>
        bool CalculatorPresent { get; }

        /// <summary>
        /// If present, is the calculator currently active?
        /// </summary>
        bool CalculatorActive { get; set; }

		#region Event groups

        /// <summary>
        /// Matrix change notifications are raised through this manager as ResultsMatrixEventType
        /// values.
        /// </summary>
        TransactedEventsManager Events { get; }

		#endregion


    }
}
