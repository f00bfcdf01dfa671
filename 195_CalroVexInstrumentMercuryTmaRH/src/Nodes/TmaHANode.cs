/*
 * Mirrors a humidity accessory's settings on a Mercury instrument as properties that raise change
 * notifications and are kept in step with the device. The constructor registers the accessory's
 * commands and the action statuses it watches. Init then reads each setting once, on a background
 * task, between StartInit and EndInit. Standby values, the standby-when-idle flag and calibration
 * mode are written optimistically: the setter stores the value and notifies at once, sends the set
 * command on a background task, and restores the earlier value if the command fails. When the
 * instrument reports one of the watched actions, StatusReceived reads the changed setting back so
 * the properties follow changes made elsewhere.
 */
using System;
using System.Threading.Tasks;
using JetBrains.Annotations;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.HA;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;

namespace CalroVex.InstrumentMercuryTmaRH.Nodes
{
    /// <summary>
    /// Node in the accessory role. All device traffic goes through Instrument.SendCommand, whose
    /// returned command has its Result checked before its Response is read.
    /// </summary>
    public class TmaHANode : MercuryNode, IMercuryTmaHA
    {
        /// <summary>
        /// Local copies of device values. They stay false or zero until Init, a status read or a
        /// setter replaces them.
        /// </summary>
        bool _gotoStandbyTemperatureWhenIdle = false;
        float _tempSetPoint = 0.0f;
        float _humiditySetPoint = 0.0f;
        float _standbyHumidity = 0.0f;
        float _standbyTemp = 0.0f;
        bool _enterHACalMode = false;

