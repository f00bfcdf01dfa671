using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using CalroVex;
using CalroVex.Common.PublicInterfaces.Utils;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.TemperatureSystems;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using Enums = CalroVex.Common.PublicInterfaces.Utils.Enums;
using TARes = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;

#pragma warning disable CA1063 // Implement IDisposable Correctly

namespace CalroVex.CommonComponents.InstrumentAR.GeometrySupport
{
    /// <summary>
    /// This class determines how we check to see if it is ok to run the geometry with experiments.
    /// </summary>
    public class GeometryChecker : IDisposable
    {
        /// <summary>
        /// This object is needed to avoid trying to use a thread that hasn't started yet. POssibility if checks move off main thread.
        /// </summary>
        private readonly ManualResetEvent _threadComplete = new ManualResetEvent(false);
        /// <summary>
        /// The last smart swap serial number
        /// </summary>
        private long _serialNumber = 0;
        #region Constructor

        /// <summary>
        /// Create the geometry checker to use.
        /// </summary>
        /// <param name="geometryToCheck"></param>
        /// <param name="instrument"></param>
        public GeometryChecker(RheologyGeometry geometryToCheck, ArInstrument instrument)
        {
            // Both values are stored as given; nothing is read from the instrument until Check,
            // CanPerformStep or VerifyActiveGeometryWithSmartSwapCheck runs, and every check
            // except VerifyActiveGeometryWithSmartSwapCheck and Check's own null test reads
            // GeometryToCheck without a null test.
            GeometryToCheck = geometryToCheck;
            Instrument = instrument;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The geometry to check
        /// </summary>
        public RheologyGeometry GeometryToCheck
        {
            get;
            private set;
        }

        /// <summary>
        /// The instrument we're checking against.
        /// </summary>
        public ArInstrument Instrument
        {
            get;
            private set;
        }

        /// <summary>
        /// The message (if any) resulting from the check.
        /// </summary>
        public string Message
        {
            get;
            private set;
        }

        /// <summary>
        /// The notification code
        /// </summary>
        public ushort NotificationCode
        {
            get;
            private set;
        }

        /// <summary>
        /// The buttons for the message.
        /// </summary>
        public MessageBoxButtons Buttons
        {
            get;
            private set;
        }

        /// <summary>
        /// The results of the check.
        /// </summary>
        public bool IsOk
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// To be used if we detect that a smart swap geometry has been removed, but the smart swap geometry is still the set one.
        /// This will clear out the set geometry, but then set the geometry to the new smart swap geometry if there is one.
        /// </summary>
        public bool VerifyActiveGeometryWithSmartSwapCheck()
        {
            if (GeometryToCheck == null)
                return false;

            // Unlike Check, this may change the instrument's selected geometry as a side effect,
            // so it is only for the case where the geometry may have been swapped.
            return CheckSmartSwapSerialNumberAndSetAsCurrentGeometry();
        }

        /// <summary>
        /// Determine if we can run the given step with the given geometry given by the instrument.
        /// </summary>
        /// <param name="procedure"></param>
        /// <returns></returns>
        public bool CanPerformStep(IProcedure procedure)
        {
            bool canRun = true;

            ProcedureType wizard = procedure.ProcedureType;
            int rampType = procedure.RampType;
            string name = procedure.Name;

            string userErrorMessage = string.Empty;

            // The branches are exclusive and their order matters: a procedure type that matches an
            // earlier branch never reaches the linear-geometry test below.
            if (wizard == ProcedureType.Oscillation && rampType == (int)OscillationRampType.TemperatureRamp)
            {
                // A temperature ramp in oscillation is only allowed on a torsion rectangular
                // geometry, whatever the geometry otherwise supports.
                if(GeometryToCheck.Type != GeometryType.TorsionRectangular)
                    canRun = false;
            }
            else if(wizard == ProcedureType.SandwichOscillation)
            {
                canRun = GeometryToCheck.Type == GeometryType.SandwichFixture;
            }
            else if (wizard == ProcedureType.Powder)
            {
                canRun = CanPerformStepPowder((PowderRampType)procedure.RampType, GeometryToCheck.Type);
            }
            // this needs to be checked before linear!
            else if (wizard == ProcedureType.PrintDynamics)
            {
                // PrintDynamics must sit before the linear branch so that a linear geometry cannot
                // pass it through the more permissive linear rules.
                canRun = GeometryToCheck.Type == GeometryType.LegacyParallelPlate || GeometryToCheck.Type == GeometryType.ParallelPlate;
            }
            else if (wizard != ProcedureType.Powder && GeometryArHelper.GetIsLinearGeometry(GeometryToCheck))
            {
                // Only this branch can fill userErrorMessage; every other refusal falls back to
                // the generic message naming the step.
                canRun = CanPerformStepLinear(procedure, ref userErrorMessage);
            }
            
            // I think this check needs to be last so we don't interfere with other checks if we want to enable these later
            if( canRun && GeometryToCheck.Type == GeometryType.MesograspGeometry )
            {
                // This runs only when an earlier branch has not already refused, so it can narrow
                // but never widen what the branches above allow.
                canRun = CanPerformStepTribology(wizard, rampType);
            }

            if (!canRun)
            {
                // Set the error - all we need to do is return false from this method.
                Message = userErrorMessage == string.Empty ? string.Format(CultureInfo.CurrentCulture, TARes.CannotRunStepUsingGeometry, name) : userErrorMessage;
                NotificationCode = (ushort)ARArg2.CannotRunStepUsingGeometry;
                IsOk = false;
            }

            return canRun;
        }

        /// <summary>
        /// Mesograsp geometry is allowed for limited steps.
        /// </summary>
        /// <param name="procedureType"></param>
        /// <param name="rampType"></param>
        private static bool CanPerformStepTribology(ProcedureType procedureType, int rampType)
        {
            bool canRun;
            switch (procedureType)
            {
                case ProcedureType.Strain:
                    switch (rampType)
                    {
                        case (int)StrainRampType.GapCalibration:
                        case (int)StrainRampType.Strain:
                            canRun = true;
                            break;
                        default:
                            // Any strain ramp type other than gap calibration, strain or
                            // pre-strain is refused.
                            canRun = rampType == (int)StrainRampType.PreStrain;
                            break;
                    }

                    break;
                case ProcedureType.FlowTest:
                    canRun = FlowStep.IsTribologyAllowedRampType(rampType);
                    break;
                case ProcedureType.OscillationTest:
                    canRun = rampType == (int)OscillationRampType.Oscillation || rampType == (int)OscillationRampType.GapCalibration;
                    break;
                // Every procedure type not listed, including ones added later, is refused for this
                // geometry.
                default:
                    canRun = false;
                    break;
            }

            return canRun;
        }

        /// <summary>
        /// This method checks if the geometry is a linear type and determines explicitly what steps can be done.
        /// Implicitly all linear step types have allowed and disallowed step types and this makes those explicit.
        /// The intent is that we don't have a new ramp type that falls into the linear category by default and is valid when it shouldn't be.
        /// </summary>
        /// <returns>true if the step can be run</returns>
        private static bool CanPerformStepLinear(IProcedure procedure, ref string message)
        {
            ProcedureType wizard = procedure.ProcedureType;
            int rampType = procedure.RampType;
            // This is an explicit allow-list, so a new procedure or ramp type is refused on a
            // linear geometry until it is added here. Flow is allowed except for its temperature
            // ramp.
            bool result = (wizard == ProcedureType.Flow && rampType != (int)FlowRampType.TemperatureRamp)
                          || wizard == ProcedureType.Strain
                          || (wizard == ProcedureType.Oscillation &&
                             (rampType == (int)OscillationRampType.Oscillation ||
                              rampType == (int)OscillationRampType.Dynamic ||
                              rampType == (int)OscillationRampType.Frequency))
              || wizard == ProcedureType.GapCalibration;
            return result;
        }

        /// <summary>
        /// Powder steps can only be run with the powder geometries. Except that the powder vane geometries can be run with the powder and parallel plate steps.
        /// </summary>
        /// <param name="rampType"></param>
        /// <param name="geometryType"></param>
        /// <returns></returns>
        private static bool CanPerformStepPowder(PowderRampType rampType, GeometryType geometryType)
        {
            switch (rampType)
            {
                case PowderRampType.ViscosityFlow:
                case PowderRampType.SteadyStateFlow:
                    return geometryType == GeometryType.PowderAnton;
                case PowderRampType.VaneOffset:
                    return geometryType == GeometryType.PowderVaneAnton;
                case PowderRampType.SurfaceDetection:
                    return geometryType == GeometryType.PowderVaneHelical;
                case PowderRampType.Oscillation:
                    return geometryType == GeometryType.PowderSoliquid;
                case PowderRampType.VaneCalibration:
                    return geometryType == GeometryType.PowderVaneAnton || geometryType == GeometryType.PowderVaneHelical;
                // Ramp types not listed accept any powder geometry, so a new powder ramp type is
                // allowed on all of them by default.
                default:
                    return GeometryArHelper.IsPowderGeometry(geometryType);

            }
        }

        /// <summary>
        /// Check that the given geometry can be run in the instrument.
        /// This allows setting all the message codes so this can be used from either the instrument library or the UI.
        /// Without this we would need two different checks
        /// </summary>
        /// <returns></returns>
        public bool Check()
        {
            // The result fields are reset first so that a message from an earlier check is never
            // reported as the outcome of this one.
            Buttons = MessageBoxButtons.OK;
            IsOk = false;
            Message = string.Empty;

            // check this part that doesn't require instrument comms first.
            if (GeometryToCheck == null)
            {
                Message = TARes.GeometryNoneSelected;
                NotificationCode = (ushort)ARArg2.GeometryNoneSelected;
                return false;
            }

            // A geometry marked for the Test instrument type passes this check on any instrument.
            if (GeometryToCheck.InstrumentType != Instrument.InstrumentType && GeometryToCheck.InstrumentType != InstrumentType.Test)
            {
                Message = TARes.GeometryWrongInstrument;
                NotificationCode = (ushort)ARArg2.GeometryWrongInstrument;
                return false;
            }
            if (GeometryToCheck.IsValid == false)
            {
                // The invalid reason is shown in hexadecimal, for example a reason of 255 appears
                // as FF.
                Message = string.Format(CultureInfo.CurrentCulture, TARes.GeometryInvalid, GeometryToCheck.InvalidGeometryText, GeometryToCheck.InvalidGeometryReason.ToString("X"));
                NotificationCode = (ushort)ARArg2.GeometryInvalid;
                return false;
            }

            // if we want to check this from the main thread we can move this into a check method.

            var checkGeometry = new Thread(CheckGeometry)
            {
                Name = "AR Check Geometry"
            };

            // The event must be reset before the thread starts, or a Set left over from an earlier
            // check would let WaitOne return before this check has finished.
            _threadComplete.Reset();
            checkGeometry.Start();
            // The caller blocks until CheckGeometry signals, so the results read below are always
            // the ones that thread wrote.
            _threadComplete.WaitOne();

            return IsOk;
        }

        /// <summary>
        /// Check if this is a [potentially aggressive geometry that about to have the max temperature set on it.
        /// It seems to report an error when pushing over 400 in pre checks for mercury dual_open_glass_petri.
        /// Currently aggressive geometries are abstracted to be entirely co-situational with 'Linear' geometries. Which throws out stuff like Mun slides etc.
        /// So this class is hard coded to specific geometries. May or may not want to incorporate an abstraction and some sort of is aggressive flags.
        /// </summary>
        public bool CheckMaxTemperature(double maxTemperature)
        {
            Buttons = MessageBoxButtons.OK;
            // Unlike Check, this starts from a pass and only the one case below can turn it into a
            // failure.
            IsOk = true;
            Message = string.Empty;

            GeometryWithMaterial geometryWithMaterial = GeometryToCheck as GeometryWithMaterial;

            if (geometryWithMaterial != null)
            {
                if ((geometryWithMaterial.Type == GeometryType.GeometryWithMaterial || geometryWithMaterial.Type == GeometryType.NotSet) && geometryWithMaterial.Material == 1 && geometryWithMaterial.GeometryEnvironmentalSystem == 1)
                {
                    // Only a temperature above 400 fails; exactly 400 passes.
                    if (maxTemperature > 400)
                    {
                        IsOk = false;
                    }
                }
            }

            return IsOk;
        }

        #region Dispose

        /// <summary>
        /// Cleanup the resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);

            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the system
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_threadComplete != null)
                {
                    // just need to close for this one
                    _threadComplete.Close();
                }
            }
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Check various aspects about the geometry.
        /// </summary>
        private void CheckGeometry()
        {
            try
            {
                Message = string.Empty;

                // Do not okay if there's a smart swap problem.
                IsOk = CheckSmartSwapSerialNumber() && CheckGeometryMatchesTemperatureSystem();

                // Check if there is a message to ask them about UV.
                if (IsOk)
                {
                    // The accessory check clears Message, so it runs only after the earlier checks
                    // have passed and their message is not needed.
                    IsOk = CheckAccessories();
                }
            }
            catch (Exception ex)
            {
                Message = TARes.GeometryCheckFailed;
                IsOk = false;
                // Any exception becomes a failed check with a warning logged, so no exception ever
                // reaches the caller of Check.
                MainAppNotify.NotifyNoDialog(Enums.NotificationLevel.Warning, (ushort)ARArg2.GeometryCheckFailed, TARes.GeometryCheckFailed, ex, false);
            }
            finally
            {
                // The event is set in finally so that Check is released even when the checks
                // throw; otherwise WaitOne would block forever.
                _threadComplete.Set();
            }
        }
        
