/*
 * Part of the AR instrument class covering unit conversions, gap-zero preparation for pressure
 * cells, status scalar setup, saving and loading experiment options, routing commands to
 * calibration and mapping handlers, and logging of calibration events. The conversion methods pass
 * the instance itself to ArInstrumentConversion, so their results follow the instrument's current
 * state. BeforeZeroGap fills a bucket owned by the caller with the current gap options, and
 * AfterZeroGap later sends that bucket back, so both calls should use the same bucket. Experiment
 * options are stored as XML in an all-users data folder chosen by instrument type. The extended
 * form combines values read from the instrument with editor options held in memory. The logging
 * helpers format one message for the application notification and, if a template is given, a
 * second one for the instrument log.
 */
#region Using Directives

using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using RequestCenter;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.RenmeDor.PyThunk.EnvironmentSettings;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.General;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

#endregion

// ReSharper disable once CheckNamespace
namespace  CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Implements the required interfaces for the AR instrument
    /// </summary>
    /// 
    public partial class ArInstrument: ArInstrumentBase, 
        IInstrumentAr
        , IInstrumentPointData
        , ICmdConsumer
        , IToolWindowProvider
        , IArInstrumentGeometry
        , IInstrumentGeometry
        , IInstrumentDataSupport
        , IInstrumentProcedureScalars
        , IInstrumentScalars
        , IInstrumentProcedureAr
        , IInstrumentProcedure
        , IInstrumentProcedureCheck
        , IInstrument
        , IOnlineKeysProvider
        , IRealTimeProviderExtended
        , IRealTimeProvider
        , ICalibrationProvider
        , IArImageProvider
        , IImageProviderExtended
        , IImageProvider
        , IInstrumentInitialization
        , IRheologyInstrumentActivity
        , IInstrumentActivity
        , IInstrumentRunExtended
        , IInstrumentDocumentSupport
        , IInstrumentGap
        , IDisposable
        , IInstrumentXmlExport
        , IArOptions
        , IInstrumentProcedureLimitsSupport
        , IArInstrumentControllers
        , IDeviceChangeHandler
        , IInstrumentAutomation
        , ITransactionable
        , IArInstrumentAccessories
        , IArInstrumentSettings
        , INavigationProvider
        , IInstrumentDataImportSupport
        , IInstrumentArRun
        , IFileTokens
        , IHasProcedureFactory
        , IInstrControlProxy
        , IInstrumentLocation
        , IRequestHandler
        , IUIHandlerProvider
        , ISupportEndOfResultFileAction
        , IXAMLFormLoader
        , ISupportUnitPrefOverrides
        , IHasAutoPilotEnvironmentSettings
        , IOverriddenApplicationPropertyProvider
        , IRheoGuideGeneralSettingsProvider
    {
        #region IArInstrumentGeometry Members
        /// <summary>
        /// Converts a strain value into displacement
        /// </summary>
        public double PercentStrainToDisplacement(double value, GapValue gap)
        {
            // Passes this instance and the given gap to the shared conversion helper; the
            // instrument does no work of its own here.
            return ArInstrumentConversion.PercentStrainToDisplacement(value, gap, this);
        }

        /// <summary>
        /// Converts displacement in mm to axial strain
        /// </summary>
        public double AxialDisplacementToStrain(double value)
        {
            // Each axial conversion below gives only the value and this instance to the helper;
            // none of them takes a gap.
            return ArInstrumentConversion.AxialDisplacementToStrain(value, this);
        }

        /// <summary>
        /// Converts an axial strain value into displacement
        /// </summary>
        public double AxialStrainToDisplacement(double value)
        {
            return ArInstrumentConversion.AxialStrainToDisplacement(value, this);
        }

        /// <summary>
        /// Converts an axial displacement into percent strain
        /// </summary>
        public double AxialDisplacementToPercentStrain(double value)
        {
            return ArInstrumentConversion.AxialDisplacementToPercentStrain(value, this);
        }

        // Uses the helper's percent-strain form for axial displacement, in the same way as
        // AxialStrainToDisplacement.
        public double AxialPercentStrainToDisplacement(double value)
        {
            return ArInstrumentConversion.AxialPercentStrainToDisplacement(value, this);
        }

        /// <summary>
        /// Converts torque into stress
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Stress value</returns>
        public double TorqueToStress(double value)
        {
            return ArInstrumentConversion.TorqueToStress(value, this);
        }

        /// <summary>
        /// Converts torque into stress
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Stress value</returns>
        public double TorqueToStress(double value, GapValue gap)
        {
            // This overload sends an explicit gap to the helper; the one-argument form above sends
            // none.
            return ArInstrumentConversion.TorqueToStress(value, gap, this);
        }

        /// <summary>
        /// Converts stress into torque
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Torque in N-M.</returns>
        public double StressToTorque(double value)
        {
            return ArInstrumentConversion.StressToTorque(value, this);
        }

        /// <summary>
        /// Converts stress into torque
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Torque in N-M.</returns>
        public double StressToTorque(double value, GapValue gap)
        {
            // This overload passes the gap through, as the TorqueToStress overload does.
            return ArInstrumentConversion.StressToTorque(value, gap, this);
        }

        /// <summary>
        /// Converts velocity into shear rate
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Shear Rate</returns>
        public double VelocityToShearRate(double value)
        {
            return ArInstrumentConversion.VelocityToShearRate(value, this);
        }

        /// <summary>
        /// Converts shear rate to velocity
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Velocity</returns>
        public double ShearRateToVelocity(double value)
        {
            return ArInstrumentConversion.ShearRateToVelocity(value, this);
        }

        /// <summary>
        /// Converts shear rate to velocity
        /// </summary>
        /// <param name="value">Value to be converted</param>
        /// <returns>Velocity</returns>
        public double ShearRateToVelocity(double value, GapValue gap)
        {
            // This overload passes the gap to the helper; the one-argument ShearRateToVelocity
            // passes only the value.
            return ArInstrumentConversion.ShearRateToVelocity(value, gap, this);
        }
        #endregion

        #region IArInstrument Members

        // Prepares the instrument for a gap zero. A null bucket returns NoError and nothing is
        // sent. For a non-pressure cell the bucket is only cleared and NoError is returned. For a
        // pressure cell the current gap options are read into the bucket first, and only then is
        // the zero-setting mode changed. The first comms error stops the remaining steps and is
        // returned.
        public ActualCommsError BeforeZeroGap(ScalarBucket previousValues)
        {
            ActualCommsError error = ActualCommsError.NoError;
            if (previousValues == null)
            {
                return error;
            }
            // Clearing means the bucket holds only values read by this call. A non-pressure cell
            // therefore leaves it empty.
            previousValues.Clear();
            if (IsPressureCell)
            {
                // The read is done in the foreground and before any change. If it fails, no
                // setting is sent, so the instrument keeps its state.
                error = InstrumentOptionsInternal.ReadGapOptions(previousValues, UseBackgroundComms.No);
                if (error.IsNoError)
                {
                    // DHR instruments use the AR deceleration mode, and no normal-force limit is
                    // sent to them.
                    if (IsDhrInstrument)
                    {
                        error = InstrumentOptionsInternal.SendGapZeroSettingMode(GapZeroSettingMode.ArDeceleration);
                    }
                    else
                    {
                        GapZeroSettingMode zeroSettingMode = GapZeroSettingMode.NormalForce;
                        // The limit is fixed here and not taken from any options.
                        double normalForceLimit = 5.0;
                        //Set Gap Zero Setting Mode & Normal limit directly on the instrument
                        error = InstrumentOptionsInternal.SendGapZeroSettingMode(zeroSettingMode);
                        if (error.IsNoError)
                        {
                            // The limit is sent only after the mode command succeeds, so a failed
                            // mode change leaves the limit as it was.
                            error = InstrumentOptionsInternal.SendGapZeroNormalForce(normalForceLimit);
                        }
                    }
                }
            }
            return error;
        }

        // Sends back the values that BeforeZeroGap saved. As in BeforeZeroGap, only pressure cells
        // are touched; any other instrument gets NoError and no command.
        public ActualCommsError AfterZeroGap(ScalarBucket previousValues)
        {
            ActualCommsError error = ActualCommsError.NoError;
            if (IsPressureCell)
            {
                error = InstrumentOptionsInternal.SendGapOptions(previousValues);
            }
            return error;
        }
        #endregion

        #region IInstrumentGeometry Members

        /// <summary>
        /// Gets the instrument specific oscillatory mapper.
        /// </summary>
        /// <returns></returns>
        public ICalibrationBase GetOscillatoryMapper()
        {
            // With no variant, no mapper is built and null is returned, so callers must allow for
            // null. The variant supplies the map slot number.
            return _variant != null ? new OscillatoryMapper(this, _variant.DefaultOscillatoryMapSlotNumber) : null;
        }
#endregion

#region Experiment Support Overrides

        // The variant applies its defaults first. Then, only for an online instrument with
        // temperature control and a powder geometry, Material is set from the temperature system.
        // The geometry must not be null, because Type is read from it directly.
        internal void SetGeometryDefaults(IGeometry geometry)
        {
            if (_variant != null)
            {
                _variant.SetGeometryDefaults(geometry);
            }

            var geometryType = geometry.Type;
            // The cast below expects every type accepted by IsPowderGeometry to derive from
            // PowderGeometryBase; otherwise it throws InvalidCastException. Worked case: a
            // temperature system with underlying value 0 gives Material 0, and any positive value
            // gives 4.
            if (IsOnline && _temperatureControl != null && GeometryArHelper.IsPowderGeometry(geometryType))
            {
                ((PowderGeometryBase)geometry).Material = (int)_temperatureControl.TemperatureSystemWrapper.TemperatureSystem > 0
                    ? 4
                    : 0;
            }
        }

        // Stores the numeric value of the current temperature system on the geometry. This happens
        // only when the instrument is online, has temperature control, and the argument is a
        // RheologyGeometry. A null or other geometry is left unchanged, because the as cast gives
        // null.
        internal void SetGeometryTemperatureSystem(IGeometry geometry)
        {
            if (IsOnline && _temperatureControl != null)
            {
                RheologyGeometry arGeometry = geometry as RheologyGeometry;
                if (arGeometry != null)
                {
                    arGeometry.InstrumentEnvironmentalSystem = (int)_temperatureControl.TemperatureSystemWrapper.TemperatureSystem;
                }
            }
        }

        // Returns the backing pool object itself, so changes made through this property reach the
        // same pool.
        public ScalarPool StatusScalarPool => _experimentStatusScalars;

        // Registers the status scalars in the main bucket, or does nothing if the pool is null.
        // AddStatusScalar skips IDs that are already present, so a second call adds no duplicates.
        // It does, however, reset the two-slot values below. The casts assume the pool returns a
        // ValueList for those IDs.
        private void InitializeStatusScalars()
        {
            if (StatusScalarPool != null)
            {

                AddStatusScalar(ScalarIds.StatusCurrentValue);
                AddStatusScalar(ScalarIds.StatusRequiredValue);
                AddStatusScalar(ScalarIds.StatusNumberOfPoints);

                // The point number gets two slots, both starting at 0.
                AddStatusScalar(ScalarIds.StatusPointNumber);
                ((ValueList)StatusScalarPool[ScalarIds.StatusPointNumber]).Count = 2;
                ((ValueList)StatusScalarPool[ScalarIds.StatusPointNumber]).SetValue(0, 0);
                ((ValueList)StatusScalarPool[ScalarIds.StatusPointNumber]).SetValue(1, 0);

                AddStatusScalar(ScalarIds.StatusPointsLeft);
                AddStatusScalar(ScalarIds.StatusText1);
                AddStatusScalar(ScalarIds.StatusTimeLeft);

                // The time taken also gets two slots, both starting at 0.
                AddStatusScalar(ScalarIds.StatusTimeTaken);
                ((ValueList)StatusScalarPool[ScalarIds.StatusTimeTaken]).Count = 2;
                ((ValueList)StatusScalarPool[ScalarIds.StatusTimeTaken]).SetValue(0, 0);
                ((ValueList)StatusScalarPool[ScalarIds.StatusTimeTaken]).SetValue(1, 0);

                // Percent progress gets two slots that start at 0 and 100.
                AddStatusScalar(ScalarIds.PercentProgress);
                ((ValueList)StatusScalarPool[ScalarIds.PercentProgress]).Count = 2;
                ((ValueList)StatusScalarPool[ScalarIds.PercentProgress]).SetValue(0, 0);
                ((ValueList)StatusScalarPool[ScalarIds.PercentProgress]).SetValue(1, 100);

                AddStatusScalar(ScalarIds.StatusWhatToDisplay);
            }
        }

        // Returns true only when the ID was not yet in the main bucket, so repeated calls are
        // harmless. The pool is not checked for null here, unlike in InitializeStatusScalars, so a
        // null pool throws NullReferenceException.
        public bool AddStatusScalar(Guid g)
        {
            if (!StatusScalarPool.MainBucket.Contains(g))
            {
                StatusScalarPool.MainBucket.Add(g);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Indicates if rotational mapping commands can be handled
        /// </summary>
        public bool CanPerformRotationalMapping
        {
            get
            {
                // All four conditions must hold: the run is stopped, the instrument is not busy, a
                // geometry is selected, and the instrument is online.
                return _runState == RunState.Stopped &&
                    !IsBusy &&
                    CurrentGeometry != null &&
                    IsOnline;
            }
        }

        /// <summary>
        /// Invokes the rotational mapping interface
        /// </summary>
        public void ShowRotationalMapping()
        {
            // Goes through the same HandleCmd path as a menu item, using the name
            // "ARRotationalMapping", which CanPerformCommand also checks.
            HandleCmd(new MenuItemWrapper("ARRotationalMapping"));
        }

        /// <summary>
        /// Invokes the axial mapping interface
        /// </summary>
        public void ShowAxialMapping()
        {
            // "ARAxialMapping" is not among the cases in CanPerformCommand, so that method returns
            // false for it.
            HandleCmd(new MenuItemWrapper("ARAxialMapping"));
        }

        /// <summary>
        /// Indicates how long the rotational mapping is going to take
        /// </summary>
        public int GetRotationalMappingTimeEstimate(BearingMappingType mappingType)
        {
            // Returns 0 when there is no variant, instead of throwing.
            return _variant?.GetRotationalMappingTimeEstimate(mappingType) ?? 0;
        }

        // Replaces _experimentOptions only after deserialization and AfterLoaded both succeed. On
        // an XML error the current options stay and the failure is only traced. A missing file is
        // ignored. Errors other than InvalidOperationException propagate.
        private void LoadExperimentOptions()
        {
            // Uses the shared all-users file for this instrument type; see
            // GetExperimentOptionsFileName.
            string configurationFilename = GetExperimentOptionsFileName();
            if (File.Exists(configurationFilename))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ExperimentOptions));
                    ExperimentOptions newOptions;
                    using (TextReader reader = new StreamReader(configurationFilename))
                    {
                        newOptions = (ExperimentOptions)serializer.Deserialize(reader);
                    }

                    //Initialize at loading
                    newOptions.AfterLoaded();

                    //Only assign if no exception is thrown
                    _experimentOptions = newOptions;
                }
                catch (InvalidOperationException ioEx)
                {
                    Trace.WriteLine("Failed to load the experiment options " + ioEx.Message);
                }
            }
        }

        // Reads the extended options from the given path, or from the default file when the path
        // is null or empty. A missing file, or a deserialization failure that is traced, changes
        // nothing. The parsed options are applied only when doSend is true and the instrument is
        // online; otherwise they are discarded, so with the default arguments the call has no
        // effect. doPersist counts only inside that branch, and it writes the ordinary
        // ExperimentOptions file, not the extended one.
        private void LoadExperimentOptionsEx(string path = null, bool doSend = false, bool doPersist = false)
        {
            // Online status is checked once here, before the file is read.
            bool bSendWhenLoaded = doSend && IsOnline;
            string configurationFilename = "";
            if (path != null && path != "")
            {
                configurationFilename = path;
            }
            else
            {
                configurationFilename = GetExperimentOptionsExFileName();
            }

            ExperimentOptionsEx newOptions = null;
            if (File.Exists(configurationFilename))
            {
                try
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(ExperimentOptionsEx));
                    using (TextReader reader = new StreamReader(configurationFilename))
                    {
                        newOptions = (ExperimentOptionsEx)serializer.Deserialize(reader);
                    }
                }
                catch (InvalidOperationException ioEx)
                {
                    Trace.WriteLine("Failed to load the experiment options " + ioEx.Message);
                }

                //Only assign if no exception is thrown
                if (bSendWhenLoaded && newOptions != null)
                {
                    // save into the instrument
                    ScalarBucket scalars = new ScalarBucket();

                    // Gap and temperature values go into one bucket. That bucket is then sent to
                    // the instrument and used to update both local sections.
                    newOptions.CloneScalars(ArInstrumentOptionsSection.Gap, scalars);
                    newOptions.CloneScalars(ArInstrumentOptionsSection.Temperature, scalars);
                    (InstrumentOptions as ArInstrumentOptions).SendGapOptions(scalars);
                    (InstrumentOptions as ArInstrumentOptions).SendTemperatureOptions(scalars, true);

                    // update local options
                    ExperimentOptionsInternal.UpdateScalars(ArInstrumentOptionsSection.Gap,
                        new ScalarPool(new Node<ScalarBucket>(scalars)));
                    // Each section gets its own ScalarPool around the same combined bucket.
                    ExperimentOptionsInternal.UpdateScalars(ArInstrumentOptionsSection.Temperature,
                        new ScalarPool(new Node<ScalarBucket>(scalars)));

                    // Called with true only after both the instrument and the local gap options
                    // have been replaced.
                    GapControlBackground.ForceUpdate(true);

                    // save into the editor options
                    ExperimentOptionsInternal.FlowOptions = newOptions.FlowOptions;
                    ExperimentOptionsInternal.OscillationOptions = newOptions.OscillationOptions;
                    ExperimentOptionsInternal.ConditioningOptions = newOptions.ConditioningOptions;
                    ExperimentOptionsInternal.AllStepsOptions = newOptions.AllStepsOptions;

                    // Sample options are replaced whole. From the temperature options, only the
                    // wait duration and the tolerance are copied; every other temperature setting
                    // in memory keeps its value.
                    ExperimentOptionsInternal.SampleOptions = newOptions.SampleOptions;
                    ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitDuration =
                        newOptions.TemperatureOptions.TemperatureWaitDuration;
                    ExperimentOptionsInternal.TemperatureOptions.TemperatureWaitTolerance =
                        newOptions.TemperatureOptions.TemperatureWaitTolerance;

                    // save updated options
                    if (doPersist) SaveExperimentOptions();
                }
            }
        }

        // Serializes the in-memory options to the given path, or to the default file when the path
        // is null or empty. Any exception, whether from the file or the serializer, is caught and
        // shown in a message box and not rethrown, so callers are not told of a failure.
        private void SaveExperimentOptions(string path = null)
        {
            try
            {
                if (path == null || path == "")
                    path = GetExperimentOptionsFileName();
                XmlSerializer serializer = new XmlSerializer(typeof(ExperimentOptions));
                using (TextWriter writer = new StreamWriter(path))
                {
                    serializer.Serialize(writer, ExperimentOptionsInternal);
                }
            }

            catch (Exception ex)
            {
                string message = String.Format(Properties.Resources.FailSaveExperimentOptions, ex.Message);

                TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Properties.Resources.SaveExperimentOptions, message, MessageBoxIcon.Asterisk);
            }
        }

        // Does nothing when the instrument is offline; the return inside the try block skips all
        // reads. It builds an ExperimentOptionsEx from gap and temperature values read from the
        // instrument plus the editor options held in memory. Any exception shows the same message
        // box as SaveExperimentOptions and is not rethrown.
        private void SaveExperimentOptionsEx(string path)
        {
            try
            {
                if (!IsOnline)
                    return;

                string newPath = path;
                if (newPath == null || newPath == "")
                    newPath = GetExperimentOptionsExFileName();
                XmlSerializer serializer = new XmlSerializer(typeof(ExperimentOptionsEx));
                // The writer is opened after the instrument reads, so a failed read leaves the
                // file as it was.

                ExperimentOptionsEx options = new ExperimentOptionsEx((IInstrumentAr)this);

                // Get copy the gap & temperature options from the instrument
                var gapScalars = new ScalarBucket();
                var error = InstrumentOptionsInternal.ReadGapOptions(gapScalars, UseBackgroundComms.No);

                var temperatureScalars = new ScalarBucket();
                InstrumentOptionsInternal.ReadTemperatureOptions(temperatureScalars);

                ScalarPool instrumentOptions;
                InstrumentOptionsInternal.ReadInstrumentOptions(out instrumentOptions);

                TemperatureSystemSettings settings;
                InstrumentOptionsInternal.ReadTemperatureCalibrationValues(TemperatureSystem.Peltier, out settings);

                // serialize instrument options
                options.GapOptions = new GapOptionsEx(gapScalars);
                options.TemperatureOptions = new TemperatureOptionsEx(temperatureScalars);

                ExperimentOptionsInternal.CloneScalars(ArInstrumentOptionsSection.Gap, gapScalars);

                // serialize editor options
                options.FlowOptions = ExperimentOptionsInternal.FlowOptions;
                options.OscillationOptions = ExperimentOptionsInternal.OscillationOptions;
                options.ConditioningOptions = ExperimentOptionsInternal.ConditioningOptions;
                options.AllStepsOptions = ExperimentOptionsInternal.AllStepsOptions;

                options.SampleOptions = ExperimentOptionsInternal.SampleOptions;

                // The offset and span are taken from the temperature options read from the
                // instrument. They are saved before TemperatureOptions is rebuilt from the
                // in-memory options, then written back, so the file holds the editor's temperature
                // settings together with the instrument's current offset and span.
                var offset = options.TemperatureOptions.CurrentTemperatureSystemOffset;
                var span = options.TemperatureOptions.CurrentTemperatureSystemSpan;

                options.TemperatureOptions = new TemperatureOptionsEx(ExperimentOptionsInternal.TemperatureOptions.GetScalarBucket());
                options.TemperatureOptions.CurrentTemperatureSystemOffset = offset;
                options.TemperatureOptions.CurrentTemperatureSystemSpan = span;

                // StreamWriter(string) overwrites any existing file at this path.
                using (TextWriter writer = new StreamWriter(newPath))
                {
                    serializer.Serialize(writer, options);
                }
            }

            catch (Exception ex)
            {
                string message = String.Format(Properties.Resources.FailSaveExperimentOptions, ex.Message);

                TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Properties.Resources.SaveExperimentOptions, message, MessageBoxIcon.Asterisk);
            }
        }


        // The folder is chosen by InstrumentTypeName, so instruments of the same type share one
        // file and different types keep separate files.
        private string GetExperimentOptionsFileName()
        {
            return Path.Combine(Preferences.GetApplicationDataPath(ApplicationDataScope.AllUsers, InstrumentTypeName), "ExperimentOptions.xml");
        }

        // Sits in the same folder as the ordinary options file, under its own file name.
        private string GetExperimentOptionsExFileName()
        {
            return Path.Combine(Preferences.GetApplicationDataPath(ApplicationDataScope.AllUsers, InstrumentTypeName), "ExperimentOptionsEx.xml");
        }



        #endregion
        #region ICmdConsumer Members

        /// <summary>
        /// Allows a command to discover the states where it can be enabled
        /// </summary>
        /// <param name="commandName">The command name to verify</param>
        /// <returns>True if the command can be handled in this state, False otherwise</returns>
        public bool CanPerformCommand(string commandName)
        {
            // Any command name not listed returns false. The mapping and firmware commands need
            // this instance to be the master. Storing the event log needs only the instrument to
            // be online and stopped. Oscillatory mapping and go-to-reference also depend on
            // SupportsOscillatoryMapping. For example, a master that is stopped and not busy but
            // has no oscillatory mapping support gets false.
            switch (commandName)
            {
                case "AROscillatoryMappingButton":
                case "AROscillatoryMapping"     :
                case "ARGoToReferencePosition"  :return (IsMaster && _runState == RunState.Stopped && !IsBusy) ? SupportsOscillatoryMapping : false;

                // Adds the master check to CanPerformRotationalMapping, which also checks busy
                // state, geometry and online status.
                case "ARRotationalMapping"      :return IsMaster ? CanPerformRotationalMapping : false;
                case "ARFirmwareUpdate"         :return (IsMaster && _runState == RunState.Stopped) ? !IsBusy : false;
                case "ARStoreEventLog"          :return (IsOnline && _runState == RunState.Stopped) ? !IsBusy : false;
            }

            return false;
        }
        /// <summary>
        /// Provides the activities that allow to handle the commands.
        /// </summary>
        /// <param name="commandName">The command name to handle</param>
        /// <returns>An IActivityHandler instance. Can be null if there is no activity.</returns>
        public IActivityHandler GetHandler(string commandName)
        {
            // Passes CurrentGeometry, which may be null. Handlers that take a geometry receive it
            // unchanged.
            return GetHandler(commandName, CurrentGeometry);
        }

        /// <summary>
        /// Provides the activities that allow to handle the commands.
        /// </summary>
        /// <param name="commandName">The command name to handle</param>
        /// <param name="geometry">the geometry to use</param>
        /// <returns>An IActivityHandler instance. Can be null if there is no activity.</returns>
        public IActivityHandler GetHandler(string commandName, RheologyGeometry geometry)
        {
            // Maps a command name to a new handler. The exception is rotational mapping, which
            // always returns the one instance held in _sharedRotationalMappingHandler. Several
            // handlers ignore the geometry argument. An unknown name returns null, and Initialize
            // is not called for it.
            IActivityHandler handler = null;
            switch (commandName)
            {
                case ArMenuCommands.ArBearingFrictionCorrection:
                    handler = GeometryArHelper.GetBearingFrictionCalibrationHandler(this, geometry);

                    break;

                case ArMenuCommands.ArCalibrateInstrumentInertia:
                    handler = new InstrumentInertiaCalibrationHandler(this);

                    break;

                case ArMenuCommands.ArCalibrateGeometryInertia:
                    handler = new GeometryInertiaCalibrationHandler(this, geometry);

                    break;

                case ArMenuCommands.ArCalibrateCompliance:
                    handler = new ComplianceCalibrationHandler(this, geometry);

                    break;

                case ArMenuCommands.ArCalibrateGapTemperatureCompensation:
                    handler = new GapTemperatureCompensationCalibrationHandler(this, geometry);

                    break;
                case ArMenuCommands.ArRotationalMapping:
                    // The same shared handler comes back on every request, and the step below
                    // calls Initialize on it each time.
                    handler = _sharedRotationalMappingHandler.Value;

                    break;

                case ArMenuCommands.ArAxialMapping:
                    handler = new AxialMappingHandler(this);

                    break;

                case ArMenuCommands.ArFrictionAdjustmentCorrection:
                    handler = new FrictionAdjustmentCalibrationHandler(this, geometry);

                    break;

                // Both event-log commands, the normal one and the shut-down one, create the same
                // handler type.
                case ArMenuCommands.ArStoreEventLog         :
                case ArMenuCommands.ArStoreEventLogShutDown:
                   handler = new StoreEventLogHandler(this);
                   break;

                case ArMenuCommands.ArZeroGap:
                    handler = GeometryArHelper.CreateZeroGapHandler(this);

                    break;

                case ArMenuCommands.ArBearingTest:
                    handler = new BearingTestHandler(this);

                    break;

                case ArMenuCommands.SmartSwapProgram:
                    handler = new ProgramSmartSwap(this);

                    break;

                case ArMenuCommands.AruhpZeroHeatFlow:
                    handler = new UhpZeroHeatFlowCalibrationHandler(this);

                    break;

                case ArMenuCommands.ArehpZeroHeatFlow:
                    handler = new EhpZeroHeatFlowCalibrationHandler(this);

                    break;

                case ArMenuCommands.ArUvIrradiance:
                    handler = new UvIrradianceCalibrationHandler(this);
                    break;

                case ArMenuCommands.ArAsphaltTemperatureCalibration:
                    handler = new AutoAsphaltTemperatureCalibrationHandler(this);
                    break;

                case ArMenuCommands.ArEncoderLinearization:
                    handler = new EncoderLinearizationHandler(this);
                    break;

                case ArMenuCommands.ArSampleLoad:
                    handler = new SubmersionClampsSampleLoadHandler(this);
                    break;

                case ArMenuCommands.ArNetworkIdsSetup:
                    handler = new NetworkIdsSetupHandler(this);
                    break;

                case ArMenuCommands.ArSetInstrumentPassword:
                    handler = new SetPasswordHandler(this);
                    break;

                case ArMenuCommands.ArCalibrateTorque:
                    handler = new TorqueCalibrationHandler(this);
                    break;

                case ArMenuCommands.ArCalibrateAxialForce:
                    handler = new AxialForceCalibrationHandler(this);
                    break;

                case ArMenuCommands.ArDielectricCalibration:
                    handler = new DielectricCalibrationHandler(this);
                    break;

                case ArMenuCommands.ArMagnetoCalibration:
                    handler = new MagnetoCalibrationHandler(this);
                    break;

                case ArMenuCommands.ArCalibrateLinearCompliance:
                    handler = new LinearComplianceCalibrationHandler(this, geometry);

                    break;

            }

            // Initialize runs here for every handler that was found, so callers receive handlers
            // that are already initialized.
            if (handler != null)
            {
                handler.Initialize();
            }

            return handler;
        }