        public TmaHANode([NotNull] IMercuryInstrument instrument) : base(instrument, MercuryNodeRole.NodeRole_Accessory, 0x04)
        {
            if (instrument == null)
            {
                throw new ArgumentNullException("instrument");
            }

            // Assigned to fields declared by MercuryNode before the version command definition
            // below uses _versionId.
            _versionId = 0x0600A002u;
            _activeErrorsId = 0x0600A001u;
            _heartbeatStatusId = 0x0602A001u;
            _getHeartbeatStatusId = 0x0600A000u;

            LocalizedName = "HA";

            Instrument.AddCommandDefinition(new MercuryGenericGet(_versionId, "MercuryGetVersionCommand"), new MercuryGetVersionResponse(), 10000, this);

            // Each setting gets a set command and a get command paired with the response type that
            // SendCommand fills in. Init and StatusReceived cast Response to these types.
            Instrument.AddCommandDefinition(new TmaHASetTemperatureSetPointCommand());
            Instrument.AddCommandDefinition(new TmaHAGetTemperatureSetPointCommand(), new TmaHAGetTemperatureSetPointResponse());

            Instrument.AddCommandDefinition(new TmaHASetHumiditySetPointCommand());
            Instrument.AddCommandDefinition(new TmaHAGetHumiditySetPointCommand(), new TmaHAGetHumiditySetPointResponse());

            Instrument.AddCommandDefinition(new TmaHASetStandbyHumidityCommand());
            Instrument.AddCommandDefinition(new TmaHAGetStandbyHumidityCommand(), new TmaHAGetStandbyHumidityResponse());

            Instrument.AddCommandDefinition(new TmaHASetStandbyTemperatureCommand());
            Instrument.AddCommandDefinition(new TmaHAGetStandbyTemperatureCommand(), new TmaHAGetStandbyTemperatureResponse());

            // Enter and exit calibration are registered without responses; EnterHACalMode checks
            // only their Result.
            Instrument.AddCommandDefinition(new TmaHAEnterHumidityAccessoryCalibrationMode());
            Instrument.AddCommandDefinition(new TmaHAExitHumidityAccessoryCalibrationMode());

            Instrument.AddCommandDefinition(new TmaHAGetHumidityAccessoryCalibrationMode(), new TmaHAGetHumidityAccessoryCalibrationModeResponse());

            // Watch for specific action statuses
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x0601A004u, nameof(TmaHASetStandbyTemperatureCommand)));
            // These ids, together with the one above, are the values StatusReceived compares
            // against mStatus.Command.Id. Watching another action needs both a definition here and
            // a branch there.
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x0601A008u, nameof(TmaHASetStandbyHumidityCommand)));
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x0601201Cu, nameof(TmaCmdsetStandByTemp)));
        }

        public override void Init()
        {
            // StartInit runs before base.Init, and EndInit runs only at the end of the background
            // task. The node therefore reports as initialising until all six reads finish, while
            // Init itself returns without waiting.
            StartInit();

            base.Init();
            _ = Task.Factory.StartNew(() =>
            {
                // Reads run one after another. A failed read skips only its own assignment and
                // keeps the earlier value, and the next read still runs.
                InstrumentCommand icTemp = Instrument.SendCommand(new TmaHAGetTemperatureSetPointCommand());
                if (icTemp.Result == InstrumentCommandResult.Success)
                {
                    TmaHAGetTemperatureSetPointResponse tempHA = icTemp.Response as TmaHAGetTemperatureSetPointResponse;
                    // The TempSetPoint setter stores the value and raises its own notification
                    // without sending anything to the device.
                    TempSetPoint = tempHA.TempSetPoint;
                    RaisePropertyChanged(nameof(Init));
                }

                InstrumentCommand ic = Instrument.SendCommand(new TmaHAGetHumiditySetPointCommand());
                if (ic.Result == InstrumentCommandResult.Success)
                {
                    TmaHAGetHumiditySetPointResponse humiditySetPoint = ic.Response as TmaHAGetHumiditySetPointResponse;
                    HumiditySetPoint = humiditySetPoint.HumiditySetPoint;
                    RaisePropertyChanged(nameof(StandbyHumidity));
                }

                InstrumentCommand ic1 = Instrument.SendCommand(new TmaHAGetStandbyHumidityCommand());
                if (ic1.Result == InstrumentCommandResult.Success)
                {
                    TmaHAGetStandbyHumidityResponse standbyHumidity = ic1.Response as TmaHAGetStandbyHumidityResponse;
                    // Assigning through the setter also sends a set command back to the instrument
                    // when the value read differs from the stored one, for example 0 stored and 45
                    // read.
                    StandbyHumidity = standbyHumidity.StandbyHumidity;
                    RaisePropertyChanged(nameof(Init));
                }

                InstrumentCommand ic2 = Instrument.SendCommand(new TmaHAGetStandbyTemperatureCommand());
                if (ic2.Result == InstrumentCommandResult.Success)
                {
                    TmaHAGetStandbyTemperatureResponse standbyTemp = ic2.Response as TmaHAGetStandbyTemperatureResponse;
                    StandbyTemperature = standbyTemp.StandbyTemp;
                    RaisePropertyChanged(nameof(StandbyTemperature));
                }

                InstrumentCommand ic3 = Instrument.SendCommand(new TmaCmdGetStandByTemp());
                if (ic3.Result == InstrumentCommandResult.Success)
                {
                    TmaCmdGetStandByTempResponse standByTemp = ic3.Response as TmaCmdGetStandByTempResponse;
                    // Written to the field rather than the property, because the property setter
                    // would send TmaCmdsetStandByTemp back to the instrument.
                    _gotoStandbyTemperatureWhenIdle = standByTemp.GotoStandbyTemperatureWhenIdle;

                    RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                    Instrument.Log.Debug("Getting StandBy when idle Response: " + standByTemp?.ToString(), true, null);
                }

                InstrumentCommand ic4 = Instrument.SendCommand(new TmaHAGetHumidityAccessoryCalibrationMode());
                if (ic4.Result == InstrumentCommandResult.Success)
                {
                    TmaHAGetHumidityAccessoryCalibrationModeResponse calMode = ic4.Response as TmaHAGetHumidityAccessoryCalibrationModeResponse;
                    // A calibration mode of 1 counts as on and any other number as off. Assigning
                    // through the setter also sends the matching enter or exit command on another
                    // task.
                    EnterHACalMode = (calMode.CalibrationMode == 1);
                    RaisePropertyChanged(nameof(EnterHACalMode));
                }

                EndInit();
            });
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // Base handling runs first for every status; only action statuses are examined here.
            base.StatusReceived(status);
            if (status is MercuryActionStatus)
            {
                MercuryActionStatus mStatus = (MercuryActionStatus)status;
                // Each branch re-reads the changed value from the device synchronously on the
                // caller's thread. The ids differ, so at most one branch runs per status, and an
                // early return skips nothing.
                if (mStatus.Command.Id == 0x0601A004u)
                {
                    InstrumentCommand ic2 = Instrument.SendCommand(new TmaHAGetStandbyTemperatureCommand());
                    if (ic2.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }

                    TmaHAGetStandbyTemperatureResponse StandbyTemp = ic2.Response as TmaHAGetStandbyTemperatureResponse;
                    // Goes through the setter, so a read value that differs from the stored one is
                    // also sent back as a set command.
                    StandbyTemperature = StandbyTemp.StandbyTemp;
                    RaisePropertyChanged(nameof(StandbyTemperature));
                }

                // Standby-when-idle changes are picked up from this status, which is registered
                // in the constructor.
                if (mStatus.Command.Id == 0x0601201Cu)
                {
                    InstrumentCommand ic1 = Instrument.SendCommand(new TmaCmdGetStandByTemp());
                    if (ic1.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }

                    TmaCmdGetStandByTempResponse standbyWhenIdle = ic1.Response as TmaCmdGetStandByTempResponse;
                    // Notifies only when the device's value differs from the local one. The field
                    // is written directly, so no set command is sent.
                    if (_gotoStandbyTemperatureWhenIdle != standbyWhenIdle.GotoStandbyTemperatureWhenIdle)
                    {
                        _gotoStandbyTemperatureWhenIdle = standbyWhenIdle.GotoStandbyTemperatureWhenIdle;
                        RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                    }
                }

                if (mStatus.Command.Id == 0x0601A008u)
                {
                    InstrumentCommand ic2 = Instrument.SendCommand(new TmaHAGetStandbyHumidityCommand());
                    if (ic2.Result != InstrumentCommandResult.Success)
                    {
                        return;
                    }

                    TmaHAGetStandbyHumidityResponse humidity = ic2.Response as TmaHAGetStandbyHumidityResponse;
                    StandbyHumidity = humidity.StandbyHumidity;
                    RaisePropertyChanged(nameof(StandbyHumidity));
                }
            }
        }

        public bool GotoStandbyTemperatureWhenIdle
        {
            get { return _gotoStandbyTemperatureWhenIdle; }
            set
            {
                // Only a real change sends a command; temp holds the previous value so that a
                // failed send can restore it.
                if (_gotoStandbyTemperatureWhenIdle != value)
                {
                    bool temp = _gotoStandbyTemperatureWhenIdle;
                    _gotoStandbyTemperatureWhenIdle = value;
                    _ = Task.Factory.StartNew(() =>
                    {
                        // The lambda captures value, so the command carries the value requested by
                        // this call even if the property changes again before the task runs.
                        TmaCmdsetStandByTemp cmd = new TmaCmdsetStandByTemp() { gotoStandbyTemperatureWhenIdle = value };
                        InstrumentCommand ic = Instrument.SendCommand(cmd);
                        if (ic.Result != InstrumentCommandResult.Success)
                        {
                            Instrument.Log.Debug("Failed to Set Stand By Temp Value: " + ic.Result.ToString(), false, null);
                            // On failure the field returns to temp and listeners are notified
                            // again, undoing the optimistic change announced below.
                            _gotoStandbyTemperatureWhenIdle = temp;
                            RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                        }
                    });

                    // Both notifications fire on the caller's thread right after the task is
                    // queued, before the device answers, and a UsePostTestTempWindow change is
                    // raised alongside.
                    RaisePropertyChanged("UsePostTestTempWindow");
                    RaisePropertyChanged(nameof(GotoStandbyTemperatureWhenIdle));
                }
            }
        }
        /// <summary>
        /// Stores the value and notifies; it sends nothing to the device, so the value changes only
        /// locally.
        /// </summary>
        public float TempSetPoint
        {
            get { return _tempSetPoint; }
            set
            {
                _tempSetPoint = value;
                RaisePropertyChanged(nameof(TempSetPoint));
            }
        }
        /// <summary>
        /// Like TempSetPoint, this only stores the value and notifies, with no equality check and
        /// no command.
        /// </summary>
        public float HumiditySetPoint
        {
            get
            {
                return _humiditySetPoint;
            }
            set
            {
                _humiditySetPoint = value;
                RaisePropertyChanged(nameof(HumiditySetPoint));
            }
        }
        public float StandbyHumidity
        {
            get
            {
                return _standbyHumidity;
            }

            set
            {
                // Exact float comparison: any different value, however small the difference,
                // triggers a send.
                if (_standbyHumidity != value)
                {
                    float humidity = _standbyHumidity;
                    _standbyHumidity = value;
                    RaisePropertyChanged(nameof(StandbyHumidity));
                    // Two quick changes give two independent tasks; a failing task restores its
                    // older value only while no later change has replaced its own.
                    _ = Task.Factory.StartNew(() =>
                    {
                        TmaHASetStandbyHumidityCommand cmd = new TmaHASetStandbyHumidityCommand() { StandbyHumidity = value };
                        InstrumentCommand ic = Instrument.SendCommand(cmd);
                        if (ic.Result != InstrumentCommandResult.Success)
                        {
                            if (_standbyHumidity == value)
                            {
                                _standbyHumidity = humidity;
                                RaisePropertyChanged(nameof(StandbyHumidity));
                            }
                        }
                    });
                }
            }
        }

        public float StandbyTemperature
        {
            get
            {
                return _standbyTemp;
            }

            set
            {
                if (_standbyTemp != value)
                {
                    float temp = _standbyTemp;
                    _standbyTemp = value;
                    RaisePropertyChanged(nameof(StandbyTemperature));
                    // Same optimistic pattern as StandbyHumidity. For example, changing 20 to 25
                    // and then 30 queues two sends. If the send of 25 fails, the field already
                    // holds 30 and is left alone; if the send of 30 fails, the field goes back to
                    // 25.
                    _ = Task.Factory.StartNew(() =>
                    {
                        TmaHASetStandbyTemperatureCommand cmd = new TmaHASetStandbyTemperatureCommand() { StandbyTemp = value };
                        InstrumentCommand ic = Instrument.SendCommand(cmd);
                        if (ic.Result != InstrumentCommandResult.Success)
                        {
                            if (_standbyTemp == value)
                            {
                                _standbyTemp = temp;
                                RaisePropertyChanged(nameof(StandbyTemperature));
                            }
                        }
                    });
                }
            }
        }

        public bool EnterHACalMode
        {
            get
            {
                return _enterHACalMode;
            }

            set
            {
                // No equality check: every assignment, including setting the current value again,
                // sends an enter or exit command.
                if (value == true)
                {
                    bool temp = _enterHACalMode;
                    _enterHACalMode = value;
                    _ = Task.Factory.StartNew(() =>
                      {
                          InstrumentCommand ic = Instrument.SendCommand(new TmaHAEnterHumidityAccessoryCalibrationMode());
                          if (ic.Result != InstrumentCommandResult.Success)
                          {
                              Instrument.Log.Debug("Failed to enter HA Calibration Mode: " + ic.Result.ToString(), false, null);
                              _enterHACalMode = temp;
                              RaisePropertyChanged(nameof(EnterHACalMode));
                          }
                      });

                    // Raised right after the command is queued, so listeners see the requested
                    // mode before the device confirms it. The return keeps the false branch from
                    // also running.
                    RaisePropertyChanged(nameof(EnterHACalMode));
                    return;
                }

                if (value == false)
                {
                    bool temp = _enterHACalMode;
                    _enterHACalMode = value;
                    _ = Task.Factory.StartNew(() =>
                    {
                        // Mirrors the enter branch: the field is already false, and a failed exit
                        // puts back the value held before this call.
                        InstrumentCommand ic = Instrument.SendCommand(new TmaHAExitHumidityAccessoryCalibrationMode());
                        if (ic.Result != InstrumentCommandResult.Success)
                        {
                            Instrument.Log.Debug("Failed to exit HA Calibration Mode: " + ic.Result.ToString(), false, null);
                            _enterHACalMode = temp;
                            RaisePropertyChanged(nameof(EnterHACalMode));
                        }
                    });

                    RaisePropertyChanged(nameof(EnterHACalMode));
                }
            }
        }
    }
}
