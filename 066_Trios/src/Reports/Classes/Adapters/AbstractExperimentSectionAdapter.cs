using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.Common.RenmeDor;
using CalroVex.Utils;
using Trios.Reports.Interfaces;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;

namespace Trios.Reports.Classes.Adapters
{
	/// <summary>
	/// The base class for all section adapters that relate to experiment parameters
	/// </summary>
	internal abstract class AbstractExperimentSectionAdapter : ParametersSectionAdapter
	{
		private const ParameterInformationExportMode ExportMode = ParameterInformationExportMode.ReportView;
		private IResultsDocParameterAccess _parameterAccess;

		/// <summary>
		/// The accessor that controls getting and setting parameters
		/// </summary>
		protected IResultsDocParameterAccess ParameterAccess
		{
			get { return _parameterAccess; }
			set
			{
				CheckParameter.ForNull(value, "Caller passed bad argument. The ParameterAccess must not be null");
				_parameterAccess = value;
				AssignParameters(ExportMode);
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="viewInformation">The information used to construct this object</param>
		/// <param name="sectionIndex">The index of this section within the experiment.</param>
		/// <param name="displayName">The name used to display this object</param>
		protected AbstractExperimentSectionAdapter(ViewInformation viewInformation, int sectionIndex, string displayName, ElementType elementType) 
			: base(viewInformation, displayName, sectionIndex, elementType)
		{
		}

		protected override void OnViewPropertyChanged(string propertyName)
		{
			int separatorIndex = propertyName.IndexOf(':');
			if (separatorIndex >= 0)
			{
				string propertyOwner = propertyName.Substring(0, separatorIndex);
				string id = propertyName.Substring(separatorIndex + 1);
				// A section also reacts to changes owned by its parent element type, since its
				// parameters come from the parent's list.
				if (propertyOwner == ElementType.ToString() || propertyOwner == ParentType.ToString())
				{
					OnParameterChanged(id);
					base.OnViewPropertyChanged(propertyName);
				}
			}
		}

		/// <summary>
		/// Returns the parameters between the header whose position among headers equals
		/// SectionIndex and the next header. Example: with headers at 0 and 3 among 6 entries,
		/// SectionIndex 1 yields entries 4 and 5. An index past the last header yields an empty
		/// list.
		/// </summary>
		protected IParameterInformationList GetSectionParameters(IParameterInformationList allParameters)
		{
			ParameterInformationList sectionParameters = new ParameterInformationList(allParameters.ExportModes);

			int visibleSectionIndex = 0;
			for (int i = 0; i < ((IReadOnlyCollection<ParameterInformation>)allParameters).Count; ++i)
			{
				if (((IReadOnlyList<ParameterInformation>)allParameters)[i].IsSectionHeader)
				{
					if (visibleSectionIndex == SectionIndex)
					{
						// The header itself is left out; copying starts just after it.
						CopyParametersUntilNextSection(allParameters, i + 1, sectionParameters);
						break;
					}

					visibleSectionIndex++;
				}
			}

			return sectionParameters;
		}

		private void CopyParametersUntilNextSection(IReadOnlyList<ParameterInformation> allParameters, int startIndex, IParameterInformationList parameters)
		{
			for (int j = startIndex; j < allParameters.Count; ++j)
			{
				ParameterInformation parameter = allParameters[j];
				if (parameter.IsSectionHeader)
					break;
				parameters.Add(parameter);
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
		/// Join the parameters from the ParameterAccess.
		/// </summary>
		/// <param name="exportModes"></param>
		protected virtual void AssignParameters(ParameterInformationExportMode exportModes)
		{
			// Only this section's slice of the full parameter list is kept.
			Parameters = GetSectionParameters(ParameterAccess.GetParameters(exportModes));
		}
	}
}
