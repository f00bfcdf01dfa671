using System;
using System.IO;
using System.Reflection;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ApplicationSupport.ExperimentDetails;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.TartUI;
using CalroVex.CommonComponents.TartUI.DocTabs;
using CalroVex.InstrumentARUI;
using CalroVex.InstrumentARUI.NonGeometryCalibrations;
using CalroVex.InstrumentARUI.Tabs;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;
using Trios;
using Trios.Analysis;
using Trios.Graph;
using Trios.Spreadsheet;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The view types that an opened results file's views carry reach the view factories' cases, and a
    /// batch run's document reaches its template, and a file keeps its finished analyses when saved (issue 60). The tabs are WPF classes, at which Mono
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
        static string Reached(Func<AppViewType, IAppViewSettings> createViewSettings, IAppViewSettings view)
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

        /// <summary>Job 2: a Mercury DSC, an AR and an ARES G2 file's views, through ResultsDoc and the view factories.</summary>
        [Fact]
        public void EachViewOfAnOpenedFileGetsItsSettingsOrTabFromTheViewFactories()
        {
            using var host = new JobsHost();
            // A Mercury DSC file's views are the main program's: the document's own factory makes them.
            var dsc = Results(host, InstrumentType.MercuryDSC);
            ExperimentTabTakes(dsc, true);
            Assert.Equal("Trios.DocTabs.SpreadTab", Reached(dsc.CreateViewSettings, new SpreadsheetViewSettings()));
            Assert.Equal("Trios.DocTabs.SimpleStepTab", Reached(dsc.CreateViewSettings, new SimpleStepViewSettings()));

            // The AR and ARES G2 instruments' own views, through their instruments' factories.
            Assert.Equal(typeof(ArExperimentDetailsViewSettings).FullName, Reached(new ArAppViewFactory().CreateViewSettings, new ArExperimentDetailsViewSettings()));
            Assert.Equal("CalroVex.InstrumentARUI.NonGeometryCalibrations.InstrumentCalibrationTab", Reached(new ArAppViewFactory().CreateViewSettings, new InstrumentCalibrationViewSettings()));
            Assert.Equal(typeof(AresExperimentDetailsViewSettings).FullName, Reached(new AresG2AppViewFactory().CreateViewSettings, new AresExperimentDetailsViewSettings()));
        }

        /// <summary>
        /// Jobs 4 and 9: an experiment's view is the ExperimentTab, whose dialog tree (CDialogTreeControl) is a WPF control, so Mono
        /// stops at the tab; beneath it the tab's first step, its enable helper, takes the experiment: a run one (an opened file)
        /// gets its procedure nodes disabled, a new one keeps them.
        /// </summary>
        internal static void ExperimentTabTakes(ResultsDoc experiment, bool run)
        {
            Assert.Equal("Trios.DocTabs.ExperimentTab", Reached(experiment.CreateViewSettings, new ExperimentDetailsViewSettings()));
            var tabHelper = new Trios.DocTabs.ExperimentTabEnableHelper(experiment);
            Assert.Equal(run, tabHelper.IsDocumentRun || tabHelper.IsDocumentRunning);
        }

        /// <summary>Job 16: a batch run applies the chosen analysis template to a results file.</summary>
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

        /// <summary>Job 5: a file saved with a finished wizard analysis (a DSC peak) keeps it: the save ignores only unfinished ones.</summary>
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
