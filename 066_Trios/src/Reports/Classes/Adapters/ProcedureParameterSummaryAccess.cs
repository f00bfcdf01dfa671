namespace Trios.Reports.Classes.Adapters
{
	using System.Collections.Generic;
	using CalroVex.Common.General;
	using CalroVex.Common.RenmeDor;
	using CalroVex.CommonComponents.General;
	using CalroVex.CommonComponents.ResultsHandler;
	using CalroVex.Utils;
	using Trios.Reports.Interfaces;

	/// <summary>
	/// Binds a ResultsDoc to a ResultsXSort via the IResultsDoc interface to provide access to
	/// report parameters for generation of procedure views.
	/// </summary>
	internal class ProcedureParameterSummaryAccess : IResultsDocParameterAccess
	{
		/// <summary>
		/// The ResultsDoc from which to extract report parameters.
		/// </summary>
		private IExperimentProcedureParameters ParameterAccess { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ProcedureParameterSummaryAccess" /> class.
		/// </summary>
		/// <param name="resultsDoc">
		/// The results document used to create the <see cref="ParameterAccess" />
		/// </param>
		public ProcedureParameterSummaryAccess(IResultsDoc resultsDoc)
		{
			// This check must run before Results is read from the document.
			CheckParameter.ForNull(resultsDoc, "Caller passed bad argument. The results document must not be null");
			// The cast yields null when the results object lacks the interface, and the next check
			// rejects that.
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
			// The entries from the source are copied into a new list, and the source entries are
			// never changed.
			IReadOnlyList<ParameterInformation> parameters =
				ParameterAccess.GetProcedureParameters(exportModes);

			IParameterInformationList result = new ParameterInformationList(exportModes);

			foreach (ParameterInformation parameterInformation in parameters)
			{
				// Entries with a null value are passed through as they are, so that IndexOf is not
				// called on null.
				if (parameterInformation.Value == null)
				{
					result.Add(parameterInformation);
				}
				else
				{
					// Only "\n" is searched for. A value that uses only "\r" line breaks is kept
					// whole, while for a "\r\n" break the trailing "\r" is removed by the trim.
					int index = parameterInformation.Value.IndexOf("\n");
					if (index >= 0)
					{
						// Only the first line is kept. For example, "Ramp:\n10 °C/min" becomes
						// "Ramp", and "\nabc" becomes an empty string.
						string tmp = parameterInformation.Value.Substring(0, index).Trim();
						if (tmp.Length >= 1)
						{
							// One trailing colon is removed and the result is trimmed again, so
							// "Step 1 :" becomes "Step 1".
							if (tmp[tmp.Length - 1] == ':')
							{
								tmp = tmp.Substring(0, tmp.Length - 1).Trim();
							}
						}

						// UpdateWith produces the entry that is added, with the shortened text as
						// its value.
						result.Add(parameterInformation.UpdateWith(value: tmp));
					}
					else
					{
						result.Add(parameterInformation);
					}
				}
			}

			return result;
		}
	}
}
