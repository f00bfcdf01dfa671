#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Forms;

using RequestCenter;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.InstrumentAR.Communications;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.InstrumentAR.Powder;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes;
using CalroVex.Rheology.AR.InstrumentAR.Conditioning;
using CalroVex.Rheology.AR.InstrumentAR.OtherSteps;
using CalroVex.Rheology.AR.InstrumentAR.Powder;
using CalroVex.Utils;

#endregion Namespaces

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Contains all the instrument specific run time aspects of the AR instument.
    /// This object holds the command sets as well as managing the communication between
    /// the PC and instrument.
    /// </summary>
    public partial class ArInstrument : ArInstrumentBase, IInstrumentPointData,
        ICmdConsumer, IToolWindowProvider, IArInstrumentGeometry, IInstrumentGeometry, IInstrumentDataSupport,
        IInstrumentProcedureScalars, IInstrumentScalars, IInstrumentProcedureAr, IInstrumentProcedure, IInstrumentProcedureCheck,
        IInstrumentAr, IInstrument, IOnlineKeysProvider, IRealTimeProviderExtended, IRealTimeProvider, ICalibrationProvider,
        IArImageProvider, IImageProviderExtended, IImageProvider, IInstrumentInitialization,
        IRheologyInstrumentActivity, IInstrumentActivity, IInstrumentRunExtended, IInstrumentDocumentSupport, IInstrumentGap,
        IDisposable, IInstrumentXmlExport, IArOptions, IInstrumentProcedureLimitsSupport, IArInstrumentControllers,
        IDeviceChangeHandler, IInstrumentAutomation, ITransactionable, IArInstrumentAccessories,
        IArInstrumentSettings, INavigationProvider, IInstrumentDataImportSupport, IInstrumentArRun, IFileTokens,
        IHasProcedureFactory, IInstrControlProxy, IInstrumentLocation, IRequestHandler,
        IUIHandlerProvider, ISupportEndOfResultFileAction, IXAMLFormLoader, ISupportUnitPrefOverrides,
        IHasAutoPilotEnvironmentSettings, IOverriddenApplicationPropertyProvider, IRheoGuideGeneralSettingsProvider
    {
        #region Private Functions

        /// <summary>
        /// Creates an instance of the limits object appropriate to the run type
        /// </summary>
        /// <param name="step">The run concerned</param>
        /// <returns>A limits object that has been correctly constructed for the run type</returns>
        private static ILimitsPool CreateOscillationStepLimits(IProcedure step)
        {
            ILimitsPool pool;

            // Ramp types without a matching limits class return null, so callers must accept a
            // step that has no specialised limits.
            switch ((OscillationRampType)step.RampType)
            {
                case OscillationRampType.FastRamp:
                    {
                        pool = new OscillationFastRampLimits(step);
                        break;
                    }
                case OscillationRampType.FixedStrain:
                case OscillationRampType.StrainRamp:
                    {
                        pool = new OscillationTransientLimits(step);
                        break;
                    }
                case OscillationRampType.Temp:
                case OscillationRampType.Strain:
                case OscillationRampType.Freq:
                    {
                        pool = new OscillationCorrelationLimits(step);
                        break;
                    }
                default:
                    {
                        pool = null;
                        break;
                    }
            }
            return pool;
        }

        /// <summary>
        /// Creates an instance of the limits object appropriate to the run type
        /// </summary>
        /// <param name="step">The run concerned</param>
        /// <returns>A limits object that has been correctly constructed for the run type</returns>
        private static ILimitsPool CreateFlowStepLimits(IProcedure step)
        {
            ILimitsPool pool;

            // Only peak-hold flow steps have their own limits; every other flow ramp type returns
            // null.
            switch ((FlowRampType)step.RampType)
            {
                case FlowRampType.PeakHold:
                    {
                        pool = new CalroVex.CommonComponents.InstrumentAR.Flow.FlowPeakHoldLimits(step);
                        break;
                    }
                default:
                    {
                        pool = null;
                        break;
                    }
            }
            return pool;
        }

        /// <summary>
        /// Creates an instance of the limits object appropriate to the run type
        /// </summary>
        /// <param name="step">The run concerned</param>
        /// <returns>A limits object that has been correctly constructed for the run type</returns>
        private ILimitsPool CreateOtherStepLimits(IProcedure step)
        {
            ILimitsPool pool;

            switch ((OtherRampType)step.RampType)
            {
                case OtherRampType.Axial:
                    {
                        pool = new AxialLimits(step);
                        break;
                    }
                case OtherRampType.DETA:
                case OtherRampType.TwoPoint:
                    {
                        // Dielectric and two-point steps share one limits class, which also
                        // receives the accessories, so its limits can depend on what is fitted.
                        pool = new DielectricLimits(step, Accessories);
                        break;
                    }
                case OtherRampType.OWCh:
                    {
                        pool = new CalroVex.Rheology.AR.InstrumentAR.OWCh.OwchLimits(step);
                        break;
                    }
                default:
                    {
                        pool = null;
                        break;
                    }
            }
            return pool;
        }

        /// <summary>
        /// Creates an instance of the limits object appropriate to the run type
        /// </summary>
        /// <param name="step">The run concerned</param>
        /// <returns>A limits object that has been correctly constructed for the run type</returns>
        private ILimitsPool CreateConditioningStepLimits(IProcedure step)
        {
            ILimitsPool pool;

            switch ((ConditioningCntrlType)step.RampType)
            {
                case ConditioningCntrlType.Microscope:
                    {
                        pool = new MicroscopeLimits(step);
                        break;
                    }
                case ConditioningCntrlType.AutoTrim:
                      {
                          pool = new ConditioningAutoTrimLimits(step);
                          break;
                      }
                case ConditioningCntrlType.Dielectric:
                    {
                        pool = new ConditioningDielectricLimits(step, Accessories);
                        break;
                    }
                default:
                    {
                        pool = null;
                        break;
                    }
            }
            return pool;
        }

        /// <summary>
        /// Creates an instance of the limits object appropriate to the run type
        /// </summary>
        /// <param name="step">The run concerned</param>
        /// <returns>A limits object that has been correctly constructed for the run type</returns>
        private static ILimitsPool CreatePowderStepLimits(IProcedure step, double maxAxialSpeed, double maxAngularSpeed, double maxAxialForce)
        {
            ILimitsPool pool;

            // The powder limit classes each take only the instrument maxima they need: speeds for
            // flowability and conditioning, force and angular speed for shear, and force alone for
            // consolidation and compressibility.
            switch ((PowderRampType)step.RampType)
            {
                case PowderRampType.Flowability:
                    {
                        pool = new PowderFlowabilityLimits(step, maxAxialSpeed, maxAngularSpeed);
                        break;
                    }
                case PowderRampType.FlowConditioning:
                    {
                        pool = new PowderFlowConditioningLimits(step, maxAxialSpeed, maxAngularSpeed);
                        break;
                    }
                case PowderRampType.Shear:
                    {
                        pool = new PowderShearLimits(step, maxAxialForce, maxAngularSpeed);
                        break;
                    }
                case PowderRampType.Consolidation:
                    {
                        pool = new PowderConsolidationLimits(step, maxAxialForce);
                        break;
                    }
                case PowderRampType.Compressibility:
                    {
                        pool = new PowderCompressibilityLimits(step, maxAxialForce);
                        break;
                    }
                default:
                    {
                        pool = null;
                        break;
                    }
            }
            return pool;
        }

        #endregion Private Functions

        public double GetDefaultScalarValue(Guid scalarId)
        {
            // NaN means "no default found". The variant is asked first, and the loaded scalar
            // defaults are used only when the variant is absent or also returns NaN, so the
            // variant's value always wins.
            double result = double.NaN;

            if (_variant != null)
            {
                result = _variant.GetDefaultScalarValue(scalarId);
            }

            if (double.IsNaN(result))
            {
                if (_scalarDefaults != null)
                {
                    result = _scalarDefaults.GetDefaultScalarValue(scalarId);
                }
            }

            // If neither source is available or neither knows the scalar, the caller receives NaN
            // and must test for it rather than for zero.
            return result;
        }

        /// <summary>
        /// This method is called if the background communications observes an error in the communications
        /// and has to report that a fault occurred.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BackgroundCommsErrorOccurred(object sender, CommsErrorEventArgs e)
        {
            // Events that carry a no-error reason are ignored entirely, so neither the run nor any
            // listener is disturbed by them.
            if (e.FailReason.IsNoError == false)
            {
                // When a test runner exists the error is handed to it instead of setting
                // UserAborted, so the runner decides how the run ends. Only without a runner is
                // the abort flag raised directly, and it must be set before the failure is
                // reported.
                if (_testRunner != null)
                {
                    _testRunner.InjectCommsError(e.FailReason);
                }
                else
                {
                    // We need to abort this before notifying the fail so that the run stops correctly
                    UserAborted = true;        // Abort the run
                }

                // Notify what happened. Note, the instrument will abort in its own time
                NotifyCommsFailure(e.FailReason);
            }
        }

        /// <summary>
        /// Gets the readonly list of accessories connected to this instrument currently.
        /// </summary>
        /// <returns></returns>
        public ReadOnlyCollection<IArAccessory> GetAccessories()
        {
            // Starts empty so that an offline instrument, or one with no accessory manager, yields
            // an empty collection rather than null.
            List<IArAccessory> list = new List<IArAccessory>();

            if (IsOnline && _accessories != null)
            {
                // The accessories are copied into a new list before wrapping, so later changes in
                // the accessory manager do not show through the returned collection.
                list = new List<IArAccessory>(_accessories.Accessories);
            }

            return new ReadOnlyCollection<IArAccessory>(list);
        }

        /// <summary>
        /// Gets called when a plug and play change is detected.  The accessories are then asked to reevaluate their physical
        /// state on the instrument.
        /// </summary>
        /// <param name="message">WM_DEVICECHANGE</param>
        public void OnDeviceChange(ref Message message)
        {
            // If we have accessories then inform them about the change
            if ((_accessories != null) && IsOnline)
            {
                // Accessories are only asked to re-evaluate while online, but the DeviceChanged
                // event below is raised in every case, including offline.
                _accessories.OnDeviceChange(ref message);
            }

            // Raise the device changed event
            OnDeviceChanged();
        }

        /// <summary>
        /// Informed when any of the connect accessories change in a way that effects their state.  Due to this
        /// state change all options need to be checked for changes.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">AccessoriesChangedEventArgs class </param>
        private void AccessoriesDeviceChanged(object sender, AccessoriesChangedEventArgs e)
        {
            // The real-time parameters are updated first, then the option pool is signalled, then
            // the limits. The limits are dereferenced without a null check, so this handler
            // assumes they exist once accessory events can arrive.
            if (_realTimeParameters != null)
            {
                _realTimeParameters.AccessoriesDeviceChanged(e);
            }

            // Let the options pool know that the view of the world has changed
            ProcedureFactory.SignalOptionChange(this);

            // Inform our limits on what has happened
            _limits.AccessoriesDeviceChanged();
        }

        private void AccessoriesDeviceValuesChanged(object sender, AccessoryValuesChangedEventArgs e)
        {
            // A change event without an accessory is ignored, so the limits are never updated from
            // a null accessory.
            if (e.Accessory != null)
            {
                _limits.UpdateAccessoryLimits(e.Accessory);
            }
        }

        /// <summary>
        /// Geometry only requires a map to be read in SOME circumstances where coupled with extended logging or a real-time option
        /// </summary>
        /// <param name="geometryType"></param>
        /// <returns></returns>
        public bool GetGeometryOnlyRequiresMapDuringRun(GeometryType geometryType)
        {
            return GeometryArHelper.IsElectroRheologyGeometry(geometryType) ||
          GeometryArHelper.IsPressureCell(geometryType) ||
          GeometryArHelper.IsExtensional(geometryType);
        }

        /// <summary>
        /// The manager argument is not used. Each sub-object receives the TransactionManager
        /// property instead, and any of the three that has not been created yet is skipped.
        /// </summary>
        protected virtual void SetTransactionManagerSubObjects(ITransactionManager manager)
        {
            if (_controlScalars != null)
            {
                _controlScalars.TransactionManager = TransactionManager;
            }

            // The limits are cast to the concrete LimitsPool, so an ILimitsPool of another type
            // here would throw InvalidCastException.
            if (_limits != null)
            {
                ((LimitsPool)_limits).TransactionManager = TransactionManager;
            }

            if (_geometryManager != null)
            {
                _geometryManager.TransactionManager = TransactionManager;
            }
        }

        private void OnStartTransaction(object sender, EventArgs args)
        {
            Events.StartTransaction();
        }

        private void OnEndTransaction(object sender, EventArgs args)
        {
            Events.EndTransaction();
        }

        /// <summary>
        /// With no background link present, both overloads return 0 and change nothing.
        /// </summary>
        public int ForceBackgroundEnabled(bool state)
        {
            if (_backgroundComms != null)
            {
                return _backgroundComms.ForceBackgroundEnabled(state);
            }
            else
            {
                return 0;
            }
        }

        public int ForceBackgroundEnabled(int suspendCount)
        {
            if (_backgroundComms != null)
            {
                return _backgroundComms.ForceBackgroundEnabled(suspendCount);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Calls are passed through only when a background link exists, so without one suspend and
        /// resume do nothing and need not be paired.
        /// </summary>
        public void SuspendBackground(bool waitComplete = false)
        {
            _backgroundComms?.SuspendBackground(waitComplete);
        }

        public void ResumeBackground()
        {
            _backgroundComms?.ResumeBackground();
        }

        /// <summary>
        /// Enable FCU modelling, if the instrument indicates the UHP is fitted
        /// </summary>
        public ActualCommsError EnableUhpModellingIfRequired()
        {
            // If reading the fitted state fails, nothing is sent and that read error is returned
            // unchanged to the caller.
            ActualCommsError eRetVal = ReadUpperTemperatureSystemFitted(out var uhpIsFitted);

            if (eRetVal.IsNoError)
            {
                // The value sent follows the flag: a fitted upper temperature system
                // sends ENABLED and an absent one sends DISABLED. Any change to this mapping
                // changes instrument behaviour on every connect, so it must match what the
                // firmware expects for this parameter.
                eRetVal = SendNewCnfValue(ConfigurationParameterConstant.CnEnableFCUModelling, uhpIsFitted ? (int)CnEnableFCUModelling.ENABLED : (int)CnEnableFCUModelling.DISABLED, CommsRequestFlags.FireAndForgetBackgroundDischargeCoalesce);
            }

            return eRetVal;
        }

        private void LoadScalarDefaults()
        {
            this._scalarDefaults = new ScalarDefaults();
            this._scalarDefaults.LoadScalarDefaults("ARDHRScalarDefaults.xml");
        }

        private void UpgradeUserSettings()
        {
            try
            {
                // The upgrade runs once. The flag is cleared and saved straight afterwards, so
                // later starts skip it, and a failure is reported without a dialog rather than
                // thrown.
                if (Properties.Settings.Default.UpgradeRequired)
                {
                    Properties.Settings.Default.Upgrade();
                    Properties.Settings.Default.UpgradeRequired = false;
                    Properties.Settings.Default.Save();
                }
            }
            catch (Exception exp)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Fatal, 32091, Properties.Resources.NotifyFailedUpgradeArUserSettings, exp, false);
            }
        }

        private static bool IsOptionEnabled(long keyOpt)
        {
            // Both checks return false when the running application does not support keyed
            // options, so an option is treated as absent rather than raising an error.
            return MainApp.App is IKeyedOptionsApp keyedApp && keyedApp.IsOptionKeysEnabled(keyOpt);
        }
        private static bool CanRunOption(long keyOpt)
        {
            return MainApp.App is IKeyedOptionsApp keyedApp && keyedApp.CanRunKeyedOptions(keyOpt);
        }

        #region Navigation panes

        public bool ShouldShowContext(string contextKey)
        {
            // Unknown keys return false, so a new pane stays hidden until it is listed here.
            // Calibration also needs an online instrument and a user allowed to calibrate.
            switch (contextKey)
            {
                case "Experiments":
                case "Geometry":
                case "History":
                case "Script":
                    return true;
                case "Calibration":
                    return IsOnline && (MainApp.App.Guardian == null || MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.CalibrateInstrumentSetting));
                case "BqrMethod":
                    return RheoGuideCompatible;
                default:
                    return false;
            }
        }

        public bool IsPaneOwnerDrawn(string contextKey)
        {
            switch (contextKey)
            {
                case "Calibration":
                case "Geometry":
                case "History":
                    return true;
                default:
                    return false;
            }
        }

        public object GetOwnerDrawnPane(object container, string contextKey, out bool addedByOwner, out object toolStrip)
        {
            object pane = null;
            addedByOwner = false;
            toolStrip = null;

            // Only the keys listed as owner drawn in IsPaneOwnerDrawn return a pane; any other key
            // returns null with addedByOwner false and no tool strip.
            switch (contextKey)
            {
                case "Calibration":
                    pane = ((ICalibrationProvider)this).CalibrationFilePanel;
                    break;
                case "Geometry":
                    pane = GeometryManager;
                    toolStrip = GeometryManager.ToolStrip;
                    break;
                case "History":
                    pane = UIHandler.GetOwnerDrawnPane(container, contextKey, out addedByOwner, out toolStrip);
                    break;
            }

            return pane;
        }

        #endregion Navigation panes

        #region IInstrumentDocumentSupport implementation

        /// <summary>
        /// This method returns list of GUID's that that are supported when importing results
        /// </summary>
        public List<Guid> AllowedVariablesForImport
        {
            get
            {
                // A new list is built on every read, so callers may change the returned list
                // without affecting later reads.
                return new List<Guid>
                {
                    VariableConstants.Temperature,
                    VariableConstants.TimeSeconds,
                    VariableConstants.AngularFrequency,
                    VariableConstants.Frequency,
                    VariableConstants.ShearRate,
                    VariableConstants.ShearStress,
                    VariableConstants.Viscosity,
                    VariableConstants.Modulus,
                    VariableConstants.Compliance,
                    VariableConstants.Strain,
                    VariableConstants.GPrime,
                    VariableConstants.GDoublePrime,
                    VariableConstants.GStar,
                    VariableConstants.EtaPrime,
                    VariableConstants.EtaDoublePrime,
                    VariableConstants.EtaStar,
                    VariableConstants.Delta,
                    VariableConstants.TanDelta,
                    VariableConstants.JPrime,
                    VariableConstants.JDoublePrime,
                    VariableConstants.JStar,
                    VariableConstants.NormalStress,
                    VariableConstants.OscillatoryStrain,
                    VariableConstants.OscillatoryStress,
                    VariableConstants.ExtensionalStrain,
                    VariableConstants.ExtensionalStress,
                    VariableConstants.ExtensionalOscillatoryStress,
                    VariableConstants.ExtensionalOscillatoryStrain,
                    VariableConstants.EPrime,
                    VariableConstants.EDoublePrime,
                    VariableConstants.EStar,
                    VariableConstants.DPrime,
                    VariableConstants.DDoublePrime,
                    VariableConstants.DStar,
                    VariableConstants.Torque,
                    VariableConstants.Gap,
                    VariableConstants.RawPhase,
                    VariableConstants.Displacement,
                    VariableConstants.OscillatoryTorque,
                    VariableConstants.OscillatoryDisplacement,
                    VariableConstants.NormalForce,
                    VariableConstants.ExtensionalOscillatoryForce,
                    VariableConstants.ZoneTimeSeconds,
                    VariableConstants.ExperimentTimeSeconds,   
                };
            }
        }

        /// <summary>
        /// This method creates a new results file that conforms to the variables (which were part of the document)
        /// being imported.
        /// </summary>
        /// <returns>IResultsFile</returns>
        public IResultsFile CreateResultsFileForImport()
        {
            // Recreate a dummy doc
            IResultsFile results = new ResultsFileDataImport(InstrumentRange.AR, InstrumentType, 10805);
            return results;
        }

        /// <summary>
        /// This method overrides the standard procedure and ramp type checks for AR.
        /// </summary>
        /// <param name="step">IResultsZone</param>
        /// <param name="variables">List of variable Guids</param>
        public void SetProcedureAndRampTypeForImport(IResultsZone step, List<Guid> variables)
        {
            // These defaults apply when no oscillation or axial variable is present: the zone
            // becomes an AutoPoint step with ramp type 1.
            ProcedureType ePt = ProcedureType.AutoPoint;
            int nRt = 1;
            // Oscillation is tested before axial, so a variable list holding both G' and
            // Compliance is imported as oscillation. Any frequency variable selects a frequency
            // sweep, otherwise a strain ramp is assumed.
            if (variables.Contains(VariableConstants.GPrime) || variables.Contains(VariableConstants.EPrime) ||
                variables.Contains(VariableConstants.GDoublePrime) ||
                variables.Contains(VariableConstants.EDoublePrime) ||
                variables.Contains(VariableConstants.TanDelta))
            {
                ePt = ProcedureType.Oscillation;
                if (variables.Contains(VariableConstants.Frequency) || variables.Contains(VariableConstants.AngularFrequency))
                {
                    nRt = (int)OscillationRampType.Freq;
                }else
                {
                    nRt = (int)OscillationRampType.StrainRamp;
                }
                
            }
            else if (variables.Contains(VariableConstants.Compliance) ||
                variables.Contains(VariableConstants.RecoverableCompliance) ||
                variables.Contains(VariableConstants.Modulus) ||
                variables.Contains(VariableConstants.ExtensionalCompliance) ||
                variables.Contains(VariableConstants.RecoverableExtensionalCompliance) ||
                variables.Contains(VariableConstants.ExtensionalModulus))
            {
                ePt = ProcedureType.Axial;
                // Either modulus variable selects an extensional modulus ramp. Compliance alone,
                // plain or recoverable, falls back to a fixed rate stretch.
                if (variables.Contains(VariableConstants.Modulus) || (variables.Contains(VariableConstants.ExtensionalModulus)))
                {
                    nRt = (int)AxialRampType.ExtensionalModulus;
                }else
                {
                    nRt = (int)AxialRampType.FixedRateStretch;
                }
            }

            // Both values are always written back, so any type the zone carried before the import
            // is overwritten.
            step.ProcedureType = ePt;
            step.RampType = nRt;
        }

        public void BeforeSaveDocument(IAppDoc document)
        {
        }

        public void AfterSaveDocument(IAppDoc document)
        {
        }

        #endregion

        #region IDoc interface implementation

        //
        // Filename tokens
        // -----------------
        public CalroVex.CommonComponents.General.FileTokenHelper TokenHelper
        {
            get
            {
                return new CalroVex.Rheology.AR.InstrumentAR.ArFileTokenHelper();
            }
        }
        
		/// <summary>
		/// Gets the command proxy used to abstractly access the back end telnet commands.
		/// </summary>
		public IInstrRunProxy command_proxy
		{
			get { return this._runProxy; }
		}
		/// <summary>
		/// Gets the command status proxy used to abstractly access the back end telnet commands.
		/// </summary>
		public IInstrStatusProxy status_proxy
		{
			get { return _statProxy; }
		}
		/// <summary>
		/// Gets the calibration proxy used to abstractly access the back end telnet commands.
		/// </summary>
		public CalroVex.Common.ResultsHandler.InstrumentGeneral.ICalibrationProxyBase calibration_proxy
		{
			get { return this._calibrationProxy; }
		}
		/// <summary>
		/// Gets the limits proxy used to abstractly access the back end telnet commands.
		/// </summary>
		public IInstrControlLimits limits_proxy
		{
			get { return this.command_proxy.limits_proxy; }
		}

        /// <summary>
        /// Whenever a result file is closed by the DocFileHandler class, this method is called.  This method can then inform the top-level result doc of what occurred.
        /// For AR this occurs during a batch run.
        /// </summary>
        /// <param name="item">The result doc that was closed.</param>
        /// <returns>True if no error occurred, otherwise false.</returns>
        public bool PerformEndResultFileTask(object item = null)
        {
            // The item argument is ignored; the batch task always works on this instrument's
            // Results.
            return ProcedureBatchHelper.PerformEndResultFileTask(Results);
        }
        #endregion

        #region IInstrControlProxy interface implementation

        public bool UseFormLoader
        {
            get { return true; }
        }

        /// <summary>
        /// This method creates a procedure form for he instrument type
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="procedure"></param>
        /// <param name="limits">IList of ILimitsPool</param>
        /// <returns></returns>
        public object LoadXAMLFormFromProcedure(IResultsDoc doc, IProcedure procedure, List<ILimitsPool> limits)
        {
            return UserInterfaceHandler.LoadXAMLFormFromStep(doc, procedure, limits);
        }

        /// <summary>
        /// This method creates a Procedure form for he instrument type
        /// </summary>
        /// <param name="fileName">string</param>
        /// <returns></returns>
        public object LoadXAMLFormFromName(string fileName)
        {
            // Always null here; forms are built only from a procedure.
            return null;
        }

        /// <summary>
        /// This method creates a Geometry form for he instrument type
        /// </summary>
        /// <param name="fileName">string</param>
        /// <param name="pool">ScalarPool</param>
        /// <param name="scalarsEditable">IScalarsEditable</param>
        /// <param name="limitsPool">ILimitsPool</param>
        /// <param name="doEnableGeometryForm"></param>
        /// <param name="documentViewType"></param>
        /// <returns></returns>
        public object LoadXAMLFormFromGeometry(string fileName, ScalarPool pool, IScalarsEditable scalarsEditable, ILimitsPool limitsPool,
                                                bool doEnableGeometryForm, DocumentViewType documentViewType)
        {
            return null;
        }

        /// <summary>
        /// This method gets the last special control(like my trials for AR) used to stop the experiment and editing parameters asscociated with those cases.
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="pool"></param>
        /// <param name="limits">ILimitsPool</param>
        /// <returns></returns>
        public object GetEndOfTestControl(IResultsDoc doc, ScalarPool pool, ILimitsPool limits)
        {
            return null;
        }

        /// <summary>
        /// Pushes updated scalar values into the form.  This is used to force the form to redisplay itself at a specific point.
        /// </summary>
        /// <param name="limits">IList of ILimitsPool</param>
        /// <param name="view">IControl</param>
        public void PushLimitsIntoNewForms(List<ILimitsPool> limits, System.Windows.Controls.UserControl view)
        {
            UserInterfaceHandler.PushLimitsIntoNewForms(limits, view);
        }

        #endregion

        #region IDeviceChangeHandler Members

        public event EventHandler<EventArgs> DeviceChanged;

        /// <summary>
        /// Gets called if there was a change to an accessory that requires assembly analysis
        /// </summary>
        private void OnDeviceChanged()
        {
            // Inform any other listeners that the check has occurred
            if (DeviceChanged != null)
            {
                DeviceChanged(this, new EventArgs());
            }
        }

        #endregion IDeviceChangeHandler Members

        #region Oven state

        /// <summary>
        /// Handles the oven state changed from the back end comms handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="OvenStateEventArgs"/> instance containing the event data.</param>
        private void OnOvenStateChanged(object sender, OvenStateEventArgs e)
        {
            OnOvenStateChanged();
        }

        public event EventHandler<OvenStateEventArgs> OvenStateChanged;

        private void OnOvenStateChanged()
        {
            // This reads _requiredControl without a null check, so it must only be raised once
            // that object exists, unlike the OvenState property.
            OvenStateChanged?.Invoke(this, new OvenStateEventArgs(_requiredControl.OvenStatus));
        }

        /// <summary>
        /// Gets the oven state.
        /// </summary>
        /// <value>The state of the oven.</value>
        public OvenState OvenState
        {
            // With no required-control object the oven is reported as not fitted rather than
            // throwing.
            get { return _requiredControl == null ? OvenState.NotFitted : _requiredControl.OvenStatus; }
        }

        #endregion

        #region IHasAutoPilotEnvironmentSettings

        public IReadOnlyCollection<AutoPilotEnvironmentSetting> GetOrCreateAutoPilotSettings()
        {
            // The list is built once and cached. Each setting holds a delegate, so its value is
            // read at query time and stays current even though the list is not rebuilt.
            if (_autoPilotSettings == null)
            {
                _autoPilotSettings = new List<AutoPilotEnvironmentSetting>
                {
                    new AutoPilotEnvironmentSetting("Instrument", "TemperatureSystem", Properties.Resources.EnvironmentSetting_TemperatureSystem,
                        () => TemperatureControl.CurrentTemperatureSystemName),
                    new AutoPilotEnvironmentSetting("Instrument", "InstrumentType", Properties.Resources.EnvironmentSetting_InstrumentType,
                        () => InstrumentTypeName),
                    new AutoPilotEnvironmentSetting("Instrument", "Accessory", Properties.Resources.EnvironmentSetting_AutoTrimAccessory,
                        () => RequiredControl.CanAutoTrim ? "1" : "0"),
                };
            }

            return _autoPilotSettings;
        }

        public bool TryCreateEnvironmentSettingList(string category, out IReadOnlyDictionary<string, string> settingsDisplayText)
        {
            return AutoPilotEnvironmentSettingHelper.TryCreateEnvironmentSettingList(category, GetOrCreateAutoPilotSettings(), out settingsDisplayText);
        }

        public bool TryGetEnvironmentSetting(string category, string key, out string value)
        {
            return AutoPilotEnvironmentSettingHelper.TryGetEnvironmentSetting(category, key, GetOrCreateAutoPilotSettings(), out value);
        }

        #endregion

        #region RheoGuide

        public string GetGeometryDirectory()
        {
            // RheoGuide-compatible instruments take their geometry folder from the RheoGuide
            // settings; others use the per-user application data folder under the instrument type
            // name and "Geometry".
            if (RheoGuideCompatible)
            {
                return BqrSettings.GetGeometryDirectory(MainApp.App.Prefs, this);
            }
            else
            {
                return MainApp.App.Prefs.GetApplicationDataPath(ApplicationDataScope.User, new[] { InstrumentTypeName, "Geometry" });
            }
        }

        public bool IsInRheoGuideMode
        {
            get { return _isInRheoGuideMode; }
            set
            {
                // MasterChanged is raised on every assignment, including when the value does not
                // change.
                _isInRheoGuideMode = value;
                MasterChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        #endregion
    }
}
