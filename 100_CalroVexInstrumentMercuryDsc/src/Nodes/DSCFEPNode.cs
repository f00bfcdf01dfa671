/*
 * Represents one instrument node that keeps a local copy of its cooler type, cell information,
 * standby temperature, flange temperature and firmware revision, and keeps that copy in step with
 * the device. The constructor registers this node's commands, statuses and calibration get/set
 * pairs with the instrument. Init reads the current values in the background, and most setters
 * send a command and change the cached value only when the device reports Passed. StatusReceived
 * takes in pushed critical statuses and re-reads the standby temperature when the matching action
 * status arrives. The four cell properties share one cached cell-info command and always rebuild
 * it as a whole.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    public class DSCFEPNode : MercuryFEPNode
    {
        /// <summary>
        /// Stays Ambient until Init reads the device's cooler type or the setter gets a Passed
        /// result.
        /// </summary>
        private MercuryCoolerTypeEnum _coolerType = MercuryCoolerTypeEnum.Ambient;
        /// <summary>
        /// Last confirmed cell info. CellType, CellSerialNumber, ThermocoupleSelection and
        /// HeaterTcType all read from it. Each of them writes by building a new command that copies
        /// the other three fields.
        /// </summary>
        private DSCCmdSetFEPCellInfoCommand _cellInfo = new DSCCmdSetFEPCellInfoCommand();
        private float _flangeTemperature;
        /// <summary>
        /// Starts as an empty status and is replaced by each critical status that StatusReceived
        /// gets.
        /// </summary>
        private DSCFEPCriticalStatus _criticalStatus = new DSCFEPCriticalStatus();
        private int _firmwareRev;


        public DSCFEPNode(IMercuryInstrument instrument) : base(instrument)
        {
            // Registers this node's critical status type with the instrument; StatusReceived
            // handles instances of it.
            Instrument.AddStatusDefinition(this, new DSCFEPCriticalStatus());

            // Register Generic Actions
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x01016000, "GenericAction"), null);
            // The generic action 0x01016000 registered just above is the one GotoStandby sends.
            Instrument.AddCommandDefinition(new DSCCmdSetFEPStandbyTemperatureCommand(), null);
            Instrument.AddCommandDefinition(new DSCCmdGetFEPStandbyTemperatureCommand(), new DSCCmdGetFEPStandbyTemperatureResponse());
            Instrument.AddCommandDefinition(new DSCCmdSetFEPCellInfoCommand(), null);
            Instrument.AddCommandDefinition(new DSCCmdGetFEPCellInfoCommand(), new DSCCmdGetFEPCellInfoResponse());
            // Action statuses with id 0x01016001 make StatusReceived re-read the standby
            // temperature from the device.
            Instrument.AddActionStatusDefinition(this, new MercuryGenericAction(0x01016001, "DSCCmdSetFEPStandbyTemperatureCommand"));

            // Calibration Commands
            Instrument.AddCommandDefinition(new DSCCmdSetFEPressureCalCommand(null), null);
            // The generic action 0x01016007 is the one TurnOffHeaterControl sends.
            Instrument.AddCommandDefinition(new MercuryGenericAction(0x01016007, "GenericAction"), null);
            Instrument.AddCommandDefinition(new DSCCmdGetFEPressureCalCommand(), new DSCCmdGetFEPressureCalResponse());
            Instrument.AddCommandDefinition(new DSCCmdGetFEPFWRevCommand(), new DSCCmdGetFEPFWRevResponse());
            Instrument.AddCommandDefinition(new DSCCmdSetFEPFWRevCommand(), null);

            // Maps each supported calibration type to its read request and write request. Every
            // read request carries an IgnoreList holding 1u, and every write request is built with
            // a null argument.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>()
            {
                {
                    CalibrationTypes.Ecal, new MercuryCalibrationCommand
                    {
                        GetRequest = new DSCCmdGetFEPEcalCommand()
                        {
                            IgnoreList = new List<uint>() { 1u }
                        },
                        SetRequest = new DSCCmdSetFEPEcalCommand(null)
                    }
                },
                {
                    CalibrationTypes.PressureCell, new MercuryCalibrationCommand
                    {
                        GetRequest = new DSCCmdGetFEPressureCalCommand()
                        {
                            IgnoreList = new List<uint>() { 1u }
                        },
                        SetRequest = new DSCCmdSetFEPressureCalCommand(null)
                    }
                },
                {
                    CalibrationTypes.ExtEcal, new MercuryCalibrationCommand
                    {
                        GetRequest = new DSCCmdGetFEPExtendedEcalCommand()
                        {
                            IgnoreList = new List<uint>() { 1u }
                        },
                        SetRequest = new DSCCmdSetFEPExtendedEcalCommand(null)
                    }
                }
            };
        }

        public MercuryCoolerTypeEnum CoolerType
        {
            get => _coolerType;
            set
            {
                // The command is sent synchronously. A failed send is only logged, and the getter
                // keeps returning the old value.
                DSCCmdSetFEPCoolerTypeCommand cmd = new DSCCmdSetFEPCoolerTypeCommand();
                cmd.CoolerType = value;
                var res = Instrument.SendCommand(cmd);

                if (res.Result == InstrumentCommandResult.Passed)
                {
                    // Revalidation and the change notification happen only when the device
                    // accepted the value and it actually differs from the cached one.
                    if (_coolerType != value)
                    {
                        _coolerType = value;
                        Instrument.ValidateInstrumentCanRun();
                        RaisePropertyChanged();
                    }
                }
                else
                {
                    Instrument.Log.Debug("Failed to set cooler type to " + value + " Result: " + res.Result);
                }
            }
        }

        public CellTypes CellType
        {
            get => CellInfo.CellType;
            set
            {
                // Assigning through CellInfo sends the full cell-info command, so the other three
                // fields are copied from their current values to keep them unchanged on the
                // device.
                CellInfo = new DSCCmdSetFEPCellInfoCommand
                {
                    HeaterTcType = HeaterTcType,
                    ThermocoupleType = ThermocoupleSelection,
                    CellSerialNumber = CellSerialNumber,
                    CellType = value
                };

                RaisePropertyChanged();
                Instrument.ValidateInstrumentCanRun();
            }
        }

      

        public override string CellSerialNumber
        {
            get => CellInfo.CellSerialNumber;
            set
            {
                // Strips characters that are invalid in file names, so "AB/12" becomes "AB12". A
                // null value throws ArgumentNullException from Where.
                char[] invalidFileCharacters = Path.GetInvalidFileNameChars();
                string result = new string(value.Where(x => !invalidFileCharacters.Contains(x)).ToArray());
                
                CellInfo = new DSCCmdSetFEPCellInfoCommand
                {
                    HeaterTcType = HeaterTcType,
                    ThermocoupleType = ThermocoupleSelection,
                    CellSerialNumber = result,
                    CellType = CellType
                };

                RaisePropertyChanged();
            }
        }

        public ThermocoupleType ThermocoupleSelection
        {
            get => CellInfo.ThermocoupleType;
            set
            {
                CellInfo = new DSCCmdSetFEPCellInfoCommand
                {
                    HeaterTcType = HeaterTcType,
                    ThermocoupleType = value,
                    CellSerialNumber = CellSerialNumber,
                    CellType = CellType
                };

                RaisePropertyChanged();
            }
        }

        public ThermocoupleType HeaterTcType
        {
            get => CellInfo.HeaterTcType;
            set
            {
				CellInfo = new DSCCmdSetFEPCellInfoCommand
                {
                    HeaterTcType = value,
                    ThermocoupleType = ThermocoupleSelection,
                    CellSerialNumber = CellSerialNumber,
                    CellType = CellType
                };

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Every cell-property setter goes through here. The setter sends a copy of the assigned
        /// command, and _cellInfo is replaced in the callback only when the result is Passed.
        /// </summary>
        private DSCCmdSetFEPCellInfoCommand CellInfo
        {
            get => _cellInfo;
            set
            {
                DSCCmdSetFEPCellInfoCommand cmd = new DSCCmdSetFEPCellInfoCommand
                {
                    HeaterTcType = value.HeaterTcType,
                    ThermocoupleType = value.ThermocoupleType,
                    CellSerialNumber = value.CellSerialNumber,
                    CellType = value.CellType
                };

                Instrument.SendCommand(cmd, ic =>
                {
                    if (ic.Result == InstrumentCommandResult.Passed)
                    {
                        // Revalidation and notification run only when the confirmed value differs
                        // from the cached one; a failure is only logged.
                        if (_cellInfo != value)
                        {
                            _cellInfo = value;
                            Instrument.ValidateInstrumentCanRun();
                            RaisePropertyChanged();
                        }
                    }
                    else
                    {
                        Instrument.Log.Debug("Failed setting the Cell Info command: " + ic.Result);
                    }
                });
            }
        }

        public float FlangeTemperature
        {
            get => _flangeTemperature;
            // Set only from StatusReceived. Equal readings are skipped, so repeated statuses raise
            // no notification.
            private set
            {
                if (_flangeTemperature == value) return;

                _flangeTemperature = value;
                RaisePropertyChanged();
            }
        }

        public DSCFEPCriticalStatus CriticalStatus
        {
            get => _criticalStatus;
            // Has no equality check, so every critical status received raises a notification.
            private set
            {
                _criticalStatus = value;
                RaisePropertyChanged();
            }
        }

        public override void Init()
        {
            // The base class initializes first. The device queries below run on a background task,
            // so Init returns before any value is loaded.
            base.Init();

            Task.Factory.StartNew(() =>
            {
                // Cooler type
                InstrumentCommand response = Instrument.SendCommand(new DSCCmdGetFEPCoolerTypeCommand());
                // Each query is handled on its own. A failed query leaves that value at its
                // default and does not stop the later ones.
                if (response.Result == InstrumentCommandResult.Passed)
                {
                    DSCCmdGetFEPCoolerTypeResponse res = response.Response as DSCCmdGetFEPCoolerTypeResponse;

                    // The field is written directly rather than through CoolerType, so loading the
                    // value does not send a set command back to the device.
                    _coolerType = res.CoolerType;
                    RaisePropertyChanged(nameof(CoolerType));
                }

                // Standby Temperature
                response = Instrument.SendCommand(new DSCCmdGetFEPStandbyTemperatureCommand());
                if (response.Result == InstrumentCommandResult.Passed)
                {
                    DSCCmdGetFEPStandbyTemperatureResponse res = response.Response as DSCCmdGetFEPStandbyTemperatureResponse;

                    _standbyTemperature = res.StandbyTemp;
                    RaisePropertyChanged(nameof(StandbyTemperature));
                }

                //Firmware Revision
                response = Instrument.SendCommand(new DSCCmdGetFEPFWRevCommand());
                if (response.Result == InstrumentCommandResult.Passed)
                {
                    DSCCmdGetFEPFWRevResponse res = response.Response as DSCCmdGetFEPFWRevResponse;

                    // The device reports the revision as an unsigned value, and it is cast to int
                    // for the property.
                    _firmwareRev = (int)res.Rev;
                    RaisePropertyChanged(nameof(FirmwareRev));
                }

                // Cell Info
                response = Instrument.SendCommand(new DSCCmdGetFEPCellInfoCommand());
                if (response.Result == InstrumentCommandResult.Passed)
                {
                    DSCCmdGetFEPCellInfoResponse res = response.Response as DSCCmdGetFEPCellInfoResponse;

                    // The cached cell info is replaced directly, bypassing the CellInfo setter, so
                    // nothing is sent back. Because of that, each dependent property is notified
                    // by hand.
                    _cellInfo = new DSCCmdSetFEPCellInfoCommand
                    {
                        CellSerialNumber = res.CellSerialNumber,
                        ThermocoupleType = res.ThermocoupleType,
                        HeaterTcType = res.HeaterTcType,
                        CellType = res.CellType
                    };
                
                    RaisePropertyChanged(nameof(ThermocoupleSelection));
				    RaisePropertyChanged(nameof(HeaterTcType));
				    RaisePropertyChanged(nameof(CellType));
				    RaisePropertyChanged(nameof(CellSerialNumber));
				    Instrument.ValidateInstrumentCanRun();
                }
            });
        }

        public override float StandbyTemperature
        {
            get => base.StandbyTemperature;
            set
            {
                // Updates the value optimistically: the field changes and listeners are told at
                // once, and the device is written afterwards on a background task.
                if (_standbyTemperature != value)
                {
                    var oldStandbyTemp = _standbyTemperature;
                    _standbyTemperature = value;
                    RaisePropertyChanged(nameof(StandbyTemperature));

                    // Send command to instrument in background
                    Task.Factory.StartNew(() =>
                    {
                        var cmd = new DSCCmdSetFEPStandbyTemperatureCommand
                        {
                            StandbyTemp = value
                        };

                        var ic = Instrument.SendCommand(cmd);
                        // On failure the earlier value is restored and announced again. For
                        // example, changing 25 to 40 shows 40 at once and falls back to 25 if the
                        // device rejects the command.
                        if (ic.Result != InstrumentCommandResult.Passed)
                        {
                            _standbyTemperature = oldStandbyTemp;
                            RaisePropertyChanged(nameof(StandbyTemperature));
                        }                       
                    });
                }
            }
        }

        public override bool GotoStandby()
        {
            // The action is sent without waiting for its result, so this method returns true
            // whatever the device does.
            Instrument.SendCommandAsync(new MercuryGenericAction(0x01016000, "GenericAction"));

            return true;
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // The base class handles the status first, and then the checks below add this node's
            // own handling.
            base.StatusReceived(status);

            if (status is DSCFEPCriticalStatus)
            {
                var ts = status as DSCFEPCriticalStatus;
                FlangeTemperature = ts.FlangeTemperature;

                // AtRequestedTemp is notified here only when its value changes.
                if (AtRequestedTemp != ts.AtRequestedTemp)
                {
                    AtRequestedTemp = ts.AtRequestedTemp;
                    RaisePropertyChanged(nameof(AtRequestedTemp));
                }

                CriticalStatus = status as DSCFEPCriticalStatus;
            }

            // Check for StandbyTemp changed
            if (status is MercuryActionStatus && (status as MercuryActionStatus).Command.Id == 0x01016001)
            {
                // Re-reads the standby temperature synchronously inside status handling. If the
                // read fails, the cached value is kept.
                var response = Instrument.SendCommand(new DSCCmdGetFEPStandbyTemperatureCommand());
                if (response.Result != InstrumentCommandResult.Passed)
                    return;
                
                var res = response.Response as DSCCmdGetFEPStandbyTemperatureResponse;
                _standbyTemperature = res.StandbyTemp;
                RaisePropertyChanged(nameof(StandbyTemperature));
            }
        }

        /// <summary>
        /// Sends action 0x01016007 synchronously and returns whether the device reported Passed;
        /// both results are logged.
        /// </summary>
        public bool TurnOffHeaterControl()
        {
            var result =
                Instrument.SendCommand(new MercuryGenericAction(0x01016007, "GenericAction"));

            if (result.Result == InstrumentCommandResult.Passed)
            {
                Instrument.Log.Debug("Heater Power Off command successfully sent to the instrument");
                return true;
            }

            Instrument.Log.Debug("Turn Heater Control Off command Failed: result = " + result.Result);
            return false;
        }

        public int FirmwareRev
        {
            get => _firmwareRev;
            set
            {
                DSCCmdSetFEPFWRevCommand cmd = new DSCCmdSetFEPFWRevCommand();
                // The int is cast to uint without a range check, so -1 would be sent as
                // 4294967295.
                cmd.Rev = (uint) value;
                var res = Instrument.SendCommand(cmd);

                if (res.Result == InstrumentCommandResult.Passed)
                {
                    // The cache and the notification change only after a Passed result with a
                    // different value; a failure is only logged.
                    if (_firmwareRev != value)
                    {
                        _firmwareRev = value;
                        RaisePropertyChanged();
                    }
                }
                else
                {
                    Instrument.Log.Debug("Failed to set FW Rev to " + value + " Result: " + res.Result);
                }
            }
        }
    }
}
