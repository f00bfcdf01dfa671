namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.Common.RenmeDor;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Utils;
	using Trios.Reports.Interfaces;

	/// <summary>
	/// Binds a ResultsDoc to a ResultsXSort via the IResultsDoc interface to provide access to
	/// report parameters for generation of procedure views.
	/// </summary>
	internal class ProcedureParameterAccess : IResultsDocParameterAccess
	{
		/// <summary>
		/// The ResultsDoc from which to extract report parameters.
		/// </summary>
		private IExperimentProcedureParameters ParameterAccess { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ProcedureParameterAccess" /> class.
		/// </summary>
		/// <param name="resultsDoc">
		/// The results document used to create the <see cref="ParameterAccess" />
		/// </param>
		public ProcedureParameterAccess(IResultsDoc resultsDoc)
		{
			// This check must run before Results is read from the document.
			CheckParameter.ForNull(resultsDoc, "Caller passed bad argument. The results document must not be null");
			// The cast yields null when the results object lacks the interface, and the check on
			// the next line rejects that at construction rather than on first use.
			ParameterAccess = resultsDoc.Results as IExperimentProcedureParameters;
			CheckParameter.ForAsFailure(ParameterAccess, "The results file must support IExperimentProcedureParameters");
		}

		/// <summary>
		/// Gets the procedure parameters.
		/// </summary>
		/// <param name="exportModes">exclude or include hidden parameters</param>
		/// <returns>list of procedure parameters</returns>
		public IParameterInformationList GetParameters(ParameterInformationExportMode exportModes)
		{
			// The full procedure values are returned unchanged here. The summary variant of this
			// class is the one that shortens multi-line values.
			return ParameterAccess.GetProcedureParameters(exportModes);
		}
	}
}