        /// <summary>
        /// The last smart swap serial number read from the instrument
        /// </summary>
        public long SerialNumber
        {
            get { return _serialNumber; }
            set { _serialNumber = value; }
        }

        /// <summary>
        /// Check if there is a smart swap error  (serial number doesn't match)
        /// </summary>
        /// <returns></returns>
        private bool CheckSmartSwapSerialNumber()
        {
            bool isOk = true;

            if (!Instrument.SmartSwapHandler.SupportsSmartSwap)
                return true;

            if (!Instrument.SmartSwapHandler.SmartSwapEnabled)
                return true;

            // Verify it is the same geometry.
            var comms = Instrument.FullSmartSwapHandler.ReadSmartSwapSerialNumber(CommsRequestFlags.SendImmediately, out long serialNumber);
            if (comms.IsNoError)
            {
                // Negative values are smart swap status codes and are accepted.
                // A serial number is good if we're in an adapter.
                if (serialNumber >= 0 && (Arg2SmartSwapHandler.IsAdapter(serialNumber) == false) && GeometryToCheck.SerialNumber != serialNumber)
                {
                    // Geometry is wrong - you can't run this experiment.
                    Message = TARes.SmartSwapCannotRunExperiment;
                    NotificationCode = (ushort)ARArg2.GeometryMismatchGeometeryAndSmartSwapFromInstrument;
                    isOk = false;
                }
            }
            else
            {
                Message = string.Format(CultureInfo.CurrentCulture, TARes.GeometryFailReadSmartSwap, comms.DisplayText);
                NotificationCode = (ushort)ARArg2.GeometryFailReadSmartSwap;
                isOk = false;
            }

            // This has to be set after the comms read or the check against the geometry doesn't work.
            SerialNumber = serialNumber;
            return isOk;
        }

