using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercurySdt.ProcedureClasses;
using CalroVex.Common.MercuryDeviceSupport;


namespace CalroVex.InstrumentMercurySdt.Nodes
{
    public class SDTCortexNode : MercuryCortexNode, ISDTCortex
    {
        private MercuryExothermDirectionEnum _exothermDirection = MercuryExothermDirectionEnum.ExothermDown;
        private MercuryThermocoupleTypeEnum _thermocoupleType = MercuryThermocoupleTypeEnum.R;
        private bool _isHiResEnabled = false;
        private SampleModeEnum _samplingMode = SampleModeEnum.SINGLE;
        /// <summary>
        /// The limits start fully open until Init reads them from the instrument or applies the
        /// 25/1500 defaults.
        /// </summary>
        private float _lowSoftLimit = Single.MinValue;
        private float _highSoftLimit = Single.MaxValue;

        public SDTCortexNode(IMercuryInstrument instrument) : base(instrument)
        {
            //ExothermDirection Commands
            Instrument.AddCommandDefinition(
                new SDTCmdGetExothermDownCommand(),
                new SDTCmdGetExothermDownResponse()
                );
            Instrument.AddCommandDefinition(
                new SDTCmdSetExothermDownCommand());

            //Weight Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetWeightCalibrationCommand());

            //Is Hi-Res Enabled Command
            Instrument.AddCommandDefinition(
                new SDTCmdIsHiResEnabledCommand(),
                new SDTCmdIsHiResEnabledCommandResponse()
                );

            //Upload Weight Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetWeightCalibrationCommand(),
                new SDTCmdGetWeightCalibrationResponse()
                );


            //Heat Flow Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetHeatFlowCalibrationCommand());

            //Upload Heat Flow Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetHeatFlowCalibrationCommand(),
                new SDTCmdGetHeatFlowCalibrationResponse()
                );


            //DeltaT Baseline Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetDeltaTBaselineCalibrationCommand());

