namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for all procedure parameters.
	/// </summary>
	internal class ProcedureSectionAdapter : AbstractExperimentSectionAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProcedureSectionAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="sectionIndex">
		/// The <see cref="int" /> index to this experiment field.
		/// </param>
		/// <param name="displayName">The <see cref="string" /> section display name.</param>
		public ProcedureSectionAdapter(ViewInformation viewInformation,
							int sectionIndex,
							string displayName)
			: base(viewInformation, sectionIndex, displayName, ElementType.Procedure)
		{
			// These checks run after the base constructor has already received viewInformation, so
			// they cannot guard anything the base does with it.
			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
			CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");

			// Create a ResultsDoc that can access the experiment parameter section .....

			ParameterAccess = new ProcedureParameterSummaryAccess(viewInformation.ResultsDoc);
		}
	}
}
