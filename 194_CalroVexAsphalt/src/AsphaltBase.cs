/*
 * Shared base for asphalt test runs: it blocks a run on user prompts, keeps a per-run scalar
 * store, copies test parameters into instrument targets, and runs the sample clean-up sequence.
 * Each prompt method sets PromptMessage, ImageFileName and the DoAllow flags, raises StageChanged
 * so the UI can redraw, and then blocks on one WaitForUser until Continue, YesNo, Cancel or
 * PreCloseApp releases it. CreateLocalScalars has to run before CopyTestParameters, because the
 * copy reads its values from LocalScalars and hands each one to an overridable copy method chosen
 * by the parameter's location. Experiment options that get overwritten are recorded once each, so
 * ReinstateOptions can write the first-seen values back. FailReason, Cancelled and Stopped gate
 * every step of CleanUpSample, and while monitoring is on, temperature-set events are forwarded to
 * the main form's status panel.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using CalroVex.Asphalt.Definitions;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentARComms;
using static CalroVex.Misc.CustomControls.DynamicRangerControl;
using CalroVex.Utils;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using static System.Guid;
using static CalroVex.Asphalt.Properties.Resources;

namespace CalroVex.Asphalt
{
    /// <summary>
    /// Derived classes supply Stage; the base class only assigns it in WaitForContinue when a
    /// non-negative stage is passed.
    /// </summary>
    public abstract class AsphaltBase : IDisposable, IWaitHandler
    {
        protected const double TemperatureTolerance = 0.15;

        /// <summary>
        /// Holds at most one entry per scalar id, with the value seen the first time that option
        /// was overwritten, so repeated copies never replace the true original.
        /// </summary>
        private readonly List<OptionStore> _originalOptions = new List<OptionStore>();
        private ScalarHelper _localScalars;
        /// <summary>
        /// The single wait object that every WaitForContinue and WaitForYesNo call blocks on, and
        /// that Continue, YesNo, Cancel and PreCloseApp release.
        /// </summary>
        private readonly WaitForUser _waitForUser = new WaitForUser();

        protected AsphaltBase()
        {
            // Cancel is allowed by default; PromptCleanPlates changes this temporarily and sets it
            // back to true.
            DoAllowCancel = true;
        }

        public event EventHandler<UserInputEventArgs> UserInput;
        public event EventHandler StageChanged;

        /// <summary>
        /// Null when there is no instrument or the instrument does not expose controllers.
        /// </summary>
        public IArTemperatureControl TemperatureControl => (Instrument as IArInstrumentControllers)?.TemperatureControl;

        protected abstract int Stage { get; set; }
        public bool Cancelled { get; protected set; }
        public bool Stopped { get; protected set; }

        public bool DoAllowContinue { get; protected set; }
        public bool DoAllowCancel { get; set; }
        public bool DoAllowYesNo { get; protected set; }
        public string ImageFileName { get; protected set; }

        public ActualCommsError FailReason { get; protected set; }

        /// <summary>
        /// Resolved from the application on every read, so it follows instrument changes; null when
        /// the app does not implement IHasInstrument.
        /// </summary>
        public IInstrument Instrument => (MainApp.App as IHasInstrument)?.Instrument;

        public IInstrumentAr InstrumentAr => Instrument as IInstrumentAr;

        /// <summary>
        /// Unlike the null-tolerant TemperatureControl and TemperatureControlMonitor, this getter
        /// passes the cast result through CheckParameter.ForAsFailure before returning it.
        /// </summary>
        public IArInstrumentControllers InstrumentControllers
        {
            get
            {
                var controllers = Instrument as IArInstrumentControllers;
                CheckParameter.ForAsFailure(controllers, "Instrument as IArInstrumentControllers");
                return controllers;
            }
        }
        protected bool YesSelected { get; set; }
        protected string PromptMessage { get; set; }

        /// <summary>
        /// Prefers the selected geometry document and falls back to the first one in the manager;
        /// for example, with two documents and none selected it returns manager[0]. It returns null
        /// when there is no geometry instrument, no manager or no documents.
        /// </summary>
        protected IGeometryDoc ActiveGeometryDocument
        {
            get
            {
                var instrument = Instrument as IInstrumentGeometry;
                if (instrument != null)
                {
                    var manager = instrument.GeometryManager;
                    if (manager != null)
                    {
                        if (manager.SelectedGeometry != null)
                        {
                            return manager.SelectedGeometryDoc;
                        }
                        if (manager.Count > 0)
                        {
                            return manager[0];
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Replacing the helper disposes the previous one; assigning the same instance does
        /// nothing, and assigning null disposes the current helper and clears it.
        /// </summary>
        protected ScalarHelper LocalScalars
        {
            get => _localScalars;
            set
            {
                if (_localScalars != value)
                {
                    if (_localScalars != null)
                    {
                        _localScalars.Dispose();
                        _localScalars = null;
                    }
                    _localScalars = value;
                }
            }
        }

        /// <summary>
        /// TemperatureSystem only changes when ReadTemperatureSystem succeeds, so this reflects the
        /// last successful read, or the enum default before any read.
        /// </summary>
        protected bool IsJulabo => TemperatureSystem == TemperatureSystem.Julabo;

        protected TemperatureSystem TemperatureSystem { get; set; }
        protected virtual string CleanUpSamplePrompt => Properties.Resources.PromptCleanPlates;
        /// <summary>
        /// By default the plate-cleaning prompt cannot be cancelled; derived classes can override
        /// this.
        /// </summary>
        protected virtual bool DoAllowCancelForCleanUpSample => false;

        protected IArTemperatureControlMonitor TemperatureControlMonitor => (Instrument as IArInstrumentControllers)?.TemperatureControl as IArTemperatureControlMonitor;

        /// <summary>
        /// Guards against subscribing to the monitor's event twice.
        /// </summary>
        private bool MonitoringTemperature { get; set; }

        /// <summary>
        /// "Yes" in any case means true. Any other text is treated as a scalar name, and the result
        /// is true only when it resolves to an id, that id is present in the given scalars and its
        /// bool value is set. For example, "yes" gives true, while a name that is not a scalar
        /// gives false.
        /// </summary>
        public static bool GetDoUseCommon(TestParameter parameter, ScalarHelper scalars)
        {
            var result = false;
            if (string.Compare(parameter.UseCommonParameter, "Yes", true, CultureInfo.InvariantCulture) == 0)
            {
                result = true;
            }
            else
            {
                var scalarId = ScalarHelper.GetScalarId(parameter.UseCommonParameter);
                if (scalarId != Empty)
                {
                    if (scalars.ContainsScalar(scalarId))
                    {
                        result = scalars.GetBool(scalarId);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// For "Yes" in any case, no lookup is done and Empty is returned. Otherwise the id
        /// resolved from the name is returned, which is also Empty when the name is not a scalar.
        /// </summary>
        public static Guid GetUseCommonScalarId(TestParameter parameter)
        {
            var scalarId = Empty;
            if (string.Compare(parameter.UseCommonParameter, "Yes", true, CultureInfo.InvariantCulture) != 0)
            {
                scalarId = ScalarHelper.GetScalarId(parameter.UseCommonParameter);
            }
            return scalarId;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Stopped is set before the wait is released, so a prompt flow that wakes up already sees
        /// it.
        /// </summary>
        public virtual void PreCloseApp()
        {
            Stopped = true;
            _waitForUser.Stop();
        }

        /// <summary>
        /// Blocks until the wait is released and reports whether its result carries no error.
        /// </summary>
        public bool WaitForContinue()
        {
            return _waitForUser.WaitToContinue().IsNoError;
        }

        /// <summary>
        /// Stage -1 leaves Stage unchanged and makes SetUpDisplayForStage raise StageChanged
        /// itself.
        /// </summary>
        public virtual bool WaitForContinue(string prompt)
        {
            return WaitForContinue(prompt, -1, 0);
        }

        /// <summary>
        /// Clears yes/no mode and enables Continue only for the duration of the wait. StageChanged
        /// is raised directly when stage is negative; otherwise Stage is assigned instead. The
        /// sequence number is cast to an AsphaltImage to pick the picture, and the finally block
        /// turns Continue off again even if the wait throws.
        /// </summary>
        public virtual bool WaitForContinue(string prompt, int stage, int sequence)
        {
            DoAllowYesNo = false;
            try
            {
                DoAllowContinue = true;
                SetUpDisplayForStage(prompt, (AsphaltImage)sequence, stage < 0);
                if (stage >= 0)
                {
                    Stage = stage;
                }
                return WaitForContinue();
            }
            finally
            {
                DoAllowContinue = false;
            }
        }

        public bool WaitForYesNo()
        {
            // Reset first, so a Cancel or Stop leaves the answer as No; only YesNo(true) sets it.
            YesSelected = false;
            return WaitForContinue();
        }

        /// <summary>
        /// Switches the UI to yes/no mode with Continue disabled and raises StageChanged before
        /// blocking. ImageFileName is left as the previous stage set it.
        /// </summary>
        public bool WaitForYesNo(string prompt)
        {
            try
            {
                PromptMessage = prompt;
                DoAllowYesNo = true;
                DoAllowContinue = false;
                OnStageChanged();
                return WaitForYesNo();
            }
            finally
            {
                DoAllowYesNo = false;
            }
        }

        public virtual void Cancel()
        {
            // Set before the wait is released, so the woken flow sees the cancellation.
            Cancelled = true;
            _waitForUser.Cancel();
        }

        public virtual void Continue()
        {
            _waitForUser.Continue();
        }

        public void YesNo(bool yes)
        {
            // The answer is stored before the wait is released, so the waiting code reads it once
            // it resumes.
            YesSelected = yes;
            _waitForUser.Continue();
        }

        /// <summary>
        /// On failure, TemperatureSystem keeps its previous value and FailReason holds the error.
        /// </summary>
        protected void ReadTemperatureSystem()
        {
            TemperatureSystem system;
            FailReason = AsphaltUtilities.ReadTemperatureSystem(InstrumentControllers, out system);
            if (FailReason.IsNoError)
            {
                TemperatureSystem = system;
            }
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                // Unsubscribes from the temperature monitor first, so no handler stays attached
                // once this object is disposed.
                StopMonitorTemperature();
                _waitForUser?.Dispose();
                LocalScalars?.Dispose();
            }
        }

        protected void OnUserInput(UserInputEventArgs args)
        {
            UserInput?.Invoke(this, args);
        }

        protected void OnStageChanged()
        {
            StageChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Needs CreateLocalScalars to have filled LocalScalars first. Parameters are filtered by a
        /// bitwise test against the selected mask but dispatched on their exact location, so a
        /// location that combines several flags passes the filter and matches no case. For example,
        /// with mask Sample|Procedure, a parameter located at ExperimentOptions is skipped.
        /// </summary>
        protected void CopyTestParameters(List<TestParameter> parameters, ParameterIsPartOf selectedParameterTypes)
        {
            foreach (var parameter in parameters)
            {
                var parameterScalarId = ScalarHelper.GetScalarId(parameter.Name);
                if (parameterScalarId != Empty)
                {
                    if ((parameter.ParameterLocation & selectedParameterTypes) != 0)
                    {
                        // Reads happen inside a transaction on the local pool.
                        using (Transaction.On(LocalScalars.ScalarPool))
                        {
                            if (LocalScalars.ContainsScalar(parameterScalarId))
                            {
                                var value = LocalScalars.GetDouble(parameterScalarId);
                                switch (parameter.ParameterLocation)
                                {
                                    case ParameterIsPartOf.Sample:
                                        CopyTestParameterToSample(parameter, parameterScalarId, value);
                                        break;
                                    case ParameterIsPartOf.Procedure:
                                        CopyTestParameterToProcedure(parameter, parameterScalarId, value);
                                        break;
                                    case ParameterIsPartOf.ExperimentOptions:
                                        CopyTestParameterToExperimentOptions(parameter, parameterScalarId, value);
                                        break;
                                    case ParameterIsPartOf.GeometryMiscellaneous:
                                        CopyTestParameterToGeometry(parameter, parameterScalarId, value);
                                        break;
                                }
                            }
                            else
                            {
                                Trace.WriteLine(string.Format("Test parameter {0} not found in scalars", parameter.Name));
                            }
                        }
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("Test parameter {0} is not a valid scalar", parameter.Name));
                }
            }
        }

        /// <summary>
        /// Hook for derived classes; the base does not copy procedure parameters.
        /// </summary>
        protected virtual void CopyTestParameterToProcedure(TestParameter parameter, Guid parameterScalarId, double value)
        {
            // Nothing to do in base
        }

        /// <summary>
        /// Writes the same value into every CopyTo target as a miscellaneous geometry scalar. It
        /// does nothing when there is no active document or its geometry is not IGeometryScalars.
        /// Unlike experiment options, the old values are not recorded.
        /// </summary>
        protected virtual void CopyTestParameterToGeometry(TestParameter parameter, Guid parameterScalarId, double value)
        {
            var geometryDocument = ActiveGeometryDocument;
            if (geometryDocument != null)
            {
                var scalars = geometryDocument.Geometry as IGeometryScalars;
                if (scalars != null)
                {
                    foreach (var param in parameter.CopyParameters)
                    {
                        var scalarId = ScalarHelper.GetScalarId(param.CopyTo);
                        if (scalarId != Empty)
                        {
                            scalars.SetMiscellaneous(scalarId, value);
                        }
                        else
                        {
                            Trace.WriteLine(string.Format("Test parameter {0} is trying to write to an unknown scalar {1}", parameter.Name, param.CopyTo));
                        }
                    }
                }
            }
        }

        protected virtual void CopyTestParameterToSample(TestParameter parameter, Guid parameterScalarId, double value)
        {
            // Nothing to do in base
        }

        /// <summary>
        /// Only targets that already exist as experiment options are written, each one after its
        /// current value is recorded for ReinstateOptions. Targets that resolve to an id but are
        /// not options are skipped without a trace.
        /// </summary>
        protected virtual void CopyTestParameterToExperimentOptions(TestParameter parameter, Guid parameterScalarId, double value)
        {
            var options = InstrumentAr as IArOptions;
            if (options != null)
            {
                foreach (var param in parameter.CopyParameters)
                {
                    var scalarId = ScalarHelper.GetScalarId(param.CopyTo);
                    if (scalarId != Empty)
                    {
                        var scalar = options.GetExperimentOption(scalarId);
                        if (scalar != null)
                        {
                            StoreOriginalOption(scalarId, scalar.GetDouble());
                            options.SetExperimentOption(scalarId, value, false);
                        }
                    }
                    else
                    {
                        Trace.WriteLine(string.Format("Test parameter {0} is trying to write to an unknown scalar {1}", parameter.Name, param.CopyTo));
                    }
                }
            }
        }

        /// <summary>
        /// Writes back each recorded original value in the order it was first recorded.
        /// </summary>
        protected void ReinstateOptions()
        {
            var options = InstrumentAr as IArOptions;
            if (options != null)
            {
                foreach (var optionStore in _originalOptions)
                {
                    options.SetExperimentOption(optionStore.ScalarId, optionStore.Value, false);
                }
            }
        }

        /// <summary>
        /// Runs once per helper, because it returns early when LocalScalars already exists.
        /// </summary>
        protected virtual void CreateLocalScalars(TestHelper test)
        {
            if (LocalScalars == null)
            {
                LocalScalars = new ScalarHelper();
                using (Transaction.On(LocalScalars.ScalarPool))
                {
                    using (Transaction.On(test.ConfigurationScalars.ScalarPool))
                    {
                        // Seeds the local store with all configuration scalars. Values set below
                        // override these, and any parameter that ends up not being set keeps its
                        // configuration value.
                        LocalScalars.ScalarPool.MainBucket.Merge(test.ConfigurationScalars.ScalarPool.MainBucket);
                        var config = AsphaltApp.Instance.Configuration;
                        // Without an app configuration, only the merged configuration scalars are
                        // present.
                        if (config != null)
                        {
                            foreach (var parameter in test.Test.Parameters)
                            {
                                var parameterScalar = ScalarHelper.GetScalarId(parameter.Name);
                                if (parameterScalar != Empty)
                                {
                                    if (!string.IsNullOrEmpty(parameter.UseCommonParameter))
                                    {
                                        // The flag is read from LocalScalars, which already holds
                                        // the merged configuration plus values set for earlier
                                        // parameters, so parameter order can affect the outcome.
                                        if (GetDoUseCommon(parameter, LocalScalars))
                                        {
                                            var value = config.GetConfigurationDoubleValue(parameterScalar);
                                            // NaN is how a missing common configuration value
                                            // shows up.
                                            if (!double.IsNaN(value))
                                            {
                                                LocalScalars.SetDouble(parameterScalar, value);
                                            }
                                            else
                                            {
                                                Trace.WriteLine("Use common scalar " + parameter.UseCommonParameter + " not found in all tests parameters");
                                            }
                                        }
                                        else
                                        {
                                            // The run definition takes precedence over the
                                            // configuration.
                                            if (test.RunDefinitionScalars.ContainsScalar(parameterScalar))
                                            {
                                                var value = test.RunDefinitionScalars.GetDouble(parameterScalar);
                                                LocalScalars.SetDouble(parameterScalar, value);
                                            }
                                            else if (test.ConfigurationScalars.ContainsScalar(parameterScalar))
                                            {
                                                var value = test.ConfigurationScalars.GetDouble(parameterScalar);
                                                LocalScalars.SetDouble(parameterScalar, value);
                                            }
                                            else
                                            {
                                                Trace.WriteLine("Use common scalar " + parameter.UseCommonParameter + " not found in test parameters");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        var foundIt = false;
                                        var value = double.NaN;
                                        if (test.RunDefinitionScalars.ContainsScalar(parameterScalar))
                                        {
                                            value = test.RunDefinitionScalars.GetDouble(parameterScalar);
                                            foundIt = true;
                                        }
                                        else if (test.ConfigurationScalars.ContainsScalar(parameterScalar))
                                        {
                                            value = test.ConfigurationScalars.GetDouble(parameterScalar);
                                            foundIt = true;
                                        }
                                        if (foundIt)
                                        {
                                            // For No and IfNotLocked, the located value is not
                                            // used: CopyLockedValue reads the run-definition value
                                            // directly, or leaves the merged configuration value
                                            // in place.
                                            switch (parameter.DisplayInRun)
                                            {
                                                case DisplayParameterInRun.Yes:
                                                    LocalScalars.SetDouble(parameterScalar, value);
                                                    break;
                                                case DisplayParameterInRun.No:
                                                case DisplayParameterInRun.IfNotLocked:
                                                    CopyLockedValue(parameterScalar, parameter, test);
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            Trace.WriteLine("scalar " + parameter.Name + " not found in run definition or configuration scalars");
                                        }
                                    }
                                }
                                else
                                {
                                    Trace.WriteLine(string.Format("Test parameter {0} is not a valid scalar", parameter.Name));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The lock flag is read as an int from the configuration scalars. IfNotLocked copies the
        /// run-definition value when the flag is 0, and No copies it when the flag is 1. For
        /// example, No with lock 0 keeps the configuration value.
        /// </summary>
        protected void CopyLockedValue(Guid scalarId, TestParameter parameter, TestHelper test)
        {
            var lockParameter = parameter.LockParameter;
            if (!string.IsNullOrEmpty(lockParameter))
            {
                var lockScalar = ScalarHelper.GetScalarId(lockParameter);
                if (lockScalar != Empty)
                {
                    var locked = test.ConfigurationScalars.GetInt(lockScalar);
                    if (parameter.DisplayInRun == DisplayParameterInRun.IfNotLocked ? locked == 0 : locked == 1)
                    {
                        LocalScalars.SetDouble(scalarId, test.RunDefinitionScalars.GetDouble(scalarId));
                    }
                }
                else
                {
                    Trace.WriteLine(string.Format("The lock parameter for {0} - {1} is not a valid scalar", parameter.Name, lockParameter));
                }
            }
            else
            {
                Trace.WriteLine(string.Format("The lock parameter for {0} is empty where the display parameter in run is set to IfNotLocked", parameter.Name));
            }
        }

        /// <summary>
        /// Continue is disabled while the head moves and the caller's setting is restored in
        /// finally. The controller's result becomes FailReason.
        /// </summary>
        protected virtual void RaiseHead(AsphaltImage imageType)
        {
            var isContinue = DoAllowContinue;
            try
            {
                DoAllowContinue = false;
                SetUpDisplayForStage(PromptRaisingHead, imageType, true);
                FailReason = InstrumentControllers.GapControlBackground.RaiseHead(true);
            }
            finally
            {
                DoAllowContinue = isContinue;
            }
        }

        /// <summary>
        /// ActiveGeometryDocument must be non-null here, because its Geometry is read
        /// unconditionally. The image also depends on TemperatureSystem, so ReadTemperatureSystem
        /// should run before this for the right picture.
        /// </summary>
        protected void SetUpDisplayForStage(string promptMessage, AsphaltImage sequence, bool doRaiseEvent)
        {
            PromptMessage = promptMessage;
            var image = new AsphaltImageHelper(TemperatureSystem, ActiveGeometryDocument.Geometry);
            ImageFileName = image.GetImageFileName(sequence);

            // The point of this to is cause the UI to change so that the prompt shows
            // and the user can change gap or whatever else is necessary
            if (doRaiseEvent)
            {
                OnStageChanged();
            }
        }

        /// <summary>
        /// The local getters and setters tolerate a missing LocalScalars: getters return an empty
        /// string, 0 or false, and setters do nothing.
        /// </summary>
        protected string GetLocalString(Guid scalarId)
        {
            if (LocalScalars == null)
            {
                return string.Empty;
            }
            return LocalScalars.GetString(scalarId);
        }

        protected void SetLocalString(Guid scalarId, string value)
        {
            LocalScalars?.SetString(scalarId, value);
        }

        protected int GetLocalInt(Guid scalarId)
        {
            if (LocalScalars == null)
            {
                return 0;
            }
            return LocalScalars.GetInt(scalarId);
        }

        protected void SetLocalInt(Guid scalarId, int value)
        {
            LocalScalars?.SetInt(scalarId, value);
        }

        protected double GetLocalDouble(Guid scalarId)
        {
            if (LocalScalars == null)
            {
                return 0;
            }
            return LocalScalars.GetDouble(scalarId);
        }

        protected void SetLocalDouble(Guid scalarId, double value)
        {
            LocalScalars?.SetDouble(scalarId, value);
        }

        protected bool GetLocalBool(Guid scalarId)
        {
            return LocalScalars != null && LocalScalars.GetBool(scalarId);
        }

        protected void SetLocalBool(Guid scalarId, bool value)
        {
            LocalScalars?.SetBool(scalarId, value);
        }

        /// <summary>
        /// Only shown for the Julabo system. DoAllowContinue is saved and restored because
        /// WaitForContinue switches it off in its finally block.
        /// </summary>
        protected void PromptRemoveDrawRodIfRequired()
        {
            if (IsJulabo)
            {
                var save = DoAllowContinue;
                try
                {
                    WaitForContinue(PromptUnscrewDrawRod);
                }
                finally
                {
                    DoAllowContinue = save;
                }
            }
        }

        /// <summary>
        /// Each step runs only if every earlier step left no error and nothing was cancelled or
        /// stopped. The temperature system is read first because IsJulabo and the stage images
        /// depend on it, and UserAborted is cleared so an earlier abort does not stop the drain.
        /// </summary>
        protected void CleanUpSample()
        {
            if (InstrumentAr != null && InstrumentControllers != null)
            {
                InstrumentAr.UserAborted = false;
                ReadTemperatureSystem();
                if (FailReason.IsNoError && !Cancelled && !Stopped)
                {
                    FailReason = AsphaltUtilities.DrainCell(InstrumentControllers, this, -1);
                }
                if (FailReason.IsNoError && !Cancelled && !Stopped)
                {
                    PromptRemoveDrawRodIfRequired();
                }
                if (FailReason.IsNoError && !Cancelled && !Stopped)
                {
                    RaiseHead(AsphaltImage.RaiseHead);
                }
                if (FailReason.IsNoError && !Cancelled && !Stopped)
                {
                    PromptCleanPlates();
                }
            }
        }

        /// <summary>
        /// Proceeds only when the temperature system can be read, and a failed read is not copied
        /// into FailReason. For Julabo, the cell is refilled after the prompt unless the run was
        /// cancelled or stopped. DoAllowCancel is forced back to true in finally, whatever it was
        /// before.
        /// </summary>
        protected void PromptCleanPlates()
        {
            TemperatureSystem temp;
            if (AsphaltUtilities.ReadTemperatureSystem(InstrumentControllers, out temp).IsNoError)
            {
                try
                {
                    DoAllowCancel = DoAllowCancelForCleanUpSample;
                    if (IsJulabo)
                    {
                        WaitForContinue(CleanUpSamplePrompt);
                        if (!Cancelled && !Stopped)
                        {
                            FailReason = AsphaltUtilities.FillCell(InstrumentControllers, this, -1);
                        }
                    }
                    else
                    {
                        WaitForContinue(CleanUpSamplePrompt);
                    }
                }
                finally
                {
                    DoAllowCancel = true;
                }
            }
        }

        /// <summary>
        /// Linear search; the first value stored for an id wins. For example, if option X starts at
        /// 5 and is copied to 7 and then 9, the stored value stays 5.
        /// </summary>
        private void StoreOriginalOption(Guid scalarId, double value)
        {
            var alreadyStored = false;
            foreach (var option in _originalOptions)
            {
                if (option.ScalarId == scalarId)
                {
                    alreadyStored = true;
                    break;
                }
            }
            if (!alreadyStored)
            {
                _originalOptions.Add(new OptionStore { ScalarId = scalarId, Value = value });
            }
        }

        private class OptionStore
        {
            public Guid ScalarId { get; set; }
            public double Value { get; set; }
        }


        /// <summary>
        /// Subscribes only once, and only when a monitor is available; the flag stays false
        /// otherwise, so a later call can try again.
        /// </summary>
        protected void StartMonitorTemperature()
        {
            if (!MonitoringTemperature)
            {
                var monitor = TemperatureControlMonitor;
                if (monitor != null)
                {
                    monitor.TemperatureSetStateChanged += TemperatureSetStateChanged;
                    MonitoringTemperature = true;
                }
            }
        }

        protected void StopMonitorTemperature()
        {
            // The flag is cleared even when the monitor is no longer reachable, so monitoring
            // state resets.
            if (MonitoringTemperature)
            {
                var monitor = TemperatureControlMonitor;
                if (monitor != null)
                {
                    monitor.TemperatureSetStateChanged -= TemperatureSetStateChanged;
                }
                MonitoringTemperature = false;
            }
        }

        /// <summary>
        /// IsSetting shows a ramp to the target temperature and Idle clears it; other states are
        /// ignored.
        /// </summary>
        protected virtual void TemperatureSetStateChanged(object sender, TemperatureSetStateChangedEventArgs e)
        {
            if (e.State == TemperatureSetState.IsSetting)
            {
                AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.RampTemperature(e.SetTemperature, State.Ramping);
            }
            else if (e.State == TemperatureSetState.Idle)
            {
                ClearTemperatureRampInStatus();
            }
        }

        protected void ClearTemperatureRampInStatus()
        {
            AsphaltApp.Instance.MainAsphaltForm.InstrumentStatusPanel.DoneRampTemperature();
        }
    }
}