#endregion

#region IArInstrumentController Members

        public IFirmwareUpdateHandler GetFirmwareUpdateHandler()
        {
            // Creates a new handler on every call; nothing is cached.
            return new FirmwareUpdateHandler(this);
        }

#endregion

        // The value is multiplied by the factor before it is formatted with the variable's current
        // preferences. For example, a value of 2 with a factor of 1000 is shown as 2000 in the
        // variable's units. In the notification template, {0} is the value and {1} the units. In
        // the instrument-log template, {0} is the time, {1} the value and {2} the units. A null
        // log template skips the log entry.
        public void LogValueCalibrated(double value, double factor, DateTime time, string notificationMessage, ushort notificationCode, string instrumentLogMessage, Guid variableId)
        {
            var var = ApplicationHelper.VariablesHandler.GetVariable(variableId);
            CheckParameter.ForNull(var);
            var preferences = ApplicationHelper.VariablePreferences;
            string valueString = var.Format(value * factor, preferences);
            string unitsString = var.GetCurrentUnits(preferences);
            var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, notificationMessage, valueString, unitsString);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notificationCode, message);

            if (instrumentLogMessage != null)
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, instrumentLogMessage, time.ToString(System.Globalization.CultureInfo.CurrentCulture), valueString, unitsString);
                
                AddToInstrumentLog(message);
            }
        }

        // The notification text is sent without formatting. In the log template, {0} is the time
        // formatted with the current culture.
        public void LogEvent(System.DateTime time, string notificationMessage, ushort notificationCode, string instrumentLogMessage)
        {
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notificationCode, notificationMessage);

            if (instrumentLogMessage != null)
            {
                var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, instrumentLogMessage, time.ToString(System.Globalization.CultureInfo.CurrentCulture));

                AddToInstrumentLog(message);
            }
        }

        public void LogEvent(System.DateTime time, string notificationMessage, ushort notificationCode, string instrumentLogMessage, string geometryName)
        {
            // String.Format without a provider also uses the current culture; the geometry name
            // fills {0}.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notificationCode, String.Format(notificationMessage, geometryName));

            if (instrumentLogMessage != null)
            {
                // In the log template, {0} is the time and {1} the geometry name.
                var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, instrumentLogMessage, time.ToString(System.Globalization.CultureInfo.CurrentCulture),
                    geometryName);

                AddToInstrumentLog(message);
            }
        }

        // Works like LogValueCalibrated, with the geometry name added. It is {2} in the
        // notification template and {3} in the log template, after the time, value and units.
        public void LogGeometryValueCalibrated(double value, double factor, DateTime time, string geometryName, string notificationMessage, ushort notificationCode, string instrumentLogMessage, Guid variableId)
        {
            var variable = ApplicationHelper.VariablesHandler.GetVariable(variableId);
            var preferences = ApplicationHelper.VariablePreferences;
            string valueString = variable.Format(value * factor, preferences);
            string unitsString = variable.GetCurrentUnits(preferences);
            var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, notificationMessage, valueString, unitsString, geometryName);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notificationCode, message);

            if (instrumentLogMessage != null)
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, instrumentLogMessage, time.ToString(System.Globalization.CultureInfo.CurrentCulture), valueString, unitsString, geometryName);

                AddToInstrumentLog(message);
            }
        }

        // Formats the geometry name as {0} in the notification. The log uses the current time, not
        // a time from the caller: {0} is DateTime.Now and {1} the geometry name.
        public void LogGeometryValueCleared(string geometryName, string notificationMessage, ushort notificationCode, string instrumentLogMessage)
        {
            var message = string.Format(System.Globalization.CultureInfo.CurrentCulture, notificationMessage, geometryName);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Information, notificationCode, message);

            if (instrumentLogMessage != null)
            {
                message = string.Format(System.Globalization.CultureInfo.CurrentCulture, instrumentLogMessage, DateTime.Now, geometryName);
                AddToInstrumentLog(message);
            }
        }
    }
}
