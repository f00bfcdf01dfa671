/*
 * Keeps a DSC LNP node's tank level, pump state, auto-fill settings and prevent-run flag in step
 * with the instrument, and sends LNP commands to it. The constructor sets the inherited property
 * ids and registers the status and command definitions that later calls depend on. StatusReceived
 * copies each pushed DSCLNPStatus into change-notifying properties. Init reads the auto-fill and
 * prevent-run settings on a background task, between StartInit and EndInit. Every command method
 * sends one command and waits for it; a failure is only written to the debug log, and nothing is
 * returned or thrown.
 */
using System;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.LNP;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalResources.Properties;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    //A DSC Lnp node represents an actual LN2Pump in the DSC.
    public class DscLnpNode : MercuryNode, IDscLnpNode
    {
        #region Construction and Init Methods
        /// <summary>
        /// The underscore id fields set below are not declared in this class, so they belong to
        /// MercuryNode and tell the base which properties to use for version, errors, upgrade and
        /// heartbeat handling.
        /// </summary>
        public DscLnpNode(IMercuryInstrument instrument) 
            : base(instrument, MercuryNodeRole.Lnp, 10)
        {
            _versionId = 0x0100A001;            //LN2P Version Id
            _versionBootloaderId = 0x0100A004;  //LN2P Bootloader Version Id
            _activeErrorsId = 0x0100A003;       //DSC LN2P ActiveErrors Property Id
            _upgradeId = 0x0101A001;            //DSC LN2P Upgrade Property Id
            _upgradeBootloaderId = 0x0101A002;  //DSC LN2P Upgrade Bootloader Property Id
            _heartbeatStatusId = 0x0102A002;    //DSC Heartbeat Status Property Id
            _getHeartbeatStatusId = 0x0100A002; //DSC Request Heartbeat Status Property Id


            LocalizedName = Resources.LN2P;
            // The status definition is registered against this node, and StatusReceived below acts
            // only on statuses of this same DSCLNPStatus type.
            Instrument.AddStatusDefinition(this, new DSCLNPStatus());

            // Commands are registered here, before Init or any command method sends them. The Get
            // commands are paired with their response types, because Init casts p.Response to
            // exactly those types.
            Instrument.AddCommandDefinition(new DSCCmdLNPSetAutoFillCommand());
            Instrument.AddCommandDefinition(new DSCCmdLNPGetAutoFillCommand(), new DSCCmdLNPGetAutoFillResponse());
            Instrument.AddCommandDefinition(new DSCLNPSetPumpControlCommand());
            Instrument.AddCommandDefinition(new DSCLNPFillControlCommand());
            //Tank Level Calibration
            //Default Empty
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x0101A005));
            //Default Full
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x0101A006));
            //Restore Empty Default
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x0101A007));
            //Restore Full Default
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x0101A008));
            //Full Calibration
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x0101A009));
            //Set Empty Counts
            Instrument.AddCommandDefinition(new DSCLNPSetEmptyCountsCommand());
            //Set Full Counts
            Instrument.AddCommandDefinition(new DSCLNPSetFullCountsCommand());

            Instrument.AddCommandDefinition(new DSCCmdLNPSetPreventRunBelowPercentage());
            Instrument.AddCommandDefinition(new DSCCmdLNPGetPreventRunBelowPercentage(),
                new DSCCmdLNPGetPreventRunBelowPercentageResponse());

        }

        /// <summary>
        /// The base handling runs first for every status. Only a DSCLNPStatus updates the LNP
        /// fields. Status raises a change on each update, while the other setters raise one only
        /// when the value differs. For example, a repeated TankLevelPercent of 42.0 raises "Status"
        /// but not "TankLevel".
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is DSCLNPStatus)
            {
                //set the LNP status.
                Status = status as DSCLNPStatus;
                TankLevel = Status.TankLevelPercent;
                AutoFillEnabled = Status.AutoFillEnabled;
                AutoFillTriggerPercent = Status.AutoFillLevelPercent;
                PumpOn = Status.IsPumping;
                PumpFilling = Status.IsFilling;
            }
        }

        public override void Init()
        {
            // StartInit comes before base.Init, and EndInit runs only at the end of the task. That
            // way the node is not marked initialized until both queries have finished, whether
            // they succeeded or not.
            StartInit();
            base.Init();
            // Init returns at once, and the two queries run in order on a pool thread. If a query
            // fails, its properties keep their current values.
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                var p = Instrument.SendCommand(new DSCCmdLNPGetAutoFillCommand());
                if (p.Result == InstrumentCommandResult.Success)
                {
                    var response = p.Response as DSCCmdLNPGetAutoFillResponse;
                    AutoFillTriggerPercent = response.Percentage;
                    AutoFillEnabled = response.AutoFill;
                }
                p = Instrument.SendCommand(new DSCCmdLNPGetPreventRunBelowPercentage());
                if (p.Result == InstrumentCommandResult.Success)
                {
                    var response = p.Response as DSCCmdLNPGetPreventRunBelowPercentageResponse;
                    // The backing field is written directly because the public setter would send a
                    // set command back to the instrument. For that reason the change notification
                    // is raised by hand.
                    _preventBelow5 = response.PreventRunBelow5Percent;
                    RaisePropertyChanged("PreventRunIfLessThan5Percent");
                }
                EndInit();
            });
        }

       

        #endregion
        #region Node Properties

        #region Node  Overrides
        /// <summary>
        /// Marking the node optional means an instrument without this pump need not treat its
        /// absence as an error.
        /// </summary>
        public override bool Optional
        {
            get { return true; }
        }
        #endregion

        #region Node Status Derived Properties
        //Private backing fields
        private DSCLNPStatus _status = null;
        private bool _autoFillEnabled;
        private float _autoFillTriggerPercent;
        private bool _pumpOn;
        private bool _pumpFilling;
        private float _tankLevel;
        private bool _preventBelow5;

        public bool AutoFillEnabled
        {
            get { return _autoFillEnabled; }
            private set
            {
                if(_autoFillEnabled == value)
                {
                    return;
                }

                _autoFillEnabled = value;
                RaisePropertyChanged("AutoFillEnabled");
            }
        }

        public float AutoFillTriggerPercent
        {
            get { return _autoFillTriggerPercent; }
            private set
            {
                // Floats are compared exactly, so 20.0 followed by 20.0001 counts as a change and
                // raises a notification.
                if(_autoFillTriggerPercent.Equals(value))
                {
                    return;
                }

                _autoFillTriggerPercent = value;
                RaisePropertyChanged("AutoFillTriggerPercent");
            }
        }

        public bool PumpOn
        {
            get { return _pumpOn; }
            private set
            {
                if(_pumpOn == value)
                {
                    return;
                }
                _pumpOn = value;
                RaisePropertyChanged("PumpOn");
            }
        }

        public bool PumpFilling
        {
            get { return _pumpFilling; }
            private set
            {
                if(_pumpFilling == value)
                {
                    return;
                }
                _pumpFilling = value;
                RaisePropertyChanged("PumpFilling");
            }
        }

        public float TankLevel
        {
            get { return _tankLevel; }
            private set
            {
                // The old value is kept so the threshold check below can see whether 0.01 was
                // crossed in either direction.
                if(_tankLevel.Equals(value))
                {
                    return;
                }
                var preVal = _tankLevel;
                _tankLevel = value;
                RaisePropertyChanged("TankLevel");
                // if the level crossed the threshold then raise that property changed
                if ((preVal < .01 && _tankLevel >= .01) || (preVal >= .01 && _tankLevel < .01))
                    RaisePropertyChanged("TankLevelThreshold");
            }
        }

        public DSCLNPStatus Status
        {
            get { return _status; }
            private set
            {
                // There is no equality check here, so every received DSCLNPStatus raises "Status",
                // even when its contents are unchanged.
                _status = value;
                RaisePropertyChanged("Status");
            }
        }

        public bool PreventRunIfLessThan5Percent
        {
            get { return _preventBelow5; }
            // The local value changes only after the instrument confirms the set command. On
            // failure the property keeps its old value and only logs, so a bound view keeps
            // showing the instrument's state. The caller waits for SendCommand to return.
            set
            {
                if(_preventBelow5 == value)
                {
                    return;
                }
                var cmd = new DSCCmdLNPSetPreventRunBelowPercentage { PreventRunBelow5Percent = value };
                var result = Instrument.SendCommand(cmd);
                if(result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Prevent Run if lnp below 5% to " + value + ".  Result = " + result.Result);
                    return;
                }
                Instrument.Log.Debug("Successfully Changed Prevent Run if lnp below 5% to " + value);
                _preventBelow5 = value;
                RaisePropertyChanged("PreventRunIfLessThan5Percent");
            }
        }
        #endregion
        #endregion

        #region Node Commands
        /// <summary>
        /// Sends the "Default Empty" calibration action registered in the constructor. Like every
        /// command method below, it waits for the result and only logs a failure, so callers cannot
        /// tell whether it worked.
        /// </summary>
        public void SetTankLevelAsEmpty()
        {
            var cmd = new MercuryGenericAction(0x0101A005);
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Set the Tank Level as Empty. Result: " + result.Result);
                return;
            }
        }

        /// <summary>
        /// Sends the "Default Full" calibration action, 0x0101A006.
        /// </summary>
        public void SetTankLevelAsFull()
        {
            var cmd = new MercuryGenericAction(0x0101A006);
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Set the Tank Level as Full. Result: " + result.Result);
                return;
            }
        }

        /// <summary>
        /// Sends the "Restore Empty Default" action, 0x0101A007.
        /// </summary>
        public void SetTankEmptyToDefault()
        {
            var cmd = new MercuryGenericAction(0x0101A007);
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Restore the Tank Level Empty Default. Result: " + result.Result);
                return;
            }
        }

        /// <summary>
        /// Sends the "Restore Full Default" action, 0x0101A008.
        /// </summary>
        public void SetTankFullToDefault()
        {
            var cmd = new MercuryGenericAction(0x0101A008);
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Restore the Tank Level Full Default. Result: " + result.Result);
                return;
            }
        }

        /// <summary>
        /// PumpFilling is not changed here; it follows the IsFilling value of the next status
        /// received.
        /// </summary>
        public void SetPumpFill(bool fill)
        {
            var cmd = new DSCLNPFillControlCommand { Filling = fill };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to set Fill Pump command to " + fill + ".  Result = " + result.Result);
                return;
            }
        }

        /// <summary>
        /// PumpOn is not set locally, so it reflects the request only once a later status reports
        /// IsPumping.
        /// </summary>
        public void TurnOnOffPump(bool on)
        {
            var cmd = new DSCLNPSetPumpControlCommand { PumpOn = on };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to set LN2P Pump " + on + ".  Result = " + result.Result);
            }
        }

        /// <summary>
        /// AutoFillEnabled and AutoFillTriggerPercent are not updated here. They change through
        /// later statuses or through the query in Init.
        /// </summary>
        public void SetAutoFill(bool on, float percentTrigger)
        {
            var cmd = new DSCCmdLNPSetAutoFillCommand { AutoFill = on, Percentage = percentTrigger };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to set AutoFill on instrument.  Result = " + result.Result);
            }
        }

        /// <summary>
        /// Sends the "Full Calibration" action, 0x0101A009, and does not wait for or report any
        /// calibration outcome beyond the command result.
        /// </summary>
        public void InitiateFullCalibration()
        {
            var cmd = new MercuryGenericAction(0x0101A009);
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Perform full calibration routine. Result: " + result.Result);
                return;
            }
        }

        /// <summary>
        /// The counts value is passed through unchecked, so any range limits are left to the
        /// instrument.
        /// </summary>
        public void SetFullCounts(int counts)
        {
            var cmd = new DSCLNPSetFullCountsCommand { Counts = counts };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Perform Set full Counts calibration. Result: " + result.Result);
                return;
            }
        }

        /// <summary>
        /// Like SetFullCounts, this passes counts through unchecked; on failure it only logs.
        /// </summary>
        public void SetEmptyCounts(int counts)
        {
            var cmd = new DSCLNPSetEmptyCountsCommand { Counts = counts };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to Perform Set Empty Counts calibration. Result: " + result.Result);
                return;
            }
        }
        #endregion
    }
}
