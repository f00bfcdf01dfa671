/*
 * Provides the automation entry points, live status properties and end-of-result-file step for the
 * shared Mercury instrument class, plus a table of command-menu strings. ValidateAutomation and
 * HandleAutomation both act only on the "ProcedureSequence" command. Validation polls for up to 15
 * seconds for the instrument to become online and idle, then checks that the sequence file exists.
 * Handling switches the application context to "Experiments", queues the sequence through the test
 * service and issues a "ControlStart" command. The status properties read their values live from
 * TheMercuryInstrument.Cortex on every get.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Diagnostics;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonExecutionService;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Utils;
using CalroVex.AppCommonContainer;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.Mercury.General
{
    /// <summary>
    /// Class containing the instrument code shared by the Mercury instrument families.
    /// </summary>
    public abstract partial class TriosMercuryCommonInstrument : AppCommonInstrument,
        INavigationProvider,
        IInstrumentDocumentSupport,
        IExecutionServiceErrorDelegate,
        IExecutionServiceInstrumentDelegate,
        ITestServiceTriosPluginDelegate,
        IApplicationServiceTriosPluginDelegate,
        CalroVex.Common.PublicInterfaces.PrismUtility.IService,
        INotifyPropertyChanged,
        IDisposable,
        ICmdConsumer,
        ICalibrationSummaryManagement,
        IVeryFastSerializableObjectFactory,
        ISupportsInstrumentCalibration,
        IInstrumentDataSupport,
        IFileTokens,
        ICalibrationServiceTriosPluginDelegate,
        IInstrumentActivity,
        IInstrumentAutomation,
        CalroVex.Common.ResultsHandler.InstrumentGeneral.IInstrControlProxy,
        ISupportEndOfResultFileAction,
        IInstrumentInitialization,
        IImageProvider
    {
        public string RealTimeStatus
        {
            get
            {
                // While the Cortex is idle, the text is the ProgressMode enum name rather than a
                // resource string. Other run statuses map to resource strings, and any status not
                // listed gives "Unknown".
                if (TheMercuryInstrument.Cortex.ProcedureRunStatus == MercuryProcedureRunStatus.Idle)
                {
                    return TheMercuryInstrument.Cortex.ProgressMode.ToString();
                }

                switch(TheMercuryInstrument.Cortex.ProcedureRunStatus)
                {
                    case MercuryProcedureRunStatus.Idle:            return Resources.Idle;
                    case MercuryProcedureRunStatus.Running:         return Resources.Running;
                    case MercuryProcedureRunStatus.PreTestRunning:  return Resources.PreTest;
                    case MercuryProcedureRunStatus.PostTestRunning: return Resources.PostTest;
                    default:                                        return "Unknown";
                }
            }
        }

        public bool CanStartRun => TheMercuryInstrument.CanRun;
        
        /// <summary>
        /// Converts the Cortex temperature into display units using the Temperature variable's unit
        /// settings, then appends a space and the display unit symbol.
        /// </summary>
        public string TempReading
        {
            get
            {
                var variable = AppVariablesHelper.VariablesHandler.GetVariable(VariableConstants.Temperature);

                return TheUnitsService.ConvertToDisplay(variable, TheMercuryInstrument.Cortex.CurrentTemperature, false) + " " + TheUnitsService.GetDisplayUnits(variable);
            }
        }
        
        /// <summary>
        /// Reports true whatever the outcome of any run.
        /// </summary>
        public bool LastRunSucceeded => true;

        public bool IsOfflineInstance => InstAccess.offline;

        /// <summary>
        /// Any command other than "ProcedureSequence" is ignored. In that case the method returns
        /// an empty message and leaves resetAutomationSuspended true. The returned message is empty
        /// on every path shown.
        /// </summary>
        public string HandleAutomation(AutomationCommand commandToProcess, IAppDoc activeDoc, out bool resetAutomationSuspended)
        {
            var errorMessage = string.Empty;

            // Defaults to true so the caller resets its suspended state. It is cleared only after
            // a sequence has been passed on to load and start.
            resetAutomationSuspended = true;

            if (commandToProcess.CommandMatch("ProcedureSequence"))
            {
                (MainApp.App as IDocViewApp).CurrentContext = "Experiments";

                // The context is switched before loading, so the sequence is loaded with
                // "Experiments" as the current context.
                AutomationLoadAndRunSequence(commandToProcess.Parameter);

                resetAutomationSuspended = false;
            }

            return errorMessage;
        }

        /// <summary>
        /// The return value means the command was recognised, not that it is valid. A
        /// "ProcedureSequence" command returns true even when errorMessage is set.
        /// </summary>
        public bool ValidateAutomation(AutomationCommand commandToValidate, IAppDoc activeDoc, out string errorMessage)
        {
            var handled = false;

            errorMessage = string.Empty;

            if (commandToValidate.CommandMatch("ProcedureSequence"))
            {
                // Polls every 100 ms for up to 15000 ms and blocks the calling thread while a test
                // finishes or the instrument comes online.
                var sw = new Stopwatch();

                sw.Start();

                // If we're running a test, wait for it to finish.

                while ((!IsOnline || RunState != RunState.Idle) && sw.ElapsedMilliseconds < 15000L)
                {
                    System.Threading.Thread.Sleep(100);
                }

                // The state is rechecked after the wait and tested before the file. A busy or
                // offline instrument therefore reports only the state error, even if the file is
                // also missing.
                if (!IsOnline || RunState != RunState.Idle)
                {
                    errorMessage = "Instrument must be online and idle to load and run sequence.";
                }
                else if (!File.Exists(commandToValidate.Parameter))
                {
                    errorMessage = $"The sequence file {commandToValidate.Parameter} does not exist.";
                }

                handled = true;
            }

            return handled;
        }

        /// <summary>
        /// Joins messages with a newline and skips a null or empty message. For example, "A" plus
        /// "B" gives "A\nB", and an empty list plus "B" gives "B". errorMessages must not be null,
        /// because its Length is read.
        /// </summary>
        static string AppendErrorMessage(string message, string errorMessages)
        {
            var returnValue = errorMessages;

            if (!string.IsNullOrEmpty(message))
            {
                if (returnValue.Length > 0)
                {
                    returnValue += "\n";
                }

                returnValue += message;
            }

            return returnValue;
        }


        protected virtual void AutomationLoadAndRunSequence(string fileName)
        {
            // Start is issued only when the sequential load reports success. Otherwise nothing
            // happens and no error is raised.
            if (TheTestService.LoadSequenceSequential(MercuryTestStatus.Queued, fileName))
            {
                HandleCmd(new MenuItemWrapper("ControlStart"));
            }
        }

        /// <summary>
        /// Returns false only when there is no results document. If any of the three template or
        /// control-chart scalars is missing, it logs a debug notice and returns true without
        /// applying the batch selections.
        /// </summary>
        public virtual bool PerformEndResultFileTask(object item = null)
        {
            if (Results == null || Results.Doc == null)
            {
                return false;
            }

            if (!Results.ScalarPool.MainBucket.Contains(ScalarIds.ApplyAnalysisTemplate) ||
                !Results.ScalarPool.MainBucket.Contains(ScalarIds.ApplyReportTemplate) ||
                !Results.ScalarPool.MainBucket.Contains(ScalarIds.SendResultsToControlChart))
            {
                MainAppNotify.NotifyNoDialogDebug("No end of result file task performed due to missing scalars", null);

                return true;
            }

            ((IPerformBatchOnDoc) MainApp.App).ApplyBatchSelectionsToDoc(Results.Doc);

            return true;
        }

        public void OnInitializationComplete() { }

        /// <summary>
        /// Reflects the application service's initialized flag each time it is read.
        /// </summary>
        public bool InitializationComplete
        {
            get => base.TheApplicationService.ApplicationInitialized;
        }

        /// <summary>
        /// Disconnected and ConnectError each show a dialog at a different level. Connected
        /// forwards the instrument's current connection state to Connected. Any other state is
        /// ignored.
        /// </summary>
        void MercuryConnectionHelper(InstrumentConnectionState state)
        {
            switch (state)
            {
                case InstrumentConnectionState.Disconnected:
                    MainAppNotify.NotifyDialog(NotificationLevel.Info, 2340, Resources.DisconnectWarning);
                    break;
                case InstrumentConnectionState.ConnectError:
                    MainAppNotify.NotifyDialog(NotificationLevel.Warning, 2341, Resources.DisconnetError);
                    break;
                case InstrumentConnectionState.Connected:
                    Connected(TheMercuryInstrument.ConnectionState);
                    break;
            }
        }
    }

    /// <summary>
    /// Holds the Trios command strings for the command menu.
    /// </summary>
    public class MercuryCmdMenu
    {
        /// <summary>
        /// Each constant's value equals its own name, so these strings serve as the command
        /// identifiers for the menu buttons and chunks.
        /// </summary>
        public const string TrayConfigButton = "TrayConfigButton";

        public const string TareButton = "TareButton";

        public const string PreweighButton = "PreweighButton";

        public const string AutoCalTestButton = "AutoCalTestButton";

        public const string TareChunk = "TareChunk";

        public const string PreWeighChunk = "PreWeighChunk";

        public const string TrayConfigChunk = "TrayConfigChunk";
    }
}