        /// <summary>
        /// If a new smart swap geometry has been detected, this will assume that we've removed the old geometry and we want it replaced with a new one.
        /// This means we're assuming that the instrument is set up and we're prepared for a new experiment (because we're setting a new geometry)
        /// 
        /// This is different from CheckSmartSwapSerialNumber, which only reports a mismatch.
        /// </summary>
        private bool CheckSmartSwapSerialNumberAndSetAsCurrentGeometry()
        {
            bool isOk = true;

            if (!Instrument.SmartSwapHandler.SupportsSmartSwap)
                return true;

            if (!Instrument.SmartSwapHandler.SmartSwapEnabled)
                return true;

            // Verify it is the same geometry.
            var comms = Instrument.FullSmartSwapHandler.ReadSmartSwapSerialNumber(CommsRequestFlags.SendImmediately, out long serialNumber);
            if (comms.IsNoError)
            {
                // A negative value means nothing is attached, so the selected geometry is cleared
                // and the check fails, with Message left unchanged.
                if (serialNumber < 0)
                {
                    // Negative values are smart swap status codes: there *was* a geometry, but there isn't now
                    isOk = false;
                    ((IArGeometryManager)Instrument.GeometryManager).SelectGeometry(null);
                }
                // serial number good If we're in an adapter.
                else if ((Arg2SmartSwapHandler.IsAdapter(serialNumber) == false) && GeometryToCheck.SerialNumber != serialNumber)
                {
                    // It's a new geometry - replace it with the new geometry
                    var swapper = new Arg2SmartSwapHandler(Instrument);
                    swapper.HandleSmartSwapSerialNumberChangeForGeometry(serialNumber);
                }
            }
            else
            {
                Message = string.Format(CultureInfo.CurrentCulture, TARes.GeometryFailReadSmartSwap, comms.DisplayText);
                NotificationCode = (ushort)ARArg2.GeometryFailReadSmartSwap;
                isOk = false;
            }

            // This has to be set after the comms read or the check against the geometry doesn't work.
            SerialNumber = serialNumber;
            return isOk;
        }

