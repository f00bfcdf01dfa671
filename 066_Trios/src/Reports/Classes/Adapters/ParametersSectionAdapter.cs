namespace Trios.Reports.Classes.Adapters
{
	using CalroVex.Common.RenmeDor;
	using CalroVex.CommonComponents.General;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for a full section of parameters.
	/// </summary>
	internal class ParametersSectionAdapter : ParameterListTableAdapter
	{
		/// <summary>
		/// Flags that establishes what type of parameters to include in the parameter information list.
		/// </summary>
		private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.ParameterExportWithDescription;

		/// <summary>
		/// Gets or sets the <see cref="int" /> index of the parent experiment section.
		/// </summary>
		protected int SectionIndex { get; set; }

		/// <summary>
		/// Gets or sets the type of the parent element from one the experiment types.
		/// </summary>
		protected ElementType ParentType { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ParametersSectionAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="title">The <see cref="string" /> title of the table.</param>
		/// <param name="sectionIndex">The <see cref="int" /> index to the parent experiment section.</param>
		/// <param name="parentType">The type of the parent element from one the experiment types.</param>
		public ParametersSectionAdapter(ViewInformation viewInformation, string title, int sectionIndex, ElementType parentType)
			: this(viewInformation, title, sectionIndex, parentType, new ParameterInformationList(ExportMode))
		{
			// No other action here.
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ParametersSectionAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="title">The <see cref="string" /> title of the table.</param>
		/// <param name="sectionIndex">The <see cref="int" /> index to the parent experiment section.</param>
		/// <param name="parentType">The type of the parent element from one the experiment types.</param>
		/// <param name="sectionParameters">The parameter list that makes up the section.</param>
		public ParametersSectionAdapter(ViewInformation viewInformation, string title,
										int sectionIndex, ElementType parentType, IParameterInformationList sectionParameters)
			: base(viewInformation, title, ElementType.Section, new ParameterInformationList(ExportMode))
		{
			// Check some parameters ...

			CheckParameter.ForNull(sectionParameters, "Caller passed bad argument. The sectionParameters must not be null");

			// Copy parameters ...

			Parameters = sectionParameters;
			// The list passed to the base constructor is replaced here, so the table reads the
			// caller's section list rather than an empty one built from ExportMode.
			SectionIndex = sectionIndex;
			// The stored index and parent type are what OptionalIndex and ParentElementType
			// report, so the section can be matched back to its place in the experiment.
			ParentType = parentType;
		}

		/// <summary>
		/// Gets the <see cref="int" /> index of the parent experiment section.
		/// </summary>
		public override int OptionalIndex
		{
			get
			{
				// This reports the caller-supplied section index, not a position within this
				// adapter's own parameter list.
				return SectionIndex;
			}
		}

		/// <summary>
		/// Gets the type of the parent element from one the experiment types.
		/// </summary>
		public override ElementType ParentElementType
		{
			get
			{
				// The parent type is reported here, while the base constructor is given
				// ElementType.Section as this adapter's own element type.
				return ParentType;
			}
		}
	}
}
