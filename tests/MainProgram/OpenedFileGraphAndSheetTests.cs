using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Tests.AR;
using CalroVex.Utils;
using Infragistics.Win.UltraWinGrid;
using Trios;
using Trios.DocTabs;
using Trios.DocumentManagers;
using Trios.Graph;
using Trios.Spreadsheet;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// Job 2: an opened results file's graph and sheet views (issue 111), made as the document window makes them (the view
    /// factory's Graph and Sheet cases; the factory's CreateView names the WPF ExperimentTab, which Mono cannot compile).
    /// EuphylliaAppWrap and the main form name WPF types, answered by the AR tests' stand-in, so the class runs in a
    /// process of its own (tests/run).
    /// </summary>
    [Collection("MainApp")]
    public class OpenedFileGraphAndSheetTests
    {
        static OpenedFileGraphAndSheetTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>Runs the body with the program's application object as the options tests make it, with the main form
        /// (its ribbon form base), the variables handler, the user folder and the results manager's list of active documents.</summary>
        static void WithApp(Action body)
        {
            using var host = new JobsHost();
            OptionsDialogTests.WithApp(host, (settings, prefs) =>
            {
                var app = EuphylliaAppWrap.Instance;
                app.UserDirectory = host.Folder;
                var form = (EuphylliaMainForm)FormatterServices.GetUninitializedObject(typeof(EuphylliaMainForm));
                typeof(EuphylliaRibbonForm).GetConstructor(Type.EmptyTypes).Invoke(form, null);
                typeof(EuphylliaAppWrap).GetField("_theForm", Private).SetValue(app, form);
                typeof(EuphylliaAppWrap).GetField("_variablesHandler", Private).SetValue(app, host.VariablesHandler);
                typeof(ResultsManager).GetField("_docIdListOfActive", Private).SetValue(app.ResultsManager, new List<Guid>());
                try { body(); }
                // The sheets' shared menus form asks EuphylliaAppWrap when it is finalized, after the application object is gone.
                finally { GC.SuppressFinalize(typeof(SpreadTab).GetField("ContextMenus", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)); }
            });
        }

        static ResultsDoc Opened(ProcedureType type, params (Guid x, Guid y, double first)[] zones)
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.InstrumentType = InstrumentType.DiscoveryDSC;
            foreach (var (x, y, first) in zones)
            {
                var matrix = file.AddZone(type).Matrix;
                matrix.AddVariable(x);
                matrix.AddVariable(y);
                matrix.AddPoint(3);
                for (int i = 0; i < 3; i++)
                {
                    matrix.SetValue(0, i, first + i);
                    matrix.SetValue(1, i, 0.5 + i);
                }
            }
            var doc = new ResultsDoc(file, null) { FileName = Path.Combine(EuphylliaAppWrap.Instance.DataDirectory, "opened.tri"), RunningState = RunningState.Run };
            // The graph that opening a file makes when it overlays all zones.
            doc.CreateDefaultViews(new ResultsDocDefaultViews(false, ResultsDocDefaultViewType.AllZonesOverlayGraph));
            return doc;
        }

        /// <summary>The graph view as MakeActiveView makes it, beneath Initialize: that makes the axes' drop zones, whose
        /// rounded region Gdi32 makes (Windows only). The tab gets the graph panel InitializeComponent makes, then takes
        /// MakeActiveView's steps that the zones' curves need: its settings connected, its analyses helper, OnZoneChanged.</summary>
        static GraphTab Graph(ResultsDoc doc)
        {
            var view = doc.Views.OfType<GraphViewSettings>().Single();
            var graph = new GraphTab(doc, view);
            var panel = new GraphPanel(new Container()) { ResultsDoc = doc };
            typeof(GraphTab).GetField("graphPanel", Private).SetValue(graph, panel);
            graph.Controls.Add(panel);
            view.ConnectView(graph, null);
            var analyses = typeof(GraphTab).GetField("_analysisHelper", Private).GetValue(graph);
            analyses.GetType().GetMethod("Initialize").Invoke(analyses, new object[] { view.AnalysisViewSettings });
            typeof(GraphTab).GetMethod("OnZoneChanged", Private).Invoke(graph, new object[] { false, false });
            return graph;
        }

        /// <summary>A sheet view of the zone, made and shown as the document window makes it; its grid.</summary>
        static UltraGrid Sheet(ResultsDoc doc, IResultsZone zone)
        {
            var view = (SpreadsheetViewSettings)doc.CreateViewSettings(AppViewType.Sheet);
            view.ZoneId = zone.Id;
            doc.AddView(view);
            var sheet = new SpreadTab(doc, view);
            EuphylliaAppWrap.Instance.MainForm.Controls.Add(sheet);
            sheet.MakeActiveView(null);
            return (UltraGrid)typeof(SpreadTab).GetField("resultsGrid", Private).GetValue(sheet);
        }

        static string Shown(UltraGrid grid) =>
            string.Join("|", grid.DisplayLayout.Bands[0].Columns.Cast<UltraGridColumn>().Select(c => c.Header.Caption.Replace("\n", " "))) + "|" +
            string.Join("|", grid.Rows.Cast<UltraGridRow>().Select(r => string.Join(";", r.Cells.Cast<UltraGridCell>().Select(c => c.Text))));

        [Fact]
        public void AFileOfTwoZonesShowsACurvePerZoneInItsGraphAndEachZonesColumnsAndValuesInItsSheets()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20), (VariableConstants.Temperature, VariableConstants.HeatFlow, 30));

                Assert.Equal(new[] { doc.Results[0].Id, doc.Results[1].Id }, Graph(doc).Graph.Curves.Select(curve => curve.ZoneId));
                Assert.Equal("#|A Temperature °C|B Heat Flow W|1;20.0000;0.500000|2;21.0000;1.50000|3;22.0000;2.50000", Shown(Sheet(doc, doc.Results[0])));
                Assert.Equal("#|A Temperature °C|B Heat Flow W|1;30.0000;0.500000|2;31.0000;1.50000|3;32.0000;2.50000", Shown(Sheet(doc, doc.Results[1])));
            });
        }

        [Fact]
        public void ASheetColumnShowsTheNameAndUnitsItOverrides()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var grid = Sheet(doc, doc.Results[0]);
                var temperature = (SpreadsheetColumn)grid.DisplayLayout.Bands[0].Columns[1].Tag;

                temperature.OverriddenHeaderName = "Sample T";
                temperature.OverriddenUnits = new AlternativeUnit(2, "°F");

                Assert.Equal("#|A Sample T °F|B Heat Flow W|1;68.0000;0.500000|2;69.8000;1.50000|3;71.6000;2.50000", Shown(grid));
            });
        }

        [Fact]
        public void AGraphsFileTransformRunsPastItsOverride()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.RetardationSpectrum, (VariableConstants.RetardationTime, VariableConstants.RetardationJ, 1));
                var graph = Graph(doc);
                // The analysis view's one region, as an analysis of one region leaves it.
                graph.AnalysisViewSettings.LimitsCount = 1;
                Assert.True(graph.CanFileTransform("ToRelaxationSpectrumTransformation"));

                var stop = Record.Exception(() => graph.FileTransform("ToRelaxationSpectrumTransformation"));
                Assert.DoesNotContain("VariableWithOverride", stop?.StackTrace ?? "");
            });
        }
    }
}
