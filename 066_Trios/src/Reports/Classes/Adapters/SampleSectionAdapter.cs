namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for all sample parameters.
	/// </summary>
	internal class SampleSectionAdapter : AbstractExperimentSectionAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SampleSectionAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="sectionIndex">
		/// The <see cref="int" /> index to this experiment field.
		/// </param>
		/// <param name="displayName">The <see cref="string" /> section display name.</param>
		public SampleSectionAdapter(ViewInformation viewInformation,
							int sectionIndex,
							string displayName)
			: base(viewInformation, sectionIndex, displayName, ElementType.Sample)
		{
			// These checks run only after the base constructor has already used viewInformation.
			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");
			CheckParameter.ForNull(viewInformation.ResultsDoc, "Caller passed bad argument. The results document must not be null");

			// Create a ResultsDoc that can access the experiment parameter section .....

			ParameterAccess = new SampleParameterAccess(viewInformation.ResultsDoc);
		}
	}
}
