/*
 * Splits a multi-sample DSC results zone into per-sample zones and prepares graph views for them.
 * CreateModifiedZone clones a zone for one sample location and keeps only the variables whose
 * signal metadata applies to that location. It then copies in the source data, moves each
 * sample-specific column onto its associated columns and drops the source column.
 * PopulateLinkedVariables applies the same location test and column copy to an existing matrix,
 * without creating a zone or removing anything.
 * DuplicateGraphNoAnalysesAndChangedZonesAndVariables clones a graph for the new zones. Subclasses
 * store such graphs in AdditionalViewSettings, which DefaultViews publishes for each results file.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph;
using CalroVex.MercuryCommonSignalsService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.Utils;
using CalroVex.InstrumentMercuryDSC;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.MultiSampleTransforms
{
    /// <summary>
    /// Subclasses supply DisplayExperimentTab and fill AdditionalViewSettings during their
    /// transform; the base class reads them only when DefaultViews is requested.
    /// </summary>
    public abstract class BaseMultiSampleSplitterTransform : ResultsTransformation
    {
        /// <summary>
        /// Holds at most one extra view per results file; assigning again for the same file
        /// replaces the earlier view instead of adding a second.
        /// </summary>
        protected Dictionary<IResultsFile, IAppViewSettings> AdditionalViewSettings { get; set; } =
            new Dictionary<IResultsFile, IAppViewSettings>();

        protected BaseMultiSampleSplitterTransform() : base()
        {
        }

        protected abstract bool DisplayExperimentTab { get; }

        public override ResultsDocDefaultViews DefaultViews
        {
            get
            {
                var result = new ResultsDocDefaultViews(DisplayExperimentTab,
                    ResultsDocDefaultViewType.ResultsAndPossibleAnalysis);
                // Each stored view is wrapped in a one-item list, because the default views keep a
                // list of views for each results file.
                foreach (var r in AdditionalViewSettings.Keys)
                {
                    result.AdditionalViewSettings[r] = new List<IAppViewSettings> { AdditionalViewSettings[r] };
                }
                return result;
            }
        }

        /// <summary>
        /// Creates a clone of the original zone, but with new id, and only display the data for a specific sample.
        /// </summary>
        /// <param name="dontIncludeOriginalZoneName">Option to not include the original file's zone name in the new zone's name.</param>
        protected IResultsZone CreateModifiedZone(IResultsZone zone, SampleLocationEnum location,
            ISignalsService signalService, bool dontIncludeOriginalZoneName = false)
        {
            var result = new ResultsZone(zone, false);
            // The calculator is switched off on the clone before its variables are rebuilt; the
            // splitter subclass calls AddAvailableCalculatedVariables on the finished zones.
            result.Matrix.CalculatorActive = false;
            // Tags the clone with its sample location and, after giving it a fresh id, with the id
            // of the zone it came from; the splitter reads the location tag to detect files that
            // were already split.
            result.ScalarPool.MainBucket.Get(ThermalScalarIds.MultiSampleLocationEnum).SetValue((int)location);
            result.Id = Guid.NewGuid();
            result.ScalarPool.MainBucket.Get(ThermalScalarIds.AssociatedZone).SetValue(zone.Id);

            // Sample A keeps the sample size copied from the original zone; for B and C the
            // general sample size is overwritten with that sample's own size, so the split zone
            // reports it under the general id.
            switch (location)
            {
                case SampleLocationEnum.SampleB:
                    result.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize]
                        .SetValue(result.ScalarPool.MainBucket[ThermalScalarIds.ThermalSampleBSize].GetDouble());
                    break;
                case SampleLocationEnum.SampleC:
                    result.ScalarPool.MainBucket[ScalarIds.ThermalSampleSize]
                        .SetValue(result.ScalarPool.MainBucket[ThermalScalarIds.ThermalSampleCSize].GetDouble());
                    break;
                case SampleLocationEnum.SampleA:
                    break;
            }

            // With dontIncludeOriginalZoneName the name is the localized sample label followed by
            // the location enum name; otherwise the original zone name is appended as well.
            result.Name = dontIncludeOriginalZoneName
                ? string.Format("{0} {1}", ThermalResources.Properties.Resources.Sample, location)
                : string.Format("{0} {1} {2}", ThermalResources.Properties.Resources.Sample, location, zone.Name);
            // The matrix is emptied so that only variables passing the location test below are
            // added back; their data is copied in later from the original zone.
            result.Matrix.RemoveAllVariables();

            // The DSC signal list supplies, for each variable id, the metadata that tells which
            // sample locations the variable belongs to.
            var ret = signalService.GetEnumerator(MercuryInstrumentTypes.Dsc);

            // associations maps each kept signal to the columns its data must be copied into;
            // additionalAssociations lists source columns that are removed once copying is done.
            var associations = new Dictionary<IMercuryVariable, List<Guid>>();
            var additionalAssociations = new List<Guid>();

            foreach (var variable in zone.Matrix.GetVariables())
            {
                // FirstOrDefault yields an entry with a null Value when the variable has no
                // signal, and such variables are dropped, as are those whose signal has no
                // metadata.
                var pair = ret.Where(x => x.Value.VariableDisplay.Id == variable).FirstOrDefault();

                if (pair.Value != null && pair.Value.MetaData != null)
                {
                    if (pair.Value.MetaData is IMercuryDSCMultiSampleVariableAssociations mercuryVariableAssociations)
                    {
                        // A variable is kept when it is required and names no sample locations, so
                        // it applies to every sample, or when its locations include the requested
                        // one. Example: a variable listed only for SampleB is kept in the SampleB
                        // zone and dropped from the A and C zones.
                        if ((mercuryVariableAssociations.IsRequired &&
                             mercuryVariableAssociations.SampleLocation.Count == 0) ||
                            mercuryVariableAssociations.SampleLocation.Contains(location))
                        {
                            result.Matrix.AddVariable(variable);

                            // A variable with associated variables is sample-specific: its
                            // associated columns are added here and filled from it later, and the
                            // variable itself is queued for removal.
                            if (mercuryVariableAssociations.AssociatedVariables.Count > 0)
                            {
                                foreach (var assVariable in mercuryVariableAssociations.AssociatedVariables)
                                {
                                    if (!result.Matrix.ContainsVariable(assVariable))
                                        result.Matrix.AddVariable(assVariable);
                                }
                                associations.Add(pair.Value, mercuryVariableAssociations.AssociatedVariables);
                                additionalAssociations.Add(pair.Value.VariableDisplay.Id);
                            }
                            else
                            {
                                if (!result.Matrix.ContainsVariable(pair.Value.VariableDisplay.Id))
                                    result.Matrix.AddVariable(pair.Value.VariableDisplay.Id);
                                // Without associations the variable maps to itself, so the later
                                // column copy leaves it in place.
                                associations.Add(pair.Value, new List<Guid>() { pair.Value.VariableDisplay.Id });
                            }
                        }
                    }
                    else
                    {
                        // Of the variables whose metadata is of another kind, only experiment time
                        // is kept.
                        if (variable == VariableConstants.ExperimentTimeSeconds)
                            result.Matrix.AddVariable(variable);
                    }
                }
            }

            // get rid of stationary data not associated with the selected sample location
            var resVariables = result.Matrix.GetVariables();
            int resPointCount = zone.Matrix.PointCount;
            // With no points the data copy is skipped and the zone keeps its variables with no
            // rows.
            if (resPointCount > 0)
            {
                result.Matrix.AddPoint(resPointCount);
                foreach (var variable in resVariables)
                {
                    // Associated columns absent from the original zone get no data here; the
                    // column copy after this block fills them.
                    if (zone.Matrix.ContainsVariable(variable))
                    {
                        var doubles = zone.Matrix.GetDoubles(zone.Matrix.GetVariableIndex(variable), 0, resPointCount,
                            true);
                        var valueFlags =
                            zone.Matrix.GetValueFlags(zone.Matrix.GetVariableIndex(variable), 0, resPointCount);
                        // Values and per-value flags are copied over the same point range, then
                        // point flags, so each row keeps its original flag state.
                        result.Matrix.SetValues(result.Matrix.GetVariableIndex(variable), 0, resPointCount, doubles,
                            FromExperiment.Yes);
                        result.Matrix.SetValueFlags(result.Matrix.GetVariableIndex(variable), 0, resPointCount,
                            valueFlags);
                    }
                }

                var pointFlags = zone.Matrix.GetPointFlags(0, resPointCount);
                result.Matrix.SetPointFlags(0, resPointCount, pointFlags);
            }

            // The copy must run before RemoveVariables, because it reads the sample-specific
            // source columns that the removal deletes.
            foreach (var variable in associations.Keys)
            {
                result.Matrix.CopyColumnToColumn(variable.VariableDisplay.Id, associations[variable]);
            }

            result.Matrix.RemoveVariables(additionalAssociations);
            // Backs up every point of the finished matrix once the columns have their final
            // layout.
            result.BackupPoints(0, result.Matrix.PointCount, true);

            return result;
        }

        /// <summary>
        /// This functions populates the variable for the selected sample location.
        ///  - Method does not actually create a new zone.
        /// </summary>
        protected void PopulateLinkedVariables(ResultsMatrix matrix, SampleLocationEnum location, ISignalsService signalService)
        {
            // The whole pass runs inside one matrix transaction, which is closed after every
            // variable has been handled.
            matrix.StartTransaction();
            var ret = signalService.GetEnumerator(MercuryInstrumentTypes.Dsc);
            foreach (var variable in matrix.GetVariables())
            {
                // Only variables found in the DSC signal list are considered; all others are left
                // untouched.
                if (ret.Any(x => x.Value.VariableDisplay.Id == variable))
                {
                    var variableInfo = ret.Where(x => x.Value.VariableDisplay.Id == variable).First();

                    if (variableInfo.Value != null || variableInfo.Value.MetaData != null)
                    {
                        if (variableInfo.Value.MetaData is IMercuryDSCMultiSampleVariableAssociations mercuryVariableAssociations && mercuryVariableAssociations.AssociatedVariables.Count > 0)
                        {
                            // Uses the same location test as CreateModifiedZone, but here the
                            // source column stays in the matrix after its data is copied to the
                            // associated columns.
                            if ((mercuryVariableAssociations.IsRequired &&
                                 mercuryVariableAssociations.SampleLocation.Count == 0) ||
                                mercuryVariableAssociations.SampleLocation.Contains(location))
                            {
                                foreach (var assVariable in mercuryVariableAssociations.AssociatedVariables)
                                {
                                    if (!matrix.ContainsVariable(assVariable))
                                        matrix.AddVariable(assVariable);
                                }
                                matrix.CopyColumnToColumn(variable, mercuryVariableAssociations.AssociatedVariables);
                            }
                        }
                    }
                }
            }

            matrix.EndTransaction();
        }

        protected IAppViewSettings DuplicateGraphNoAnalysesAndChangedZonesAndVariables(IAppViewSettings graph, List<Guid> zoneIdsToAdd, List<Guid> availableVariables)
        {
            // Clones only the graph's settings, annotations and view settings, then drops its
            // analyses and points it at zoneIdsToAdd instead of its former zones.
            var newGraphSettings =
                (graph as ICloneableWithParameter).CloneWithParameter(GraphPartsToStore.Settings | GraphPartsToStore.Annotations | GraphPartsToStore.ViewSettings)
                    as IAppViewSettings;

            (newGraphSettings as IAnalysisAppViewSettings).ClearAnalyses();
            ((IAppViewZoneSettings)(newGraphSettings.DataSettings as IAppViewMultiZoneSettings)).RemoveAllZones();
            (newGraphSettings.DataSettings as IAppViewMultiZoneSettings).AddZones(zoneIdsToAdd);

            // Temperature, heat flow and normalized heat flow move to the front in that order, and
            // the rest follow in their given order. Example: [HeatFlow, Time, Temperature] becomes
            // [Temperature, HeatFlow, Time]. The caller's availableVariables list is changed by
            // the removals.
            var sortedVariables = new List<Guid>();

            if (availableVariables.Contains(VariableConstants.Temperature))
            {
                availableVariables.Remove(VariableConstants.Temperature);
                sortedVariables.Add(VariableConstants.Temperature);
            }

            if (availableVariables.Contains(VariableConstants.HeatFlow))
            {
                availableVariables.Remove(VariableConstants.HeatFlow);
                sortedVariables.Add(VariableConstants.HeatFlow);
            }

            if (availableVariables.Contains(ThermalVariableConstants.HeatFlowNormalized))
            {
                availableVariables.Remove(ThermalVariableConstants.HeatFlowNormalized);
                sortedVariables.Add(ThermalVariableConstants.HeatFlowNormalized);
            }

            sortedVariables.AddRange(availableVariables);
            (newGraphSettings.DataProcedureSettings as IAppViewVariableDataProcedureSettings)
                .ReplaceVariablesWithEquivalentUnits(sortedVariables);

            return newGraphSettings;
        }
    }
}
