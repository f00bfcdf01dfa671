using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
    /// Describes primitives needed to read and modify column major data from IResultsMatrix objects.
	/// </summary>
    public interface IResultsMatrixDataReadWriteEx : IResultsMatrixDataReadWrite,
                                                     IResultsMatrixDataRead,
                                                     IResultsMatrixDataWrite
	{
		//---------------------------------------------------------
		// Typed GET methods for each basic type
		float GetFloat ( int variableIndex, int pointNumber );
		/// <summary>
		/// Index-based typed getters; the index must lie in 0 to VariableCount - 1.
		/// </summary>
		long GetLong ( int variableIndex, int pointNumber );
		bool GetBool ( int variableIndex, int pointNumber );
		DateTime GetDateTime ( int variableIndex, int pointNumber );
		string GetString ( int variableIndex, int pointNumber );
		Guid GetGuid ( int variableIndex, int pointNumber );
		short GetShort ( int variableIndex, int pointNumber );
		int GetInt ( int variableIndex, int pointNumber );

		//---------------------------------------------------------
		// Typed Get methods by name

		float GetFloat ( Guid variable, int pointNumber );
		/// <summary>
		/// Guid-based typed getters locate the column by variable first, which costs a lookup on
		/// every call.
		/// </summary>
		long GetLong ( Guid variable, int pointNumber );
		bool GetBool ( Guid variable, int pointNumber );
		DateTime GetDateTime ( Guid variable, int pointNumber );
		string GetString ( Guid variable, int pointNumber );
		Guid GetGuid ( Guid variable, int pointNumber );
		int GetInt ( Guid variable, int pointNumber );
		short GetShort ( Guid variable, int pointNumber );

		/// <summary>
		/// Returns the underlying storage type for the column for the given variable.
		/// </summary>
		/// <param name="variable"></param>
		/// <returns></returns>
		General.ValueStorageType GetColumnStorageType ( Guid variable );
		/// <summary>
		/// Index form of the storage type query, avoiding a Guid lookup in loops.
		/// </summary>
		General.ValueStorageType GetColumnStorageType ( int index );

		//---------------------------------------------------------
		// Column flag manipulation.

		void SetColumnHiddenFromUser ( Guid variable, bool hidden );

		/// <summary>
		/// Returns the column flags as a combined value.
		/// </summary>
		ResultsColumnFlags GetColumnFlags ( int index );

		/// <summary>
		/// Stored flags persist with the file; the unstored overloads below describe properties
		/// that are not saved.
		/// </summary>
		bool GetColumnFlag ( Guid variable, ResultsColumnStoredFlags flag );
		bool GetColumnFlag ( int index, ResultsColumnStoredFlags flag );

		/// <summary>
		/// SetColumnFlag takes only an index, so resolve a Guid with GetVariableIndex first.
		/// </summary>
		void SetColumnFlag ( int index, ResultsColumnStoredFlags flag );

		/// <summary>
		/// Unstored flags such as Calculated and NotStoredWithFile come from the column's variable
		/// definition.
		/// </summary>
		bool GetColumnFlag ( Guid variable, ResultsColumnUnstoredFlags flag );
		bool GetColumnFlag ( int index, ResultsColumnUnstoredFlags flag );

		/// <summary>
		/// Unstored flags are not written to the file, so anything set here is not saved with the
		/// matrix.
		/// </summary>
		void SetColumnFlag ( int index, ResultsColumnUnstoredFlags flag );

		//---------------------------------------------------------
        // Query calculator capability.

        /// <summary>
        /// Return the default graph variables list if present.
        /// </summary>
        CalroVex.CommonComponents.Variables.GraphAxisDefaultsCollection GetDefaultGraphVariables();

		/// <summary>
        /// Return the default spreadsheet variables list if present.
		/// Document should not cache this list as calculation may have been started since this method is called.
		/// </summary>
		/// <returns></returns>
		List<Guid> GetDefaultSpreadsheetVariables ( );

		/// <summary>
		/// Return the value of the graph scale type for this variable on the X-Axis if this matrix supports it.
		/// </summary>
		/// <param name="variableId"></param>
		/// <returns></returns>
		General.AxisScaleTypes GetDefaultAxisScaleType(Guid variableId, bool isDerivedVariable);

		//---------------------------------------------------------
		// Query set of columns

		/// <summary>
		/// Called just after a DM is first made by a class factory so that the calculator can add
		/// standard variables.
		/// </summary>
		void AddDefaultVariables ( );

        /// <summary>
        /// Ask the calculators to add only what variables it can calculate.
        /// </summary>
		void AddAvailableCalculatedVariables ( );

        // Left to tell the instrument calculator the DM does not support calculations.
		void AddStandardFundamentalVariables ( );

        /// <summary>
        /// Adds the predefined extended variables after the standard fundamental set.
        /// </summary>
        void AddExtendedFundamentalVariables();

        /// <summary>
        /// Is this field user editable?
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
		bool IsVariableUserEditable ( Guid variable );

		/// <summary>
		/// Index form of the editable check, for loops over columns.
		/// </summary>
		bool IsVariableUserEditable ( int variableIndex );

        /// <summary>
        /// Determine if the indicated variable is a Standard Variable
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        bool IsVariableStandard(Guid variable);

		//---------------------------------------------------------
		// IDataModel functions that require queries on the column

		bool ContainsEquivalentDerivativeVariable ( Guid yVariable, Guid xVariable, Variables.DerivativeType type, out Guid equivalentVariable );

		/// <summary>
		/// Check to see if the specified column is a date time.
		/// </summary>
		bool IsColumnDateTime ( int variableIndex );

		/// <summary>
		/// Return true if the indicated column is stored with matrix versus dynamically calculated.
		/// </summary>
		/// <returns></returns>
		bool IsColumnStored ( int variableIndex );

		#region Point methods

		/// <summary>
		/// Returns the flags of a single point; the two-argument overload reads a block of count
		/// points.
		/// </summary>
		ResultsPointFlags GetPointFlags ( int pointNumber );
		ResultsPointFlags[] GetPointFlags ( int pointNumber, int count );
		/// <summary>
		/// One entry per point, from pointNumber to pointNumber + count - 1.
		/// </summary>
		bool[] GetValuesHidden ( int variableIndex, int pointNumber, int count );
		bool GetPointFlag ( int pointNumber, ResultsPointStoredFlags flag );
		/// <summary>
		/// Unstored point flags currently define only None.
		/// </summary>
		bool GetPointFlag ( int pointNumber, ResultsPointUnstoredFlags flag );
		#endregion

		//---------------------------------------------------------
		// Access to information specific to a calculator.

		bool GetCanUserDeletePoints ( );
		/// <summary>
		/// Reflects the calculator; ask only after the standard fundamental variables have been
		/// added.
		/// </summary>
		bool GetCanUserInsertPoints ( );

		//---------------------------------------------------------
		// Access to helper functions

		int FindNearestPreviousPointTo ( ResultsMatrix source, int pointNumber, Guid variableId );
		/// <summary>
		/// Searches the source matrix forward from pointNumber for the nearest point that has
		/// variableId.
		/// </summary>
		int FindNearestSubsequentPointTo ( ResultsMatrix source, int pointNumber, Guid variableId );

		/// <summary>
		/// modelIds and modelNames are filled in place in analysis order, paired by position.
		/// </summary>
		void GetAnalysisModelOrder ( List<Guid> modelIds, List<String> modelNames );
        /// <summary>
        /// Adds a row-number column to the matrix.
        /// </summary>
        void AddRowNumbers();

        /// <summary>
        /// Copy valid data from one row to another.  Null data destroys source row.  Undefined data sticks in destination row.  Empty data is ignored.
        /// </summary>
        /// <param name="otherMatrix">Matrix to read source row from</param>
        /// <param name="otherPointNumber">source row</param>
        /// <param name="thisPointNumber">destination row</param>
        /// <param name="variablesToCopy">a list with 0, 1, or more variables in it to copy or null (all variables) used for undefined data.  Don't include variables not present in this matrix!</param>
        void CopyPointFrom(ResultsMatrix otherMatrix, int otherPointNumber, int thisPointNumber, List<Guid> variablesToCopy);

        /// <summary>
        /// Copy valid data from one column to a list of columns.  Null data destroys destination rows.  Empty data clears destination rows.  Undefined data sticks in destination rows.  Best to clear row flags first so that hidden flags reset properly.
        /// </summary>
        /// <param name="fromVariable">variable to read from</param>
        /// <param name="toVariables">Variables to write to.</param>
        void CopyColumnToColumn(Guid fromVariable, List<Guid> toVariables);

		#region IDataModel Value Set functions

		/// <summary>
		/// Sets hidden state on all the rows in a column.
		/// </summary>
		void SetValuesHidden ( int variableIndex, int pointNumber, int count, bool[] hidden );
		/// <summary>
		/// The hidden array must hold at least count entries, one per point from pointNumber
		/// onward.
		/// </summary>
		void SetValuesHidden ( Guid variable, int pointNumber, int count, bool[] hidden );
		/// <summary>
		/// flags[i] applies to point pointNumber + i.
		/// </summary>
		void SetPointFlags ( int pointNumber, int count, ResultsPointFlags[] flags );

		/// <summary>
		/// Marks the point invalid; invalid points are excluded from graphing, interpolation and
		/// statistics.
		/// </summary>
		void SetPointInvalid ( int pointNumber );

		/// <summary>
		/// Clears the invalid mark set by SetPointInvalid.
		/// </summary>
		void SetPointValid ( int pointNumber );

        // Special cases of set value where we need to set a flag.
        void SetValue(int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No);
        /// <summary>
        /// FromExperiment defaults to No, so values written from acquisition must pass
        /// FromExperiment explicitly.
        /// </summary>
        void SetValue(int variableIndex, int pointNumber, long newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No);     

        /// <summary>
        /// Guid forms look up the column on each call; prefer index forms in bulk writes.
        /// </summary>
        void SetValue(Guid variable, int pointNumber, double newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, float newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, long newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, bool newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, DateTime newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, string newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, Guid newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, short newValue, FromExperiment fromExperiment = FromExperiment.No);
        void SetValue(Guid variable, int pointNumber, int newValue, FromExperiment fromExperiment = FromExperiment.No);

		#endregion

		/// <summary>
		/// Hides or shows the whole column, unlike SetValuesHidden, which works per point.
		/// </summary>
		void SetColumnHidden ( int variableIndex, bool hidden );
		void SetColumnModified ( int variableIndex, bool modified );
		/// <summary>
		/// When includeModifiedSinceCreation is true, the stored ModifiedSinceCreation flags are
		/// also cleared.
		/// </summary>
		void ClearAllModifiedFlags ( bool includeModifiedSinceCreation );
        /// <summary>
        /// Copies from the given object without its data values.
        /// </summary>
        void CopyFromNoData(object o);

		/// <summary>
		/// A calculator may return true here if it can calcualte normalized and partially normalized variables.  If necessary,
		/// other case note and implement with percentElapsed is flagged.
		/// </summary>
		bool CanCalculateNormalizedVariables { get; }

		/// <summary>
		/// A calculator may return true here if it supports adding variables to the secondary x-axis.
		/// </summary>
		bool SupportsDualXAxis { get; }

		//---------------------------------------------------------
		// Analysis intensive operations which may need to occur.

		/// <summary>
        /// Find the first data that is validly defined by the matrix for this variable and apply the results to the model.
		/// </summary>
		/// <param name="variable"></param>
		int GetFirstValidDefinedAndNotHiddenIndex(Guid variable);
		/// <summary>
		/// Counterpart of GetFirstValidDefinedAndNotHiddenIndex, searching from the end.
		/// </summary>
		int GetLastValidDefinedAndNotHiddenIndex(Guid variable);
		/// <summary>
		/// Returns one entry per point in the range startIndex to startIndex + count - 1;
		/// suppressInvalid also excludes points marked invalid.
		/// </summary>
		bool[] GetApplicableIndices(int variableIndex, bool suppressInvalid, int startIndex, int count);
        /// <summary>
        /// A point is applicable only when both columns qualify.
        /// </summary>
        bool[] GetApplicableIndices(int variableIndex1, int variableIndex2, bool suppressInvalid, int startIndex, int count);
        /// <summary>
        /// Generalises to any number of columns; every listed column must qualify.
        /// </summary>
        bool[] GetApplicableIndices(List<int> variableIndicies, bool suppressInvalid, int startIndex, int count);
	}
}
