using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.Guardian.Signatures;
using CalroVex.Common.GuardianUI;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using CalroVex.CommonComponents.Variables.Graph;
using CalroVex.Utils;
using Trios;
using Trios.OptionsDialog;
using Trios.OptionsPanels;
using Xunit;

namespace CalroVex.Tests.MainProgram
{
    /// <summary>
    /// The main program's options, analysis, graph and Guardian jobs below its form and EuphylliaAppWrap: the options panel,
    /// analysis model, graph and Guardian classes their commands hand on to, joined as the program
    /// joins them. The README's table of the main program's jobs says where WPF stops the run, script,
    /// layout and batch jobs.
    /// </summary>
    [Collection("MainApp")]
    public class OptionsAnalysisGraphAndGuardianTests
    {
        /// <summary>A results file of one zone: heat flow over temperature, peaking at 57 °C.</summary>
        static ResultsFile Curve()
        {
            var file = new ResultsFile();
            file.CreateDefaultObjects();
            file.Name = "curve";
            var matrix = file.AddZone(ProcedureType.TestOscillation).Matrix;
            using (Transaction.On(file))
            {
                matrix.AddVariable(VariableConstants.Temperature);
                matrix.AddVariable(VariableConstants.HeatFlow);
                matrix.AddPoint(101);
                for (int i = 0; i <= 100; i++)
                {
                    matrix.SetValue(0, i, 20.0 + i);
                    matrix.SetValue(1, i, 5.0 - Math.Abs(i - 37) * 0.1);
                }
            }
            return file;
        }

        static T Control<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        /// <summary>ToolsOptions; the analysis page's OK saves the analysis options, which are read back.</summary>
        [Fact]
        public void AnAnalysisPreferenceChangedInTheOptionsIsSavedAndReadBack()
        {
            using var host = new JobsHost();
            Directory.CreateDirectory(Path.Combine(host.Folder, "Analysis"));
            var options = AnalysisOptions.Instance;
            bool adjust = options.AdjustBeforeAnalyze;
            using (var panel = new AnalysisOptionsPanel())
            {
                Control<CheckBox>(panel, "checkBoxAdjustBeforeAnalyze").Checked = !adjust;
                Control<TextBox>(panel, "textBoxSmoothWindowPoints").Text = "17";
                // The default technique, the least-squares window, takes a derivative window.
                Assert.True(Control<TextBox>(panel, "textBoxDerivativeWindowPoints").Enabled);
                Assert.True(panel.SaveDataChanges(true));
            }

            options.AdjustBeforeAnalyze = adjust;
            options.SmoothingWindowPoints = 5;
            options.LoadDefaults();

            Assert.Equal(!adjust, options.AdjustBeforeAnalyze);
            Assert.Equal(17, options.SmoothingWindowPoints);
        }

        /// <summary>The analysis page confirmed unedited keeps the stored window percents, such as the factory 1 % (shown as 44.02).</summary>
        [Fact]
        public void TheAnalysisPageConfirmedUneditedKeepsTheWindowPercents()
        {
            using var host = new JobsHost();
            Directory.CreateDirectory(Path.Combine(host.Folder, "Analysis"));
            var options = AnalysisOptions.Instance;
            options.SmoothingWindowPercent = options.DerivativeWindowPercent = options.SecondDerivativeWindowPercent = 1;
            using (var panel = new AnalysisOptionsPanel())
                Assert.True(panel.SaveDataChanges(true));

            Assert.Equal(1, options.SmoothingWindowPercent, 9);
            Assert.Equal(1, options.DerivativeWindowPercent, 9);
            Assert.Equal(1, options.SecondDerivativeWindowPercent, 9);
        }

