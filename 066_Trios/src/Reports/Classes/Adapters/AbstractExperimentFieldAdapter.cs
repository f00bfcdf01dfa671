using System;
using System.Linq;
using CalroVex.CommonComponents.General;
using Trios.Reports.Interfaces;
using CalroVex.Utils;
using Trios.Reports.Classes.ViewSupport;
using CalroVex.Common.RenmeDor;
using Trios.Reports.Enums;

namespace Trios.Reports.Classes.Adapters
{
	/// <summary>
	/// The base class for all field adapters that relate to experiment parameters
	/// </summary>
	internal abstract class AbstractExperimentFieldAdapter : FieldAdapter
	{
		private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.ReportView;
		private IResultsDocParameterAccess _parameterAccess;
		private readonly ElementType _elementType;

		/// <summary>
		/// The accessor that controls getting and setting parameters
		/// </summary>
		protected IResultsDocParameterAccess ParameterAccess
		{
			get { return _parameterAccess; }
			set
			{
				// Setting the accessor fetches the parameters at once, so a null accessor is
				// rejected before any lookup.
				CheckParameter.ForNull(value, "Caller passed bad argument. The ParameterAccess must not be null");
				_parameterAccess = value;
				AssignGetParameters(ExportMode);
			}
		}

		/// <summary>
		/// The  name used for this object when displayed
		/// </summary>
		protected string DisplayName { get; set; }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewInformation">The information used to construct this object</param>
		/// <param name="displayName">The name used to display this object</param>
		/// <param name="additionalId">The GUID of the ExperimentParameters used for all fields</param>
		/// <param name="valueIndex">The field index for this set of field contexts</param>
		/// <param name="valueId">The GUID the parameter used for this field</param>
		protected AbstractExperimentFieldAdapter(ViewInformation viewInformation, string displayName, Guid additionalId, long valueIndex, Guid valueId, ElementType elementType)
			: base(viewInformation, displayName, additionalId, valueIndex, valueId, elementType)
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

		protected override void OnViewPropertyChanged(string propertyName)
		{
			// View property names take the form "Owner:id"; names without a colon are ignored and
			// not forwarded.
			int separatorIndex = propertyName.IndexOf(':');
			if (separatorIndex >= 0)
			{
				string propertyOwner = propertyName.Substring(0, separatorIndex);
				string id = propertyName.Substring(separatorIndex + 1);
				// Only changes whose owner text matches this adapter's element type refresh the
				// parameters and are passed on.
				if (propertyOwner == ElementType.ToString())
				{
					// The parameters are refetched before the base class raises the change, so
					// listeners read fresh values.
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
			AssignGetParameters(ExportMode);
		}

		/// <summary>
		/// Join the parameters from the ParameterAccess.
		/// </summary>
		protected virtual void AssignGetParameters(ParameterInformationExportMode exportModes)
		{
			// Parameters are always fetched in report-view export mode through the constant passed
			// in.
			Parameters = ParameterAccess.GetParameters(exportModes);
		}
	}
}
