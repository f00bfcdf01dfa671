/*
 * Builds the list of instrument-option parameters shown in data export for a results document.
 * Geometry parameters come first unless excluded. The options scalar pool is then flattened into
 * candidate buckets, and each bucket that the instrument options say to show becomes a section
 * header followed by its visible scalars, with related buckets folded in under the same header.
 * Each scalar becomes a ParameterInformation entry, formatted through its variable and units when
 * it has one and from its raw value and id otherwise, and each bucket's entries are sorted by
 * name.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.General.DataExport;
using CalroVex.Common.Variables.DataExport;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR
{
	/// <summary>
	/// Extracts custom parameters which show up in the export uxe. Summary info is excluded
	/// from the parameters provided here.
	/// </summary>
	internal class ResultsFileArParameters
	{
		/// <summary>
		/// Extracts parametr information from the document.
		/// </summary>
		public IParameterInformationList GetListOfParametersWithId(IAppDoc doc, ParameterInformationExportMode exportModes, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer,
			HashSet<ResultsParameterSection> excludedSections = null)
		{
			// Stays null when the document has no instrument, which only skips the options
			// sections below.
			IHasInstrument hasInstrument = doc as IHasInstrument;
			ParameterInformationList retVal = new ParameterInformationList(exportModes);

			// Geometry is the only section this method checks against excludedSections.
			if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.Geometry))
			{
				ParameterHelper.AddGeometryParameters(doc, retVal);
			}

			IArOptions options;
			// Options sections need all three: a document with options, an instrument, and that
			// instrument implementing IArOptions. Otherwise only geometry parameters are returned.
			if (doc is IHasOptions && hasInstrument != null && (options = hasInstrument.Instrument as IArOptions) != null)
			{
				var poolOfScalars = (doc as IHasOptions).Options.ScalarPool;
				List<ScalarBucket> bucketsToDisplay = GetBucketsToDisplay(poolOfScalars);
				for (int i = 0; i < bucketsToDisplay.Count; i++)
				{
					if (bucketsToDisplay[i] == null)
					{
						// this scalar bucket has already been processed 
						continue;
					}

					if (!options.DoShowSection(bucketsToDisplay[i].Id))
					{
						// this scalar bucket is not a candidate for display
						continue;
					}

					// Adds the section header only when the bucket has visible scalars, but the
					// bucket is cleared and its related buckets are merged either way.
					AddSection(bucketsToDisplay[i], options, retVal, dataExportFieldByScalarIdByScalarBucketIdContainer);
					ReadOnlyCollection<Guid> scalarBucketIdsToAdd = options.GetBucketsToDisplayWith(bucketsToDisplay[i].Id);
					// Cleared so that later passes of both loops treat this bucket as done.
					bucketsToDisplay[i] = null;

					// show all of the buckets that are related to the one being displayed
					for (int j = 0; j < bucketsToDisplay.Count; j++)
					{
						if (bucketsToDisplay[j] == null)
						{
							// this scalar bucket has already been processed 
							continue;
						}

						// The inner scan covers the whole list, so a related bucket earlier in the
						// list that DoShowSection rejected is still added here, without its own
						// header.
						if (scalarBucketIdsToAdd.Contains(bucketsToDisplay[j].Id))
						{
							ReadOnlyCollection<Guid> scalarIdsToNotDisplay = options.GetScalarsToHide(bucketsToDisplay[j]);

							// Related buckets add only their scalars, placed under the current
							// section header.
							AddScalarsFromBucket(bucketsToDisplay[j], scalarIdsToNotDisplay, retVal, dataExportFieldByScalarIdByScalarBucketIdContainer);
							bucketsToDisplay[j] = null;
						}
					}
				}
			}

			// An empty list is reported as null, not as an empty collection.
			return retVal.Count > 0 ? retVal : null;
		}

		private static List<ScalarBucket> GetBucketsToDisplay(ScalarPool scalarPool)
		{
			List<ScalarBucket> bucketsToDisplay = new List<ScalarBucket>();

			// Only the second and third levels below the main bucket are collected: its direct
			// children are walked but not added, and deeper levels are ignored. Each second-level
			// bucket is followed by its own children, for example A, A1, A2, B, B1.
			List<ScalarBucket> buckets = scalarPool.GetChildBuckets(scalarPool.MainBucket);
			foreach (var childBucket in buckets)
			{
				List<ScalarBucket> buckets2 = scalarPool.GetChildBuckets(childBucket);
				foreach (var childBucket2 in buckets2)
				{
					bucketsToDisplay.Add(childBucket2);

					List<ScalarBucket> buckets3 = scalarPool.GetChildBuckets(childBucket2);
					bucketsToDisplay.AddRange(buckets3);
				}
			}

			return bucketsToDisplay;
		}

		private void AddSection(ScalarBucket bucket, IArOptions options, IParameterInformationList parameterList, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
		{
			// A bucket with no visible scalars adds neither a header nor any entries.
			if (bucket.VisibleScalars.Count > 0)
			{
				// first add section
				ReadOnlyCollection<Guid> scalarIdsToNotDisplay = options.GetScalarsToHide(bucket);

				// The header uses the bucket id both as its id and, as a string, as its last
				// argument.
				parameterList.Add(ParameterInformation.CreateSection(GetBucketName(bucket), bucket.Id, default(CalroVex.Common.General.OptionalArgument<string>), bucket.Id.ToString()));

				AddScalarsFromBucket(bucket, scalarIdsToNotDisplay, parameterList, dataExportFieldByScalarIdByScalarBucketIdContainer);
			}
		}

		private void AddScalarsFromBucket(ScalarBucket bucket, ICollection<Guid> scalarsToIgnore,
			IParameterInformationList parameterList, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
		{
			if (bucket.VisibleScalars.Count > 0)
			{
				IVariablePreferences varPrefs = ApplicationHelper.VariablePreferences;

				// Without variable preferences nothing from the bucket is added.
				if (varPrefs != null)
				{
					Guid bucketId = bucket.Id;
					// Entries go to a temporary list first so they can be sorted before being
					// appended after the header.
					var parameterInformationList = new ParameterInformationList(parameterList.ExportModes);

					foreach (var scalar in bucket)
					{
						if (!scalar.Visible || scalarsToIgnore.Contains(scalar.Id))
						{
							continue;
						}

						// Scalars with no registered definition are dropped without an entry.
						ScalarDefinition def = CalroVex.CommonComponents.General.ScalarManager2.Instance.GetScalarDefinition(scalar.Id);

						if (def == null)
						{
							continue;
						}

						IVariableDisplay variable = null;
						// An empty variable id means no lookup. Such scalars, and any whose
						// variable is not found, fall to the no-variable form below.
						if (def.VariableId != Guid.Empty)
						{
							variable = ApplicationHelper.VariablesHandler.GetVariable(def.VariableId);
						}

						if (variable != null)
						{
							string name = variable.GetCurrentName(varPrefs);

							if (scalar.IsNumeric)
							{
								parameterInformationList.Add(GetParameterInformationNumeric(bucketId, scalar, variable, varPrefs, name, dataExportFieldByScalarIdByScalarBucketIdContainer));
							}
							else
							{
								parameterInformationList.Add(GetParameterInformationString(bucketId, scalar, variable, varPrefs, name, dataExportFieldByScalarIdByScalarBucketIdContainer));
							}
						}
						else
						{
							parameterInformationList.Add(GetParameterInformationNoVariable(scalar));
						}
					}

					// Sorting is per bucket, so merged related buckets each appear in their own
					// name order rather than interleaved. OrderBy is stable, so equal names keep
					// their bucket order.
					parameterList.AddRange(parameterInformationList.OrderBy(pi => pi, new ParameterInformationComparer()));
				}
			}
		}

		private class ParameterInformationComparer : IComparer<ParameterInformation>
		{
			public int Compare(ParameterInformation left, ParameterInformation right)
			{
				// Ordinal and case-insensitive, so Gap and gap compare equal and keep their
				// original order.
				return string.Compare(left.Name, right.Name, StringComparison.OrdinalIgnoreCase);
			}
		}

		private static ParameterInformation GetParameterInformationString(Guid scalarBucketId, CalroVex.CommonComponents.General.Scalar scalar, IVariableDisplay variable, IVariablePreferences variablePreferences, string name, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
		{
			// String scalars carry their raw string as the formatted value and pass no units.
			return ParameterInformationFromScalarFactory.CreateFromScalar(scalarBucketId, scalar, variable, variablePreferences, name, scalar.GetString(), null, null, dataExportFieldByScalarIdByScalarBucketIdContainer);
		}

		private static ParameterInformation GetParameterInformationNoVariable(CalroVex.CommonComponents.General.Scalar scalar)
		{
			if (scalar.IsNumeric)
			{
				double value = scalar.GetDouble();
				// The scalar id string serves as the name, and the value text follows the current
				// culture, so 1.5 prints as 1,5 under a comma-decimal culture.
				return ParameterInformation.CreateDouble(value, null, scalar.Id.ToString(), value.ToString(CultureInfo.CurrentCulture), scalar.Id);
			}

			return ParameterInformation.CreateString(scalar.GetString(), null, scalar.Id.ToString(), scalar.Id);
		}

		private static ParameterInformation GetParameterInformationNumeric(Guid scalarBucketId, CalroVex.CommonComponents.General.Scalar scalar, IVariableDisplay variable, IVariablePreferences preferences, string name, IDataExportFieldByScalarIdByBucketIdContainer dataExportFieldByScalarIdByScalarBucketIdContainer)
		{
			double scalarValue = scalar.GetDouble();
			string valueFormatted = variable.Format(scalarValue, preferences);
			var unitsTuple = variable.GetCurrentUnitsForStronglyTypedDataExport(preferences);
			string units = unitsTuple.Item1;
			string unitsCaption = unitsTuple.Item2;

			string formatted;
			// The caption is appended after a space only when present; for example, 12.5 with Pa
			// gives 12.5 Pa. The units string itself is passed separately.
			if (string.IsNullOrEmpty(unitsCaption))
			{
				formatted = valueFormatted;
			}
			else
			{
				formatted = valueFormatted + " " + unitsCaption;

			}

			return ParameterInformationFromScalarFactory.CreateFromScalar(scalarBucketId, scalar, variable, preferences, name, formatted, units, null, dataExportFieldByScalarIdByScalarBucketIdContainer);
		}

		private static string GetBucketName(ScalarBucket bucket)
		{
			// Falls back to the bucket id as text when the id matches none of the known option
			// buckets.
			string name = bucket.Id.ToString();

			if (bucket.Id == ArOptions.OptionsPoolId)
			{
				name = Properties.Resources.ParametersInstrumentOptions;
			}
			else if (bucket.Id == ArOptions.TemperatureOptionsBucketId)
			{
				name = Properties.Resources.ParametersTemperatureOptions;
			}
			else if (bucket.Id == ArOptions.InertiaOptionsBucketId)
			{
				name = Properties.Resources.ParametersInertiaOptions;
			}
			else if (bucket.Id == ArOptions.GapOptionsBucketId)
			{
				name = Properties.Resources.ParametersGapOptions;
			}
			else if (bucket.Id == ArOptions.ControlNormalForceOptionsBucketId)
			{
				name = Properties.Resources.ParametersNormalForceControl;
			}
			else if (bucket.Id == ArOptions.FlowOptionsBucketId)
			{
				name = Properties.Resources.ParametersFlowOptions;
			}
			else if (bucket.Id == ArOptions.OscillationOptionsBucketId)
			{
				name = Properties.Resources.ParametersOscillationOptions;
			}
			else if (bucket.Id == ArOptions.ConditioningOptionsBucketId)
			{
				name = Properties.Resources.ParametersConditioningOptions;
			}
			else if (bucket.Id == ArOptions.ExperimentAllStepsOptionsBucketId)
			{
				name = Properties.Resources.ParametersExperimentAllStepsOptions;
			}
			else if (bucket.Id == ArOptions.AcessoryOptionsBucketId)
			{
				name = Properties.Resources.ParametersAccessoryOptions;
			}

			return name;
		}
	}
}