        /// <summary>
        /// The units page (PropertiesSettingsPanel), laid out as LoadUnitViewInOrder lays it out over the application's
        /// units (ApplicationPreferences.Units, the variables handler's preferences; both read EuphylliaAppWrap, where Mono
        /// stops), shows a precision for each converter shown; one chosen is written into the user overrides as
        /// SavePrecisionValues writes it (it reads EuphylliaAppWrap too) and saved as SaveDataChanges saves them. The handler the
        /// next start makes and loads formats a temperature with it, and the page shows it when it opens again.
        /// </summary>
        [Fact]
        public void APrecisionChangedInTheOptionsIsSavedAndReadBack()
        {
            using var host = new JobsHost();
            Directory.CreateDirectory(Path.Combine(host.Folder, "Settings"));
            // As EuphylliaAppWrap loads the variables handler's settings at its start.
            const VariablesHandlerSettingsType startSettings = VariablesHandlerSettingsType.UserVariables
                | VariablesHandlerSettingsType.UserVariableFormats | VariablesHandlerSettingsType.FigureOfMeritVariables;
            var handler = (FullVariablesHandler)host.VariablesHandler;
            handler.LoadSettings(startSettings, host.Prefs);
            var flags = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            TableLayoutPanel Rows(PropertiesSettingsPanel panel, FullVariablesHandler variables)
            {
                var table = new TableLayoutPanel { AutoSize = true, ColumnCount = 3 };
                panel.Controls.Add(table);
                typeof(PropertiesSettingsPanel).GetField("_tableContents", flags).SetValue(panel, table);
                typeof(PropertiesSettingsPanel).GetField("_userOverrides", flags).SetValue(panel, variables.UserOverrides);
                typeof(PropertiesSettingsPanel).GetMethod("AddConverters", flags).Invoke(panel,
                    new object[] { new PreferencesCollection(variables.VariablePreferences.Preferences), 2, null });
                return table;
            }
            ComboBox Precision(TableLayoutPanel table, string converter) => table.Controls.OfType<ComboBox>().Single(c => table.GetColumn(c) == 2
                && table.GetRow(c) == table.GetRow(table.Controls.OfType<ComboBox>().Single(u => (u.Tag as VariablePreference)?.PreferenceKeyName == converter)));
            var shown = ConverterManager.Instance.ListConverters().OfType<CalroVex.CommonComponents.Variables.Converters.Converter>()
                .Where(c => c.ShowToUser).ToList();
            var unitType = shown.Single(c => c.Name == "Temperature").UnitType.Id;
            var chosen = Activator.CreateInstance(typeof(PropertiesSettingsPanel).Assembly.GetType("Trios.OptionsDialog.PrecisionItems"),
                4, unitType, DoubleFormatter.DoubleFormat.SigFig);

            using (var panel = new PropertiesSettingsPanel())
            {
                var table = Rows(panel, handler);
                Assert.All(shown, c => Assert.NotNull(Precision(table, c.Name).SelectedItem));
                var box = Precision(table, "Temperature");
                box.SelectedItem = chosen;
                typeof(PropertiesSettingsPanel).GetMethod("SaveUserOverrides", flags).Invoke(panel, new[] { box.SelectedItem });
            }
            handler.SaveSettings(VariablesHandlerSettingsType.VariablePrefs, host.Prefs);

            var next = new FullVariablesHandler();
            next.LoadSettings(startSettings, host.Prefs);
            Assert.Equal("21.12", next.GetVariable(VariableConstants.Temperature).Format(21.123456, next.VariablePreferences, null));
            using (var panel = new PropertiesSettingsPanel())
                Assert.Equal(chosen, Precision(Rows(panel, next), "Temperature").SelectedItem);
        }