        /// <summary>
        /// Check if the geometry matches the temperature system.
        /// </summary>
        /// <returns></returns>
        private bool CheckGeometryMatchesTemperatureSystem()
        {
            TemperatureSystem temperatureControl;
            TemperatureSystem temperatureRead;
            bool isOk;

            // need to read the temperature system first.
            var comms = Instrument.RequestTemperatureCalibrationActiveValues(out temperatureControl, out temperatureRead, CommsRequestFlags.SendImmediately);

            if (comms.IsNoError)
            {
                if (GeometryToCheck.Type == GeometryType.SMTensionFixture)
                {
                    // Submersion clamps are checked only against the current temperature system
                    // and skip the oven checks below.
                    isOk = CheckGeometrySupported(GeometryToCheck.Type, TARes.GeometryMismatchSubmersionClamps, (ushort)ARArg2.SubmersionClamps);
                }
                else
                {
                    // Check the OSP accessory status and use the appropriate error message if not OSP
                    string ovenSolidModeErrorMessage = Instrument.RequiredControl.OspAccessoryStatus != OspAccessoryStatus.None
                        ? TARes.GeometryMismatchOvenOsp
                        : TARes.GeometryMismatchOvenSolidSample;

                    // Oven solid sample mode is tried first and oven plate mode second; the
                    // general check runs only when neither system is the active control or read
                    // system.
                    bool ovenSolidModeChecked = CheckTemperatureSystemAndGeometry(TemperatureSystem.OvenSolidSampleMode, temperatureControl, temperatureRead, ovenSolidModeErrorMessage, (ushort)ARArg2.OvenFixtures, out isOk);
                    if (!ovenSolidModeChecked)
                    {
                        bool ovenPlateModeChecked = CheckTemperatureSystemAndGeometry(TemperatureSystem.OvenPlateMode, temperatureControl, temperatureRead, TARes.GeometryMismatchOvenPlate, (ushort)ARArg2.OvenPlateFixtures, out isOk);

                        if (!ovenPlateModeChecked)
                        {
                            isOk = CheckTemperatureSystemForGeometry(temperatureControl, temperatureRead);
                        }
                    }
                }
            }
            else
            {
                Message = comms.DisplayText;
                isOk = false;
            }

            return isOk;
        }

