using System;
using System.Diagnostics;
using System.Globalization;
using CalroVex.CommonComponents.InstrumentAR.Calibrations;
using CalroVex.CommonComponents.RheologyGeneral.GeometrySupport;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using Resources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Drives reading and rewriting the serial number of a SmartSwap geometry through two stages,
    /// Read then Write, with the user confirming the number in between.
    /// </summary>
    internal class ProgramSmartSwap : InstrumentCalibrationBase, IProgramSmartSwap
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">ArInstrument</param>>
        public ProgramSmartSwap(ArInstrument instrument)
            : base(instrument)
        {
            Stage = ProgramSmartSwapStage.Idle;
            // The cast yields null if the instrument's handler is not an Arg2SmartSwapHandler, and
            // every later read or write request would then throw.
            SmartSwapHandler = (instrument.SmartSwapHandler as Arg2SmartSwapHandler);
        }


        public Arg2SmartSwapHandler SmartSwapHandler { get; protected set; }

        #region InstrumentCalibrationBase Properties

        /// <summary>
        /// Returns the NameString pertaining to the class - used for the header text of the experiment
        /// </summary>
        protected override string CalibrationName
        {
            get
            {
                return ExceptionResources.ProgramSmartSwap_CalibrationName_Program_smart_swap;
            }
        }

        /// <summary>
        /// There are no settings for this calibration.
        /// </summary>
        public override string CalibrationSettingsKey
        {
            get
            {
                // The empty key marks that this calibration has no stored settings.
                return String.Empty;
            }
        }

        /// <summary>
        /// No integers for this calibration.
        /// </summary>
        protected override CalibrationScalarDefinition[] IntScalarDefinitions
        {
            get { return null; }
        }

        /// <summary>
        /// No doubles for this calibration.
        /// </summary>
        protected override CalibrationScalarDefinition[] DoubleScalarDefinitions
        {
            get { return null; }
        }

        /// <summary>
        /// <see cref="InstrumentCalibrationBase.CalibrationRequiredState"/>.
        /// </summary>
        public override CalibrationRequiredState CalibrationRequiredState
        {
            get
            {
                return CalibrationRequiredState.Done;
            }
        }

        public override ArInstrumentDocumentType DocumentType
        {
            get
            {
                return ArInstrumentDocumentType.Service;
            }
        }

        #endregion

        #region InstrumentCalibrationBase Methods

        /// <summary>
        /// Called by the base class to initiate the transition between the Idle and the Calibrating states
        /// </summary>
        protected override void PerformCalibration()
        {
            // Cleared at the start of each run so a failure left over from an earlier stage is not
            // reported again.
            _failReason = ActualCommsError.NoError;

            try
            {
                // Background polling is paused so the serial number request is not interleaved
                // with other traffic; the finally block always resumes it, even when a request
                // throws.
                InstrumentLocal.SuspendBackground(false);

                switch (Stage)
                {
                    case ProgramSmartSwapStage.Read:
                        OnCalibrationStarted();
                        ReadSerialNumber();
                        // The stage moves on before the completion event is raised, so handlers
                        // already see AfterRead and can show the message and ask for the new
                        // number.
                        Stage = ProgramSmartSwapStage.AfterRead;
                        Trace.WriteLine("After read - ONCAlibCompleted");
                        // A read only completes a stage, not the whole calibration, because the
                        // write is still to come.
                        OnCalibrationStageCompleted(_failReason);
                        break;
                    case ProgramSmartSwapStage.Write:
                        OnCalibrationStarted();
                        WriteSerialNumber();
                        Stage = ProgramSmartSwapStage.AfterWrite;
                        // Only the write finishes the calibration, and it passes on any comms
                        // failure from the write request.
                        OnCalibrationCompleted(_failReason, CalibratingState.Completed);
                        break;
                }
            }
            finally
            {
                Trace.WriteLine("PerformCalibration finally");
                InstrumentLocal.ResumeBackground();
            }
        }

        /// <summary>
        /// Read the serial number from the current SmartSwap geometry
        /// </summary>
        private void ReadSerialNumber()
        {
            Trace.WriteLine("ReadSerialNumber");

            CommsValueRequest forceReadSerialNumberRequest = SmartSwapHandler.GetForceReadSerialNumberRequest();
            _failReason = forceReadSerialNumberRequest.Request();
            Trace.WriteLine("After ReadSerialNumber");

            if (_failReason.IsNoError)
            {
                // A string that cannot be parsed leaves Int64.MinValue, which is negative and so
                // falls to the generic error message.
                _serialNumber = Int64.MinValue;
                Int64 sn;
                if (GeometryCodingTable.ParseSmartSwapSerialNumber(forceReadSerialNumberRequest.StringValue, out sn))
                    _serialNumber = sn;

                Message = String.Empty;
                // A negative value is an error code from the read rather than a real serial
                // number.
                if (_serialNumber < 0)
                {
                    switch (_serialNumber)
                    {
                        case -2:
                            Message = Resources.SmartSwapProgramNoGeometryFitted;
                            break;

                        case -4:
                            Message = Resources.SmartSwapProgramCannotTurnSpindle;
                            break;

                        // The -5 code keeps Message empty, since it was cleared just above.
                        case -5:
                            // do nothing since message already set
                            break;
                        default:
                            Message = string.Format(Resources.SmartSwapProgramOtherError, _serialNumber);
                            break;
                    }

                }
                else
                {
                    // A non-negative number means a tool already has a serial number, so the user
                    // is warned that it will be overwritten.
                    Message = string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapProgramWarnOverwriting, _serialNumber.ToString(CultureInfo.CurrentCulture));
                }
            }
        }

        private void WriteSerialNumber()
        {
            // Writes whatever _serialNumber holds, either the value read earlier or one set
            // through SerialNumber.
            CommsValueRequest forceWriteSerialNumberRequest = SmartSwapHandler.GetForceWriteSerialNumberRequest(_serialNumber);
            _failReason = forceWriteSerialNumberRequest.Request();
            if (_failReason.IsNoError)
            {
                _writeResult = forceWriteSerialNumberRequest.IntValue;
                // A write result of zero is the only case that raises the success notification.
                if (_writeResult == 0)
                {
                    string notifyText = string.Format(CultureInfo.CurrentCulture, Resources.SmartSwapGeometryProgrammed, _serialNumber);
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Info, (ushort)32020, notifyText, null, false);
                }
            }
        }

        /// <summary>
        /// From the Idle state - if we're already calibrating, or in the process of doing so, this function cancels
        /// the activity and re-enters the Idle state. Otherwise, it does nothing.
        /// </summary>
        protected override void CancelCalibration()
        {
            // The old stage is saved before the reset because it decides which completion event is
            // sent after the base cancel.
            ProgramSmartSwapStage oldStage = Stage;
            Stage = ProgramSmartSwapStage.Idle;
            base.CancelCalibration();
            if (oldStage == ProgramSmartSwapStage.EnterSerialNumber)
                OnCalibrationCompleted(FailReason, CalibratingState.Completed);
            else if (oldStage == ProgramSmartSwapStage.AfterRead)
                OnCalibrationCompleted(ActualCommsError.NoError, CalibratingState.Completed);
        }

        /// <summary>
        /// Accept the calibration, via the chart view, the printout options (CalibrationPrintOptions) and or the ToolTrayButton
        /// </summary>
        public override void Accept()
        {
            // A failed run is not accepted and stays out of Idle.
            if (FailReason.IsNoError)
            {
                CalibratingState = CalibratingState.Idle;
            }
        }

        protected override void Disconnect()
        {
        }

        #endregion

        #region IProgramSmartSwap Members

        /// <summary>
        /// Indicates the UI mode and the method to call in 'PerformCalibration'
        /// </summary>
        public ProgramSmartSwapStage Stage
        {
            get
            {
                return _stage;
            }

            set
            {
                _stage = value;

                //for the abort case where the users calls Cancel when in state Stage EnterSerialNumber
                if (_stage == ProgramSmartSwapStage.Completed)
                {
                    OnCalibrationCompleted(_failReason, CalibratingState.Completed);
                }
            }
        }

        /// <summary>
        /// This should be entered before setting the ProgramSmartSwap to Write.
        /// </summary>
        public long SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                // Rejects negative values, which the read path uses as error codes; the upper
                // bound is Int64.MaxValue.
                CheckParameter.ForOutOfRange(value, 0, 9223372036854775807, null);
                _serialNumber = value;
            }
        }

        public int WriteResult
        {
            get
            {
                return _writeResult;
            }
        }

        public string Message { get; private set; }

        #endregion


        private ProgramSmartSwapStage _stage;
        private long _serialNumber;
        private int _writeResult;

        private ActualCommsError _failReason = ActualCommsError.NoError;
    }
}