        /// <summary>A user variable (UserDefinedVariables) as a column, and a built-in model run on its curve as the graph runs it.</summary>
        [Fact]
        public void ABuiltInModelFindsThePeakOfAUserVariablesCurve()
        {
            using var host = new JobsHost();
            var zone = Curve()[0];
            var twice = new UserDefinedVariable("Twice flow", "2*HeatFlow", true, ValueStorageType.Double, true,
                new List<string> { "HeatFlow" }, new List<Guid> { VariableConstants.HeatFlow });
            Assert.True(twice.Compiled, twice.FailureReason);
            VariablesManager.Instance.AddVariable(twice);
            zone.Matrix.CalculatorActive = true;
            zone.Matrix.AddVariable(twice.Id, twice.StorageType, ResultsColumn.IsCalculated.Yes);

            var model = (SignalMaxModel)AnalysisManager.Instance.Create(AnalysisModels.SignalMax);
            var variables = ((AnalysisMatrixInputDefinition)model.Step.RequiredInputDefinitions[0]).RequiredVariables;
            variables[0] = VariableConstants.Temperature;
            variables[1] = twice.Id;
            Assert.True(model.SetInputData(null, zone, "curve", zone.Name, variables));
            var step = (SignalMaxStep)model.Step;
            step.LimitParameters[0].Value = 20;
            step.LimitParameters[1].Value = 120;

            Assert.True(model.Start(AnalysisModelThreading.Current), model.ErrorMessage);
            Assert.Equal(57.0, step.OutputParameters[SignalMaxStep.ExtremeXIndexOutput].Value, 6);
            Assert.Equal(10.0, step.OutputParameters[SignalMaxStep.ExtremeYIndexOutput].Value, 6);
        }

        /// <summary>
        /// Edit Analysis's rule (GraphTab.OnUpdateCommand: Playback and CanAdjust) takes a finished peak
        /// integration; once its divided peak's drops are adjusted, a drop cursor moved is written where GraphTab's
        /// cursor handler writes it in RunningEditingXSecondaryCursors: the step's first division slot.
        /// </summary>
        [Fact]
        public void AFinishedPeakIntegrationCanBeEditedAndItsDropCursorMoved()
        {
            using var host = new JobsHost();
            var file = Curve();
            var zone = file[0];
            using (Transaction.On(file))
                zone.Matrix.AddVariable(VariableConstants.ExperimentTimeSeconds); // the thermal wizards read time and temperature
            var model = AnalysisManager.Instance.Create(AnalysisModels.PeakIntegration);
            Assert.True(model.SetInputData(null, zone, null, null, new AnalysisVariables(AnalysisAxesType.SingleY) { [0] = VariableConstants.Temperature, [1] = VariableConstants.HeatFlow }));
            var step = (PeakIntegrationStep)model.Step;
            step.DividePeak = true;
            Assert.True(model.Start(AnalysisModelThreading.Current), model.ErrorMessage);
            Assert.True(model.State == AnalysisStepState.Playback && model.CanAdjust);

            Assert.True(model.CanSecondaryAdjust);
            model.SecondaryAdjust();
            Assert.Equal(AnalysisStepState.RunningEditingXSecondaryCursors, model.State);
            model.SetParameter(AnalysisParameterType.XPosition, model.XCursorCount * 2, 45.0);
            Assert.Equal(45.0, step.LimitParameters[model.XCursorCount * 2].Value);
        }

        /// <summary>A file's loading label (added at the left), the analysis progress (at the right) and the view-selection label (at the middle) land on the main form's status bar (EuphylliaMainForm.CreateNewStatusBarItem).</summary>
        [Fact]
        public void StatusBarItemsAddedAtTheCallersPositionsLandOnTheStrips()
        {
            using var bar = new Divelements.SandRibbon.StatusBar { MainStrip = new Divelements.SandRibbon.StatusBarStrip(), ExtendedStrip = new Divelements.SandRibbon.StatusBarStrip() };
            var loading = new Trios.StatusBar.StatusLabel(bar);
            var progress = new Trios.StatusBar.ProgressBar(bar);
            loading.Add(StatusBarPosition.Left);
            progress.Add(StatusBarPosition.Right);
            Assert.Same(loading.BaseUIItem, Assert.Single(bar.MainStrip.Items));
            Assert.Same(progress.BaseUIItem, Assert.Single(bar.ExtendedStrip.Items));
            progress.Remove();
            Assert.Empty(bar.ExtendedStrip.Items);
            // The view-selection label, added at the middle (AnalysisUIManager.AddStatusBarItems), lands on the extended strip.
            var selection = new Trios.StatusBar.StatusLabel(bar);
            new ViewSelectionStatusbarLabel(selection).Add(StatusBarPosition.Middle);
            Assert.Same(selection.BaseUIItem, Assert.Single(bar.ExtendedStrip.Items));
        }