        /// <summary>
        /// This method checks the geometry with the current temperature system and sets up the display message accordingly. 
        /// </summary>
        private bool CheckTemperatureSystemForGeometry(TemperatureSystem temperatureControl, TemperatureSystem temperatureRead)
        {
            bool isOk = true;

            // NotSet and NotConnected mean the geometry accepts any temperature system, so there
            // is nothing to compare.
            TemperatureSystem geometrySystem = (TemperatureSystem)GeometryToCheck.InstrumentEnvironmentalSystem;

            // Some geometries allow themselves to be either temperature system
            if (geometrySystem != TemperatureSystem.None && geometrySystem != TemperatureSystem.NotConnected)
            {
                // A match with either the control system or the read system is enough to pass.
                if (geometrySystem != temperatureControl && geometrySystem != temperatureRead)
                {
                    if (temperatureRead != TemperatureSystem.None)
                    {
                        var variable = VariablesManager.Instance.FindVariable(ARVariableConstants.ARTemperatureSystemRead);
                        var preferences = ApplicationHelper.VariablePreferences;
                        string controlSystem = string.Empty;
                        string geometrySystemString = string.Empty;

                        // If the variable or the preferences are missing, the message still shows
                        // but with empty system names.
                        if (variable != null && preferences != null)
                        {
                            controlSystem = variable.Format((double)temperatureControl, preferences);
                            geometrySystemString = variable.Format((double)geometrySystem, preferences);
                        }

                        Message = string.Format(TARes.GeometryMismatchTemperatureSystem, controlSystem, geometrySystemString);
                        NotificationCode = (ushort)ARArg2.GeometryMismatchTemperatureSystem;
                    }
                    else
                    {
                        Message = TARes.NoTemperatureSystem;
                        NotificationCode = (ushort)ARArg2.NoTemperatureSystem;
                    }
                    // A mismatch is reported as a Yes/No question, so the user can choose to run
                    // anyway.
                    Buttons = MessageBoxButtons.YesNo;
                    isOk = false;
                }
            }

            return isOk;
        }

