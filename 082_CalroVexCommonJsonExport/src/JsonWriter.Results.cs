/*
 * Writes analysis results as JSON through a JsonTextWriter, passing an immutable context
 * dictionary into every write call and returning the context each call produces. WriteResults
 * emits the processed data set from each zone's Matrix and the original data set from its
 * BackupMatrix, skipping zero and one rows respectively. Column data is built zone by zone. The
 * procedure-step and results-step id columns come first, then each matrix variable that resolves
 * and passes the sample filter. These columns are folded into transient collections keyed by
 * variable id, by per-zone column index and by unique field name. WriteRows then drives one shared
 * enumerator per column across all rows and disposes the enumerators at the end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.ResultsHandler;
using CalroVex.Common.Analysis;
using System.IO.Compression;
using System.CodeDom.Compiler;
using System.Security.Cryptography;
using CalroVex.Utils;
using Unit = CalroVex.Common.DataExportSchema.Unit;

namespace CalroVex.Common.JsonExport
{
	public static partial class JsonWriter
	{
		#region Private Methods
		/// <summary>
		/// Each data set is a composite property that carries a zone-to-matrix selector, a row-skip
		/// count and a classification id into WriteDataSet. The processed set is always classified
		/// "Latest". The original set's classification is computed from the context by
		/// DetermineBackupMatrixDataSetClassification. Both selectors cast the zone to
		/// IResultsZoneMain before reading its matrix.
		/// </summary>
		private static IImmutableDictionary WriteResults(JsonTextWriter writer, IImmutableDictionary context)
		{
			return writer.WriteJsonObject(
				context,
				(w, ctx) => w.WriteProperties(
					ctx,
					new PropertyDescriptor(
						Results.Processed,
						CreateCompositePropertyWriter<Func<IResultsZone, IResultsMatrixDataRead>, int, string>(
							(IResultsZone zone) => ((IResultsZoneMain)zone).Matrix,
							0,
							"Latest",
							WriteDataSet)),
					new PropertyDescriptor(
						Results.Original,
						CreateCompositePropertyWriter<Func<IResultsZone, IResultsMatrixDataRead>, int, string>(
							(IResultsZone zone) => ((IResultsZoneMain)zone).BackupMatrix,
							1,
							DetermineBackupMatrixDataSetClassification(ctx),
							WriteDataSet),
						false)));
		}

		/// <summary>
		/// Writes an object holding the classification id and a description looked up in
		/// DataSetClassificationType.DescriptionById under that same id.
		/// </summary>
		private static IImmutableDictionary WriteDataSetClassification(
			JsonTextWriter writer, 
			IImmutableDictionary context,
			string classificationId)
		{
			return writer.WriteJsonObject(
				context, 
				classificationId, 
				(w, ctx, classId) => w.WriteProperties(
					ctx, 
					new PropertyDescriptor(DataSetClassification.Id, CreateStringPropertyWriter(classId)),
					new PropertyDescriptor(DataSetClassification.Description, CreateStringPropertyWriter(DataSetClassificationType.DescriptionById.Get(classId)))));
		}

		/// <summary>
		/// The lambda's w.WriteDataSet call goes to a JsonTextWriter method or extension with that
		/// name, not back to this method, which has no this parameter. The selector, skip count and
		/// classification id are passed through unchanged.
		/// </summary>
		private static IImmutableDictionary WriteDataSet(
			JsonTextWriter writer, 
			IImmutableDictionary context,
			Func<IResultsZone, IResultsMatrixDataRead> getResultsMatrixFromResultsZone,
			int numberOfRowsToSkip,
			string classificationId)
		{
			return writer.WriteJsonObject(
				context, 
				getResultsMatrixFromResultsZone, 
				numberOfRowsToSkip,
				classificationId, 
				(w, ctx, getResultsMatrixFn, rts, ci) => w.WriteDataSet(ctx, getResultsMatrixFn, rts, ci));
		}

		private static IImmutableDictionary WriteResultsSteps(
			JsonTextWriter writer, 
			IImmutableDictionary context,
			IImmutableList resultsSteps)
		{
			// Each list element is cast to IImmutableDictionary and written as one object, in list
			// order. The context returned by one step's write becomes the input for the next step.
			return writer.WriteJsonArray(
				context,
				resultsSteps,
				(w, ctx, rs) => rs.Cast<IImmutableDictionary>().Aggregate(ctx, (c, r) => WriteResultsStep(w, c, r)));
		}

		private static IImmutableDictionary WriteResultsStep(
			JsonTextWriter writer,
			IImmutableDictionary context,
			IImmutableDictionary resultsStep)
		{
			return writer.WriteJsonObject(
				context,
				resultsStep,
				(w, ctx, rs) => w.WriteProperties(ctx, rs.CreateResultsStepPropertyEnumerable()));
		}

		/// <summary>
		/// Descriptors follow the field order of Schema.ResultsStep. A descriptor is dropped only
		/// when its Tag is the Exclude marker, and that comparison is by reference.
		/// </summary>
		private static IEnumerable<PropertyDescriptor> CreateResultsStepPropertyEnumerable(this IImmutableDictionary resultsStep)
		{
			return
				from Field field in Schema.ResultsStep.AsEnumerable()
				let pd = field.UseAsPropertyDescriptorOn(resultsStep)
				where pd?.Tag != (object)Exclude
				select pd;
		}

		/// <summary>
		/// Returns the three accumulators to the caller. The zone's column-index map is frozen into
		/// a persistent collection and stored under zoneIndex, so later zones cannot change it.
		/// </summary>
		private static (ITransientDictionary, ITransientDictionary, ITransientSet) CreateResultsZoneData(
			ITransientDictionary columnDataByVariableId,
			ITransientDictionary resultsColumnDataByColumnFieldNameByZoneIndex,
			ITransientSet uniqueColumnFieldNames,
			IResultsMatrixDataRead zoneResultsMatrix,
			int zoneIndex,
			Guid procedureStepId,
			Guid resultsStepId,
			IVariablesManager variablesManager,
			IVariablePreferences variablePreferences,
			int? multiSampleIndexToUse,
			IReadOnlyDictionary<Guid, int> sampleIndexByVariableId)
		{
			// Filled by the deconstruction below. Unlike the other two collections, it holds only
			// this zone's columns.
			ITransientDictionary colIndexByVarId;

			(columnDataByVariableId, colIndexByVarId, uniqueColumnFieldNames) = CreateResultsColumnsData(
				variablesManager,
				variablePreferences,
				multiSampleIndexToUse,
				sampleIndexByVariableId,
				columnDataByVariableId,
				uniqueColumnFieldNames,
				procedureStepId,
				resultsStepId,
				zoneResultsMatrix);

			return (
				columnDataByVariableId,
				resultsColumnDataByColumnFieldNameByZoneIndex.Associate(
					zoneIndex,
					colIndexByVarId.CreatePersistentCollection()),
				uniqueColumnFieldNames);
		}

		private static (ITransientDictionary, ITransientDictionary, ITransientSet) CreateResultsColumnsData(
			IVariablesManager variablesManager,
			IVariablePreferences variablePreferences,
			int? multiSampleIndexToUse,
			IReadOnlyDictionary<Guid, int> sampleIndexByVariableId,
			ITransientDictionary columnDataByVariableId,
			ITransientSet uniqueColumnFieldNames,
			Guid procedureStepId,
			Guid resultsStepId,
			IResultsMatrixDataRead resultsMatrix)
		{
			// The matrix PointCount is the row count, so each step-id column repeats its id once
			// per point.
			var resultsColumnEnumerable = CreateResultsColumnEnumerable(
				resultsMatrix,
				procedureStepId,
				resultsStepId,
				variablesManager,
				variablePreferences,
				resultsMatrix.PointCount,
				multiSampleIndexToUse,
				sampleIndexByVariableId);

			// Threads the three collections through every column; the middle dictionary starts
			// empty for each call and so holds only this zone's columns, while the other two
			// accumulate across zones.
			return resultsColumnEnumerable.Aggregate(
				(columnDataByVariableId, ImmutableDictionary.Empty.CreateTransientCollection(), uniqueColumnFieldNames),
				(collections, tuple) => AddResultsColumnIntoDictionaries(
					collections.Item1,
					collections.Item2,
					collections.Item3,
					tuple.Item1,
					tuple.Item2,
					tuple.Item3,
					tuple.Item4,
					variablePreferences));
		}
		
		private static IEnumerable<(ValueStorageType, Func<int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>, Variable)> CreateResultsColumnEnumerable(
			IResultsMatrixDataRead resultsMatrix,
			Guid procedureStepId,
			Guid resultsStepId,
			IVariablesManager variablesManager,
			IVariablePreferences variablePreferences,
			int rowCount,
			int? multiSampleIndexToUse,
			IReadOnlyDictionary<Guid, int> sampleIndexByVariableId)
		{
			// Column order is procedure-step id, then results-step id, then the matrix variables
			// in the order the matrix lists them. This order decides which column keeps a clashing
			// field name and which one gets the id suffix.
			return
				CreateStepIdResultsColumnEnumerable(rowCount, procedureStepId, Constants.ProcedureStepIdVariable)
				.Concat(CreateStepIdResultsColumnEnumerable(rowCount, resultsStepId, Constants.ResultsStepIdVariable))
				.Concat(CreateResultsColumnFilteringEnumerable(resultsMatrix, variablesManager, variablePreferences, multiSampleIndexToUse, sampleIndexByVariableId));
		}

		private static IEnumerable<(ValueStorageType, Func<int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>, Variable)> CreateResultsColumnFilteringEnumerable(
			IResultsMatrixDataRead resultsMatrix,
			IVariablesManager variablesManager,
			IVariablePreferences variablePreferences,
			int? multiSampleIndexToUse,
			IReadOnlyDictionary<Guid, int> sampleIndexByVariableId)
		{
			// Ids come from the matrix's variable-name list. An id is used only if the matrix
			// contains it and the variables manager resolves it to a Variable.
			return
				from t in
					resultsMatrix
						.GetVariables(ResultsMatrixProperty.VariableNames, false)
						.Select(vid =>
						{
							Variable variable;

							if (resultsMatrix.ContainsVariable(vid) && variablesManager.TryGetVariableById(vid, out variable))
							{
								var columnIndex = resultsMatrix.GetVariableIndex(vid);

								return (resultsMatrix[columnIndex], columnIndex, variable);
							}

							// Placeholder tuple for an unusable id; it is always filtered out by
							// the null-name check below.
							return (null, 0, null);
						})
				where !string.IsNullOrWhiteSpace(t.variable?.Name)
				where !(multiSampleIndexToUse != null && sampleIndexByVariableId.TryGetValue(t.variable.Id, out var sampleIndexFromVariable) && multiSampleIndexToUse != sampleIndexFromVariable)
				let resultsColumn = t.Item1
				let variable = t.variable
				let columnIndex = t.columnIndex
				let storageType = variable.IsSwitchText ? ValueStorageType.Text : resultsColumn.StorageType
				let createValueListEnumeratorFromResultsColumn = s_valueListDataByValueStorageType
					.Get<Tuple<Func<IResultsMatrixDataRead, int, IVariableDisplay, IVariablePreferences, int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>>>(storageType).Item1
				let createPropertyDescriptorFromResultsColumn = s_valueListDataByValueStorageType
					.Get<Tuple<Func<IResultsMatrixDataRead, int, IVariableDisplay, IVariablePreferences, int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>>>(storageType).Item2
				select (
					storageType,
					(Func<int, IEnumerator>)((numberOfRowsToSkip) => createValueListEnumeratorFromResultsColumn(
									resultsMatrix,
									columnIndex,
									variable,
									variablePreferences,
									numberOfRowsToSkip)),
					createPropertyDescriptorFromResultsColumn,
					variable);
		}

		private static IEnumerable<(ValueStorageType, Func<int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>, Variable)> CreateStepIdResultsColumnEnumerable(
			int rowCount,
			Guid stepId,
			Variable variable)
		{
			// Yields nothing for an id that does not pass the step-id check, so no step-id column
			// is written at all in that case.
			if (CheckIfGuidIsValidStepId(stepId))
			{
				var createPropertyDescriptorFromResultsColumn = s_valueListDataByValueStorageType
					.Get<Tuple<Func<IResultsMatrixDataRead, int, IVariableDisplay, IVariablePreferences, int, IEnumerator>, Func<string, IEnumerator, PropertyDescriptor>>>(ValueStorageType.Guid).Item2;

				// Boxed as a nullable Guid so the values match what the Guid writer from the
				// storage-type table consumes.
				var valueAsNullable = (Guid?)stepId;

				// For example, a zone with 100 points written with one row skipped yields 99
				// copies of the id.
				yield return (
					ValueStorageType.Guid,
					(numberOfRowsToSkip) => Enumerable.Repeat(valueAsNullable, rowCount - numberOfRowsToSkip).GetEnumerator(),
					createPropertyDescriptorFromResultsColumn,
					variable);
			}
		}

		private static (ITransientSet, string) CreateUniqueColumnFieldName(ITransientSet uniqueColumnFieldNames, Guid variableId, string columnFieldName)
		{
			if (uniqueColumnFieldNames.ContainsKey(columnFieldName))
			{
				// On a clash the variable id in "n" format (32 hex digits, no hyphens) is
				// appended, e.g. "Temp_C" becomes "Temp_C_" followed by the id. The suffixed name
				// itself is not checked again before being added.
				columnFieldName = $"{columnFieldName}_{variableId.ToString("n")}";
			}

			// The returned set must replace the caller's set, so later columns see this name as
			// taken.
			return (uniqueColumnFieldNames.Add(columnFieldName), columnFieldName);
		}

		private static string CreateColumnFieldName(
			string columnName,
			string unitName)
		{
            // A blank unit leaves the name unchanged, e.g. "Time" with unit "s" gives "Time_s" but
            // with no unit stays "Time".
            if (string.IsNullOrWhiteSpace(unitName))
            {
				return columnName;
			}

			return $"{columnName}_{unitName}";
		}

		/// <summary>
		/// Wraps the JsonTextWriter-level WriteColumnHeaders call in an object, passing the column
		/// data keyed by variable id.
		/// </summary>
		private static IImmutableDictionary WriteColumnHeaders(
			JsonTextWriter writer,
			IImmutableDictionary context,
			IImmutableDictionary columnDataByVariableId)
		{
			return writer.WriteJsonObject(context, columnDataByVariableId, (w, ctx, crs) => w.WriteColumnHeaders(ctx, crs));
		}

		private static IImmutableDictionary WriteColumnHeader(JsonTextWriter writer, IImmutableDictionary context, IImmutableDictionary columnHeaderData)
		{
			return writer.WriteJsonObject(context, columnHeaderData, (w, ctx, chd) => w.WriteProperties(ctx, chd.CreateColumnHeaderPropertiesEnumerable()));
		}

		/// <summary>
		/// Applies the same Exclude-by-reference filter as the results-step properties, in the
		/// field order of Schema.ColumnHeader.
		/// </summary>
		private static IEnumerable<PropertyDescriptor> CreateColumnHeaderPropertiesEnumerable(this IImmutableDictionary columnHeaderData)
		{
			return
				from Field field in Schema.ColumnHeader.AsEnumerable()
				let pd = field.UseAsPropertyDescriptorOn(columnHeaderData)
				where pd?.Tag != (object)Exclude
				select pd;
		}

		/// <summary>
		/// Writes an object whose only property is the unit name.
		/// </summary>
		private static IImmutableDictionary WriteUnit(
			JsonTextWriter writer,
			IImmutableDictionary context,
			string unitName)
		{
			return writer.WriteJsonObject(
				context,
				unitName,
				(w, ctx, un) => w.WriteProperties(
					ctx,
					new PropertyDescriptor(Unit.Name, CreateStringPropertyWriter(un))));
		}

		private static IImmutableDictionary WriteRows(
			JsonTextWriter writer,
			IImmutableDictionary context,
			IImmutableDictionary resultsColumnDataByColumnFieldNameByZoneIndex,
			int numberOfRowsToSkip)
		{
			return writer.WriteJsonArray(
				context,
				resultsColumnDataByColumnFieldNameByZoneIndex,
				numberOfRowsToSkip,
				(w, ctx, rcdbcfn, nr) =>
				{
					// Column count is one past the highest "Index" across all zones, not the
					// number of columns, so the enumerator array can be indexed directly by column
					// index even when indexes are sparse or zones differ in width. An empty zone
					// dictionary would throw on Max.
					int columnCount = rcdbcfn.Aggregate(0, (max, result) => Math.Max(max, ((IImmutableDictionary)result.Value).Max(col => ((IImmutableDictionary)col.Value).Get<int>("Index")) + 1));

					// Every slot starts null.
					IEnumerator[] valueEnumerators = new IEnumerator[columnCount];

					// The zone dictionary and the enumerator array are packed into a fresh context
					// as one tuple under PropertyWriter.TupleParameterKey. Row writes therefore
					// work on this context, not on ctx, and the lambda returns ctx unchanged.
					IImmutableDictionary resultContext = ImmutableDictionary.Empty.Associate(PropertyWriter.TupleParameterKey, (rcdbcfn, valueEnumerators));

					if (nr > 0)
					{
						// Debug.WriteLine is conditional on the DEBUG symbol, so this trace exists
						// only in debug builds.
						System.Diagnostics.Debug.WriteLine($"Number of rows to skip: {nr}");
					}

					// Writes exactly nr rows, one per repetition of the shared context; the
					// enumerators array travels inside that context so each row call advances the
					// same per-column enumerators rather than starting over.
					Enumerable.Repeat(resultContext, nr).Aggregate(w, (_, resultRowContext) => w.WriteResultRow(resultRowContext, columnCount));

					// Runs only after every row is written, because the enumerators are still
					// being advanced until the last row; slots left null are skipped.
					DisposeValueEnumerators(columnCount, valueEnumerators);

					return ctx;
				});
		}

		/// <summary>
		/// Disposes all value enumerators.
		/// </summary>
		/// <param name="valueEnumerators">The value enumerators to dispose</param>
		private static void DisposeValueEnumerators(int columnCount, IEnumerator[] valueEnumerators)
		{
			// columnCount equals the array length, so every slot is visited.
			for (int columnIndex = 0; columnIndex < columnCount; columnIndex++)
			{
				if (valueEnumerators[columnIndex] is IDisposable disposableEnumerator)
				{
					disposableEnumerator.Dispose();
				}
			}
		}

		/// <summary>
		/// Writes the descriptors straight into whatever object is currently open. The caller must
		/// already be inside a JSON object.
		/// </summary>
		private static IImmutableDictionary WriteRow(JsonTextWriter writer, IImmutableDictionary context, IEnumerable<PropertyDescriptor> propertyDescriptors)
		{
			return writer.WriteProperties(context, propertyDescriptors);
		}

		/// <summary>
		/// The schema's sample fields are passed directly as property descriptors, without the
		/// Exclude filtering that results steps and column headers get.
		/// </summary>
		private static IImmutableDictionary WriteSample(JsonTextWriter writer, IImmutableDictionary context)
		{
			return writer.WriteJsonObject(context, (w, ctx) => w.WriteProperties(ctx, Schema.Sample.AsEnumerable()));
		}

        /// <summary>
        /// Yields at most one descriptor. Because this is an iterator, the parameters are scanned
        /// only when the sequence is enumerated.
        /// </summary>
        private static IEnumerable<PropertyDescriptor> CreateSampleUserPropertiesPropertyDescriptorsEnumerable(
			IReadOnlyList<ParameterInformation> sampleParameters)
        {
			// The user properties object is emitted only when at least one parameter is meant to
			// be shown, so no empty object is written.
			if (sampleParameters.Any(pi => pi.CheckIfIsPropertyValueToShowToUserWithNamespace("SampleUserProperties", ImmutableDictionary.Empty)))
			{
				yield return new PropertyDescriptor(
					Sample.UserProperties,
					CreateCompositePropertyWriter(
						sampleParameters,
						WriteSampleUserProperties));
			}
        }

		/// <summary>
		/// Repeats the namespace check per parameter, so only parameters meant to be shown appear.
		/// Each one is converted with an empty set and an empty dictionary.
		/// </summary>
		private static IImmutableDictionary WriteSampleUserProperties(
			JsonTextWriter writer,
			IImmutableDictionary context,
			IReadOnlyList<ParameterInformation> sampleParameters)
		{
			return writer.WriteJsonObject(
				context,
				sampleParameters,
				(w, ctx, sp) => w.WriteProperties(
					ctx,
					from pi in sp
					where pi.CheckIfIsPropertyValueToShowToUserWithNamespace("SampleUserProperties", ImmutableDictionary.Empty)
					select pi.CreatePropertyDescriptorFromParameterInformation(ImmutableSet.Empty, ImmutableDictionary.Empty)));
		}
		#endregion
	}
}
