using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using Trios.Reports.Interfaces;
using Trios.Reports.Classes.ViewSupport;
using static Trios.Reports.Classes.ViewSupport.ViewInformation;
using Trios.Reports.Enums;

namespace Trios.Reports.Classes.Adapters
{
	/// <summary>
	/// The base class for table adapters which report experiment parameters
	/// </summary>
	internal abstract class AbstractExperimentTableAdapter : AbstractTableAdapterBase
	{
		private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.ReportView;
		private IResultsDocParameterAccess _parameterAccess;
		private IReadOnlyList<ParameterInformation> _parameters;
		private readonly ElementType _elementType;

		/// <summary>
		/// The accessor that controls getting and setting parameters
		/// </summary>
		protected IResultsDocParameterAccess ParameterAccess
		{
			get
			{
				return _parameterAccess;
			}
			set
			{
				CheckParameter.ForNull(value, "Caller passed bad argument. The ParameterAccess must not be null");
				_parameterAccess = value;
				AssignParameters(ExportMode);
			}
		}

		/// <summary>
		/// The currently displayed parameters
		/// </summary>
		protected IReadOnlyList<ParameterInformation> Parameters
		{
			get { return _parameters; }
			// Section headers are stripped on every assignment, so table rows hold only real
			// parameters; null gives an empty list.
			set { _parameters = GetParametersExcludingSections(value, ExportMode); }
		}

		/// <summary>
		/// The  name used for this object when displayed
		/// </summary>
		protected string DisplayName { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewInformation">The information used to construct this object</param>
		/// <param name="displayName">The name used to display the element that this object represents</param>
		protected AbstractExperimentTableAdapter(ViewInformation viewInformation, string displayName, ElementType elementType) : base(viewInformation)
		{
			DisplayName = displayName;
			_elementType = elementType;
		}

		public override ElementType ElementType
		{
			get { return _elementType; }
		}

		/// <summary>
		/// The name of the experiment
		/// </summary>
		public override string Name
		{
			get { return DisplayName; }
		}

		public override int NumRows
		{
			// Row count matches the filtered list, so headers never produce rows.
			get { return (Parameters.Count); }
		}

		public override int NumColumns
		{
			get { return 2; }
		}

		public override IList<string> ColumnNames
		{
			get { return new string[] { "Parameter", "Value" }; }
		}

		public override string Cell(int row, int column)
		{
			string value = string.Empty;

			// Out-of-range or unused cells return an empty string instead of throwing; a negative
			// row or column is not covered by this check.
			if (row < Parameters.Count && column < 2)
			{
				if (column == 0)
				{
					value = Parameters[row].Name;
				}
				else
				{
					value = Parameters[row].Value;
					if (value != null)
					{
						// Values are trimmed and tabs become spaces. Example: " 5\t°C " becomes "5
						// °C".
						value = value.Trim().Replace("\t", " ");
					}
				}
			}

			return value;
		}

		/// <summary>
		/// Parameter tables do not support a table header
		/// </summary>
		public override bool IncludeTableHeader
		{
			get { return false; }
		}

		/// <summary>
		/// Parameter tables do not support a separate table title
		/// </summary>
		public override bool IncludeTitle
		{
			get { return false; }
		}

		protected override void OnViewPropertyChanged(string propertyName)
		{
			// Property names are read as "Owner:id"; only names whose owner is this table's
			// element type trigger a refresh.
			int separatorIndex = propertyName.IndexOf(':');
			if (separatorIndex >= 0)
			{
				string propertyOwner = propertyName.Substring(0, separatorIndex);
				string id = propertyName.Substring(separatorIndex + 1);
				if (propertyOwner == ElementType.ToString())
				{
					OnParameterChanged(id);
					base.OnViewPropertyChanged(propertyName);
				}
			}
		}

		/// <summary>
		/// The view's parameter settings have changed, thus update the parameter just changed.
		/// </summary>
		/// <param name="id">The parameter's name identifier</param>
		protected virtual void OnParameterChanged(string id)
		{
			AssignParameters(ExportMode);
		}

		/// <summary>
		/// Assign the parameters from the ParameterAccess.
		/// </summary>
		protected virtual void AssignParameters(ParameterInformationExportMode exportModes)
		{
			Parameters = ParameterAccess.GetParameters(exportModes);
		}

		private IParameterInformationList GetParametersExcludingSections(IEnumerable<ParameterInformation> parameters, ParameterInformationExportMode exportModes)
		{
			return parameters != null ? new ParameterInformationList(exportModes, parameters.Where(parameter => !parameter.IsSectionHeader)) : new ParameterInformationList(exportModes);
		}
	}
}