        /// <summary>
        /// The batch's true/false choices, stored as RunBatchProcessing.RunBatch stores them once the batch is confirmed,
        /// are read back as it reads them to fill the next batch's dialog (the WPF BatchProcessingView, where Mono stops), cast
        /// to bool.
        /// </summary>
        [Fact]
        public void TheBatchsTrueFalseChoicesAreReadBackAsTrueFalse()
        {
            using var host = new JobsHost();
            var prefs = host.Prefs;
            prefs.SetUserSetting("BatchCloseAllViewsSetting", true);
            prefs.SetUserSetting("BatchSaveFilesOnCompletionSetting", false);

            Assert.True((bool)prefs.GetUserSetting("BatchCloseAllViewsSetting", false));
            Assert.False((bool)prefs.GetUserSetting("BatchSaveFilesOnCompletionSetting", true));
        }

        /// <summary>A graph of a results document's zone, its curve added and its axes set as the graph tab does.</summary>
        [Fact]
        public void AGraphOfAResultsFileShowsItsCurveOnTheChosenAxes()
        {
            using var host = new JobsHost();
            var doc = new ResultsDoc(Curve(), null);
            var matrix = doc.Results[0].Matrix;
            using var graph = new ElteVan();
            // As the graph tab's panel takes its document (GraphPanel.ResultsDoc).
            graph.VariablesHandler = doc.VariablesHandler;
            graph.Preferences = doc.VariablePreferences;

            graph.Curves.Add(matrix);
            var axes = new GraphAxisDefaultsCollection();
            axes.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
            axes.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.HeatFlow);
            Assert.Empty(graph.SetAxesToSettings(axes));

            Assert.Equal(1, graph.Curves.Count);
            var shown = graph.GetAxisVariables();
            Assert.Equal(VariableConstants.Temperature, Assert.Single(shown[GraphAxisDefaultsCollection.X1].Variables));
            Assert.Equal(VariableConstants.HeatFlow, Assert.Single(shown[GraphAxisDefaultsCollection.Y1].Variables));
            var range = graph.ActiveXAxis.GetRange(matrix);
            Assert.Equal(20.0, range.Min, 6);
            Assert.Equal(120.0, range.Max, 6);
        }

        /// <summary>
        /// During a run the graph's delayed update adds the new points to the curve it has drawn; a new point on the last
        /// point's pixel joins that point, as it does when the whole curve is drawn at once.
        /// </summary>
        [Fact]
        public void ARunsNewPointOnTheLastPointsPixelJoinsThatPointOnTheGraph()
        {
            using var host = new JobsHost();
            var doc = new ResultsDoc(Curve(), null);
            var matrix = doc.Results[0].Matrix;
            using var graph = new ElteVan { Size = new System.Drawing.Size(600, 400) };
            graph.VariablesHandler = doc.VariablesHandler;
            graph.Preferences = doc.VariablePreferences;
            // As the point graph panel sets it for live data (PointGraphPanel).
            graph.DelayedUpdateEnabled = true;
            graph.Curves.Add(matrix);
            var axes = new GraphAxisDefaultsCollection();
            axes.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
            axes.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.HeatFlow);
            Assert.Empty(graph.SetAxesToSettings(axes));
            var curve = graph.FindGraphCurve(graph.Curves.Single(), graph.ActiveXAxis, graph.ActiveYAxis, 0);
            graph.GraphToBitmap().Dispose();
            var last = curve.GetCachedPointIndex(100);

            using (Transaction.On(matrix))
            {
                matrix.AddPoint(1);
                matrix.SetValue(0, 101, matrix.GetDouble(VariableConstants.Temperature, 100));
                matrix.SetValue(1, 101, matrix.GetDouble(VariableConstants.HeatFlow, 100));
            }
            graph.OnDelayedUpdate();

