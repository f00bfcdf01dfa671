/*
 * Exports a data table built from the curves of a graph tab. Execute creates the view and variable
 * helpers, stores the x-axis unit, and then asks the user for settings in a dialog whose form
 * depends on how many distinct zones the curves cover. If the user cancels, or no curve has a
 * results file, nothing is exported. Otherwise the parameters are converted to base units, the
 * selected zones are paired with their curves' results data, variable ids are initialized, and
 * DataTableHelper runs the export.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.DocTabs;
using Trios.Graph.DataTableGenerator;

namespace Trios.Graph
{
    public class GraphDataTableHelper
    {
        private readonly GraphTab _graphTab;

        private string _xAxisUnit;

        public GraphDataTableHelper(GraphTab graphTab)
        {
            _graphTab = graphTab;
        }

        public bool IsThermalResultsFile
        {
            get
            {
                // Takes the flag from the first curve that has a results file, so mixed files
                // follow that first curve; when no curve has one, FirstOrDefault yields false.
                return _graphTab.Graph.Curves
                    .Where(curve => curve.ResultsFile != null)
                    .Select(curve => curve.ResultsFile.IsThermalResultsFile)
                    .FirstOrDefault();
            }
        }

        public bool CanExecute()
        {
            return !_graphTab.DelayedUpdateEnabled;
        }

        public bool IsVisible()
        {
            return !_graphTab.IsFileOverlay;
        }

        public void Execute()
        {
            var helper = new PostDataTableViewsHelper(_graphTab.HostDocument, _graphTab.ViewSettings, GetOriginalNumberOfGraphs());
            var variablesHelper = new DataTableVariablesHelper(_graphTab.HostDocument, _graphTab.ViewSettings);
            // Must be set before PromptUserForSettings, which passes it to the dialog.
            _xAxisUnit = variablesHelper.XAxisUnit;
            var parameters = PromptUserForSettings();
            if (parameters is null)
            {
                return;
            }

            parameters.ConvertParametersToBaseUnits(variablesHelper.XVariable);
            var zones = MakeZoneList(parameters);
            variablesHelper.InitializeVariableIds(parameters, zones);

            var dataTableHelper = new DataTableHelper(_graphTab.HostDocument, IsThermalResultsFile, helper);
            dataTableHelper.Execute(parameters, zones);
        }

        /// <summary>
        /// Keys are zone ids and values are zone names read from the first curve of each group.
        /// </summary>
        private Dictionary<Guid, string> GetZones()
        {
            // Curves with a results file that share a ZoneId yield a single entry.
            return _graphTab.Graph.Curves
                .Where(curve => curve.ResultsFile != null)
                .GroupBy(curve => curve.ZoneId)
                .ToDictionary(group => group.Key, group => group.First().Zone.Name);
        }

        private DataTableParameters PromptUserForSettings()
        {
            Trios.Dialogs.DataTableExport exportSettings = null;
            var zones = GetZones();
            var xAxisScale = _graphTab.Graph.AxisX1.Scaling.ScaleType.HasFlag(CalroVex.CommonComponents.General.AxisScaleTypes.Linear);

            // Several zones get the dialog form that takes the zone map and thermal flag, and a
            // single zone gets the short form. With zero zones exportSettings stays null and the
            // method returns null without showing a dialog.
            if (zones.Count > 1)
            {
                exportSettings = new Trios.Dialogs.DataTableExport(_xAxisUnit, zones, xAxisScale, IsThermalResultsFile);
            }
            else if (zones.Count == 1)
            {
                exportSettings = new Trios.Dialogs.DataTableExport(_xAxisUnit, xAxisScale);
            }

            if (exportSettings != null && exportSettings.ShowDialog() == DialogResult.OK)
            {
                var parameters = exportSettings.Parameters;

                // The single-zone dialog is never given the zones, so the sole zone id is filled
                // in here; if every curve is in zone A, SourceZones becomes [A].
                if (zones.Count == 1)
                {
                    parameters.SourceZones = new List<Guid>(zones.Keys);
                }

                return parameters;
            }

            return null;
        }

        private int GetOriginalNumberOfGraphs()
        {
            // Counts the graph views of the active results document, and falls back to 0 when the
            // active document is not a ResultsDoc.
            return EuphylliaAppWrap.Instance.ActiveDoc is ResultsDoc activeDoc
                ? activeDoc.PhysicalViews.Where(g => g.Settings is GraphViewSettings).Count()
                : 0;
        }

        private List<ZoneAndFile> MakeZoneList(DataTableParameters parameters)
        {
            // Entries are made per curve, not per zone, so two curves in one selected zone give
            // two ZoneAndFile entries for that zone.
            var curves = _graphTab.Graph.Curves.Where(c => c.ResultsFile != null && parameters.SourceZones.Contains(c.ZoneId)).ToList();

            var zones = new List<ZoneAndFile>();

            zones.AddRange(curves.Select(curve => new ZoneAndFile
            {
                Zone = curve.Zone,
                OriginalResultsMatrix = curve.OriginalResultsMatrix,
                ResultsFile = curve.ResultsFile
            }));

            return zones;
        }
    }
}
