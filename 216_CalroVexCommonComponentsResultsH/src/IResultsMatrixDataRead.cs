using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
    /// Describes primitives needed to read column major data from IResultsMatrix objects.  A separate interface is used here so that
	/// calculators can be provided a write/read only.  Both calculators and IResultsMatrix objects inherit from this interface.
	/// </summary>
	public interface IResultsMatrixDataRead
	{

        //---------------------------------------------------------
		// Query total number of points and variables stored.

		/// <summary>
		/// Get or set the total number of points stored by the matrix.
		/// </summary>
		int PointCount { get; set; }

		/// <summary>
		/// Total number of variables stored by the matrix.
		/// </summary>
		int VariableCount { get; }

        //---------------------------------------------------------
		// Query column

		/// <summary>
        /// Return the guid indicating the variable type stored in the indicated column (zero-based index).  Returns
		/// Guid.Empty if no valid column found.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		Guid GetVariable ( int index );

		/// <summary>
        /// Return a list of all variables stored in the matrix.
		/// </summary>
		/// <returns></returns>
		List<Guid> GetVariables ( );

		/// <summary>
		/// Return a list of all variables stored in the matrix regardless of whether
		/// they are defined or not at any single point.
		/// </summary>
		/// <returns></returns>
        List<Guid> GetVariables(int flags, bool dontSuppressEngineering = false);

		/// <summary>
		/// Returns the index of the given variable.
		/// </summary>
		/// <param name="variable"></param>
		/// <returns>Variable index for the first column with the given guid, or -1 if nonefound.</returns>
		int GetVariableIndex ( Guid variable );

        /// <summary>
        /// Does this matrix contain this variable?
        /// </summary>
        /// <param name="variable">Guid to check for.</param>
        /// <returns>True if the variable exists in this matrix, false if not.</returns>
        bool ContainsVariable(Guid variable);

        /// <summary>
        /// True only when every variable in toFind is present in the matrix.
        /// </summary>
        bool ContainsVariables(List<Guid> toFind);

        /// <summary>
		/// Does this matrix contain this variable
		/// </summary>
		/// <param name="variable">Guid to check for.</param>
		/// <returns>True if the variable exists in this matrix, false if not.</returns>
		bool ContainsVariable ( Guid variable, out int foundIndex);

        //---------------------------------------------------------
		// Double Value Get

		/// <summary>
		/// Gets a value of double type at the given column and row by variable name.  Value is converted to a double
        /// when the return value is of a different underlying type.
		/// </summary>
		/// <param name="variable">>Variable for which to get the value.</param>
		/// <param name="pointNumber">Point's value to get (zero based).</param>
		/// <returns> Value or double.NaN or throws an exception.</returns>
		double GetDouble ( Guid variable, int pointNumber );

		/// <summary>
        /// Gets a value of double type at the given column and row by variable name.  Value is converted to a double
        /// when the return value is of a different underlying type.
		/// </summary>
		/// <param name="variableIndex">Zero based index of the variable for which to get the value.</param>
		/// <param name="pointNumber">Point's value to get (zero based).</param>
		/// <returns>Value or double.NaN or throws an exception.</returns>
		double GetDouble ( int variableIndex, int pointNumber );

        /// <summary>
        /// Reads count consecutive points starting at pointNumber; checkForUndefined controls
        /// whether undefined values are checked, which costs per point.
        /// </summary>
        double[] GetDoubles(Guid variable, int pointNumber, int count, bool checkForUndefined = true);
        /// <summary>
        /// Index-based form of the batch read; the index must lie between 0 and VariableCount - 1.
        /// </summary>
        double[] GetDoubles(int variableIndex, int pointNumber, int count, bool checkForUndefined = true);

        /// <summary>
        /// Tests the column's storage type, so GetDouble conversions are meaningful only for
        /// numeric columns.
        /// </summary>
        bool IsColumnNumeric(int variableIndex);
        bool IsColumnNumeric(Guid variableId);
	}
}
