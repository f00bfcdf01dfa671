/*
 * Decides whether a procedure, which is a tree of steps read through StepCount and GetStep, may
 * start or continue on an AR instrument with a given geometry. CanRunProc runs the checks in a
 * fixed order and stops at the first one that fails: step parameters and warnings, geometry
 * against temperature system, step and geometry compatibility, maximum temperature against the
 * geometry, accessories, and OSP connection for DMA steps. Most checks walk the tree recursively
 * and stop at the first bad step. Failures are reported through MainAppNotify. When the instrument
 * is not automated, message boxes or Yes/No prompts are also shown, and their default answers come
 * from the registered modal dialog default result provider. The state the checks share is the
 * instrument and the persisted setting that suppresses the temperature-too-high prompt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentAR;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Instance checks read the instrument's automation flag, accessories, temperature control and
    /// options. The static CheckMaxTemperature needs only a GeometryChecker, so it can be called
    /// without an instance.
    /// </summary>
    public class CanRunChecker
    {

        #region Members
        /// <summary>
        /// Set only by the constructor. Every instance check dereferences it; only
        /// CheckUppOperationTemperatureInRange tests it for null first.
        /// </summary>
        ArInstrument Instrument { get; set; }
        #endregion Members

        #region constructors

        public CanRunChecker(ArInstrument instrument)
        {
            Instrument = instrument;
        }

        #endregion

        #region Checking Code

        /// <summary>
        /// Passes unless the geometry rejects the temperature and an interactive user answers
        /// anything but Yes. With the prompt suppressed by the saved setting, or with isAutomated
        /// true, result stays true and only the notification is sent. promptMessage and
        /// notificationMessage are format strings that take the temperature as {0}. Example: 250 is
        /// rejected and the setting is off; an interactive No returns false with no notification,
        /// while Yes returns true and sends the Recoverable notification.
        /// </summary>
        public static bool CheckMaxTemperature(GeometryChecker checker, double temperature, string notificationMessage, ushort notificationCode, string promptMessage, string title, Boolean isAutomated = false)
        {
            bool result = true;

            // NaN means no step reported a maximum temperature, so there is nothing to compare and
            // the check passes.
            if (Double.IsNaN(temperature) == false)
            {
                if (checker.CheckMaxTemperature(temperature) == false)
                {
                    if (Settings.Default.TemperatureTooHighDoNotShow == false)
                    {
                        if (isAutomated == false)
                        {
                            result = ShowTemperatureTooHighForm(string.Format(promptMessage, temperature), title);
                        }
                    }

                    // The notification is only raised when the run is allowed to go ahead, so a
                    // refused run leaves no Recoverable entry behind.
                    if (result)
                    {
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Recoverable, notificationCode, string.Format(notificationMessage, temperature));
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// The dialog must run on the UI thread, so the call is marshalled through InvokeForUI when
        /// needed. The answer comes back through the settings object's CanRun, which is read after
        /// the call returns and stays false unless the dialog sets it.
        /// </summary>
        static bool ShowTemperatureTooHighForm(string message, string title)
        {
            var status = new ShowTemperatureFormSettings
            {
                Message = message,
                Title = title
            };

            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.InvokeForUI(new ShowTemperatureForm(ShowTemperatureTooHighForm), status);
            }
            else
            {
                ShowTemperatureTooHighForm(status);
            }
            return status.CanRun;
        }


        /// <summary>
        /// Matches the void overload below so it can be passed to InvokeForUI.
        /// </summary>
        private delegate void ShowTemperatureForm(ShowTemperatureFormSettings settings);

        /// <summary>
        /// Carries the message and title in, and the user's answer out in CanRun, because the
        /// marshalled delegate cannot return a value.
        /// </summary>
        private class ShowTemperatureFormSettings
        {
            public string Message { get; set; }
            public string Title { get; set; }
            public bool CanRun { get; set; }
        }

        /// <summary>
        /// ShowDialog returns a (result, do-not-show-again) pair. The second argument reads
        /// DoNotShowAgain from the form, and the third supplies a default dialog result and a
        /// default do-not-show value from the registered default result provider.
        /// </summary>
        static void ShowTemperatureTooHighForm(ShowTemperatureFormSettings settings)
        {
            using (var dialog = DialogWrapper.CreateFromForm(new YesNoForm(settings.Message, settings.Title, Resources.warning32, true, YesNoForm.ButtonsOption.Yes | YesNoForm.ButtonsOption.No)))
            {
                var content = dialog.ShowDialog(
                    MainApp.App.MainForm,
                    (_, __) => __.DoNotShowAgain,
                    () => (
                        ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance
                        .Get()
                        .Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                        .CommonComponents_InstrumentAR_CanRunChecker_GetDefaultDialogResultForTemperatureTooHighForm(),
                        ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance
                        .Get()
                        .Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                        .CommonComponents_InstrumentAR_CanRunChecker_DoNotShowTemperatureTooHighWarning()
                    )
                );

                (var result, var doNotShowAgain) = content;

                // Only Yes allows the run; No or any other result blocks it.
                settings.CanRun = result == DialogResult.Yes;
                // The flag is overwritten with whatever the user left ticked, so answering with
                // the box clear keeps future prompts enabled.
                Settings.Default.TemperatureTooHighDoNotShow = doNotShowAgain;
            }

            // Persists the do-not-show choice so the prompt stays suppressed in later sessions.
            Settings.Default.Save();
        }

        /// <summary>
        /// Each stage runs only while good is still true. A parameter error therefore skips the
        /// geometry, accessory and OSP checks. alreadyRunning skips the geometry and
        /// temperature-system match here and Accessories.CanStartRun later. The geometry is cast
        /// with as, so a geometry that is not a RheologyGeometry reaches GeometryChecker as null.
        /// </summary>
        public bool CanRunProc(IProcedure procedureToCheck, IGeometry geometryToCheck, bool alreadyRunning)
        {
            bool good = CheckStepParametersAndInform(procedureToCheck);
            if (good == true)
            {
                // The checker is disposed at the end of this block, before the accessory and OSP
                // checks, which do not need it.
                using (GeometryChecker checker = new GeometryChecker(geometryToCheck as RheologyGeometry, Instrument))
                {
                    if (alreadyRunning == false)
                    {
                        good = CheckGeometryAndTemperatureSystemMatch(checker);
                    }

                    if (good)
                    {
                        good = CheckStepsAndGeometryCompatible(procedureToCheck, checker);
                    }

                    if (good)
                    {
                        good = CheckMaxTemperature(checker, procedureToCheck);
                    }
                }
            }

            if (good == true)
            {
                // With no accessories object, the accessory checks are skipped and good stays as
                // it was.
                if (Instrument.Accessories != null)
                {
                    good = CheckStepsAgainstAccessories(procedureToCheck, alreadyRunning);
                }
            }
            if (good)
            {
                // The OSP connection check runs last, after every other check has passed.
                good = CheckStepsAgainstOSPConnection(procedureToCheck);
            }

            return good;
        }

        /// <summary>
        /// A failure with an empty message blocks the run silently. Otherwise a CannotRun
        /// notification is always sent, and a message box is added only for a non-automated
        /// instrument.
        /// </summary>
        private bool CheckStepsAgainstOSPConnection(IProcedure procedureToCheck)
        {
            string message;
            ushort notificationCode;
            bool good = CanPerformStepsOsp(procedureToCheck, out message, out notificationCode);
            if (good == false)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.CannotRun, notificationCode, message);
                    if (!Instrument.IsAutomated)
                    {
                        TAMessageBox.ShowWithRequest(MainApp.App.MainForm, global::CalroVex.CommonComponents.InstrumentAR.Properties.Resources.ExperimentRunTitle, message, MessageBoxIcon.Information);
                    }
                }
            }
            return good;
        }

        /// <summary>
        /// A DMA-type procedure passes only when the OSP accessory reports Connected, and its own
        /// children are not visited. Any other procedure recurses into its steps and breaks at the
        /// first failure, so the out values describe that step. Example: in a root with three
        /// steps, if the second is DMA and the OSP is disconnected, the result is false with the
        /// second step's name, and the third step is never checked.
        /// </summary>
        private bool CanPerformStepsOsp(IProcedure procedure, out string message, out ushort notificationCode)
        {
            bool good = true;
            message = string.Empty;
            // Reset on every call, so a passing walk returns an empty message and code 0.
            notificationCode = 0;
            if (procedure.ProcedureType == ProcedureType.Dma)
            {
                good = Instrument.RequiredControl.OspAccessoryStatus == OspAccessoryStatus.Connected;
                if (!good)
                {
                    // The resource string is formatted with the failing procedure's name.
                    message = string.Format(CultureInfo.CurrentCulture, Resources.CannotRunStepOSPGeometryNotReady, procedure.Name);
                    notificationCode = 11038;
                }
            }
            else if (procedure.StepCount > 0) // Go down recursively.
            {
                for (int i = 0; i < procedure.StepCount; i++)
                {
                    good = CanPerformStepsOsp(procedure.GetStep(i), out message, out notificationCode);
                    if (!good)
                    {
                        break;
                    }
                }           
            }

            return good;
        }

        /// <summary>
        /// Parameter errors block the run outright. Warnings from the step checks and from the UPP
        /// range check are then offered as a Yes/No prompt, but only when there was no error.
        /// Warnings gathered alongside an error are dropped. Both branches below send the same
        /// notification, and the interactive one also shows the error text.
        /// </summary>
        private bool CheckStepParametersAndInform(IProcedure procedureToCheck)
        {
            bool reallyGood = true;
            var paramWarnings = new List<string>();
            string stepCheckResult = CheckStepParameters(procedureToCheck, ref paramWarnings);
            // Runs even when stepCheckResult already holds an error, although its warnings are
            // then ignored.
            CheckUppOperationTemperatureInRange(procedureToCheck, ref paramWarnings);
            if (!string.IsNullOrEmpty(stepCheckResult))
            {
                reallyGood = false;
                if (Instrument.IsAutomated)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.CannotRun, (ushort)33024, stepCheckResult);
                }
                else
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.CannotRun, (ushort)33024, stepCheckResult);
                    TAMessageBox.ShowWithRequest(MainApp.App.MainForm, global::CalroVex.CommonComponents.InstrumentAR.Properties.Resources.ExperimentRunTitle, stepCheckResult, MessageBoxIcon.Information); // stepCheckResult = message from CheckParameters
                }
            }

            if (reallyGood)
            {
                if (paramWarnings.Count > 0)
                {
                    // Warnings are joined as-is with no separator. Only newline characters at both
                    // ends of the joined text are trimmed before it fills the template.
                    var sbWarnings = new StringBuilder();
                    foreach (var warning in paramWarnings)
                    {
                        sbWarnings.Append(warning);
                    }

                    string warningMsg = string.Format(Resources.ParamCheckWarningTemplate, sbWarnings.ToString().Trim("\n".ToCharArray()));
                    // This prompt is not gated on IsAutomated, and its fallback answer comes from
                    // the default result provider. Any answer other than Yes blocks the run.
                    reallyGood = TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.ExperimentRunTitle, warningMsg, MessageBoxButtons.YesNo, MessageBoxIcon.Warning, 
                        () =>
                        ModalDialogDefaultResultProviderLocatorSingleton
                        .Instance
                        .Get()
                        .Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                        .CommonComponents_InstrumentAR_CanRunChecker_PromptParamCheckWarningTemplate()) == DialogResult.Yes;
                }
            }
            return reallyGood;
        }

        /// <summary>
        /// Applies only to the UPP temperature system, and not in rheometer-controlled circulator
        /// mode. It walks the procedure's direct steps in order and adds at most one warning,
        /// returning as soon as any commanded temperature exceeds the continuous-operation limit.
        /// </summary>
        private void CheckUppOperationTemperatureInRange(IProcedure procedure, ref List<string> paramWarnings)
        {
            if (Instrument == null || Instrument.TemperatureControl == null || Instrument.TemperatureControl.CurrentTemperatureSystem != TemperatureSystem.Upp)
            {
                return;
            }

            var arInstrumentOptions = Instrument.InstrumentOptions as ArInstrumentOptions;

            if (arInstrumentOptions.UppCirculatingMode == UppCirculatorOperatingMode.RheometerControlled)
            {
                return; // too much flexibility and too hard to convey in a warning in a limited format
            }

            // The limit depends on the circulator mode and its set temperature. Every comparison
            // below is a strict greater-than against it.
            var parmeterValue = arInstrumentOptions.GetUppContTempUpperLimit(arInstrumentOptions.UppCirculatingMode, arInstrumentOptions.UppCirculatorSetTemperature);

            
            int i = 0;
            var tempInRange = false; // we want a warning if tempeature goes outside range
            bool moreToCheck = true;
            while (i < procedure.StepCount)
            {
                var subProcedure = procedure.GetStep(i);
                // Each direct step is turned into a runnable step so its resolved start and end
                // temperatures and inherit mode can be read.
                using (var step = Instrument.CreateStepToRun(subProcedure))
                {
                    if (step is ITemperatureControlStep)
                    {
                        var tempStep = step as ITemperatureControlStep;
                        if (tempStep.TemperatureInherit == TemperatureInherit.EnterValue)
                        {
                            // After a step with an entered value, later UseLastSetValue steps no
                            // longer compare the instrument's current set point, since the entered
                            // value has replaced it.
                            moreToCheck = false;
                            tempInRange = step.StartTemperature > parmeterValue;
                        }
                        else if (tempStep.TemperatureInherit == TemperatureInherit.UseLastSetValue && moreToCheck)
                        {
                            // While no value has been entered yet, an inherited step starts from
                            // the instrument's current set point, so that value is compared
                            // instead.
                            double radsOnly = Instrument.TemperatureControl.CurrentTemperatureSetPoint;
                            tempInRange = radsOnly > parmeterValue;
                        }

                        // A ramp step that starts within the limit is also checked at its end
                        // temperature.
                        if (!tempInRange && tempStep.IsTemperatureRampStep)
                        {
                            tempInRange = step.EndTemperature > parmeterValue;
                        }
                    }
                    else if (step.ProcedureType == ProcedureType.Thermal && step.RampType == 0 && step.GetBoolParameter(ARScalarIds.ARProcedureDoSetTemperature))
                    {
                        // A thermal step with RampType 0 that has the set-temperature flag is
                        // judged by its start temperature alone.
                        tempInRange = step.StartTemperature > parmeterValue;
                    }

                    if (tempInRange)
                    {
                        paramWarnings.Add(String.Format(Resources.CommandedTemperatureOutOfUPPContinuousOperationRangeWarning, parmeterValue));
                        return;
                    }

                    // +Repeat Step Calculations
                    var conditionStep = step as ConditioningRepeatStep;
                    if (conditionStep != null)
                    {
                        // The largest extra temperature the repeats can add is increment times
                        // count, applied on top of the repeated step's temperatures.
                        double interimT = conditionStep.TemperatureIncrement * conditionStep.RepeatCount;
                        // The step looked up at RepeatFromStepIndex is only checked when it enters
                        // its own value. Example: with limit 80, start 30, increment 5 and count
                        // 10, interimT is 50 and 30+50=80 does not exceed 80. A start of 31 gives
                        // 81 and adds the warning.
                        using (var repeatStep = Instrument.CreateStepToRun(procedure.GetStep(conditionStep.RepeatFromStepIndex)))
                        {
                            var tempStep = repeatStep as ITemperatureControlStep;
                            if (tempStep != null)
                            {
                                if (tempStep.TemperatureInherit == TemperatureInherit.EnterValue)
                                {
                                    tempInRange = repeatStep.StartTemperature + interimT > parmeterValue;
                                    if (tempInRange == false && tempStep.IsTemperatureRampStep)
                                    {
                                        tempInRange = repeatStep.EndTemperature + interimT > parmeterValue;
                                    }
                                }
                            }
                        }

                        if (tempInRange)
                        {
                            paramWarnings.Add(String.Format(Resources.CommandedTemperatureOutOfUPPContinuousOperationRangeWarning, parmeterValue));
                            return;
                        }
                    }
                    
                }
                i++;
            }
        }

        /// <summary>
        /// Returns the highest maximum reported by this procedure's own step and, recursively, all
        /// of its descendants, or NaN when none reports one. The node's own step counts only when
        /// it is typed and enabled, but its children are visited either way.
        /// </summary>
        private double GetMaxTemperature(IProcedure procedure)
        {
            double max = Double.NaN;
            // get the maximum value
            if (procedure.ProcedureType != ProcedureType.None && procedure.Disabled == false)
            {
                using (var step = Instrument.CreateStepToRun(procedure))
                {
                    if (step != null)
                    {
                        double value = step.GetMaxTemperature();
                        max = UpdatelMaxTemperature(value, max);
                    }
                }
            }

            for (int i = 0; i < procedure.StepCount; i++)
            {
                double stepOrSubStepMaxTemp = GetMaxTemperature(procedure.GetStep(i));
                max = UpdatelMaxTemperature(stepOrSubStepMaxTemp, max);
            }
            return max;
        }

        /// <summary>
        /// A NaN-aware maximum: a NaN candidate is ignored, and a NaN running value is replaced.
        /// Examples: (NaN, 40) gives 40, (60, NaN) gives 60, and (50, 70) gives 70.
        /// </summary>
        private static double UpdatelMaxTemperature(double maxTemperature, double overallMaxTemperature)
        {
            if (!double.IsNaN(maxTemperature))
            {
                overallMaxTemperature = double.IsNaN(overallMaxTemperature) ? maxTemperature : Math.Max(overallMaxTemperature, maxTemperature);
            }
            return overallMaxTemperature;
        }



        /// <summary>
        /// Blocks only when an interactive user answers anything but Yes to a Yes/No mismatch
        /// prompt. An automated instrument gets a Recoverable notification and proceeds. Mismatches
        /// that are not Yes/No get a Warning dialog notification and also proceed.
        /// </summary>
        private bool CheckGeometryAndTemperatureSystemMatch(GeometryChecker checker)
        {
            bool result = true;
            if (checker.Check() == false)
            {
                // A zero code from the checker falls back to the fixed code 33000.
                var notificationCode = checker.NotificationCode != 0 ? checker.NotificationCode : (ushort)33000;
                if (Instrument.IsAutomated)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Recoverable, notificationCode, checker.Message);
                }
                else
                {
                    if (checker.Buttons == MessageBoxButtons.YesNo)
                    {
                        // These messages are too prevalent for loading new geometries and starting certain procedures. It has been made much to easy to proceed with running a method.
                        // The user can only start a method with geometry that is not incompatible, but later try to load a geometry that is incompatible with an active method which could set the state out of order. 
                        // Since the instrument does not accept a new geometry with the state out of order, the user does not know what is wrong. Moving this to notification.
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Recoverable, notificationCode, checker.Message);
                        DialogResult res = TAMessageBox.ShowWithRequest(MainApp.App.MainForm, global::CalroVex.CommonComponents.InstrumentAR.Properties.Resources.ExperimentRunTitle, checker.Message, checker.Buttons, MessageBoxIcon.Warning,
                            () => 
                            ModalDialogDefaultResultProviderLocatorSingleton
                            .Instance
                            .Get()
                            .Get<IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>()
                            .CommonComponents_InstrumentAR_CanRunChecker_PromptCheckGeometryAndTemperatureSystemMatch());
                        // Anything but Yes, including the provider's default when that is used,
                        // stops the run.
                        result = res == DialogResult.Yes;
                    }
                    else
                    {
                        MainAppNotify.NotifyDialogWithRequest(NotificationLevel.Warning, notificationCode, checker.Message);
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Passes the instrument's automation flag so that automated runs never show the prompt.
        /// </summary>
        private bool CheckMaxTemperature(GeometryChecker checker, IProcedure procedureToCheck)
        {
            double overallMaxTemperature = GetMaxTemperature(procedureToCheck);
            bool canRun = CheckMaxTemperature(
                checker, 
                overallMaxTemperature, 
                Resources.GeometryMaxTemperatureExceededTestMessage, 
                (ushort)35239, 
                Resources.GeometryMaxTemperatureExceededPrompt, 
                Resources.ExperimentRunTitle,
                Instrument.IsAutomated);
            return canRun;
        }

        /// <summary>
        /// An incompatible step always blocks. The checker's code is used when it is non-zero,
        /// otherwise GeometryLiquidStepConflict. The notification comes with a dialog only for a
        /// non-automated instrument.
        /// </summary>
        private bool CheckStepsAndGeometryCompatible(IProcedure procedureToCheck, GeometryChecker checker)
        {
            bool result = CanPerformSteps(procedureToCheck, checker);
            if (!result)
            {
                if (Instrument.IsAutomated)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.CannotRun,
                        checker.NotificationCode != 0 ? checker.NotificationCode : (ushort)ArInstrumentNotificationCode.GeometryLiquidStepConflict,
                        checker.Message);
                }
                else
                {
                    MainAppNotify.NotifyDialogWithRequest(NotificationLevel.CannotRun,
                        checker.NotificationCode != 0 ? checker.NotificationCode : (ushort)ArInstrumentNotificationCode.GeometryLiquidStepConflict,
                        checker.Message);
                }
            }
            return result;
        }


        /// <summary>
        /// A depth-first walk that stops at the first step the checker rejects. Untyped or disabled
        /// nodes are not checked themselves, but their children still are.
        /// </summary>
        private static bool CanPerformSteps(IProcedure procedure, GeometryChecker checker)
        {
            bool good = true;

            // Has to be a valid Procedure in procedure file and not disabled, see if it is compatible
            // If it is a none procedure then the following check might be null and we don't want to check it anyway
            if (procedure.ProcedureType != ProcedureType.None && procedure.Disabled == false)
            {
                good = checker.CanPerformStep(procedure);
            }

            // If procedure (step) is no good, no need to keep going
            if (good == true)
            {
                for (int i = 0; i < procedure.StepCount && good == true; i++)
                {
                    good = CanPerformSteps(procedure.GetStep(i), checker);
                }
            }

            return (good);
        }

        /// <summary>
        /// The per-step accessory check comes first. Only if it passes, and only for a fresh run,
        /// do the accessories get a final say through CanStartRun. A failure with an empty message
        /// blocks silently.
        /// </summary>
        private bool CheckStepsAgainstAccessories(IProcedure procedureToCheck, bool alreadyRunning)
        {
            string message;
            ushort notificationCode;
            bool good = CanPerformStepsAccessories(procedureToCheck, out message, out notificationCode);
            if (good == false)
            {
                if (!string.IsNullOrEmpty(message))
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.CannotRun, notificationCode, message);
                    if (!Instrument.IsAutomated)
                    {
                        TAMessageBox.ShowWithRequest(MainApp.App.MainForm, global::CalroVex.CommonComponents.InstrumentAR.Properties.Resources.ExperimentRunTitle, message, MessageBoxIcon.Information);
                    }
                }
            }
            else 
            {
                if (!alreadyRunning)
                {
                    good = Instrument.Accessories.CanStartRun(Instrument.IsAutomated);
                }
            }

            return good;
        }

        /// <summary>
        /// Works in two phases. The recursive walk validates each step and counts steps flagged for
        /// counting, grouped by procedure type and ramp type. Then any group with more than one
        /// step must be allowed by AllowMultipleSteps. Example: two flagged steps with the same
        /// type and ramp form a count of 2 and trigger the query, while a single step never does.
        /// The first refusal supplies the message and code and ends the loop.
        /// </summary>
        private bool CanPerformStepsAccessories(IProcedure procedure, out string message, out ushort notificationCode)
        {
            List<AccessoryStepCount> stepCounts = new List<AccessoryStepCount>();
            bool good = CanPerformStepsAccessories(procedure, stepCounts, out message, out notificationCode);
            if (good == true)
            {
                foreach (var procedureTypeStepCount in stepCounts)
                {
                    if (procedureTypeStepCount.StepCount > 1)
                    {
                        string mesage;
                        ushort notificationCodeFromInstrument;
                        good = Instrument.AccessoriesInternal.AllowMultipleSteps(procedureTypeStepCount.ProcedureType, procedureTypeStepCount.RampType, out mesage, out notificationCodeFromInstrument);
                        if (!good)
                        {
                            message = mesage;
                            notificationCode = notificationCodeFromInstrument;
                            break;
                        }
                    }
                }
            }
            return good;
        }

        /// <summary>
        /// This will be called as many times as it takes to figure out if the procedure can be run
        /// </summary>
        /// <param name="procedure">The procedure to check</param>
        /// <param name="stepCounts">A list of step counts for individual procedure types.</param>
        /// <param name="message">Out to report problems</param>
        /// <param name="notificationCode">Out to report notification code if problems are found</param>
        /// <returns>True if the procedure and all steps can be processed</returns>
        private bool CanPerformStepsAccessories(IProcedure procedure, List<AccessoryStepCount> stepCounts, out string message, out ushort notificationCode)
        {
            // Out values are reset on each call and then overwritten by each child's call, so
            // after a failure they hold the failing step's message and code.
            bool good = true;
            message = string.Empty;
            notificationCode = 0;

            // Has to be a valid Procedure in procedure file and not disabled
            // If it is a none procedure then the following check might be null and we don't want to check it anyway
            if (procedure.ProcedureType != ProcedureType.None && procedure.Disabled == false)
            {
                bool checkCountZeroOne;
                // The accessories decide both pass or fail and, through checkCountZeroOne, whether
                // this step counts toward the multiple-step limit.
                good = Instrument.AccessoriesInternal.CanPerformStep(procedure, Instrument, out message, out notificationCode, out checkCountZeroOne);
                if (checkCountZeroOne)
                {
                    // The step is counted whenever the flag is set, even if this same call failed.
                    // The counts are only used when the whole walk succeeds.
                    AddAccessoryStep(procedure, stepCounts);
                }
            }

            // If procedure (step) is no good, no need to keep going
            if (good == true)
            {
                // Children are checked in order, and the loop stops at the first failure.
                for (int i = 0; i < procedure.StepCount && good == true; i++)
                {
                    good = CanPerformStepsAccessories(procedure.GetStep(i), stepCounts, out message, out notificationCode);
                }
            }

            return good;
        }

        /// <summary>
        /// Groups steps by the pair of procedure type and ramp type. An existing entry is
        /// incremented in place, otherwise a new entry starts at 1.
        /// </summary>
        private void AddAccessoryStep(IProcedure procedure, List<AccessoryStepCount> stepCounts)
        {
            bool found = false;
            foreach (var stepCount in stepCounts)
            {
                if (stepCount.ProcedureType == procedure.ProcedureType && stepCount.RampType == procedure.RampType)
                {
                    found = true;
                    stepCount.StepCount++;
                    break;
                }
            }
            if (!found)
            {
                var newStepCount = new AccessoryStepCount
                {
                    ProcedureType = procedure.ProcedureType,
                    RampType = procedure.RampType,
                    StepCount = 1
                };
                stepCounts.Add(newStepCount);
            }
        }

        /// <summary>
        /// A mutable class, so AddAccessoryStep can increment the entry held in the list without
        /// replacing it.
        /// </summary>
        private class AccessoryStepCount
        {
            public ProcedureType ProcedureType { get; set; }
            public int RampType { get; set; }
            public int StepCount { get; set; }
        }
        
       
        

        /** Does any type of check, so result can be anything
         * 
         * checks the range of parameters
         * 
         * If parameter is out of bounds, returns an error string explaining the error
         * 
         */
        private string CheckStepParameters(IProcedure procedure, ref List<string> paramWarnings)
        {
            // The order per node is: validate repeat indexes among the direct children, then run
            // the node's own step checks if it is typed and enabled, then recurse into the
            // children until the first error. Warnings accumulate in the shared list across the
            // whole tree. A null or empty return means no error, and callers test with
            // IsNullOrEmpty.
            string errorMessage = null;

            errorMessage = CheckRepeatStep(procedure);

            if (string.IsNullOrEmpty(errorMessage))
            {
                if (procedure.ProcedureType != ProcedureType.None && procedure.Disabled == false)
                {
                    using (var step = Instrument.CreateStepToRun(procedure))
                    {
                        if (step != null)
                        {
                            errorMessage = step.CheckParameters();

                            // Retrieve parameter warnings
                            step.CheckParametersWarning(ref paramWarnings);                            
                        }
                    }
                }
            }

            if (string.IsNullOrEmpty(errorMessage))
            {
                for (int i = 0; i < procedure.StepCount && string.IsNullOrEmpty(errorMessage); i++)
                {
                    errorMessage = CheckStepParameters(procedure.GetStep(i), ref paramWarnings);
                }
            }

            return errorMessage;
        }

        /// <summary>
        /// Conditional step is beginning and the trailing step is the end.  It is just the steps from between and should be
        /// checked any arbitration at this level.
        /// The ConditioningRepeatStep is locatated at the end of the list
        /// </summary>
        string CheckRepeatStep(IProcedure procedure)
        {
            // Maps the index of each repeat step seen so far to the index it jumps back to. Only
            // direct children are examined here. Deeper levels are covered because
            // CheckStepParameters calls this at every level of the tree.
            Dictionary<int, int> repeatStepLoops = new Dictionary<int, int>();
            // Search for repeat step
            for (int i = 0; i < procedure.StepCount; i++)
            {
                IProcedure step = procedure.GetStep(i);
                if (step.ScalarPool.ContainsScalar(RheologyScalarIds.ProcedureRangeRepeatIndex))
                {
                    int jumpTo = step.ScalarPool.GetScalar(RheologyScalarIds.ProcedureRangeRepeatIndex).GetInt();
                    // The target must be an existing step index of this same procedure.
                    if (jumpTo < 0 || jumpTo >= procedure.StepCount)
                    {
                        return "Repeat step index is invalid";
                    }

                    // A repeat may jump back to an earlier step or to its own index, but never
                    // forward.
                    if (i < jumpTo)
                    {
                        return "Repeat step number must precede repeat step";
                    }
                    foreach (var startIndex in repeatStepLoops.Keys)
                    {
                        int repeatIndexToCheck = repeatStepLoops[startIndex];
                        // A new target that falls strictly inside an earlier loop is rejected.
                        // Example: with {5:2} recorded, a repeat at 7 jumping to 3 fails because
                        // 2<3<5, while jumping to 2, 1 or 5 is accepted.
                        if (repeatIndexToCheck < jumpTo && jumpTo < startIndex)
                        {
                            return "No entangled loop is allowed";
                        }
                    }

                    repeatStepLoops.Add(i, jumpTo);
                }
            }
            // An empty string signals that every repeat index is valid. The first error found is
            // returned immediately as fixed text.
            return string.Empty;
        }

        #endregion
    }
}
