/*
 * Adjusts document views after a data-table step is added. FixDataTableViews first adds the
 * helper's X and Y variables as columns to each spreadsheet tab that shows the new zone, then
 * removes graph views beyond the count given at construction. Both steps run once per step that
 * DataTableHelper adds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using Trios.Spreadsheet;
using CalroVex.Utils;
using Trios.DocTabs;

namespace Trios.Graph.DataTableGenerator
{
    internal class PostDataTableViewsHelper
    {
        protected IResultsDoc ResultsDoc { get; set; }
        /// <summary>
        /// Number of graph views to keep; graph views past this index are removed after each step.
        /// </summary>
        private int OriginalGraphCount { get; set; }

        protected GraphViewSettings GraphSettings { get; private set; }

        public PostDataTableViewsHelper(IResultsDoc resultsDoc, GraphViewSettings graphSettings, int originalGraphCount)
        {
            ResultsDoc = resultsDoc;
            GraphSettings = graphSettings;
            OriginalGraphCount = originalGraphCount;
        }

        public void FixDataTableViews(Guid zoneId, DataTableHelper dataTableHelper)
        {
            UpdateSpreadTabView(zoneId, dataTableHelper);
            DeleteGraph(OriginalGraphCount);
        }

        private void UpdateSpreadTabView(Guid zoneId, DataTableHelper dataTableHelper)
        {
            // Spreadsheet tabs are read from the active document, while graph removal uses the
            // stored ResultsDoc.
            ResultsDoc doc = EuphylliaAppWrap.Instance.ActiveDoc as ResultsDoc;

            if (doc != null)
            {
                foreach (IAppView tab in doc.PhysicalViews)
                {
                    if (tab.Settings is SpreadsheetViewSettings settings)
                    {
                        var dataSettings = settings.DataSettings as SpreadsheetDataSettings;

                        if (dataSettings != null && dataSettings.ContainsZone(zoneId))
                        {
                            var dataProcSettings = settings.DataProcedureSettings as SpreadsheetDataProcedureSettings;

                            if (dataProcSettings != null)
                            {
                                List<ColumnDataPersist> columns = dataProcSettings.ColumnSettings;
                                Collection<Guid> varIds = GetVariableIds(dataTableHelper);
                                // The column list is written back only when AddVariablesToColumns
                                // reports a change.
                                bool changed = SpreadTab.AddVariablesToColumns(varIds, columns);

                                if (changed)
                                    dataProcSettings.ColumnSettings = columns;
                            }
                        }
                    }
                }
            }
        }

        private static Collection<Guid> GetVariableIds(DataTableHelper dataTableHelper)
        {
            var varIds = new Collection<Guid>();

            foreach (Guid xyGuids in dataTableHelper.AllVariables)
                varIds.Add(xyGuids);

            return varIds;
        }

        private void DeleteGraph(int originalNumberOfGraphs)
        {
            // Graph views are collected in PhysicalViews order. Example: with an original count of
            // 2 and 4 graph views now, the views at indices 2 and 3 are removed.
            var graphSettings = ResultsDoc.PhysicalViews.Where(g => g.Settings is GraphViewSettings)
                                                        .Select(g => g.Settings as GraphViewSettings).ToList();

            for (int view = originalNumberOfGraphs; view < graphSettings.Count; view++)
            {
                ResultsDoc.RemoveView(graphSettings[view]);
            }
        }
    }
}
