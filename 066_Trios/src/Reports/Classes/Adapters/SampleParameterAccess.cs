namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.Common.RenmeDor;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Utils;
	using Trios.Reports.Interfaces;

	/// <summary>
	/// Binds a ResultsDoc to a ResultsXSort via the IResultsDoc interface to provide access to
	/// report parameters for generation of sample views.
	/// </summary>
	internal class SampleParameterAccess : IResultsDocParameterAccess
	{
		/// <summary>
		/// The ResultsDoc from which to extract report parameters.
		/// </summary>
		private IExperimentSampleParameters ParameterAccess { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="SampleParameterAccess" /> class.
		/// </summary>
		/// <param name="resultsDoc">
		/// The results document used to create the <see cref="ParameterAccess" />
		/// </param>
		public SampleParameterAccess(IResultsDoc resultsDoc)
		{
			CheckParameter.ForNull(resultsDoc, "Caller passed bad argument. The results document must not be null");
			// The cast yields null when the results object lacks the interface, and the next check
			// rejects that at construction.
			ParameterAccess = resultsDoc.Results as IExperimentSampleParameters;
			CheckParameter.ForAsFailure(ParameterAccess, "The results file must support IExperimentSampleParameters");
		}

		/// <summary>
		/// Gets the sample parameters.
		/// </summary>
		/// <param name="exportModes">exclude or include hidden parameters</param>
		/// <returns>list of sample parameters</returns>
		public IParameterInformationList GetParameters(ParameterInformationExportMode exportModes)
		{
			// Sample values are returned unchanged, with no first-line shortening, unlike the
			// procedure summary.
			return ParameterAccess.GetSampleParameters(exportModes);
		}
	}
}