            //Upload DeltaT Baseline Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetDeltaTBaselineCalibrationCommand(),
                new SDTCmdGetDeltaTBaselineCalibrationResponse()
                );


            //Temperature Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetTemperatureCalibrationCommand());

            //Upload Temperature Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetTemperatureCalibrationCommand(),
                new SDTCmdGetTemperatureCalibrationResponse()
                );

            //Heat Capacity Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetRevHeatCapacityCalibrationCommand());

            //Upload Heat Capacity Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetRevHeatCapacityCalibrationCommand(),
                new SDTCmdGetRevHeatCapacityCalibrationResponse()
                );


            //K-Cell Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetKCellCalibrationCommand());

            //Upload K-Cell Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetKCellCalibrationCommand(),
                new SDTCmdGetKCellCalibrationResponse()
                );



            //Dual Delta T Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetDualDeltaTCalibrationCommand());

            //Upload Dual Delta T Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetDualDeltaTCalibrationCommand(),
                new SDTCmdGetDualDeltaTCalibrationResponse()
                );


            //Dual Weight Calibration Commands
            Instrument.AddCommandDefinition(new SDTCmdSetDualWeightCalibrationCommand());

            //Upload Dual Weight Calibration
            Instrument.AddCommandDefinition(
                new SDTCmdGetDualWeightCalibrationCommand(),
                new SDTCmdGetDualWeightCalibrationResponse()
                );


            // New dict style commands that are supported by all nodes in the thermal instrument need to be added to the configuration routines defined in SDTInstrument.
            // All other commands specific to the SDTInstrument, needs to be added here to this node.

            //Modify Procedure Command
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SDTCmdModifyProcedureCommand", new SDTCmdModifyProcedureCommand())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Upload Modified Procedure Command
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetModifiedProcedureAction",
                new MercuryGenericGet(0x03000001u, "SDTCmdGetModifiedProcedureAction"),
                new SDTCmdModifyProcedureCommand())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Set Ecal
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SDTCmdSetEcalCommand", new SDTCmdSetEcalCommand())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Get Ecal
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetEcalCommand",
                new SDTCmdGetEcalCommand(),
                new SDTCmdGetEcalResponse())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Set Room Temp
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SDTCmdSetRoomTempCommand", new SDTCmdSetRoomTempCommand())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Get Converted Room Temp
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetRoomTempCommand",
                new SDTCmdGetRoomTempCommand(),
                new SDTCmdGetRoomTempResponse())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Get Raw Room Temp
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Get, "SDTCmdGetFurnaceRoomTempCommand",
                new SDTCmdGetFurnaceRoomTempCommand(),
                new SDTCmdGetFurnaceRoomTempResponse())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Set Thermocouple Type Command
            Instrument.CommandDefinitions.Add(new CommandDefinition(InstrumentCommandType.Set, "SDTCmdSetThermocoupleTypeCommand", new SDTCmdSetThermocoupleTypeCommand())
            {
                //Commands such as ModifyProcedure can take a long time on the instrument, so use a very long response timeout of 10 seconds
                ResponseTimeout = 10000
            });

            //Get Thermocouple TYpe
            Instrument.AddCommandDefinition(
                new SDTCmdGetThermocoupleTypeCommand(),
                new SDTCmdGetThermocoupleTypeResponse()
                );

            //Set Sample Mode Command
            Instrument.AddCommandDefinition(
                new SDTCmdSetSampleModeCommand());

            //Get Sample Mode Command
            Instrument.AddCommandDefinition(
                new SDTCmdGetSampleModeCommand(),
                new SDTCmdGetSampleModeResponse()
                );

            //Set Soft Limit Command
            Instrument.AddCommandDefinition(
                new SDTCmdSetSoftTempLimits());

            //Get Soft Limit Command
            Instrument.AddCommandDefinition(
                new SDTCmdGetSoftTempLimits(),
                new SDTCmdGetSoftTempLimitsResponse()
                );

            //Get Cell Constants Spline
            Instrument.AddCommandDefinition(
                new SDTCmdGetCellConstantsSplineCommand(),
                new SDTCmdGetCellConstantsSplineResponse()
                );

            // Each calibration type pairs a get and a set request. Every get skips property 1, so
            // that property is left out of what is read back.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>
            {
                {CalibrationTypes.Ecal, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetEcalCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetEcalCommand()
                }},

                {CalibrationTypes.RoomTemperature, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetRoomTempCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetRoomTempCommand()
                }},

                {CalibrationTypes.Weight, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetWeightCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetWeightCalibrationCommand()
                }},

                {CalibrationTypes.HeatFlow, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetHeatFlowCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetHeatFlowCalibrationCommand()
                }},

                {CalibrationTypes.Baseline, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetDeltaTBaselineCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetDeltaTBaselineCalibrationCommand()
                }},

                {CalibrationTypes.Temperature, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetTemperatureCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetTemperatureCalibrationCommand()
                }},

                {CalibrationTypes.KCell, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetKCellCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetKCellCalibrationCommand()
                }},
                {CalibrationTypes.RevCp, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetRevHeatCapacityCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetRevHeatCapacityCalibrationCommand()
                }},

                {CalibrationTypes.DualDeltaT, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetDualDeltaTCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetDualDeltaTCalibrationCommand()
                }},

                {CalibrationTypes.DualWeight, new MercuryCalibrationCommand()
                {
                    GetRequest = new SDTCmdGetDualWeightCalibrationCommand()
                    {
                        IgnoreList = new List<uint>()
                        {
                            //this is the Poly Cell Constants property, we don't want to include it, only get Spline
                            1u
                        }
                    },
                    SetRequest = new SDTCmdSetDualWeightCalibrationCommand()
                }}
            };
        }



        public override bool UnloadPansEndOfSequence
        {
            get { return base.UnloadPansEndOfSequence; }
            set
            {
                base.UnloadPansEndOfSequence = value;
                // OpenFurnaceEndSequence is a view of this same value, so its listeners are told
                // here too. Otherwise a change made through the base name would not refresh
                // bindings on the alias.
                RaisePropertyChanged(nameof(OpenFurnaceEndSequence));
            }
        }

        #region ISDTCortex Implementation



        public MercuryExothermDirectionEnum ExothermDirection
        {
            get { return _exothermDirection; }
            set
            {
                SDTCmdSetExothermDownCommand exothermDResp = new SDTCmdSetExothermDownCommand();
                exothermDResp.ExothermDirection = value;

                CalroVex.MercuryDeviceSupport.InstrumentCommand resp = Instrument.SendCommand(exothermDResp);
                // The field only changes once the instrument accepts the value, so the getter
                // reflects the last confirmed state. A failure is silent here; unlike
                // SamplingMode, nothing is logged.
                if (resp.Result != InstrumentCommandResult.Success)
                {
                    return;
                }

                // The command is sent before the equality check, so setting the current value
                // still reaches the instrument. The log entry and change event fire only on a real
                // change.
                if (_exothermDirection == value)
                {
                    return;
                }
                _exothermDirection = value;

                Instrument.Log.Info((ushort)EventId.ExoThermDownSet,
                    String.Format(global::CalroVex.ThermalResources.Properties.Resources.ExothermDirectionChanged,
                        value));
                RaisePropertyChanged(nameof(ExothermDirection));
            }
        }

        public MercuryThermocoupleTypeEnum ThermocoupleType
        {
            get { return _thermocoupleType; }
            set
            {
                SDTCmdSetThermocoupleTypeCommand ThermocoupleTypeResp = new SDTCmdSetThermocoupleTypeCommand();
                ThermocoupleTypeResp.ThermocoupleType = value;

                CalroVex.MercuryDeviceSupport.InstrumentCommand resp = Instrument.SendCommand(ThermocoupleTypeResp);
                if (resp.Result != InstrumentCommandResult.Success)
                {
                    return;
                }

                // The command is sent even when the value is unchanged. Only the log entry and the
                // notification are skipped.
                if (_thermocoupleType == value)
                {
                    return;
                }

                _thermocoupleType = value;

                Instrument.Log.Info((ushort) EventId.sdtThermocoupleTypeChanged,
                    String.Format(global::CalroVex.ThermalResources.Properties.Resources.ThermocoupleTypeChanged,
                        value));
                RaisePropertyChanged(nameof(ThermocoupleType));
            }
        }

        public SampleModeEnum SamplingMode
        {
            get { return _samplingMode; }
            set
            {
                SDTCmdSetSampleModeCommand SetSampleModeResp = new SDTCmdSetSampleModeCommand();
                SetSampleModeResp.Mode = value;

                CalroVex.MercuryDeviceSupport.InstrumentCommand resp = Instrument.SendCommand(SetSampleModeResp);
                if (resp.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the sampling mode: " + resp.Result);
                    return;
                }

                // The command has already been sent by this point. The check only avoids a
                // redundant log entry and change event.
                if (_samplingMode == value)
                {
                    return;
                }

                _samplingMode = value;

                Instrument.Log.Info((ushort)EventId.InstrumentSamplingModeSet,
                    String.Format(global::CalroVex.ThermalResources.Properties.Resources.SamplingModeChanged,
                        value));
                RaisePropertyChanged(nameof(SamplingMode));
            }
        }

        public Boolean OpenFurnaceEndSequence
        {
            get { return (UnloadPansEndOfSequence); }
            set
            {
                // Writing through the override raises the alias notification once there, and then
                // once again here, so listeners get it twice.
                UnloadPansEndOfSequence = value;
                RaisePropertyChanged(nameof(OpenFurnaceEndSequence));
            }
        }
        #endregion


        public float LowSoftLimit
        {
            get { return _lowSoftLimit; }
            set
            {
                // The early return stops a command from being sent when the value is unchanged.
                // Because of it, re-applying the same value never re-syncs the instrument.
                if (value == _lowSoftLimit)
                {
                    return;
                }
                SDTCmdSetSoftTempLimits e = new SDTCmdSetSoftTempLimits();

                e.Low = value;
                // The firmware command carries both limits, so the cached high limit is sent along
                // with the new low one. That cached value must already be current, or the high
                // limit on the instrument would be changed as well.
                e.High = _highSoftLimit;

                CalroVex.MercuryDeviceSupport.InstrumentCommand resp = Instrument.SendCommand(e);
                if (resp.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the soft limits command: " + resp.Result);
                    return;
                }

                if (_lowSoftLimit == value)
                {
                    return;
                }

                _lowSoftLimit = value;

                Instrument.Log.Info((ushort)EventId.LowSoftLimitChanged,
                    String.Format(global::CalroVex.ThermalResources.Properties.Resources.LowSoftLimitChanged, value));
                RaisePropertyChanged(nameof(LowSoftLimit));
            }
        }

        public float HighSoftLimit
        {
            get { return _highSoftLimit; }
            set
            {
                if (value == _highSoftLimit)
                {
                    return;
                }

                SDTCmdSetSoftTempLimits e = new SDTCmdSetSoftTempLimits();

                // The counterpart of the low setter: the cached low limit is re-sent with the new
                // high one.
                e.Low = _lowSoftLimit;
                e.High = value;

                CalroVex.MercuryDeviceSupport.InstrumentCommand resp = Instrument.SendCommand(e);
                if (resp.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set the soft limits command: " + resp.Result);
                    return;
                }

                if (_highSoftLimit == value)
                {
                    return;
                }

                _highSoftLimit = value;

                Instrument.Log.Info((ushort)EventId.HighSoftLimitChanged,
                    String.Format(global::CalroVex.ThermalResources.Properties.Resources.HighSoftLimitChanged, value));
                Instrument.Log.Debug("Instrument soft limits changed to: Lower: " + LowSoftLimit + " Upper: " + HighSoftLimit);
                RaisePropertyChanged(nameof(HighSoftLimit));
            }
        }

        #region Procedure Operations
        /// <summary>
        /// With a callback, the request runs on a background task and the method returns null at
        /// once; the result arrives only through onCompletion. With no callback, the call blocks
        /// and returns the procedure, or null on failure or when the response has a different type.
        /// </summary>
        public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {

                    MercuryGenericGet getModified = new MercuryGenericGet(0x03000001u,
                        "SDTCmdGetModifiedProcedureAction");
                    // Failure notification is turned off, so a failed fetch only yields null or
                    // false rather than raising a communications fault.
                    getModified.NotifyCommunicationsFailure = false;

                    InstrumentCommand resp = Instrument.SendCommand(getModified);
                    if (resp.Result == InstrumentCommandResult.Success)
                    {
                        // If the response is not a SDTCmdModifyProcedureCommand, the callback gets
                        // true with a null procedure.
                        SDTCmdModifyProcedureCommand modifiedProcedure = resp.Response as SDTCmdModifyProcedureCommand;
                        if (onCompletion != null)
                        {
                            onCompletion(true, modifiedProcedure);
                        }
                    }
                    else if (onCompletion != null)
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                MercuryGenericGet getModified = new MercuryGenericGet(0x03000001u,
                    "SDTCmdGetModifiedProcedureAction");
                getModified.NotifyCommunicationsFailure = false;

                InstrumentCommand resp = Instrument.SendCommand(getModified);
                if (resp.Result == InstrumentCommandResult.Success)
                {
                    procedure = (resp.Response as SDTCmdModifyProcedureCommand);
                }
            }

            return procedure;
        }

        /// <summary>
        /// This follows the same async-or-blocking contract as GetModifiedProcedure, but it uses
        /// the initial-procedure id and leaves communication failure notification on.
        /// </summary>
        public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {

                    InstrumentCommand resp = Instrument.SendCommand(new MercuryGenericGet(
                        0x03000000u, "SDTCmdGetProcedureAction"));
                    if (resp.Result == InstrumentCommandResult.Success)
                    {
                        IMercuryProcedure procedureTemp = resp.Response as IMercuryProcedure;
                        if (onCompletion != null)
                        {
                            onCompletion(true, procedureTemp);
                        }
                    }
                    else if (onCompletion != null)
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                InstrumentCommand resp = Instrument.SendCommand(new MercuryGenericGet(
                    0x03000000u, "SDTCmdGetProcedureAction"));
                if (resp.Result == InstrumentCommandResult.Success)
                {
                    procedure = resp.Response as IMercuryProcedure;
                }
            }

            return procedure;
        }
        #endregion

        #region Settings
        public override bool IsHiResEnabled
        {
            get { return _isHiResEnabled; }
            protected set
            {
                // Notification and logging happen only on an actual change. The setter is
                // protected, so only reads from the instrument update it.
                if (_isHiResEnabled == value)
                {
                    return;
                }

                Instrument.Log.Debug("Instrument property IsHiResEnabled changed to: " + value);
                _isHiResEnabled = value;
                RaisePropertyChanged(nameof(IsHiResEnabled));
            }
        }

        public override bool IsDtaEnabled
        {
            get { return false; }  //dta is never enabled in SDT instrument
            protected set
            {
            }
        }
        #endregion

        public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
        {
            //We can use the id field to handle action codes in SDT firmware.
            //The tweaking table and ModifyProcedure screen doesn't use it, so it will end up using that behavior.
            //When ModifyProcedure is used by the runfromfile function then we change the id field to have more information
            //and add an action code. During configuration a different path is chosen. 
            uint temp = procedure.Id;
            // The command id is overwritten with an action code before sending and put back after
            // the send completes. The caller's procedure object is therefore changed until the
            // background send finishes, so it must not be reused or read for its Id meanwhile.
            procedure.Id = 0x03010001u;

            Task.Factory.StartNew(() =>
            {
                // The id is set again inside the task because the caller could change procedure.Id
                // between scheduling and running. Without this the send could go out under the
                // wrong action code.
                procedure.Id = 0x03010001u;
                InstrumentCommand resp = Instrument.SendCommand(procedure);

                if (onCompletion != null)
                {
                    onCompletion(resp.Result == InstrumentCommandResult.Success, resp);
                }

                // The original id is restored only after the send and the callback have run, so
                // the callback still sees the action-code id on the procedure.
                procedure.Id = temp;
            });

            // This always returns true, because the send runs in the background. Success or
            // failure is reported only through onCompletion, and with no callback a failure goes
            // unseen.
            return (true);
        }

        #region Node Startup Operations
        /// <summary>
        /// StartInit is called before the base init, and EndInit only at the end of the task after
        /// every read has run. Consumers waiting for init therefore see all of these values
        /// settled. If any step throws, EndInit is never reached.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {

                InstrumentCommand resp =
                    Instrument.SendCommand(new SDTCmdGetExothermDownCommand());

                if (resp.Result == InstrumentCommandResult.Success)
                {
                    // The response is used without a null check, so a successful result must carry
                    // this exact response type.
                    SDTCmdGetExothermDownResponse response = resp.Response as SDTCmdGetExothermDownResponse;

                    // The field is set directly so that the setter does not send the value
                    // straight back to the instrument.
                    if (_exothermDirection != response.ExothermDirection)
                    {
                        _exothermDirection = response.ExothermDirection;
                        RaisePropertyChanged(nameof(ExothermDirection));
                    }
                }

                resp =
                    Instrument.SendCommand(new SDTCmdGetThermocoupleTypeCommand());

                if (resp.Result == InstrumentCommandResult.Success)
                {
                    SDTCmdGetThermocoupleTypeResponse response =
                        resp.Response as SDTCmdGetThermocoupleTypeResponse;

                    if (_thermocoupleType != response.ThermocoupleType)
                    {
                        _thermocoupleType = response.ThermocoupleType;
                        RaisePropertyChanged(nameof(ThermocoupleType));
                    }
                }

                //Get is hires (this property is only enabled for G49E)
                resp = Instrument.SendCommand(new SDTCmdIsHiResEnabledCommand());
                if (resp.Result == InstrumentCommandResult.Success)
                {
                    SDTCmdIsHiResEnabledCommandResponse response = resp.Response as SDTCmdIsHiResEnabledCommandResponse;

                    // IsHiResEnabled is read both here and in GetAuthorizedOptions. Whichever
                    // finishes last wins, but both take the same source.
                    if ((response != null) && (IsHiResEnabled != response.IsEnabled))
                    {
                        IsHiResEnabled = response.IsEnabled;
                    }
                }

                resp = Instrument.SendCommand(new SDTCmdGetSampleModeCommand());
                if (resp.Result == InstrumentCommandResult.Success)
                {
                    SDTCmdGetSampleModeResponse response = resp.Response as SDTCmdGetSampleModeResponse;

                    if ((response != null) && (SamplingMode != response.Mode))
                    {
                        // The backing field is written directly so that reading the mode at
                        // startup does not send a set-mode command.
                        _samplingMode = response.Mode;
                        RaisePropertyChanged(nameof(SamplingMode));
                    }
                }

                resp = Instrument.SendCommand(new SDTCmdGetSoftTempLimits());

                if (resp.Result == InstrumentCommandResult.Success)
                {
                    SDTCmdGetSoftTempLimitsResponse response = resp.Response as SDTCmdGetSoftTempLimitsResponse;

                    _highSoftLimit = (response.High == 1.01e+37f) ? 1500.0f : response.High;

                    // A value of 1.01e+37 from the instrument is treated as "no limit set", so a
                    // default of 25 is used instead. Comparing with == works only because the
                    // value arrives as the exact same float.
                    if (response.Low == 1.01e+37f)
                    {
                        // This assignment goes through the property setter, so it sends the limit
                        // back to the instrument together with the current high limit. The high
                        // field is filled in beforehand, so that send carries the high limit above.
                        LowSoftLimit = 25f;
                    }
                    else
                    {
                        LowSoftLimit = response.Low;
                    }

                    // The same marker value for the high limit gives a default of 1500.
                    if (response.High == 1.01e+37f)
                    {
                        HighSoftLimit = 1500.0f;
                    }
                    else
                    {
                        HighSoftLimit = response.High;
                    }
                    RaisePropertyChanged(nameof(HighSoftLimit));

                }
                else
                {
                    // When the read fails the fields are written directly and nothing is sent to
                    // the instrument. The change events are raised by hand because the setters are
                    // bypassed.
                    _lowSoftLimit = 25f; // set to a safe lower limit
                    _highSoftLimit = 1500f;
                    RaisePropertyChanged(nameof(LowSoftLimit));
                    RaisePropertyChanged(nameof(HighSoftLimit));
                }

                EndInit();
            });
        }

        /// <summary>
        /// This runs the same hi-res query as Init, from the authorised-options path, with an empty
        /// completion callback.
        /// </summary>
        public override void
            GetAuthorizedOptions() //This is the first node to be initialized so the trigger to read the hi-res switches resides.
        {
            base.GetAuthorizedOptions();

            StartNew<InstrumentCommand>(() =>
            {
                //Get is hires (this property is only enabled for G49E)
                InstrumentCommand resp = Instrument.SendCommand(new SDTCmdIsHiResEnabledCommand());
                if (resp.Result == InstrumentCommandResult.Success)
                {
                    SDTCmdIsHiResEnabledCommandResponse response = resp.Response as SDTCmdIsHiResEnabledCommandResponse;

                    if ((response != null) && (IsHiResEnabled != response.IsEnabled))
                    {
                        IsHiResEnabled = response.IsEnabled;
                    }
                }

                return (resp);
            }, (ic) =>
            {
            });
        }
        #endregion

        #region Signals 
        /// <summary>
        /// In single-sample mode, the DSC and single-sample TGA lists are merged and duplicates
        /// removed. For example, {1,2} plus {2,3} gives {1,2,3}. In dual mode, the shared list
        /// instance is returned rather than a copy, so callers must not modify it.
        /// </summary>
        public override List<int> GetModulatedBasicSignals()
        {
            if (SamplingMode == SampleModeEnum.SINGLE)
            {
                List<int> combinedList = new List<int>();

                combinedList.AddRange(SdtSignalLists.ModulatedDSCList);

                combinedList.AddRange(SdtSignalLists.SingleModeModulatedTGAList);

                return combinedList.Distinct().ToList();
            }
            else
            {
                return SdtSignalLists.DualModeModulatedTGAList;
            }
        }


        /// <summary>
        /// Dual-sample mode has no extended modulated signals, so an empty list is returned.
        /// </summary>
        public override List<int> GetModulatedExtendedSignals()
        {
            if (SamplingMode == SampleModeEnum.SINGLE)
            {
                List<int> combinedList = new List<int>();

                combinedList.AddRange(SdtSignalLists.ModulatedDSCExtendedList);

                combinedList.AddRange(SdtSignalLists.ExtendedSingleSampleMTGAList);

                return combinedList.Distinct().ToList();
            }
            else
            {
                return new List<int>();
            }
        }


        public override List<int> GetBasicSignals()
        {
            // This returns the shared list instances themselves, not copies.
            return SamplingMode == SampleModeEnum.SINGLE ? SdtSignalLists.FundamentalList : SdtSignalLists.FundamentalDualSampleList;
        }

        /// <summary>
        /// The fundamental extended signals are always included. The single-sample extras are added
        /// only in SINGLE mode, and duplicates are removed.
        /// </summary>
        public override List<int> GetExtendedSignals()
        {
            List<int> combinedList = new List<int>();
            combinedList.AddRange(SdtSignalLists.FundamentalExtended);
            if (SamplingMode == SampleModeEnum.SINGLE)
            {
                combinedList.AddRange(SdtSignalLists.ExtendedSingleSampleList);
            } 

            return combinedList.Distinct().ToList();
        }
        #endregion

        
    }
}
