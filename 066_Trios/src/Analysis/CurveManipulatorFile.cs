/*
 * Links a curve manipulator to a results document. On construction it collects the document's
 * zones whose matrices are drawn on this graph, skipping trend markers, and then sets up adjusted
 * zones for them. ChangeVariables later rebuilds the adjusted data for a new variable list. It
 * pairs each adjusted zone with the original zone at the same index and does all of its work
 * inside one transaction.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using Trios.DocTabs;

namespace Trios.Analysis
{
    public class CurveManipulatorFile : CurveManipulator
    {
        public IResultsDoc ResultsDoc { get; private set; }
        /// <summary>
        /// Curves from this manipulator are kept out of the graph legend.
        /// </summary>
        protected override bool DisplayInLegend => false;

        public CurveManipulatorFile(GraphTab graphTab, IResultsDoc resultsDoc,
            IAxis xAxis, System.Guid xVariableId, IAxis yAxis, System.Guid yVariableId,
            CurveManipulators curveManipulators) :
            base(graphTab, xAxis, xVariableId, yAxis, yVariableId, curveManipulators)
        {
            // This runs after the base constructor has finished, so GraphTab is already set when
            // SetResultsDoc checks the graph's curves.
            SetResultsDoc(resultsDoc);
        }

        public CurveManipulatorFile(GraphTab graphTab, IResultsDoc resultsDoc, CurveManipulatorDefinition definition, CurveManipulators curveManipulators, System.Guid modelId) :
            base(graphTab, definition, curveManipulators, modelId)
        {
            SetResultsDoc(resultsDoc);
        }

        /// <summary>
        /// A new definition is built on every read from the current axis, settings and zone ids, so
        /// it captures the state at the moment of the call.
        /// </summary>
        public override CurveManipulatorDefinition Definition =>
            new CurveManipulatorFileDefinition(XVariableId, XAxis.Index, YSettings, OriginalZoneIds, AdjustedZoneIds, ManipulationType);

        public object Settings { get; set; }

        private void SetResultsDoc(IResultsDoc resultsDoc)
        {
            ResultsDoc = resultsDoc;

            // Find original zones
            foreach (var zone in resultsDoc.Results)
            {
                // Only zones whose matrix is already a curve on this tab's graph count as
                // originals, and trend markers are skipped even if they are drawn.
                if (zone.ProcedureType != ProcedureType.TrendMarker)
                {
                    if (GraphTab.Graph.Curves.Contains(zone.Matrix))
                    {
                        AddOriginalZone(zone);
                    }
                }
            }

            // This is called once, after every qualifying zone has been added as an original.
            CreateAdjustZones();
        }

        public void ChangeVariables(List<System.Guid> variableIds, System.Guid baselineVariableId)
        {
            // With no adjusted zones there is nothing to update, and AdjustedZones[0] below would
            // not exist.
            if (AdjustedZoneCount <= 0)
            {
                return;
            }

            // All removals and copies share one transaction, opened on the first adjusted zone.
            using (Transaction.On(AdjustedZones[0]))
            {
                // Get rid of non-y axis variables that are gone
                foreach (var zone in AdjustedZones)
                {
                    // A variable is removed from a zone's matrix only when all three hold: it was
                    // saved for that zone, it is absent from the new list, and the matrix still
                    // contains it.
                    foreach (var item in SavedAdjustedValues)
                    {
                        if (item.ZoneId == zone.Id)
                        {
                            if (!variableIds.Contains(item.VariableId))
                            {
                                if (zone.Matrix.ContainsVariable(item.VariableId))
                                {
                                    zone.Matrix.RemoveVariable(item.VariableId);
                                }
                            }
                        }
                    }
                }

                // YSettings is rebuilt from scratch in the loop below.
                YSettings.Clear();

                for (var i = 0; i < AdjustedZones.Count; i++)
                {
                    var adjustedZone = AdjustedZones[i];
                    foreach (var variableId in variableIds)
                    {
                        // Copy data from base to adjusted zone
                        CopyDataToAdjustZone(variableId, adjustedZone, OriginalZones[i]);

                        // Save adjusted zone data
                        SaveAdjustedZoneY(variableId, adjustedZone);

                        // Update internal settings to listen for future changes
                        if (i == 0)
                        {
                            YSettings.Add(new ManipulatorVariableSettings(variableId, FindAxis(variableId)));
                        }
                    }

                    // Copy the baseline variable as well
                    CopyDataToAdjustZone(baselineVariableId, adjustedZone, OriginalZones[i]);
                }
            }
        }
    }
}
