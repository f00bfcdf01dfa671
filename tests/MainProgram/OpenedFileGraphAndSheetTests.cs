using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Transformations;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.RibbonSupport;
using CalroVex.Tests.AR;
using CalroVex.Tests.DatabaseViewer;
using CalroVex.Utils;
using Divelements.SandRibbon;
using Infragistics.Win.UltraWinGrid;
using Trios;
using Trios.Analysis;
using Trios.DocTabs;
using Trios.DocumentManagers;
using Trios.Graph;
using Trios.Spreadsheet;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// An opened results file's graph and sheet views, made as the document window makes them (the view
    /// factory's Graph and Sheet cases; the factory's CreateView names the WPF ExperimentTab, which Mono cannot compile),
    /// and the documents its transformations give.
    /// EuphylliaAppWrap and the main form name WPF types, answered by the AR tests' stand-in, so the class runs in a
    /// process of its own (tests/run).
    /// </summary>
    [Collection("MainApp")]
    public class OpenedFileGraphAndSheetTests
    {
        static OpenedFileGraphAndSheetTests() { ArInstrumentTests.AnswerPresentationFramework(); }

        private const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>Runs the body with the program's application object as the options tests make it, with the main form
        /// (its ribbon form base), the variables handler, the user folder, the documents manager and the results manager's
        /// lists of active and open documents.</summary>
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
                typeof(EuphylliaAppWrap).GetField("_documentsManager", Private).SetValue(app, new Documents());
                typeof(ResultsManager).GetField("_docIdListOfActive", Private).SetValue(app.ResultsManager, new List<Guid>());
                typeof(ResultsManager).GetField("_modelData", Private).SetValue(app.ResultsManager, new ResultsManagerModel());
                try { body(); }
                // The sheets' shared menus form asks EuphylliaAppWrap when it is finalized, after the application object is gone.
                finally { GC.SuppressFinalize(typeof(SpreadTab).GetField("ContextMenus", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)); }
            });
        }

        static ResultsDoc Opened(ProcedureType type, params (Guid x, Guid y, double first)[] zones)
        {
            // Its data alone, no procedure, sample or geometry: a document's experiment view is the WPF ExperimentTab.
            var file = new ResultsFile();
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

        /// <summary>The documents the action gives the user, as the program hears of them (EuphylliaAppWrap.DocumentAdded).</summary>
        static List<ResultsDoc> Added(Action action)
        {
            var added = new List<ResultsDoc>();
            EventHandler<DocumentEventArgs> heard = (sender, e) => added.Add((ResultsDoc)e.Document);
            EuphylliaAppWrap.Instance.DocumentAdded += heard;
            try { action(); }
            finally { EuphylliaAppWrap.Instance.DocumentAdded -= heard; }
            return added;
        }

        /// <summary>A retardation spectrum file's graph (times 1, 2, 3 s, compliances 0.5, 1.5, 2.5, its instantaneous compliance
        /// 0.1 and zero-shear viscosity 10), its analysis view's one region as an analysis of one region leaves it.</summary>
        static GraphTab RetardationSpectrumGraph()
        {
            var doc = Opened(ProcedureType.RetardationSpectrum, (VariableConstants.RetardationTime, VariableConstants.RetardationJ, 1));
            ((IHasScalars)doc.Results[0]).ScalarPool[ScalarIds.J0].SetValue(0.1);
            ((IHasScalars)doc.Results[0]).ScalarPool[ScalarIds.Eta0].SetValue(10.0);
            var graph = Graph(doc);
            graph.AnalysisViewSettings.LimitsCount = 1;
            return graph;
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

        /// <summary>The Change Curve Format dialog, opened as the ribbon opens it on a graph whose symbols were made larger,
        /// changes nothing by opening: the document is not marked modified.</summary>
        [Fact]
        public void OpeningTheChangeCurveFormatDialogLeavesTheDocumentUnmodified()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var tab = Graph(doc);
                // MakeActiveView's step that hands the graph's actions to the document.
                typeof(GraphTab).GetMethod("ConnectEvents", Private).Invoke(tab, null);
                var settings = (CalroVex.CommonComponents.Graph.Curves.CurvesDisplaySettings)tab.Graph.CurvesDisplaySettings;
                var mainGraph = (CalroVex.CommonComponents.Graph.MainGraph)typeof(CalroVex.CommonComponents.Graph.ElteVan).GetField("_graph", Private).GetValue(tab.Graph);
                settings.SymbolSize += 2;
                doc.Dirty = false;

                using var form = new CalroVex.CommonComponents.Graph.Curves.ChangeCurveFormatForm(settings, mainGraph);

                Assert.False(doc.Dirty);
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

        /// <summary>A variable removed from a zone whose points are all gone: its sheet drops the variable's column.</summary>
        [Fact]
        public void ASheetWithNoRowsDropsTheColumnOfARemovedVariable()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var grid = Sheet(doc, doc.Results[0]);
                var matrix = doc.Results[0].Matrix;
                matrix.RemoveAllPoints();

                matrix.RemoveVariable(VariableConstants.HeatFlow);

                Assert.Equal("#|A Temperature °C|", Shown(grid));
            });
        }

        /// <summary>The sheet's Delete Row of its first two rows, of four points the second of which has a comment: the comment
        /// goes with its row, and no point left has it.</summary>
        [Fact]
        public void RowsDeletedOnASheetTakeTheirPointCommentsWithThem()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var matrix = doc.Results[0].Matrix;
                matrix.AddPoint();
                matrix.SetPointComments(1, new CommentList { new Comment("second point") });
                var grid = Sheet(doc, doc.Results[0]);
                grid.Rows[0].Selected = grid.Rows[1].Selected = true;

                Assert.True(EuphylliaAppWrap.Instance.MainForm.Controls.OfType<SpreadTab>().Single().HandleCmd(new MenuItemWrapper("DeleteRow")));
                Assert.Equal(2, matrix.PointCount);
                Assert.Equal(new[] { 0, 0 }, Enumerable.Range(0, 2).Select(i => matrix.GetPointComments(i).Count));
            });
        }

        /// <summary>A sheet's Show Statistics, as the ribbon asks of it, with two of its rows selected and statistics not yet
        /// shown: the item is offered.</summary>
        [Fact]
        public void ShowStatisticsIsOfferedForSelectedRows()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var grid = Sheet(doc, doc.Results[0]);
                grid.Rows[0].Selected = grid.Rows[1].Selected = true;
                var sheet = EuphylliaAppWrap.Instance.MainForm.Controls.OfType<SpreadTab>().Single();
                var item = new MenuItemWrapper("ShowStatistics");

                sheet.TweakMenuItem(item);
                Assert.True(item.Enabled);
            });
        }

        /// <summary>A sheet's paste of tab-separated text whose second line has fewer values than its first: each line
        /// fills as many cells as it has values.</summary>
        [Fact]
        public void APastedLineWithFewerValuesThanTheFirstFillsTheCellsItHas()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var grid = Sheet(doc, doc.Results[0]);
                grid.Selected.Cells.Clear();
                grid.Selected.Cells.Add(grid.Rows[0].Cells[1]);
                var sheet = EuphylliaAppWrap.Instance.MainForm.Controls.OfType<SpreadTab>().Single();

                // Paste's text step; its clipboard matrix check before it names WPF's clipboard, which Mono lacks.
                typeof(SpreadTab).GetMethod("PasteText", Private).Invoke(sheet, new object[] { "40\t5\n41\n" });

                Assert.Equal("#|A Temperature °C|B Heat Flow W|1;40.0000;5.00000|2;41.0000;1.50000|3;22.0000;2.50000", Shown(grid));
            });
        }

        [Fact]
        public void AGraphsFileTransformGivesTheUserItsDocumentNamedForItsFileWithTheTransformedData()
        {
            WithApp(() =>
            {
                var graph = RetardationSpectrumGraph();
                Assert.True(graph.CanFileTransform("ToRelaxationSpectrumTransformation"));

                var spectrum = Assert.Single(Added(() => graph.FileTransform("ToRelaxationSpectrumTransformation")));
                Assert.Equal("opened " + new ToRelaxationSpectrumTransformation().FileNameModifier + spectrum.DefaultFileExtension, spectrum.FileName);
                var zone = Assert.Single(spectrum.Results);
                Assert.Equal(ProcedureType.RelaxationSpectrum, zone.ProcedureType);
                // The roots of the spectrum's K(t) = 0.5/(t-1) + 1.5/(t-2) + 2.5/(t-3) + 0.1/t - 1/10, and their moduli.
                Assert.Equal("0.0447128202,9.7606634;1.15853384,0.0326425122;2.39293465,0.0104111758;48.4038187,0.196282912", string.Join(";",
                    Enumerable.Range(0, zone.Matrix.PointCount).Select(i => zone.Matrix.GetDouble(VariableConstants.RelaxationTime, i).ToString("G9", CultureInfo.InvariantCulture) + "," +
                        zone.Matrix.GetDouble(VariableConstants.RelaxationG, i).ToString("G9", CultureInfo.InvariantCulture))));
            });
        }

        /// <summary>To Oscillation, as the graph offers it for its file's zone: it takes a relaxation spectrum (its first
        /// commit's conditions: spectra, memory functions, creeps and stress relaxations), not an oscillation sweep.</summary>
        [Fact]
        public void ToOscillationIsOfferedForARelaxationSpectrumAndNotForAnOscillationSweep()
        {
            WithApp(() =>
            {
                Assert.True(Graph(Opened(ProcedureType.RelaxationSpectrum, (VariableConstants.RelaxationTime, VariableConstants.RelaxationG, 1))).CanFileTransform("ToOscillationTransformation"));
                foreach (var ramp in new[] { OscillationRampType.Frequency, OscillationRampType.Amplitude })
                {
                    var sweep = Opened(ProcedureType.Oscillation, (VariableConstants.AngularFrequency, VariableConstants.GPrime, 1));
                    sweep.Results[0].RampType = (int)ramp;
                    Assert.False(Graph(sweep).CanFileTransform("ToOscillationTransformation"), ramp + " sweep");
                }
            });
        }

        /// <summary>To Creep, To Stress Growth, To Memory Function and To Oscillation DFT, as the graph offers them for its file's
        /// zone: each for the zones its first commit's two branches read (retardation or relaxation spectra, discrete and
        /// continuous; oscillation temperature ramps and time sweeps), none for an oscillation frequency sweep or a flow zone
        /// (every zone here holds the stress, strain and zone time the DFT reads); To Stress Growth of a spectrum sums its modes.</summary>
        [Fact]
        public void TheSpectrumTransformationsAreOfferedForTheZonesTheirBranchesReadAndToStressGrowthSumsASpectrumsModes()
        {
            WithApp(() =>
            {
                GraphTab Zone(ProcedureType type, OscillationRampType ramp)
                {
                    var doc = Opened(type, (VariableConstants.ShearStress, VariableConstants.Strain, 1));
                    doc.Results[0].RampType = (int)ramp;
                    doc.Results[0].Matrix.AddVariable(VariableConstants.ZoneTimeSeconds);
                    return Graph(doc);
                }
                var none = OscillationRampType.Undefined;
                foreach (var (name, type, ramp) in new[] {
                    ("ToCreepTransformation", ProcedureType.RetardationSpectrum, none),
                    ("ToCreepTransformation", ProcedureType.ContinuousRetardationSpectrum, none),
                    ("ToStressGrowthTransformation", ProcedureType.RelaxationSpectrum, none),
                    ("ToStressGrowthTransformation", ProcedureType.ContinuousRelaxationSpectrum, none),
                    ("ToMemoryFunctionTransformation", ProcedureType.RelaxationSpectrum, none),
                    ("ToMemoryFunctionTransformation", ProcedureType.ContinuousRelaxationSpectrum, none),
                    ("ToOscillationDFTTransformation", ProcedureType.Oscillation, OscillationRampType.TemperatureRamp),
                    ("ToOscillationDFTTransformation", ProcedureType.Oscillation, OscillationRampType.Time) })
                {
                    Assert.True(Zone(type, ramp).CanFileTransform(name), name + " " + type + " " + ramp);
                    Assert.False(Zone(ProcedureType.Oscillation, OscillationRampType.Frequency).CanFileTransform(name), name + " frequency sweep");
                    Assert.False(Zone(ProcedureType.Flow, none).CanFileTransform(name), name + " flow");
                }

                // Relaxation times 1, 2, 3 s with moduli 0.5, 1.5, 2.5; the dialog's 50 times from 1 to 100 s, shear rate 1.
                var spectrum = Opened(ProcedureType.RelaxationSpectrum, (VariableConstants.RelaxationTime, VariableConstants.RelaxationG, 1));
                ((IHasScalars)spectrum.Results[0]).ScalarPool[ScalarIds.Temperature].SetValue(25.0);
                var graph = Graph(spectrum);
                graph.AnalysisViewSettings.LimitsCount = 1;
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                List<ResultsDoc> added = null;
                Assert.Equal(0, Programs.Answering(() => added = Added(() => graph.FileTransform("ToStressGrowthTransformation")), Programs.Press("", "OK")));
                var zone = Assert.Single(Assert.Single(added).Results);
                // Stress = shear rate x sum of G L (1 - e^(-t/L)): 0.5 (1 - e^-1) + 3 (1 - e^-1/2) + 7.5 (1 - e^-1/3) at 1 s, 11 at 100 s.
                Assert.Equal("1,3.62248347;100,11", string.Join(";", new[] { 0, zone.Matrix.PointCount - 1 }.Select(i =>
                    zone.Matrix.GetDouble(VariableConstants.TimeSeconds, i).ToString("G9", CultureInfo.InvariantCulture) + "," +
                    zone.Matrix.GetDouble(VariableConstants.ShearStress, i).ToString("G9", CultureInfo.InvariantCulture))));
            });
        }

        /// <summary>To Memory Function of a relaxation spectrum, from the graph, its dialog's points and integration steps typed
        /// and each box tabbed from (which validates it), then OK: the new zone has the points typed.</summary>
        [Fact]
        public void ToMemoryFunctionMakesThePointsTypedOnItsDialogWithTheStepsTyped()
        {
            WithApp(() =>
            {
                var graph = Graph(Opened(ProcedureType.RelaxationSpectrum, (VariableConstants.RelaxationTime, VariableConstants.RelaxationG, 1)));
                graph.AnalysisViewSettings.LimitsCount = 1;
                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                Func<System.Windows.Forms.Form, bool> typed = form =>
                {
                    if (form.Text != "Transform To Memory Function Form") return false;
                    foreach (var (name, text) in new[] { ("numberOfPointsTextBox", "9"), ("stepsTextBox", "50"), ("numberOfPointsTextBox", null) })
                    {
                        var box = Programs.All(form).Single(c => c.Name == name);
                        Assert.True(box.Focus(), name);
                        if (text != null) box.Text = text;
                    }
                    return true;
                };
                List<ResultsDoc> added = null;
                Assert.Equal(0, Programs.Answering(() => added = Added(() => graph.FileTransform("ToMemoryFunctionTransformation")),
                    typed, Programs.Press("Transform To Memory Function Form", "OK")));
                Assert.Equal(9, Assert.Single(Assert.Single(added).Results).Matrix.PointCount);
            });
        }

        /// <summary>The results manager's Merge Steps (its file-transformation menu's command) of an opened file of two zones,
        /// the file selected in its tree and both zones chosen in the transformation's dialog.</summary>
        [Fact]
        public void AResultsManagerTransformationAddsItsNewDocument()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20), (VariableConstants.Temperature, VariableConstants.HeatFlow, 30));
                var manager = EuphylliaAppWrap.Instance.ResultsManager;
                manager.Add(doc);
                // The file selected in the manager's tree (treeExisting_SelectionChanged), no pane of its navigation bar chosen.
                typeof(ResultsManager).GetField("_selectedItemsData", Private).SetValue(manager, new List<SelectedItem> { new SelectedItem(doc, null) });
                typeof(ResultsManager).GetField("navigationBar", Private).SetValue(manager, new ActiproSoftware.UIStudio.NavigationBar.NavigationBar());

                ModalDialogSentinelSingleton.Sentinel.Reset(ModalDialogSentinel.Sentinel);
                List<ResultsDoc> added = null;
                Assert.Equal(0, Programs.Answering(() => added = Added(() => manager.HandleCmd(new MenuItemWrapper("ResultsManagerMergeStepsTransformation"))),
                    Programs.Press("Transform Merge Steps Form", "All"), Programs.Press("Transform Merge Steps Form", "Ok")));

                var merged = Assert.Single(added);
                Assert.Equal("opened " + new MergeStepsTransformation().FileNameModifier + merged.DefaultFileExtension, merged.FileName);
                var zone = Assert.Single(merged.Results);
                // Both zones' points in the first, sorted by the dialog's first variable, heat flow.
                Assert.Equal(new[] { 20.0, 30, 21, 31, 22, 32 }, Enumerable.Range(0, zone.Matrix.PointCount).Select(i => zone.Matrix.GetDouble(VariableConstants.Temperature, i)));
            });
        }

        /// <summary>The Analysis Tools tab's All Transformations drop-down, as the analysis tools (AnalysisUIManager) check it
        /// for their active view, a graph of a file that its To Relaxation Spectrum item accepts, and that item's command as their
        /// HandleCmd (which names the WPF PerformTaskProgressView) hands it to the view.</summary>
        [Fact]
        public void TheAllTransformationsDropDownIsEnabledForAGraphsFileAndItsItemRunsTheTransformation()
        {
            WithApp(() =>
            {
                var form = (EuphylliaMainForm)EuphylliaAppWrap.Instance.MainForm;
                typeof(EuphylliaMainForm).GetMethod("InitializeComponent", Private).Invoke(form, null);
                var allTransformations = (Button)SandRibbonUtilities.FindControl((Ribbon)typeof(EuphylliaMainForm).GetField("ribbon1", Private).GetValue(form), "AnalysisAllTransformations");
                var graph = RetardationSpectrumGraph();
                // The graph as the analysis tools' active view (ViewActivated, whose ribbon look-ups need the running program's ribbon host).
                typeof(AnalysisUIManager).GetField("_activeView", Private).SetValue(AnalysisUIManager.Instance, graph);

                Assert.True(AnalysisUIManager.Instance.TweakMenuItem(new MenuItemSandRibbonWrapper(allTransformations)));
                Assert.True(allTransformations.Enabled);
                var item = ((Menu)allTransformations.PopupWidget.Items[0]).Items.Cast<WidgetBase>().Single(i => i.Text == "To Relaxation Spectrum");
                var spectrum = Assert.Single(Added(() => graph.FileTransform(new MenuItemSandRibbonWrapper(item).MenuCmd.Substring("AnalysisManager".Length))));
                Assert.Equal(ProcedureType.RelaxationSpectrum, Assert.Single(spectrum.Results).ProcedureType);
            });
        }

        /// <summary>A baseline subtraction's dialog, made as the graph's baseline subtraction (GraphTabAnalysisBaselineSubtraction)
        /// makes it for two open files, takes the baseline file its parameters name, the second.</summary>
        [Fact]
        public void ABaselineSubtractionsDialogTakesTheBaselineFileItsParametersName()
        {
            WithApp(() =>
            {
                var first = Opened(ProcedureType.NGDSC, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20)).Results;
                var second = Opened(ProcedureType.NGDSC, (VariableConstants.Temperature, VariableConstants.HeatFlow, 30)).Results;
                var variables = new List<IVariableDisplay> { VariablesManager.Instance.FindVariable(VariableConstants.HeatFlow) };
                var files = new List<BaselineFileInformation> { new BaselineFileInformation(first, variables), new BaselineFileInformation(second, variables) };
                var parameters = new BaselineSubtractionParameters { BaseLine = second, SelectedBaselineVariableIds = new List<Guid> { VariableConstants.HeatFlow } };
                using var form = new BaselineSubtractionParametersForm(null, null, files, variables, parameters, EuphylliaAppWrap.Instance.VariablesHandler.VariablePreferences);

                Assert.Same(second, form.Parameters.BaseLine);
            });
        }

        /// <summary>A file adjustment (the manipulator a graph's linear transform adds) of a zone of 600 points: its adjusted
        /// zone keeps the bookmark of a point past the first 500.</summary>
        [Fact]
        public void AFilesAdjustedZoneKeepsTheBookmarkOfAPointPastTheFirstFiveHundred()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var matrix = doc.Results[0].Matrix;
                matrix.AddPoint(597);
                for (int i = 3; i < 600; i++)
                {
                    matrix.SetValue(0, i, 20.0 + i);
                    matrix.SetValue(1, i, 0.5 + i);
                }
                matrix.SetPointBookmarked(550, true);
                var graph = Graph(doc);
                // The graph's drawing calculates its axes' scales first, which the manipulator is made against; the user
                // selects the curve (MakeActiveView's step that hands the graph's events to the tab caches the selection).
                ((CalroVex.CommonComponents.Graph.MainGraph)typeof(CalroVex.CommonComponents.Graph.ElteVan).GetField("_graph", Private).GetValue(graph.Graph)).CalculateScalesIfRequired();
                typeof(GraphTab).GetMethod("ConnectEvents", Private).Invoke(graph, null);
                graph.Graph.Selection.SelectCurve(VariableConstants.HeatFlow, graph.Graph.Curves[0].OriginalResultsMatrix, false);
                var helper = typeof(GraphTab).GetProperty("CurveManipulatorHelper", Private).GetValue(graph);
                var manipulator = (CurveManipulatorFile)helper.GetType().GetMethod("AddFileManipulatorIfRequired").Invoke(helper, null);

                Assert.True(manipulator.AdjustedZones[0].Matrix.GetPointBookmarked(550));
            });
        }

        /// <summary>A linear transform's dialog on a graph whose temperature axis shows °F: its multiplier and divisor, which
        /// have no units, show as they are.</summary>
        [Fact]
        public void ALinearTransformsDialogOnAFahrenheitAxisShowsItsMultiplierAndDivisorAsTheyAre()
        {
            WithApp(() =>
            {
                var graph = Graph(Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20)));
                ((CalroVex.CommonComponents.Graph.Axis.AxisDefinition)graph.SelectedXAxis).OverriddenUnits = new AlternativeUnit(2, "°F");
                using var form = new LinearTransformParametersForm(null, null, VariablesManager.Instance.FindVariable(VariableConstants.Temperature),
                    graph.SelectedXAxis, new LinearTransformParameters { Multiplier = 2, Divisor = 4, IsXAxis = true });
                Func<string, string> shown = box => ((System.Windows.Forms.TextBox)typeof(LinearTransformParametersForm).GetField(box, Private).GetValue(form)).Text;

                Assert.Equal(("2", "4"), (shown("textBoxMultiplier"), shown("textBoxDivisor")));
            });
        }

        /// <summary>The graph's Show Events (its GraphShowEvents command) on a time graph of a zone with two instrument events,
        /// turned on, off and on again: a cursor per event while on, none while off, and no second set.</summary>
        [Fact]
        public void ShowEventsTurnedOffRemovesTheEventCursorsAndTurnedOnAgainAddsThemOnce()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.TimeSeconds, VariableConstants.HeatFlow, 1));
                var events = new ResultsMatrix();
                events.AddVariable(VariableConstants.TimeSeconds);
                events.AddPoint(2);
                events.SetValue(0, 0, 1.5);
                events.SetValue(0, 1, 2.5);
                ((IHasInstrumentEvents)doc.Results[0]).InstrumentEvents = events;
                var graph = Graph(doc);
                // The heat flow shown on Y1 (the events' cursors are placed against X1 and Y1), and the graph drawn.
                graph.Graph.AxisY1.DisplayedVariables.Add(VariableConstants.HeatFlow);
                ((CalroVex.CommonComponents.Graph.MainGraph)typeof(CalroVex.CommonComponents.Graph.ElteVan).GetField("_graph", Private).GetValue(graph.Graph)).CalculateScalesIfRequired();
                Func<int> cursors = () => ((System.Collections.IEnumerable)graph.Graph.Cursors).Cast<object>().Count();
                int before = cursors();

                var shown = new List<int>();
                for (int i = 0; i < 3; i++)
                {
                    Assert.True(graph.HandleCmd(new MenuItemWrapper("GraphShowEvents")));
                    shown.Add(cursors() - before);
                }

                Assert.Equal(new[] { 2, 0, 2 }, shown);
            });
        }

        /// <summary>The graph's Baseline Subtraction of a DSC file, run with parameters (as a template runs it, no dialog) whose
        /// baseline file is not open, while a report (a document without results) is open: it looks the open files over and
        /// ends without an error.</summary>
        [Fact]
        public void BaselineSubtractionPassesOverAnOpenDocumentWithoutResults()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.NGDSC, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                // A thermal file, as the thermal instruments make theirs (ResultsFile(true)).
                typeof(ResultsFile).GetField("_isThermalFile", Private).SetValue(doc.Results, true);
                EuphylliaAppWrap.Instance.ResultsManager.Create(ResultsDocType.Report, ResultsDocCreationType.External);
                var graph = Graph(doc);
                // Drawn, and its curve selected by the user, as for a file adjustment.
                ((CalroVex.CommonComponents.Graph.MainGraph)typeof(CalroVex.CommonComponents.Graph.ElteVan).GetField("_graph", Private).GetValue(graph.Graph)).CalculateScalesIfRequired();
                typeof(GraphTab).GetMethod("ConnectEvents", Private).Invoke(graph, null);
                graph.Graph.Selection.SelectCurve(VariableConstants.HeatFlow, graph.Graph.Curves[0].OriginalResultsMatrix, false);
                var parameters = new BaselineSubtractionParameters { BaseLine = new ResultsFile(), SelectedBaselineVariableIds = new List<Guid> { VariableConstants.HeatFlow } };

                Assert.Null(Record.Exception(() => graph.ExecuteCommand("AnalysisBaselineSubtraction", parameters)));
            });
        }

        /// <summary>A derivative registered for run-time updates (as adding one to a running file's graph registers it), then a
        /// zone change's check of the graph's axis variables for derivatives: the next delayed update still calculates it.</summary>
        [Fact]
        public void AZoneChangeKeepsTheRunTimeDerivativesRegisteredBefore()
        {
            WithApp(() =>
            {
                var doc = Opened(ProcedureType.TestOscillation, (VariableConstants.Temperature, VariableConstants.HeatFlow, 20));
                var graph = Graph(doc);
                var derivatives = (GraphRuntimeDerivativeHelper)typeof(GraphTab).GetField("_derivativeHelper", Private).GetValue(graph);
                derivatives.CheckIfNeedToRegisterDerivative(DerivativeType.Derivative, VariableConstants.HeatFlow, VariableConstants.Temperature);

                derivatives.CheckIfNeedToAddDerivatives(graph.Graph.AllAxes.SelectMany(axis => axis.DisplayedVariables.Ids).Distinct().ToList(), true);
                derivatives.CheckIfNeedToUpdateDerivatives();

                Assert.Contains(doc.Results[0].Matrix.GetVariables(), VariablesManager.Instance.Derivatives.IsDerivativeVariable);
            });
        }
    }
}
