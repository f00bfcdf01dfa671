using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Prism.Regions;

using CalroVex.Common.ApplicationSupport;
using CalroVex.Common.Analysis;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.Common.Variables;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentMercuryDsc;
using CalroVex.InstrumentMercuryDsc.Nodes;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationTransforms;
using CalroVex.Mercury.General;
using CalroVex.Mercury.GeneralUI;
using CalroVex.MercuryCommonBootstrapper;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

using Prism.Unity;

using CalroVex.Common.General;
using CalroVex.InstrumentMercury;
using CalroVex.PublicInterfaces;
using CalroVex.Thermal.Common;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public partial class TriosMercuryDSCInstrument : TriosMercuryCommonInstrument, IToolWindowProvider, IInstrumentDataImportSupport,
        CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings.IHasAutoPilotEnvironmentSettings, IInstrumentSupportsConnectedBalance,
        IDataSupportsIntelligentAnalysis
    {
        #region Properties

        public override bool ApplyCalibration(List<ICalibrationSummaryBase> summaries, bool displayError = true)
        {
            if (summaries.Any(x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType == CalibrationTypes.TZero))
            {
                if (TheApplicationService.UserLevel <= ApplicationUserLevel.Production)
                {
                    return base.ApplyCalibration(summaries, displayError);
                }
                var filtered = summaries.Where(
                    x => ((IMercuryCalibration)x.InstrumentResponse).CalibrationType != CalibrationTypes.T1).
                    ToList();
                return base.ApplyCalibration(filtered, displayError);
            }
            return base.ApplyCalibration(summaries, displayError);
        }

        public override InstrumentType InstrumentType { get { return InstrumentType.DSC; } }

        #endregion

        #region Methods

        public override void SetInstrumentVariablePreferences(IVariablePreferences preferences)
        {
            CheckParameter.ForNull(preferences);

            preferences["Time"] = "minutes";
            preferences["Pressure"] = "psi";
        }

        public override void SwapViewsInRegions()
        {
            base.SwapViewsInRegions();
            IRegionManager regionManager = ((UnityBootstrapper)Bootstrapper).Container.TryResolve<IRegionManager>();
            if (_isMultiSample)
            {
                regionManager.RequestNavigate("DSCTableRegion", "MultiDscTableView");
                regionManager.RequestNavigate("RunningTableViewRegion", "MultiDscRunningTableView");
            }
            else
            {
                regionManager.RequestNavigate("DSCTableRegion", "DscTableView");
                regionManager.RequestNavigate("RunningTableViewRegion", "DscRunningTableView");
            }

        }

        public override bool HandlesToolWindow(String key)
        {
            return base.HandlesToolWindow(key) || key == "MercuryRealTimePanel";
        }

        public override IDockCntrl CreateToolWindow(String key)
        {
            IDockCntrl dockCntrl = null;
            if (key == "MercuryRealTimePanel")
            {
                if( _panel == null && !InstAccess.offline )
                {
                    _panel = new MercuryRealTimePanel((Bootstrapper as CalroVex.MercuryCommonBootstrapper.Bootstrapper).ControlPanel);
                    _panel.InitialWidth = 275;
                }
                _panel?.ResetWidth();
                dockCntrl = _panel;
            }
            else
            {
                dockCntrl = base.CreateToolWindow(key);
            }

            return dockCntrl;
        }

        public override bool HandleCmd(MenuItemWrapper mi)
        {
            if (base.HandleCmd(mi))
                return true;

            bool interceptMenuCommand = false;
            switch (mi.MenuCmd)
            {
                case MenuCmdList.ConnectBalance:
                    interceptMenuCommand = true;
                    TheApplicationService.DisplayConnectBalance();
                    break;
                case MenuCmdList.ViewParameters:
                    interceptMenuCommand = true;
                    ((IToolWindowHost) MainApp.App).ToggleToolWindowViewState("MercuryRealTimePanel");
                    break;
                case MercuryDscCmdMenu.StopAfterRun:
                    TheExecutionService.StopAfterCurrent.Execute(null);
                    interceptMenuCommand = true;
                    break;
                case MercuryDscCmdMenu.StopAndContinueNext:
                    TheExecutionService.StopCurrentContinueNext.Execute(null);
                    interceptMenuCommand = true;
                    break;
                case MenuCmdList.FileCopyExperiment:
                    if (MainApp.App is IDocViewApp)
                    {
                        var selectedDocs = (MainApp.App as IDocViewApp).GetSelectedDocuments();
                        if (selectedDocs != null && selectedDocs.Count > 0)
                        {
                            if (!selectedDocs.All(x => x is IResults && ((IResults)x).Results is ResultsFileMercuryDSC))
                            {
                                interceptMenuCommand = true;
                            }
                            else
                            {
                                TheTestService.UnselectAll();
                                foreach (IAppDoc doc in selectedDocs)
                                {
                                    IResults resultsDoc = doc as IResults;
                                    if (resultsDoc != null)
                                    {
                                        var results = resultsDoc.Results as ResultsFileMercuryDSC;

                                        if (results != null)
                                        {
                                            SendTestFromResultsFileToQueue(TheMercuryInstrument.IsConnected
                                                                       ? MercuryTestStatus.Current
                                                                       : MercuryTestStatus.Queued, results);
                                        }
                                        else
                                        {
                                            TheNotificationService.LogDebugMessage("Wrong instrument type, could not send test from result file to queue");
                                            interceptMenuCommand = true;
#if DEBUG
                                            TAMessageBox.ShowDebug(String.Format("Results is from the wrong instrument type\r\nResults InstrumentType:{0} Instrument InstrumentType:{1}", resultsDoc.Results.InstrumentType, InstrumentType));
#endif
                                            return interceptMenuCommand;
                                        }
                                    }
                                }
                                TheTestService.NotifyCurrent();
                                if (MainApp.App is IDocViewApp)
                                {
                                    (MainApp.App as IDocViewApp).CurrentContext = "Experiments";
                                }
                            }
                        }
                    }
                    interceptMenuCommand = true;
                    break;
                case DSCCommands.LidAction:
                    interceptMenuCommand = true;
                    DSCASNode autoSamplerNode = TheMercuryInstrument.AutoSampler as DSCASNode;
                    if (autoSamplerNode.LidStatus == MercuryMoveLidState.Close)
                    {
                        if (TheMercuryInstrument.Cortex.CurrentControlTemperature < 15)
                        {
                            var result = 
                                TAMessageBox.Show(Resources.String_Open_Lid, Resources.LidBelowAmbient, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.
                                        Instance.Get().Get<IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider>().
                                        InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidBelowAmbient(), "");
                                if (result == DialogResult.No)
                                {
                                    return true;
                                }
                            TheNotificationService.LogWarningMessage(2529, string.Format(Resources.LidOpenPressedBelowAmbient));
                        }
                        else if (TheMercuryInstrument.Cortex.CurrentControlTemperature >= 400)
                        {
                            var result = 
                                TAMessageBox.Show(Resources.String_Open_Lid, Resources.LidAbove400C, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.
                                        Instance.Get().Get<IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider>().
                                        InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidAbove400C(), "");
                                if (result == DialogResult.No)
                                {
                                    return true;
                                }
                            TheNotificationService.LogWarningMessage(2533, string.Format(Resources.LidOpenPressedAbove400C));
                        }
                        else if (TheMercuryInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Running)
                        {
                            String mess = Resources.LidOpenWhileRunning;
                            var result = 
                                TAMessageBox.Show(Resources.String_Open_Lid, mess, MessageBoxButtons.YesNo, MessageBoxIcon.Question, 
                                    () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.
                                        Instance.Get().Get<IThermal_Mercury_Dsc_Container_MercuryDscContainer_ModalDialogDefaultResultProvider>().
                                        InstrumentTriosMercuryDSC_TriosDSCInstrument_PromptLidOpenWhileRunning(), "");
                                if (result == DialogResult.No)
                                {
                                    return true;
                                }
                        }
                    }
                    autoSamplerNode.LidStatus = autoSamplerNode.LidStatus == MercuryMoveLidState.Open ? MercuryMoveLidState.Close : MercuryMoveLidState.Open;
                    String resourceStr = autoSamplerNode.LidStatus == MercuryMoveLidState.Open ? Resources.Open : Resources.Closed;
                    TheNotificationService.LogDebugButtonPressMessage(String.Format("Lid {0} pressed from the Instrument section of the Ribbon", resourceStr));
                    break;
            }

            return interceptMenuCommand;
        }

        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            if( base.TweakMenuItem(mi))
                return true;

            var docs = ((IDocViewApp)MainApp.App).DocumentManager.GetSelectedDocuments();
            var canSetMenuItem = false;

            switch (mi.MenuCmd)
            {
                case MenuCmdList.Automate:
                    mi.Enabled = true;
                    mi.Visible = true;
                    canSetMenuItem = true;
                    break;
                case MenuCmdList.ViewCamera:
                    {
                        bool cameraEnabled = IsCameraSupportedForInstrumentTypeName(InstrumentTypeName);
                        mi.Enabled = cameraEnabled;
                        mi.Visible = cameraEnabled;
                        canSetMenuItem = true;
                        break;
                    }
                case MercuryDscCmdMenu.StopAfterRun:
                case MercuryDscCmdMenu.StopAndContinueNext:
                    mi.Visible = MainApp.App.UserLevel <= UserLevels.Production || AutoSamplerAvailable;
                    mi.Enabled = IsRunning;
                    canSetMenuItem = true;
                    break;
                case MenuCmdList.FileCopyExperiment:
                    {
                        bool enabled = true;
                        if (MainApp.App is IDocViewApp)
                        {
                            if (docs.Count == 0)
                            {
                                mi.Enabled = false;
                                canSetMenuItem = true;
                                break;
                            }

                            foreach (IAppDoc doc in docs)
                            {
                                IResults results = doc as IResults;
                                if (results != null)
                                {
                                    var resultsMercuryDSC = results.Results as ResultsFileMercuryDSC;
                                    if (resultsMercuryDSC == null || resultsMercuryDSC.InstrumentLayerProcedure == null)
                                    {
                                        enabled = false;
                                        break;
                                    }
                                }
                            }
                        }
                        mi.Enabled = enabled;
                        canSetMenuItem = true;
                        break;
                    }
                case DSCCommands.ResultsManagerTZeroCalibrationTransformation:
                case DSCCommands.ResultsManagerTempCalSetTransformation:
                case DSCCommands.ResultsManagerHeatCapCalTransformation:
                    mi.Enabled = mi.Visible = CanBeTransformed(mi.MenuCmd, docs);
                    canSetMenuItem = true;
                    break;
                case DSCCommands.LidAction:
                    mi.Enabled = TheMercuryInstrument.AutoSampler.IsAvailable && !TheMercuryInstrument.AutoSampler.IsInMotion;
                    mi.Visible = TheMercuryInstrument.AutoSampler.IsOnline;
                    canSetMenuItem = true;
                    break;
                case MenuCmdList.ConnectBalance:
                    if ( !(bool) ((IDocViewApp) MainApp.App).Settings.GetPreferenceValue("ConnectedBalanceEnabled"))
                    {
                        TheApplicationService.HideConnectBalanceIfVisible();
                    }
                    break;
            }

            return canSetMenuItem;
        }

        private Boolean CanBeTransformed(String command, List<IAppDoc> docs)
        {
            List<IResultsFile> results = new List<IResultsFile>();
            for (int i = 0; i < docs.Count; ++i)
            {
                IResults resultsDoc = docs[i] as IResults;
                if (resultsDoc != null)
                    results.Add(resultsDoc.Results);
            }

            if (command == DSCCommands.ResultsManagerTZeroCalibrationTransformation)
            {
                IResultsTransformation transformer =
                    AnalysisManager.Instance.GetTransformation(DSCCommands.
                                                                   ResultsManagerTZeroCalibrationTransformation);
                return transformer != null && transformer.CanTransform(results);
            }
            if (command == DSCCommands.ResultsManagerTempCalSetTransformation)
            {
                ResultsTransformation transformation = new MercuryTempCalSetTransformationDsc();
                return transformation.CanTransform(results);
            }
            if (command == DSCCommands.ResultsManagerHeatCapCalTransformation)
            {
                ResultsTransformation transformation = new MercuryHeatCapCalTransformation();
                return transformation.CanTransform(results);
            }

            return false;
        }

        public override void ExecutionServiceError(Exception e)
        {
            IAppAutomation automation = MainApp.App as IAppAutomation;
            if (automation != null && automation.IsAutomated)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Fatal, 11007, e != null ? e.ToString() : string.Empty);
            }
            else
            {
                TAMessageBox.Show(e.Message, "CalroVex TRIOS", MessageBoxIcon.Asterisk, "");
            }
        }
        #endregion

        #region TriosMercuryDSCInstrument Import
        #region IInstrumentDataImportSupport

        public virtual List<Guid> AllowedVariablesForImport
        {
            get
            {
                ResultsFileMercuryDSC resultsFile = new ResultsFileMercuryDSC();
                var delStep = resultsFile.AddZone(ProcedureType.Unknown, ResultsFile.AddDefaultVariables.None, false, false, false) as IResultsZone;

                // add standard variables
                foreach (Guid var in delStep.Matrix.DefaultStandardVariables)
                {
                    delStep.Matrix.AddVariable(var);
                }
                delStep.Matrix.AddExtendedFundamentalVariables();
                delStep.Matrix.AddAvailableCalculatedVariables();

                return delStep.Matrix.GetVariables();
            }
        }

        public virtual IResultsFile CreateResultsFileForImport()
        {
            return new ResultsFileDataImportThermal(InstrumentType.DSC, 13571);
        }

        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            ProcedureType procedureType = ProcedureType.Unknown;
            int rampType = 100;
            step.ProcedureType = procedureType;
            step.RampType = rampType;
        }
        #endregion

        #endregion

        #region IDSCOverrides methods

        public override bool BeforeCloseDocument(IAppDoc document)
        {
            return base.BeforeCloseDocument(document);
        }

        #region Cal IO overrides

        public override ICalibrationSummaryBase CreateCalSummaryFromInstrument(CalibrationTypes type)
        {
            IMercuryCalibrationBinaryReadableWritable resp = TheMercuryInstrument.Cortex.GetCalibration(type);
            if (resp != null)
            {
                try
                {
                    switch (type)
                    {
                            // Furnace
                        case CalibrationTypes.TZero:
                        case CalibrationTypes.T1:
                            {
                                var fur = new DscCalData(TheMercuryInstrument as IDSCInstrument, resp);
                                return fur;
                            }
                            // Sensor
                        case CalibrationTypes.Temperature:
                            {
                                var sens = new TempCalData(this, resp);
                                return sens;
                            }
                        case CalibrationTypes.KCell:
                            {
                                var kcell = new KcellCalData(this, resp);
                                return kcell;
                            }
                            // CP Furnace
                        case CalibrationTypes.HeatCapacity:
                        case CalibrationTypes.ReversingHeatCapacity:
                            {
                                var fur = new CpCalData(TheMercuryInstrument as IDSCInstrument, resp);
                                return fur;
                            }
                    }
                }
                catch (Exception)
                {
                }
            }
            return null;
        }

        protected override void LoadInInstrumentSpecificUserViews()
        {           
            IRegionManager regionManager = ((UnityBootstrapper)Bootstrapper).Container.TryResolve<IRegionManager>();
            regionManager.RequestNavigate("FormRegion", "DscFormView");
        }
        

        public override ICalibrationSummaryBase CreateSpecificCalSummary(CalibrationTypes type, IResultsFile analysisFile)
        {
            switch (type)
            {
                        // Furnace
                    case CalibrationTypes.TZero:
                    case CalibrationTypes.T1:
                        {
                            var fur = new DscCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile, type);
                            return fur;
                        }
                        // Sensor
                    case CalibrationTypes.KCell:
                        {
                            var kcell = new KcellCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile);
                            return kcell;
                        }
                    case CalibrationTypes.Temperature:
                        {
                            var sens = new TempCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile);
                            return sens;
                        }
                        // CP Furnace
                    case CalibrationTypes.HeatCapacity:
                        {
                            var fur = new CpCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile, CalibrationTypes.HeatCapacity);
                            return fur;
                        }
                    case CalibrationTypes.ReversingHeatCapacity:
                        {
                            var fur = new CpCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile, CalibrationTypes.ReversingHeatCapacity);
                            return fur;
                        }
                    case CalibrationTypes.IsothermalKCell:
                        {
                            var kcell = new IsothermalKcellCalData(TheMercuryInstrument as IDSCInstrument, TheTestService, analysisFile);
                            return kcell;
                        }
            }


            return null;
        }

        public override ICalibrationSummaryBase ReadDerivedCalSummary(CalibrationTypes type, System.IO.BinaryReader reader, ITestService testService = null)
        {

            ITestService realTestService = testService ?? CreateInstrumentSpecificTestService();
            ICalibrationSummaryBase csb;
            bool result;
            switch (type)
            {
                    // Sensor
                case CalibrationTypes.Temperature:
                    {
                        csb = new TempCalData(TheMercuryInstrument as IDSCInstrument, realTestService);
                        result = csb.Read(reader, null, null);
                        break;
                    }
                case CalibrationTypes.KCell:
                    {
                        csb = new KcellCalData(TheMercuryInstrument as IDSCInstrument, realTestService);
                        result = csb.Read(reader, null, null);
                        break;
                    }
                    // CP Furnace
                case CalibrationTypes.HeatCapacity:
                case CalibrationTypes.ReversingHeatCapacity:
                    {
                        csb = new CpCalData(TheMercuryInstrument as IDSCInstrument, realTestService);
                        result = csb.Read(reader, null, null);
                        break;
                    }
                case CalibrationTypes.IsothermalKCell:
                    {
                        csb = new IsothermalKcellCalData(TheMercuryInstrument as IDSCInstrument, realTestService);
                        result = csb.Read(reader, null, null);
                        break;
                    }
                default:
                    {
                        csb = new DscCalData(TheMercuryInstrument as IDSCInstrument, realTestService);
                        result = csb.Read(reader, null, null);
                        break;
                    }
            }
            if (!result)
                return null;
            return csb;
        }

        #endregion

        #endregion

        #region Token Helper

        public override FileTokenHelper TokenHelper { get { return new MercuryDSCFileTokenHelper(); } }

        #endregion
        
        #region IHasAutoPilotEnvironmentSettings

        private IReadOnlyCollection<AutoPilotEnvironmentSetting> AutoPilotSettings
        {
            get
            {
                if (_autoPilotSettings == null)
                {
                    _autoPilotSettings = GetAutoPilotSettings(
                        () => CoolerTypeEnumToUserString(CoolerType),
                        () => ExoDirectionAsDisplayText(ExoDirection),
                        () => AutoSamplerAvailableAsScriptingReturnValue(AutoSamplerAvailable));
                }

                return _autoPilotSettings;
            }
        }

        #endregion

        #region Static Methods

        public static bool IsCameraSupportedForInstrumentTypeName(string instrumentTypeName)
        {
            return instrumentTypeName != "DSC25P" && instrumentTypeName != "X3 DSC" && instrumentTypeName != "Coin Cell DSC";
        }

        #endregion

        #region Static Methods

        public static IReadOnlyCollection<AutoPilotEnvironmentSetting> GetAutoPilotSettings(Func<string> coolerGetter, Func<string> exoGetter, Func<string> autoSamplerGetter)
        {
            return new List<AutoPilotEnvironmentSetting>
            {
                new AutoPilotEnvironmentSetting("Instrument", "CoolerType", Resources.EnvironmentSetting_CoolerType, coolerGetter),
                new AutoPilotEnvironmentSetting("Instrument", "ExoDirection", Resources.EnvironmentSetting_ExoDirection, exoGetter),
                new AutoPilotEnvironmentSetting("Instrument", "AutoSamplerEnabled", Resources.EnvironmentSetting_AutoSamplerEnabled, autoSamplerGetter)
            };
        }

        #endregion

        #region Methods

        public bool TryCreateEnvironmentSettingList(string category, out IReadOnlyDictionary<string, string> settingsDisplayText)
        {
            return AutoPilotEnvironmentSettingHelper.TryCreateEnvironmentSettingList(
                category,
                AutoPilotSettings,
                out settingsDisplayText);
        }

        #endregion
    }
}
