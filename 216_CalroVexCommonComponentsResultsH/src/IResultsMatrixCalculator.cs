using System;
using System.Collections.Generic;

using Variables=CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Interface for any object which is capable of calculating variables and points for a ResultsMatrix.
	/// </summary>
	public interface IResultsMatrixCalculator
	{
		// Back pointer
		ResultsMatrix Matrix { get ; }

		// Called to finish initializing before anyone can call CalculateValue.
		void InitializeCalculations ( );

		/// <summary>
		/// Return a default variable to place on one axis of the graph.  Matrix should not yet have been configured
		/// with a calculator when this is called.  The paired variable is not yet copmuted.
		/// </summary>
        Variables.GraphAxisDefaultsCollection DefaultGraphVariables { get; set; }
        /// <summary>
        /// Variable ids the spreadsheet shows by default; the order in the list is the display
        /// order the caller receives.
        /// </summary>
        List<Guid> DefaultSpreadsheetVariables { get; set; }
		/// <summary>
		/// isDerivedVariable lets the calculator choose a different default scale for derived
		/// columns of the same variable.
		/// </summary>
		AxisScaleTypes GetDefaultAxisScaleType ( Guid variableId, bool isDerivedVariable );

		/// <summary>
		/// Called by owning matrix to calculate individual values.  Implementer should call the appropriate
		/// matrix ValueChanged message when actually calculating.
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <returns></returns>
		ValueBase CalculateValue ( int variableIndex, int pointNumber );

		/// <summary>
		/// Called by owning matrix when a value is changed so that an object can update any necessary
		/// internal calculations.  Internal calculations are updated with either the passed in value or with
		/// the value of the point in this matrix.  If the value is to be taken from this matrix, the newValue field
		/// should be null.  Possibly newValue should always be null and implementors should be required to read the
		/// value directly from this matrix?
		/// </summary>
		/// <param name="variableIndex"></param>
		/// <param name="pointNumber"></param>
		/// <param name="newValue"></param>
		void ValueChanged ( int variableIndex, int pointNumber, double newValue, FromExperiment fromExperiment );
		/// <summary>
		/// One overload per stored value type, so the calculator receives the value without a
		/// conversion to double.
		/// </summary>
		void ValueChanged ( int variableIndex, int pointNumber, float newValue, FromExperiment fromExperiment );
		void ValueChanged ( int variableIndex, int pointNumber, long newValue, FromExperiment fromExperiment );
		void ValueChanged ( int variableIndex, int pointNumber, DateTime newValue, FromExperiment fromExperiment );
		void ValueChanged ( int variableIndex, int pointNumber, string newValue, FromExperiment fromExperiment );
		void ValueChanged ( int variableIndex, int pointNumber, Guid newValue, FromExperiment fromExperiment );
		void ValueChanged ( int variableIndex, int pointNumber, bool newValue, FromExperiment fromExperiment );
		void ValueChanged ( int variableIndex, int pointNumber, short newValue, FromExperiment fromExperiment );
		/// <summary>
		/// FromExperiment tells the calculator whether the change came from acquisition or from an
		/// edit.
		/// </summary>
		void ValueChanged ( int variableIndex, int pointNumber, int newValue, FromExperiment fromExperiment );

		/// <summary>
        /// Called by matrix when first created so that the calculator can add standard variables.
		/// </summary>
        void AddStandardFundamentalVariables ( );

        // Lets matrix tell calculator to add all predefined extended variables.
        void AddExtendedFundamentalVariables();

		/// <summary>
		/// Called by matrix when calculator attached after matrix is assigned so that the calculator can add any supported computed variables.
		/// </summary>
		void AddAvailableCalculatedVariables ( );

		/// <summary>
		/// Called by the matrix when sent to a Doc.  The matrix only knows which standard and computed variables to add,
		/// the Doc knows which variables to add that users requested by default.
		/// </summary>
		void AddDefaultVariables ( );

        /// <summary>
        /// Invoked by matrix delegate variables that can't be updated by user and are not computed. (temprature, gas flow, etc)
        /// </summary>
        /// <param name="variable">guid of column that is added</param>
        /// <returns>True if the column that was added is a standard variable.</returns>
        bool IsStandardVariable(Guid variable);

        /// <summary>
        /// Invoked by matrix.IsVariableUserEditable to determine if the specified variable is considered      
        /// to be "standard" and not calculated such that the user is allowed to edit it.
        /// </summary>
        /// <returns></returns>
        bool IsVariableUserEditable(Guid variable);

        /// <summary>
        /// Invoked by the matrix to determine if the specific variable is marked as a standard engineering
        /// variable that should by suppressed in the Displayed Variables box.
        /// </summary>
        /// <param name="variable"></param>
        /// <returns></returns>
        bool IsSuppressedEngineeringVariable(Guid variable);

		/// <summary>
        /// Called any time a variable is added.  Implementer may implement this if necessary.
		/// </summary>
		/// <param name="variable"></param>
		void VariableAdded ( Guid variable );

		/// <summary>
		/// Implementer should strongly consider implementing these methods.  Should be called after the
		/// AddStandardFundamentalVariables method has been called or the implementer may return incorrect values.
		/// </summary>
		bool CanUserDeletePoints { get ; }

		/// <summary>
		/// Implementer should strongly consider implementing these methods.  Should be called after the
		/// AddStandardFundamentalVariables method has been called or the implementer may return incorrect values.
		/// </summary>
		bool CanUserInsertPoints { get ; }

		/// <summary>
		/// For doing analysis to find calculated scalar values based on another doc (not the matrices).
		/// </summary>
		double GetCalculatedScalarValue ( Guid scalarIds );

        /// <summary>
        /// Called when run log analysis has completed on a doc.  Essentially calculates the order which models were
		/// actually done so that they may be displayed in the analysis dialog.
        /// 
        /// Internally, the implementer must engage in an ordering scheme which works as follows and also correctly maintains
        /// the state of any interdependent models.  A model is "settable" if it has not been analyzed OR it has all of its
        /// valid range variables settable.  A model is "valid" if it has not been analyzed OR it has all of its valid range
        /// variables valid.  Examine models from the top of the list looking for a settable & valid but unanalyzed model to 
        /// apply set & accept on.  If found, go back up to the top of the list and look for a settable & valid but unanalyzed model, 
        /// rinse & repeat until no unsettable & unvalid models remain unanalyzed and set.
        /// </summary>
        /// <param name="modelIds"></param>
        /// <param name="modelNames"></param>
		void GetAnalysisModelOrder ( List<Guid> modelIds, List<String> modelNames );

		/// <summary>
		/// A calculator may return true here if it can calcualte normalized and partially normalized variables.  If necessary,
		/// other case note and implement with percentElapsed is flagged.
		/// </summary>
		bool CanCalculateNormalizedVariables { get; }

        /// <summary>
        /// Often, one variable should be used over some other equivalent variable if possible.  For instance using Time in one
        /// 1 zone and Real_Time in another.  This important if you're writing a script that knows variable values
        /// from a specific zone, but you need to apply it to some arbitrary matrix.
        /// </summary>
        /// <param name="variable">Desired variable.</param>
        /// <param name="hintVariable">Independent or zone variable to return back based on this zone type.</param>
        /// <returns>Variable to use instead of the requested variable</returns>
		Guid PreferredEquivalentVariable ( Guid variable, Guid hintVariable );
	}
}
