using System;
using System.Diagnostics.CodeAnalysis;

using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.ApplicationSupport
{
	/// <summary>
	/// Application interface providing TRIOS application functionality to the TRIOS automation code
	/// </summary>
	public interface IAppAutomation
	{
		/// <summary>
		/// Boolean if TRIOS application is in Automated mode or not
		/// </summary>
		bool IsAutomated { get; }

		/// <summary>
		/// Indicate if running a Script or Automation Application (like Setup or Calibration)
		/// </summary>
		bool IsScriptContext { get; set; }

		/// <summary>
		/// Load a procedure file as a new procedure document
		/// </summary>
		/// <param name="fileName">Filename of procedure</param>
		/// <param name="resultsDoc">New results document containing the loaded procedure document and empty results file</param>
		/// <returns></returns>
		string LoadProcedureDocument(string fileName, IResultsDoc resultsDoc);

		/// <summary>
		/// Validate that a procedure exists in TRIOS using semantics based on procedure library information
		/// </summary>
		/// <param name="fileName">file name to validate</param>
		/// <returns>string with either path to valid procedure file or empty string</returns>
		string ValidateProcedureFileName(string fileName);

		/// <summary>
		/// Attempts to initiate a blank experiment but does not do so unless the environment and dirty state are as expected. When needed, call again with
		/// the corresponded documented added parameter combination to force the operation.
		/// </summary>
		/// <param name="displayName">The display name for the result file or null for default</param>
		/// <param name="forceReplaceDirty">When a dirty document exists, you can force a normal replacement operation.</param>
		/// <param name="errorCode">When unable to create the results document directly, a code and and optionally a rejectionMessage will be populated.</param>
		/// <param name="errorMessage">When unable to create the results document directly, a code and and optionally a rejectionMessage will be populated.</param>
		/// <param name="canForce">When unable to create the results document directly, this flag tells you whether or not a forceReplaceDirty call would
		/// execute the operation successfully (subject to other users executing operations between calls).</param>
		/// <returns>The new results file object to call SaveAs() and Run() against or null.</returns>
		[SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Conflicts with some external methods")]
		IResultsFile CreateBlankNotRunExperiment(string displayName, bool forceReplaceDirty,
			out string errorCode, out string errorMessage, out bool canForce);
	}
}
