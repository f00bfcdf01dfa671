namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for the procedure parameters table.
	/// </summary>
	internal class ProcedureTableAdapter : AbstractExperimentTableAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProcedureTableAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		public ProcedureTableAdapter(ViewInformation viewInformation)
			: base(viewInformation, Properties.Resources.ProcedureTitle, ElementType.Procedure)
		{
			// This check runs after the base constructor, which is given the same viewInformation.
			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
			CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");

			// Create a ResultsDoc that can access the experiment parameter section .....

			ParameterAccess = new ProcedureParameterSummaryAccess(viewInformation.ResultsDoc);
		}
	}
}
