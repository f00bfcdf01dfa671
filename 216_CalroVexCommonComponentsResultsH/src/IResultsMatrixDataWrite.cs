using System;
using System.Collections.Generic;

using General = CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
    /// Describes primitives needed to read and write column major data from IResultsMatrix objects.  Differs from the ResultsReadWrite with
	/// its column style setters, setting flags instead of values along with the value, and setting column meta-data.
	/// </summary>
	public interface IResultsMatrixDataWrite
	{
		/// <summary>
		/// Same member as in IResultsMatrixDataRead; both interfaces resolve to one property.
		/// </summary>
		int PointCount { get; set; }
		/// <summary>
		/// Capacity is storage reserved ahead of PointCount, so rows can be added without
		/// regrowing.
		/// </summary>
		int Capacity { get; set; }

		//---------------------------------------------------------
		// Methods to set the flag of a value and its value.  Pass double.Nan to set the value undefined.
		// PointNumbers are zero based, integers.

		/// <summary>
		/// Sets the flag of a value at the given column and row, by variable name, to the given value.  Set "ValueUndefined"
		/// to true to specify that the value has not be assigned a valid value yet.  When the matrix is saved to disk,
		/// undefined values will be stored as either NaN of doubles or -1's of shorts and integers for putting the
		/// instrument SW in a mode where it can complete the test without a value for that particular row.
		/// </summary>
		/// <param name="variableIndex">Zero based index of the variable for which to set the value.</param>
		/// <param name="pointNumber">Point's value to set (zero based).</param>
		/// <param name="newValue">Value to assign.</param>
		void SetValue ( int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No );
		/// <summary>
		/// Writes pointCount values from newValues starting at startPointNumber; newValues must
		/// hold at least pointCount entries.
		/// </summary>
		void SetValues ( int variableIndex, int startPointNumber, int pointCount, double [ ] newValues, FromExperiment fromExperiment );

		//---------------------------------------------------------
		// Methods to insert and remove variables (columns).

        // Flags added to matrix.  All other values will be set to undefined.
        int AddVariable ( Guid variable );
		/// <summary>
		/// Lets the caller choose what the new column is filled with instead of the undefined
		/// value.
		/// </summary>
		int AddVariable ( Guid variable, ResultsColumn.DefaultValueType defaultValue );

        // Flags specify convenient things such as whether the variable is calculated (no composite variables).
		int AddVariable ( Guid variable, General.ValueStorageType storageType );
		/// <summary>
		/// isCalculated marks the column as computed by the calculator rather than entered.
		/// </summary>
		int AddVariable ( Guid variable, General.ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated );

		// Add with all parameters we can specify about a variable.
		int AddVariable ( Guid variable, General.ValueStorageType storageType, ResultsColumn.IsCalculated isCalculated, ResultsColumn.DefaultValueType defaultValue, bool forceStored = false);

        /// <summary>
        /// Removes the indicated column from the matrix.
        /// </summary>
        /// <param name="index">0-based index into the columns of the matrix.</param>
		void RemoveVariable ( int index );

        /// <summary>
        /// Removes the indicated column from the matrix.
        /// </summary>
        /// <param name="variable">Variable for which to remove the column.</param>
		void RemoveVariable ( Guid variable );

		/// <summary>
		/// Removes the indicated variables from the matrix.  Only loops through the list of indicies removing
		/// each variable in turn by calling the Remove methods.
		/// </summary>
        void RemoveVariables(List<Guid> variables);

		/// <summary>
        /// Removes all variables from the current matrix; use this to clear a matrix.
		/// </summary>
		void RemoveAllVariables ( );


		/// <summary>
        /// Removes all rows from the matrix.  Columns are not removed.
		/// </summary>
		void RemoveAllPoints ( );
		/// <summary>
		/// Removes one row; the count overload removes numberToDelete rows starting at pointNumber.
		/// </summary>
		void RemovePoint ( int pointNumber );
		void RemovePoint ( int pointNumber, int numberToDelete );

		/// <summary>
		/// Inserts before pointNumber and reports success as a bool, since a calculator may refuse
		/// point insertion.
		/// </summary>
		bool InsertPoint ( int pointNumber );
		bool AddPoint ( );
		/// <summary>
		/// Appends numberToInsert rows at the end.
		/// </summary>
		bool AddPoint ( int numberToInsert );
		/// <summary>
		/// forceNaN presumably fills the new rows with NaN; the default is false.
		/// </summary>
		bool InsertPoint ( int pointNumber, int numberToInsert, bool forceNaN = false);

		/// <summary>
		/// Sets the point invalid flag to the given value.
		/// </summary>
		/// <param name="pointNumber"></param>
		/// <param name="invalid"></param>
		void SetPointInvalid ( int pointNumber, bool invalid );
        /// <summary>
        /// Counterpart of SetPointInvalid(int, bool), with the sense of the bool reversed.
        /// </summary>
        void SetPointValid(int pointNumber, bool valid);

		#region Hidden column property

		/// <summary>
		/// Hides a single value; the point itself stays visible.
		/// </summary>
		void SetValueHidden ( int variableIndex, int pointNumber, bool hidden );
		/// <summary>
		/// Hides count values from startPointNumber with the same hidden state for all of them.
		/// </summary>
		void SetValuesHidden ( int variableIndex, int startPointNumber, int count, bool hidden );

        /// <summary>
        /// Guid form resolves the column by variable.
        /// </summary>
        void SetValueHidden(Guid variable, int pointNumber, bool hidden);
		#endregion

		#region Hidden point properties
		/// <summary>
		/// Hides the whole point, as opposed to single values within it.
		/// </summary>
		void SetPointHidden ( int pointNumber, bool hidden );
		#endregion
	}
}