            Assert.Equal(last, curve.GetCachedPointIndex(101));
        }

        /// <summary>
        /// A curve settings default replaced by a copy of another (CurveSettingsHandler.ReplaceDefault), then edited, leaves
        /// the one it was copied from as it was.
        /// </summary>
        [Fact]
        public void EditingACurveSettingsDefaultCopiedFromAnotherLeavesTheOtherAsItWas()
        {
            var handler = new CurveSettingsHandler();
            var source = handler.GetSettings(GraphCurveContentType.MultipleMultipleMultiple, false);
            handler.ReplaceDefault(false, GraphCurveContentType.MultipleMultipleSingle, source);

            handler.GetSettings(GraphCurveContentType.MultipleMultipleSingle, false).AutomaticCurveSettings.AutomaticFileSelection = CurveStyleSettings.LineStyle;

            Assert.Equal(CurveStyleSettings.ExtraSymbol, source.AutomaticCurveSettings.AutomaticFileSelection);
        }

        /// <summary>The graph's Larger font command takes a size typed between two listed sizes to the next listed size.</summary>
        [Fact]
        public void LargerFontTakesATypedSizeToTheNextListedSize()
        {
            // As the axis and the rich text's Larger commands step a size (AxisDefinition.IncreaseFontSize).
            Assert.Equal(14, FontHandler.IncreaseFontSize(13));
            Assert.Equal(16, FontHandler.IncreaseFontSize(14));
        }

        /// <summary>A script selects a graph's points by index (TriosGraphHelper.SelectVariableIndices) with its end before its start; nothing is selected and nothing throws.</summary>
        [Fact]
        public void AGraphsPointsSelectedEndBeforeStartSelectNothing()
        {
            using var host = new JobsHost();
            var doc = new ResultsDoc(Curve(), null);
            var matrix = doc.Results[0].Matrix;
            using var graph = new ElteVan();
            graph.VariablesHandler = doc.VariablesHandler;
            graph.Preferences = doc.VariablePreferences;
            graph.Curves.Add(matrix);
            var axes = new GraphAxisDefaultsCollection();
            axes.AddVariable(GraphAxisDefaultsCollection.X1, VariableConstants.Temperature);
            axes.AddVariable(GraphAxisDefaultsCollection.Y1, VariableConstants.HeatFlow);
            Assert.Empty(graph.SetAxesToSettings(axes));

            Assert.True(graph.Selection.SelectPoints(60, 40, VariableConstants.HeatFlow, matrix));
            Assert.False(graph.Selection.AnySelected);
        }

        /// <summary>
        /// The graph's Reduce Data (GraphTab.ReduceStep, WPF, where Mono stops) by point regions, with a count
        /// typed in its dialog and OK, keeps the curve's first and last points: 101 points reduced to 13.
        /// </summary>
        [Fact]
        public void ReducingACurveByPointRegionsKeepsItsLastPoint()
        {
            using var host = new JobsHost();
            var zone = Curve()[0];
            using (var form = new AnalysisReduceForm(new List<IResultsZone> { zone }, zone, AnalysisReduceForm.Technique.PointRegions,
                VariableConstants.Temperature, false, VariableConstants.HeatFlow, false, host.VariablesHandler.VariablePreferences))
            {
                Control<TextBox>(form, "textBoxReduceTo").Text = "13";
                typeof(AnalysisReduceForm).GetMethod("buttonOk_Click", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(form, new object[] { null, EventArgs.Empty });
                new AnalysisReduce(form).Reduce(zone);
            }

            Assert.Equal(13, zone.Matrix.PointCount);
            Assert.Equal(20.0, zone.Matrix.GetDouble(VariableConstants.Temperature, 0));
            Assert.Equal(120.0, zone.Matrix.GetDouble(VariableConstants.Temperature, 12));
        }

        /// <summary>
        /// A graph's file transform (GraphTab.FileTransform, WPF, where Mono stops) first makes the x variable's
        /// override from its axis's overridden units as GraphTab.MakeVariableOverride makes it (units and their index, on
        /// the local layer). A date axis is formatted as a date before its scale is calculated.
        /// </summary>
        [Fact]
        public void AGraphsFileTransformMakesItsVariableOverrideAndADateAxisFormatsDates()
        {
            using var host = new JobsHost();
            var doc = new ResultsDoc(Curve(), null);
            var variable = doc.VariablesHandler.GetVariable(VariableConstants.Temperature);
            var kelvin = variable.GetAvailableUnits(System.Globalization.CultureInfo.InvariantCulture, AvailableUnitsTypes.All).First(u => u.Preference == 1);
            var axisOverride = new VariableOverride();
            axisOverride.AddSetting(OverrideSetting.MainUnits, doc.VariablePreferences.Clone(), kelvin.Units);
            axisOverride.AddSetting(OverrideSetting.UnitsIndex, doc.VariablePreferences.Clone(), kelvin.Preference);
            var withOverride = new VariableWithOverride(variable, null, null, null);
            withOverride.SetOverride(VariableOverrideType.Local, axisOverride);
            Assert.Same(axisOverride, withOverride.GetOverride(VariableOverrideType.Local));

            Assert.Equal(DoubleFormatter.DoubleFormat.DateTime, new CalroVex.CommonComponents.Graph.Axis.AxisDefinition(AxisOrientation.Horizontal, 0).DateTimeNumberFormat);
        }

        /// <summary>The Guardian's users saved, a user's login, the audit entries of a removal, a signature level changed and a group added, and a document signed.</summary>
        [Fact]
        public void AUserLogsInTheRemovalOfAnotherIsAuditedAndADocumentIsSigned()
        {
            using var host = new JobsHost();
            var guardian = host.NewGuardian();
            var group = guardian.GroupManager.Groups.First();
            Assert.True(guardian.UserManager.AddUser(JobsHost.UserName, group.Id));
            Assert.True(guardian.UserManager.AddUser("LAB\\other", group.Id));
            // As the main form posts each Guardian log event (EuphylliaMainForm.PostGuardianLog).
            var audit = new List<string>();
            guardian.LoggingEvent += (sender, args) => audit.Add(GuardianLogging.GetLoggingText((IGuardianEventArg)args));
            Assert.True(guardian.UserManager.RemoveUser("lab\\other")); // names are kept in lower case
            Assert.Equal(string.Format(Trios.Properties.Resources.NotifyUserRemoved, "lab\\other"), Assert.Single(audit));
            // The user manager's dialog removes by the stored name (GuardianUserAddRemove); the current user cannot remove itself.
            Assert.False(guardian.UserManager.RemoveUser("lab\\analyst"));
            Assert.Equal("lab\\analyst", Assert.Single(guardian.UserManager.Users).Name);
            Assert.True(guardian.WriteFile());

            host.Guardian = host.NewGuardian();
            Assert.Equal(JobsHost.UserName, host.Guardian.CurrentUser.Name);
            Assert.Equal(group.Id, host.Guardian.CurrentUser.GroupId);

            var doc = new ResultsDoc(Curve(), null);
            using var form = new ElectronicSignatureForm(host.Guardian, "CalroVex TRIOS", null);
            T Field<T>(string name) => (T)typeof(ElectronicSignatureForm).GetField(name, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(form);
            Field<TextBox>("_passwordTextBox").Text = JobsHost.Password;
            Field<ComboBox>("_meaningComboBox").SelectedIndex = 0;
            form.Show();
            Field<Button>("_okButton").PerformClick();
            doc.Sign(new TriosGuardianSignature(form.Signature));

            Assert.True(doc.Signed);
            Assert.Equal(JobsHost.UserName, doc.Signature.User);
            Assert.Equal(host.Guardian.ElectronicSignatureManager.Levels.OrderBy(l => l.SignatureLevel).First().SignatureLevel, doc.Signature.SignatureLevel.SignatureLevel);

            var level = guardian.ElectronicSignatureManager.Levels.First();
            Assert.True(guardian.ElectronicSignatureManager.SetSignatureLevel(new GuardianSignatureLevel(level.UniqueIdentifier, "Reviewed", level.SignatureLevel)));
            Assert.Equal(2, audit.Count);
            Assert.NotEqual("", audit[1]);
            // A group's entry names EuphylliaAppWrap's current user (GuardianLogging.GetLevelAddedText), where Mono stops.
            Assert.Equal("Trios.EuphylliaAppWrap", Assert.Throws<TypeLoadException>(() => guardian.GroupManager.AddGroup("Reviewers", Guid.NewGuid(), null)).TypeName);
        }
    }
}