        /// <summary>
        /// This method checks the temperature system and geometry type to determine if there is a conflict.
        /// </summary>
        private bool CheckTemperatureSystemAndGeometry(TemperatureSystem temperatureSystemToCheck, TemperatureSystem temperatureControl, TemperatureSystem temperatureRead,
            string errorMessage, ushort errorCode, out bool isOk)
        {
            bool checkDone = false;
            isOk = true;

            if (temperatureControl == temperatureSystemToCheck || temperatureRead == temperatureSystemToCheck)
            {
                checkDone = true;
                isOk = CheckGeometrySupported(GeometryToCheck.Type, errorMessage, errorCode);
                // Yes/No buttons are set whenever this system is matched, even when the geometry
                // turns out to be supported.
                Buttons = MessageBoxButtons.YesNo;
            }

            return checkDone;
        }

        /// <summary>
        /// This method checks if the geometry is supported for the given temperature system, and sets the message and message code if not.
        /// </summary>
        private bool CheckGeometrySupported(GeometryType geometryType, string errorMessage, ushort errorCode)
        {
            bool isOk = false;

            ITemperatureSystem temperatureSystem = Instrument.TemperatureControlInternal.TemperatureSystemWrapper;

            // This causes the error if the target temperature is not the read temperature. It's possible this should be two different errors. You can have a read temperature that is different 
            // from the control temperature. In that case you probably can't run the geometry you thought you could run, but you can't really see the source of the error.
            // For example. OSP Temperature System control, and solid sample geometry reading oven solid sample. It generates a geometry/temperature mismatch instead of indicating that the 
            // accessory is still being read.
            if (!temperatureSystem.IsGeometryTypeSupported(geometryType) || Instrument.TemperatureControlInternal.CurrentTemperatureSystem != Instrument.TemperatureControlInternal.CurrentReadTemperatureSystem)
            {
                Message = errorMessage;
                NotificationCode = errorCode;
            }
            else
            {
                isOk = true;
            }

            return isOk;
        }

        /// <summary>
        /// Check if there's something that needs to be done before running.
        /// </summary>
        /// <returns>This returns true if there are no issues</returns>
        private bool CheckAccessories()
        {
            bool isOk = true;
            Message = string.Empty;

            // Only check for the uv accessory.
            var cmd = new CommsValueRequest("UVTYPE", CommsRequestFlags.SendImmediately, Instrument);
            var comms = cmd.Request();
            if (comms.IsNoError)
            {
                // Any value of 0 or more counts as a UV accessory being present, and the user must
                // confirm before running.
                if (cmd.IntValue > -1)
                {
                    Message = TARes.UVActivationWarning;
                    NotificationCode = (ushort)ARArg2.MsgReplyNeeded;
                    Buttons = MessageBoxButtons.YesNo;
                    isOk = false;
                }
            }
            else
            {
                Message = string.Format(CultureInfo.CurrentCulture, TARes.FailReadUVType, comms.DisplayText);
                NotificationCode = (ushort)ARArg2.FailReadUVType;
                isOk = false;
            }

            return isOk;
        }
        #endregion
    }
}
