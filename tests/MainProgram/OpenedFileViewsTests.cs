using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.ReportViews.Classes;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.ApplicationSupport.Instrument;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.InstrumentARUI;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;
using CalroVex.InstrumentARUI.Tabs;
using CalroVex.AppCommonContainerUI;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.DSCUI;
using CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.Mercury.RuboTGAUI;
using CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal;
using CalroVex.Mercury.SAUI;
using CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration;
using CalroVex.Mercury.TGAUI;
using CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal;
using CalroVex.Utils;
using Trios;
using Trios.Analysis;
using Trios.Graph;
using Trios.Reports.Enums;
using Trios.Reports.Classes.Settings;
using Trios.Spreadsheet;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The view types that an opened results file's views carry reach the view factories' cases, and a
    /// batch run's document reaches its template, and a file keeps its finished analyses when saved. The tabs are WPF classes, at which Mono
    /// stops: a view type's answer is the settings its factory makes, else the tab class Mono stops at.
    /// </summary>
    [Collection("MainApp")]
    public class OpenedFileViewsTests
    {
        static ResultsDoc Results(JobsHost host, InstrumentType type)
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.InstrumentType = type;
            file.AddZone(ProcedureType.TestOscillation);
            return new ResultsDoc(file, null) { FileName = Path.Combine(host.Folder, type + ".tri"), RunningState = RunningState.Run };
        }

        // Mono compiles a method only once each class it names that fails to load has failed once, one
        // such class a call; so the factory is asked until its answer repeats.
        internal static string Reached(Func<AppViewType, object> createViewSettings, IAppViewSettings view)
        {
            string last = null;
            for (int i = 0; i < 50; i++)
            {
                string now;
                try { now = createViewSettings((AppViewType)view.Type)?.GetType().FullName ?? "null"; }
                catch (TypeLoadException e) { now = e.TypeName; }
                if (now == last)
                    return now;
                last = now;
            }
            return last;
        }

        /// <summary>A Mercury DSC, an AR and an ARES G2 file's views, through ResultsDoc and the view factories.</summary>
        [Fact]
        public void EachViewOfAnOpenedFileGetsItsSettingsOrTabFromTheViewFactories()
        {
            using var host = new JobsHost();
            // A Mercury DSC file's views are the main program's: the document's own factory makes them.
            var dsc = Results(host, InstrumentType.MercuryDSC);
            ExperimentTabTakes(dsc, true);
            // A sheet view's settings are made by SpreadTab, whose static menus form asks EuphylliaAppWrap, which Mono does not
            // load, and whose finalizer then ends the process: it is not asked here.
            Assert.Equal("Trios.DocTabs.SimpleStepTab", Reached(dsc.CreateViewSettings, new SimpleStepViewSettings()));

            // The AR and ARES G2 instruments' own views, through their instruments' factories.
            Assert.Equal(typeof(ArExperimentDetailsViewSettings).FullName, Reached(new ArAppViewFactory().CreateViewSettings, new ArExperimentDetailsViewSettings()));
            Assert.Equal(typeof(InstrumentCalibrationViewSettings).FullName, Reached(new ArAppViewFactory().CreateViewSettings, new InstrumentCalibrationViewSettings()));
            Assert.Equal(typeof(AresExperimentDetailsViewSettings).FullName, Reached(new AresG2AppViewFactory().CreateViewSettings, new AresExperimentDetailsViewSettings()));

            // A Mercury file's calibration views reach their instrument factory's own tabs, through the instrument
            // UI's factory (the tabs are WPF hosts, where Mono stops). Its experiment view is ExperimentDetails (above),
            // whose tab each Mercury factory makes in CreateView, which Mono cannot compile (it makes the WPF hosts).
            foreach (var (ui, view, tab) in new (AppInstrumentUI, IAppViewSettings, string)[]
            {
                (new MercuryInstrumentDSCUI(), new TzeroCalSettings(), "CalroVex.Mercury.DSCUI.CalibrationDocuments.Tzero.TzeroCalTab"),
                (new MercuryInstrumentSAUI(), new HumidityCalSettings(), "CalroVex.Mercury.SAUI.CalibrationDocuments.HumidityCalibration.HumidityCalTab"),
                (new MercuryInstrumentTGAUI(), new TgaCurieCalSettings(), "CalroVex.Mercury.TGAUI.CalibrationDocuments.CurieCal.CurieCalTab"),
                (new RuboInstrumentTGAUI(), new RuboTGACurieCalSettings(), "CalroVex.Mercury.RuboTGAUI.CalibrationDocuments.CurieCal.RuboCurieCalTab"),
            })
                Assert.Equal(tab, Reached(ui.AppViewFactory.CreateViewSettings, view));
        }

        /// <summary>A connected Mercury DSC's Experiments document gets its view from the instrument's view factory.</summary>
        [Fact]
        public void AMercuryInstrumentsViewFactoryMakesTheExperimentsView()
        {
            using var host = new JobsHost();
            // MercuryExperimentsDoc.CreateDefaultViews asks the instrument's factory, its UI handler's.
            var factory = new MercuryInstrumentDSCUI().AppViewFactory;
            var settings = new MercuryExperimentsViewSettings();
            Assert.Equal(typeof(MercuryExperimentsViewSettings).FullName, Reached(factory.CreateViewSettings, settings));
            // Its tab hosts the bootstrapper's WPF table panel in an element host, where Mono stops.
            Assert.Equal("CalroVex.Mercury.GeneralUI.MercuryExperimentsTab", Reached(type => new MercuryAppViewFactory(null).CreateView(null, settings), settings));
        }

        /// <summary>An AR run's results file (182's ResultsFileAr) is read back by the document's reader with its zones and points.</summary>
        [Fact]
        public void AnArResultsFileIsReadBackWithItsZonesAndPoints()
        {
            using var host = new OpeningHost();
            new InstrumentFactory(new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location)));
            var file = new ResultsFileAr();
            file.CreateDefaultObjects();
            file.InstrumentType = InstrumentType.DHR;
            // A zone with a column of points, as an AR run adds its data.
            file.AddZone(ProcedureType.TestOscillation).Matrix.AddVariable(VariableConstants.Temperature);
            file[0].Matrix.AddPoint(3);
            for (int i = 0; i < 3; i++)
                file[0].Matrix.SetValue(0, i, 20.0 + i);
            file.AddZone(ProcedureType.TestOscillation);
            // The document writes and reads itself as its WriteFile and ReadFile do, on memory: on a file stream the columns'
            // bulk read calls kernel32's ReadFile, which Mono does not have.
            var saved = new MemoryStream();
            using (var writer = new LegacyTriFileFormatWriter(new BinaryWriter(saved), true))
                new ResultsDoc(file, null) { RunningState = RunningState.Run }.Write(writer, null);
            saved.Position = 0;

            var doc = new ResultsDoc();
            // Mono stops at the offline instrument the document asks for after the results (205's ArInstrumentUiWrapper names WPF).
            Assert.IsType<TypeLoadException>(Record.Exception(() => doc.Read(new BinaryReader(saved), new FastSerializationLog(), null)));
            Assert.IsType<ResultsFileAr>(doc.Results);
            Assert.Equal(2, doc.Results.Count);
            Assert.Equal(ProcedureType.TestOscillation, doc.Results[0].ProcedureType);
            Assert.Equal(3, doc.Results[0].Matrix.PointCount);
            Assert.Equal(22.0, doc.Results[0].Matrix.GetDouble(0, 2));
        }

        /// <summary>An overlay document keeps the files its curves come from as foreign results (ResultsDoc.BeforeWrite);
        /// written and read back by the document's reader (on memory, as above), it has both.</summary>
        [Fact]
        public void AnOverlayDocumentIsReadBackWithTheFilesItsCurvesComeFrom()
        {
            using var host = new OpeningHost();
            new InstrumentFactory(new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location)));
            var foreignResults = typeof(ResultsDocBase).GetProperty("ForeignResults", BindingFlags.Instance | BindingFlags.NonPublic);
            var overlay = new ResultsDoc(ResultsDocType.Overlay);
            foreach (double temperature in new[] { 20.0, 30.0 })
            {
                var file = new ResultsFile();
                file.CreateDefaultObjects();
                file.AddZone(ProcedureType.TestOscillation).Matrix.AddVariable(VariableConstants.Temperature);
                file[0].Matrix.AddPoint(1);
                file[0].Matrix.SetValue(0, 0, temperature);
                ((List<IResultsFile>)foreignResults.GetValue(overlay)).Add(file);
            }
            var saved = new MemoryStream();
            using (var writer = new LegacyTriFileFormatWriter(new BinaryWriter(saved), true))
                overlay.Write(writer, null);
            saved.Position = 0;

            var doc = new ResultsDoc();
            Assert.True(doc.Read(new BinaryReader(saved), new FastSerializationLog(), null));
            Assert.True(doc.IsOverlayDoc);
            Assert.Equal(new[] { 20.0, 30.0 }, ((List<IResultsFile>)foreignResults.GetValue(doc)).ConvertAll(file => file[0].Matrix.GetDouble(0, 0)));
        }

        /// <summary>A signed file, written and read back by the document's reader (on memory, as above), keeps its
        /// signature's meaning, full name and comment.</summary>
        [Fact]
        public void ASignedDocumentIsReadBackWithItsSignature()
        {
            using var host = new OpeningHost();
            new InstrumentFactory(new InstrumentDlls(Path.GetDirectoryName(typeof(InstrumentDlls).Assembly.Location)));
            var signed = new ResultsDoc(ResultsDocType.Overlay);
            signed.Sign(new TriosGuardianSignature("analyst", new DateTime(2024, 5, 1, 10, 0, 0), "Reviewed", "Ann Analyst", "Checked", 1, Guid.NewGuid()));
            var saved = new MemoryStream();
            using (var writer = new LegacyTriFileFormatWriter(new BinaryWriter(saved), true))
                signed.Write(writer, null);
            saved.Position = 0;

            var doc = new ResultsDoc();
            Assert.True(doc.Read(new BinaryReader(saved), new FastSerializationLog(), null));
            Assert.Equal("Reviewed", doc.Signature.SignatureLevel.MeaningOfSignature);
            Assert.Equal("Ann Analyst", doc.Signature.EnteredFullName);
            Assert.Equal("Checked", doc.Signature.Comment);
        }

        /// <summary>A report's data settings (its view in a saved file; a .tarpt template too) are read back with all their
        /// blocks, and a table block with its columns.</summary>
        [Fact]
        public void AReportsDataSettingsAreReadBackWithAllTheirBlocks()
        {
            using var host = new JobsHost();
            var factory = new PublicFactory<ElementType, CalroVex.Common.LegacyTriFileFormat.ReportElementType, PreviewGraphControl, GraphPresentationLoadInformation>();
            var data = new ReportDataSettings();
            var table = factory.Resolve<IBlock<ElementType>>(null, null);
            table.Columns = new List<string> { "Temperature", "Heat flow" };
            data.Blocks.Add(factory.Resolve<IFieldBlock<ElementType>>(null, null));
            data.Blocks.Add(table);
            data.Blocks.Add(factory.Resolve<IFieldBlock<ElementType>>(null, null));
            var saved = new MemoryStream();
            using (var writer = new LegacyTriFileFormatWriter(new BinaryWriter(saved), true))
                data.Write(writer, null);
            saved.Position = 0;

            var read = new ReportDataSettings();
            Assert.True(read.Read(new BinaryReader(saved), new FastSerializationLog(), null));
            Assert.Equal(3, read.Blocks.Count);
            Assert.Equal(new[] { "Temperature", "Heat flow" }, ((ITableBlockDefinition<ElementType>)read.Blocks[1]).Columns);
        }

        // The program, as far as opening a file asks it: no current instrument, offline instruments from the catalogs' factories (as EuphylliaAppWrap's GetOfflineInstrument).
        private sealed class OpeningHost : JobsHost, IHasInstrument, IAppInstruments
        {
            public IInstrument Instrument => null;
            public bool CanLoadProcedure(InstrumentType instrumentType) => false;
            public StartupParametersBase StartupParametersBase => null;
            public IInstrument GetOfflineInstrument(InstrumentType type) => InstrumentFactory.CreateInstrument(type);
            public void DisposeOfflineInstruments() { }
            public void ClearInstInfoCaches(bool clearAccessedData) { }
        }

        /// <summary>Files added to a report document raise the change its report tab (WPF) hands on to ReportDocReportService.SetResultsDocuments.</summary>
        [Fact]
        public void FilesAddedToAReportDocumentReachItsReportTabsDocumentsChange()
        {
            using var host = new JobsHost();
            var report = new ResultsDoc(ResultsDocType.Report);
            var settings = new ReportViewSettings();
            report.AddView(settings);
            var parts = new List<AppViewSettingsPart>();
            settings.Events.OnChanged += (sender, e) => parts.Add(((AppViewSettingsEventArgs)e[0]).Part);
            settings.AddResultsDocuments(new List<IResultsDoc> { Results(host, InstrumentType.MercuryDSC) });

            // ReportTab.viewSettings_Changed calls OnDocumentsChanged for a report document's Data changes.
            Assert.True(report.IsReportDoc);
            Assert.Equal(AppViewSettingsPart.Data, Assert.Single(parts));
        }

        /// <summary>
        /// An experiment's view is the ExperimentTab, whose dialog tree (CDialogTreeControl) is a WPF control, so Mono
        /// stops at the tab; beneath it the tab's first step, its enable helper, takes the experiment: a run one (an opened file)
        /// gets its procedure nodes disabled, a new one keeps them.
        /// </summary>
        internal static void ExperimentTabTakes(ResultsDoc experiment, bool run)
        {
            Assert.Equal("Trios.DocTabs.ExperimentTab", Reached(experiment.CreateViewSettings, new ExperimentDetailsViewSettings()));
            var tabHelper = new Trios.DocTabs.ExperimentTabEnableHelper(experiment);
            Assert.Equal(run, tabHelper.IsDocumentRun || tabHelper.IsDocumentRunning);
        }

        /// <summary>A batch run applies the chosen analysis template to a results file.</summary>
        [Fact]
        public void ABatchRunAppliesItsAnalysisTemplateToAResultsFile()
        {
            using var host = new JobsHost();
            var doc = Results(host, InstrumentType.MercuryDSC);
            string template = Path.Combine(host.Folder, "peaks.taant");
            File.WriteAllText(template, "");
            var scalars = doc.Results.ScalarPool.MainBucket;
            scalars[ScalarIds.ApplyAnalysisTemplate].SetValue(true);
            scalars[ScalarIds.AnalysisTemplatePath].SetValue(template);

            var apply = typeof(ResultsDoc).Assembly.GetType("Trios.BatchProcessing.BatchProcessingHelpers").GetMethod("ApplyBatchSelectionsToDoc", BindingFlags.Static | BindingFlags.NonPublic);
            // The template loader shows the document's window (EuphylliaAppWrap's window manager, WPF), where Mono stops.
            var stop = Assert.Throws<TargetInvocationException>(() => apply.Invoke(null, new object[] { doc })).InnerException;
            Assert.Contains("AnalysisTemplateLoadHelper.GenerateNewReportFromTemplate", stop.StackTrace);
            Assert.Empty(host.Notifications);

            // Beneath the window the loader applies the analyses a template's graph views hold (the save takes them from
            // the document's graph views). A graph view's settings are made by the WPF GraphTab, where Mono stops; beneath
            // it, the settings make their analysis settings from EuphylliaAppWrap's preferences, which Mono does not load.
            Assert.Equal("Trios.DocTabs.GraphTab", Reached(doc.CreateViewSettings, new GraphViewSettings()));
            Assert.Equal("Trios.EuphylliaAppWrap", Assert.Throws<TypeLoadException>(() => new GraphViewSettings(new GraphPresentationSettings())).TypeName);
        }

        /// <summary>A file saved with a finished wizard analysis (a DSC peak) keeps it: the save ignores only unfinished ones.</summary>
        [Fact]
        public void AFinishedWizardAnalysisIsSavedWithItsFile()
        {
            using var host = new JobsHost();
            var doc = Results(host, InstrumentType.MercuryDSC);
            var zone = doc.Results[0];
            zone.Matrix.AddVariable(VariableConstants.Temperature);
            zone.Matrix.AddVariable(VariableConstants.HeatFlow);
            zone.Matrix.AddPoint(101);
            for (int i = 0; i <= 100; i++)
            {
                zone.Matrix.SetValue(0, i, 20.0 + i);
                zone.Matrix.SetValue(1, i, 5.0 - Math.Abs(i - 37) * 0.1);
            }
            var peak = AnalysisManager.Instance.Create(AnalysisModels.PeakMax);
            var axes = new AnalysisVariables(AnalysisAxesType.SingleY) { [0] = VariableConstants.Temperature, [1] = VariableConstants.HeatFlow };
            Assert.True(peak.SetInputData(null, zone, null, null, axes));
            peak.Start(AnalysisModelThreading.Current);
            Assert.True(peak.IsWizard);
            ((IResultsAnalysisDoc)doc).AnalysisModels.Add(peak);

            Assert.Equal(AnalysisStepState.Finished, peak.State);
            Assert.DoesNotContain(peak.Id, ResultsDocAnalysisModelsHelper.GetIdsToIgnoreForSave(((IResultsAnalysisDoc)doc).AnalysisModels));
        }
    }
}
