/*
 * Represents the humidity chamber of a Mercury instrument. It registers the chamber's commands,
 * its calibration status and one action with the instrument. It then mirrors the chamber's
 * temperature calibration progress, calibration tables, standby temperature and temperature
 * control switches as properties that raise change notifications. Init loads these values on a
 * background task through four queries in a row, bracketed by StartInit and EndInit.
 * StatusReceived keeps the calibration fields current from pushed status and reads the standby
 * temperature again when the standby-set action reports. The two control switches write to the
 * device before changing local state, while the standby temperature updates locally first and
 * rolls back if the write fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.HumidityChamber.Temperature_Calibration;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    /// <summary>
    /// Node bound to the HumidityChamber role of the given instrument; all device traffic goes
    /// through Instrument.SendCommand, which returns a result code and, for registered response
    /// types, a typed response.
    /// </summary>
    public class SAHumidityChamberNode : MercuryNode, IMercurySAHumidity
    {
        #region Private Variables

        /// <summary>
        /// Starts true in the constructor and changes only after a successful device write in the
        /// setter.
        /// </summary>
        private bool _temperatureControlEnable;
        /// <summary>
        /// Stays false until Init or a caller sets it through the property.
        /// </summary>
        private bool _externalTempControlEnable;
        private DateTime _tempCalTimeApplied;
        private CalibrationMethodEnum _calibrationMethod;
        private CalibrationStateEnum _tempCalibrationState;
        /// <summary>
        /// Step and step temperature come only from Init and status messages, which write the
        /// fields directly, so no "Step" or "StepTemperature" notification is raised for those
        /// updates.
        /// </summary>
        private uint _step;
        private double _stepTemperature;
        private TestMethodEnum _testMethod;
        /// <summary>
        /// Starts as an empty list; each response or status replaces the list object rather than
        /// adding points to it.
        /// </summary>
        private List<SATemperatureTable> _topSensorCalibrationPoints;
        private List<SATemperatureTable> _bottomSensorCalibrationPoints;
        /// <summary>
        /// Default verification criterion, read by OnStartTempCal and sent as VerificationCriteria.
        /// </summary>
        private float _criteria;
        private string _tempCalStatusText;
        private float _standbyTemperature;
        #endregion

        #region Constructor
        /// <summary>
        /// Sets the command and status identifiers used by the base node, then registers with the
        /// instrument every command this class sends, so sends and responses are recognised.
        /// </summary>
        public SAHumidityChamberNode(IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.HumidityChamber, 4)
        {
            _temperatureControlEnable = true;
            _topSensorCalibrationPoints = new List<SATemperatureTable>();
            _bottomSensorCalibrationPoints = new List<SATemperatureTable>();
            _criteria = 0.1f;
            _tempCalStatusText = string.Empty;
            _versionId = 0x04004003;                // Version Get Command Id
            _versionBootloaderId = 0x04004004;      // Version Get Bootloader Command Id
            _activeErrorsId = 0x04004006;           // Send Active Errors Command Id
            _heartbeatStatusId = 0x04024005;        // Heartbeat Id
            _upgradeId = 0x04014003;                // Upgrade command Id
            _upgradeBootloaderId = 0x04014004;      // Upgrade Bootloader command Id
            _getHeartbeatStatusId = 0x04004005;     // Get heartbeat status command Id

            LocalizedName = Resources.HumidityChamber;

            // Commands registered with a response prototype are the ones whose replies are later
            // cast to that response type; commands registered with null are only judged by their
            // result code.
            Instrument.AddCommandDefinition(new SAHCBStartTempCalCommand(), null, 10000);
            Instrument.AddCommandDefinition(new SASetExternalTempControlCmd(), null, 10000);
            Instrument.AddCommandDefinition(new SAGetExternalTempControlCmd(), new SAGetExternalTempControlCmdResponse(), 10000);
            Instrument.AddCommandDefinition(new SASetStandbyTemperatureCommand(), null, 10000);
            Instrument.AddCommandDefinition(new SASetTemperatureControlCommand(), null, 10000);
            Instrument.AddCommandDefinition(new SAHCBSetTempCalCommand(null), null, 10000);
            Instrument.AddCommandDefinition(new SAHCBGetTempCalCommand(), new SAHCBGetTempCalResponse(), 10000);
            Instrument.AddCommandDefinition(new SAGetStandbyTemperatureCommand(), new SAGetStandbyTemperatureResponse(), 10000);
            // Registering this status routes pushed SAHCBTempCalStatus messages to StatusReceived.
            Instrument.AddStatusDefinition(this, new SAHCBTempCalStatus());
            Instrument.AddCommandDefinition(new SAHCBGetTempCalStatus(), new SAHCBGetTempCalStatusResponse(), 10000);
            // The generic action registered here carries the same identifier that StatusReceived
            // checks to trigger a standby temperature read.
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x04014005, "SASetStandbyTemperatureCommand"));

            // Exposes the temperature calibration as a get/set request pair for code that works
            // through SupportedCalibrations.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>()
            {
                { CalibrationTypes.Temperature, new MercuryCalibrationCommand() { GetRequest = new SAHCBGetTempCalCommand(),  SetRequest = new SAHCBSetTempCalCommand(null)} }
            };
        }
        #endregion

        #region Instrument State Overrides

        public override void Init()
        {
            // StartInit is called before base.Init, but EndInit is called only inside the task, so
            // initialisation counts as finished only after all four queries have run, whether or
            // not they succeed.
            StartInit();
            base.Init();
            // Init returns before any value is loaded; listeners learn of new data through the
            // notifications raised below.
            Task.Factory.StartNew(() =>
            {
                var res = Instrument.SendCommand(new SAHCBGetTempCalStatus());
                // Each query is independent: a failed result skips that block and the next query
                // still runs.
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var status = res.Response as SAHCBGetTempCalStatusResponse;
                    // These fields are written directly, so no per-property notification is
                    // raised; the single "Init" notification stands for all of them.
                    _calibrationMethod = status.CalibrationMethod;
                    _tempCalibrationState = status.CalibrationState;
                    _step = status.Step;
                    _stepTemperature = status.StepTemperature;
                    _topSensorCalibrationPoints = status.TopSensorCalibrationPoints;
                    _bottomSensorCalibrationPoints = status.BottomSensorCalibrationPoints;
                    RaisePropertyChanged("Init");
                }

                // This query runs after the status query and replaces the sensor tables it set, so
                // when both succeed the tables come from this response.
                res = Instrument.SendCommand(new SAHCBGetTempCalCommand());
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var certCmd = res.Response as SAHCBGetTempCalResponse;
                    // Assigned through the property so a "TempCalTimeApplied" notification is also
                    // raised.
                    TempCalTimeApplied = certCmd.TimeApplied;
                    _topSensorCalibrationPoints = certCmd.TopSensorCalibrationPoints;
                    _bottomSensorCalibrationPoints = certCmd.BottomSensorCalibrationPoints;
                    RaisePropertyChanged("Init");
                }

                res = Instrument.SendCommand(new SAGetStandbyTemperatureCommand());
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var standbyTemp = res.Response as SAGetStandbyTemperatureResponse;
                    // Written to the field rather than the property, so loading the value does not
                    // send a set command back to the device.
                    _standbyTemperature = standbyTemp.StandbyTemperature;
                    RaisePropertyChanged("StandbyTemperature");
                }

                res = Instrument.SendCommand(new SAGetExternalTempControlCmd());
                if(res.Result == InstrumentCommandResult.Success)
                {
                    var extTemp = res.Response as SAGetExternalTempControlCmdResponse;
                    // A device state of 1 means enabled. Assigning through the property sends
                    // SASetExternalTempControlCmd whenever the read value differs from the current
                    // field, and leaves the field unchanged if that send fails.
                    ExternalTempControlEnable = extTemp.State == 1;
                    RaisePropertyChanged("Init");
                }

                EndInit();
            });
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // The base class handles the status first; the checks below add handling for this
            // node's own status and action.
            base.StatusReceived(status);
            if (status is SAHCBTempCalStatus)
            {
                var tempCalStatus = status as SAHCBTempCalStatus;
                if(tempCalStatus != null)
                {
                    _calibrationMethod = tempCalStatus.CalibrationMethod;
                    // Set through the property, which notifies only on a real change; the other
                    // fields are written directly and covered by the "StatusReceived"
                    // notification.
                    TempCalibrationState = tempCalStatus.CalibrationState;
                    _step = tempCalStatus.Step;
                    _stepTemperature = tempCalStatus.StepTemperature;
                    _topSensorCalibrationPoints = tempCalStatus.TopSensorCalibrationPoints;
                    _bottomSensorCalibrationPoints = tempCalStatus.BottomSensorCalibrationPoints;
                    RaisePropertyChanged("StatusReceived");
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast status to Temp Cal Status");
                }
            }
            // When the standby-set action reports, the stored value is refreshed from the device.
            // The read runs on the thread that delivered the status and blocks it until the
            // command returns.
            if (status is MercuryActionStatus
                && (status as MercuryActionStatus).Command.Id == 0x04014005)
            {
                var res = Instrument.SendCommand(new SAGetStandbyTemperatureCommand());
                if (res.Result == InstrumentCommandResult.Success)
                {
                    var standbyTemp = res.Response as SAGetStandbyTemperatureResponse;
                    _standbyTemperature = standbyTemp.StandbyTemperature;
                    RaisePropertyChanged("StandbyTemperature");
                }
            }
        }
        #endregion

        #region Public Method

        /// <summary>Get the data of calibration from Instrument.</summary>
        public bool OnGetTempCal()
        {
            // Runs synchronously and returns true only on success; on failure the stored time and
            // tables are left as they were.
            var res = Instrument.SendCommand(new SAHCBGetTempCalCommand());
            if (res.Result == InstrumentCommandResult.Success)
            {
                var certCmd = res.Response as SAHCBGetTempCalResponse;
                TempCalTimeApplied = certCmd.TimeApplied;
                _topSensorCalibrationPoints = certCmd.TopSensorCalibrationPoints;
                _bottomSensorCalibrationPoints = certCmd.BottomSensorCalibrationPoints;
                RaisePropertyChanged("OnGetTempCal");
                return true;
            }
            return false;
        }

        /// <summary>Set Start Calibration of Temperature Sensor (SAHCBStartTempCalCommand).</summary>
        public bool OnStartTempCal()
        {
            // The method returns true as soon as the task is queued, before the command is sent.
            // The task's own true or false result is discarded, so the outcome appears only in the
            // log and in later calibration status.
            Task.Factory.StartNew(() =>
            {
                var startTempCalCmd = new SAHCBStartTempCalCommand();
                // TestMethod and Criteria are read when the task runs, not when the method is
                // called.
                startTempCalCmd.TestMethod = TestMethod;
                startTempCalCmd.VerificationCriteria = Criteria;

                var res = Instrument.SendCommand(startTempCalCmd);
                if (res.Result == InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Start temp calibration request is successful" + res.Result, true);
                    return true;
                }
                else
                {
                    Instrument.Log.Debug("Start temp calibration request is failed" + res.Result, false);
                    return false;
                }
            });
            return true;
        }
        #endregion

        #region Public Property
        /// <summary>Bool for Getting/Setting Temperature Control</summary>
        public bool TemperatureControlEnable
        {
            get { return _temperatureControlEnable; }
            set
            {
                var cmd = new SASetTemperatureControlCommand();
                // Setting the current value sends nothing and raises no notification.
                if (value == _temperatureControlEnable)
                    return;
                // For this command, enabling maps to State 0 and disabling to State 1, the reverse
                // of the external control command below.
                if (value)
                {
                    cmd.State = 0;
                }
                else
                {
                    cmd.State = 1;
                }
                // On failure the field keeps its old value and no notification is raised, so a
                // bound control still shows the old state only if it reads the property again.
                if (Instrument.SendCommand(cmd).Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the temperature control command: " + value, false);
                    return;
                }
                _temperatureControlEnable = value;
                RaisePropertyChanged("TemperatureControlEnable");
            }
        }

        /// <summary>Bool for Getting/Setting External Temperature Control</summary>
        public bool ExternalTempControlEnable
        {
            get { return _externalTempControlEnable; }
            set
            {
                var cmd = new SASetExternalTempControlCmd();
                if (value == _externalTempControlEnable)
                    return;
                // For the external control command, enabling maps to State 1, matching the value
                // Init reads back as enabled.
                if (value)
                {
                    cmd.State = 1;
                }
                else
                {
                    cmd.State = 0;
                }
                if (Instrument.SendCommand(cmd).Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the external temperature control command: " + value, false);
                    return;
                }
                _externalTempControlEnable = value;
                RaisePropertyChanged("ExternalTempControlEnable");
            }
        }

        /// <summary>Property for Getting/Setting Temp Cal Time Applied</summary>
        public DateTime TempCalTimeApplied
        {
            get { return _tempCalTimeApplied; }
            set
            {
                _tempCalTimeApplied = value;
                RaisePropertyChanged("TempCalTimeApplied");
            }
        }

        /// <summary>Getter/Setter Property for Calibration Method</summary>
        public CalibrationMethodEnum CalibrationMethod
        {
            get { return _calibrationMethod; }
            set
            {
                _calibrationMethod = value;
                RaisePropertyChanged("CalibrationMethod");
            }
        }

        public CalibrationStateEnum TempCalibrationState
        {
            get { return _tempCalibrationState; }
            set
            {
                // Repeated statuses with the same state raise no notification.
                if (_tempCalibrationState == value)
                    return;
                _tempCalibrationState = value;
                 RaisePropertyChanged("TempCalibrationState");
            }
        }

        /// <summary>Getter/Setter Property for Temperature Cal Step</summary>
        public uint Step
        {
            get { return _step; }
            set
            {
                _step = value;
                RaisePropertyChanged("Step");
            }
        }

        /// <summary>Getter/Setter Property for Temperature Cal Step Temperature</summary>
        public double StepTemperature
        {
            get { return _stepTemperature; }
            set
            {
                _stepTemperature = value;
                RaisePropertyChanged("StepTemperature");
            }
        }

        /// <summary>Getter/Setter Property for Test Method</summary>
        public TestMethodEnum TestMethod
        {
            get { return _testMethod; }
            set
            {
                _testMethod = value;
                RaisePropertyChanged("TestMethod");
            }
        }

        /// <summary>
        /// get Top Sensor calibration data 
        /// </summary>
        public List<SATemperatureTable> TopSensorCalibrationPoints
        {
            get { return _topSensorCalibrationPoints; }
            set
            {
                _topSensorCalibrationPoints = value;
                RaisePropertyChanged("TopSensorCalibrationPoints");
            }
        }

        /// <summary>
        /// get Bottom sensor calibration data 
        /// </summary>
        public List<SATemperatureTable> BottomSensorCalibrationPoints
        {
            get { return _bottomSensorCalibrationPoints; }
            set
            {
                _bottomSensorCalibrationPoints = value;
                RaisePropertyChanged("BottomSensorCalibrationPoints");
            }
        }

        /// <summary>
        /// Getter/Setter Property for verification criteria
        /// </summary>
        public float Criteria
        {
            get { return _criteria; }
            set
            {
                _criteria = value;
                RaisePropertyChanged("Criteria");
            }
        }

        /// <summary> Getter/Setter Property for temp cal status text </summary>
        public string TempCalStatusText
        {
            get { return _tempCalStatusText; }
            set
            {
                _tempCalStatusText = value;
                RaisePropertyChanged("TempCalStatusText");
            }
        }

        /// <summary>
        /// Getter/Setter Property for temp cal Standby Temperature
        /// </summary>
        public float StandbyTemperature
        {
            get { return _standbyTemperature; }
            set
            {
                // Captured before the change so a failed write can restore it.
                var previousValue = _standbyTemperature;
                _standbyTemperature = value;
                RaisePropertyChanged("StandbyTemperature");
                // The UI sees the new value at once; the device write runs in the background and,
                // if it fails, the previous value is restored and a second change notification is
                // raised. A later set made before the first write finishes is not overwritten by
                // that restore.
                Task.Factory.StartNew(() =>
                {
                    var cmd = new SASetStandbyTemperatureCommand()
                    {
                        StandbyTemperature = value
                    };

                    // Worked example: the value is 20 and is set to 25. If the write fails while
                    // the field still holds 25, it goes back to 20. If another set to 30 came
                    // first, the field holds 30, the check fails, and 30 is kept.
                    if (Instrument.SendCommand(cmd).Result != InstrumentCommandResult.Success
                        && _standbyTemperature == value)
                    {
                        _standbyTemperature = previousValue;
                        RaisePropertyChanged("StandbyTemperature");
                    }
                });
            }
        }
        #endregion
    }
}
