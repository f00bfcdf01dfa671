namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for the sample parameters table.
	/// </summary>
	internal class SampleTableAdapter : AbstractExperimentTableAdapter
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="SampleTableAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		public SampleTableAdapter(ViewInformation viewInformation)
			: base(viewInformation, Properties.Resources.SampleTitle, ElementType.Sample)
		{
			// Unlike the other adapters, ResultsDoc itself is not checked here. A null document is
			// caught instead by SampleParameterAccess.
			CheckParameter.ForNull(viewInformation, "Caller passed bad argument. The viewInformation must not be null");

			// Create a ResultsDoc that can access the sample parameter section .....

			ParameterAccess = new SampleParameterAccess(viewInformation.ResultsDoc);
		}
	}
}
