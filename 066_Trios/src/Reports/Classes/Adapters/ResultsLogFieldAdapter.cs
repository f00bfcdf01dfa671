namespace Trios.Reports.Classes.Adapters
{
	using System;
	using System.Text;
	using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Adapters;
	using Trios.Reports.Classes.ViewSupport;
	using Trios.Reports.Enums;

	/// <summary>
	/// Defines an adapter class for an inline content field with a "ResultsLog" category.
	/// </summary>
	internal class ResultsLogFieldAdapter : ResultsLogAdapter, IFieldAdapter<ElementType>
	{
		/// <summary>
		/// The results log message code of the entries shown in this field.
		/// </summary>
		private const ushort CreatedMessageCode = 12018;

		/// <summary>
		/// Gets the <see cref="ViewInformation"/> instance that was used to create this object.
		/// </summary>
		private ViewInformation ViewInformation { get; }

		/// <summary>
		/// Initializes a new instance of the <see cref="ResultsLogFieldAdapter" /> type.
		/// </summary>
		/// <param name="viewInformation">
		/// Contains relevant information about the current document, report model and view.
		/// </param>
		/// <param name="displayName">The display name of the field to be shwon in the header (If requested).</param>
		/// <param name="additionalId">An additional <see cref="Guid" /> identifier used in this content.</param>
		/// <param name="valueIndex">A specific value index for this field, if applicable for the experiment.</param>
		/// <param name="valueId">The specific <see cref="Guid" /> value identifier for this field.</param>
		public ResultsLogFieldAdapter(ViewInformation viewInformation,
						   string displayName,
						   Guid additionalId,
						   long valueIndex,
						   Guid valueId)
			: base(viewInformation)
		{
			// Only the base viewInformation is used. displayName goes to FieldName, while
			// additionalId is accepted but not stored.
			ViewInformation = viewInformation;
			FieldName = displayName;
			ValueIndex = valueIndex;
			ValueId = valueId;
		}

		/// <summary>
		/// Gets the field name.
		/// </summary>
		public string FieldName
		{
			get;
		}

		/// <summary>
		/// Gets or sets the value index.
		/// </summary>
		public long ValueIndex
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the value identifier.
		/// </summary>
		public Guid ValueId
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the string formatted value of this object.
		/// </summary>
		public string Value
		{
			get
			{
				// The field is built from the whole log, because the base constructor gets the
				// default -1 bounds.
				StringBuilder result = new StringBuilder();

				for (int i = 0; i < NumRows; i++)
				{
					string messageCode = Cell(i, 0);

					// The code text comes from Cell, which uses the current culture, so it is
					// compared against the constant formatted the same way.
					if (messageCode == CreatedMessageCode.ToString())
					{
						// Each matching message is followed by "\n", including the last one. When
						// nothing matches, the result is an empty string.
						result.Append(Cell(i, 2));
						result.Append("\n");
					}
				}

				return result.ToString();
			}
		}
	}
}
