namespace Trios.Reports.Classes.Adapters
{
	using System;
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for an inline content field with a "Procedure" category.
	/// </summary>
	internal class ProcedureFieldAdapter : AbstractExperimentFieldAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ProcedureFieldAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="displayName">The display name of the field to be shwon in the header (If requested).</param>
		/// <param name="additionalId">An additional <see cref="Guid" /> identifier used in this content.</param>
		/// <param name="valueIndex">A specific value index for this field, if applicable for the experiment.</param>
		/// <param name="valueId">The specific <see cref="Guid" /> value identifier for this field.</param>
		public ProcedureFieldAdapter(ViewInformation viewInformation,
						  string displayName, Guid additionalId, long valueIndex, Guid valueId)
			: base(viewInformation, displayName, additionalId, valueIndex, valueId, ElementType.Procedure)
		{
			// Check some parameters ...

			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
			// The results document is dereferenced below, so it is checked here. A missing
			// document is reported as a bad argument rather than as a null reference later.
			CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");

			// Create a ResultsDoc that can access the experiment parameter section .....

			ParameterAccess = new ProcedureParameterAccess(viewInformation.ResultsDoc);
		}
	}
}
