/*
 * Represents the TGA variant of the instrument's CORTEX node: it adds TGA command and status
 * definitions to the shared instrument, then keeps cached copies of hardware settings (exotherm
 * direction, bulb kit, heat exchanger, GDM instrument type, Hi-Res, DTA and inert pan) in step
 * with the device. Setters send a set command and update the cache and raise a property change
 * only after the instrument reports success. Init and StatusReceived refresh the cache by writing
 * fields directly, so reading state never sends a set command back. Procedure access uses generic
 * get requests by id, and each procedure method can run either synchronously or on a background
 * task with a completion callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.Common.MvvmApp.AppCommonPublicInterfaces;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTga.ProcedureClasses;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.Tga.Model.InstrumentService.InstrumentMercuryTypesTga.Actions.Commands.CORTEX;

namespace CalroVex.InstrumentMercuryTga.Nodes
{
    /// <summary>
    /// The Instrument "Mercury-TGA" specific Implementation of the CORTEX node object
    /// </summary>
    public class TGACortexNode : MercuryCortexNode, ITGACortex
    {
        #region Private Fields
        /// <summary>
        /// Cached Hi-Res module state, filled during Init and GetAuthorizedOptions through the
        /// protected setter of IsHiResEnabled.
        /// </summary>
        private bool _isHiResEnabled;

        /// <summary>
        /// Cached DTA sensor state; GetBasicSignals reads it to decide whether the extra DTA signal
        /// id is requested.
        /// </summary>
        private bool _isDtaEnabled;

        /// <summary>
        /// Starts as Unknown until Init reads the instrument's value or a successful set replaces
        /// it.
        /// </summary>
        private MercuryExothermDirectionEnum _exothermDirection = MercuryExothermDirectionEnum.Unknown;
        /// <summary>
        /// Starts at the enum default until Init or a successful set changes it.
        /// </summary>
        private MercuryTGABulbKitSelectionEnum _bulbKitSelection;
        /// <summary>
        /// Last heat exchanger state seen from a set, a get, an action status or an accessory
        /// status.
        /// </summary>
        private bool _heatExchangerOn = false;

        /// <summary>
        /// Changed only after the instrument accepts a set, or by the value read in Init.
        /// </summary>
        private GdmInstrumentTypes _gdmInstrumentType;
        /// <summary>
        /// Set from Init's inert pan query and from SetInertPanData.
        /// </summary>
        private bool _isInertPanTypeEnabled;
        #endregion //Private Fields

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrument">The MercuryTGA instrument</param>
        public TGACortexNode(IMercuryInstrument instrument) :  base(instrument)
        {

            #region Command Definitions

            //Add in Additional Mercury TGA specific commands
            Instrument.AddCommandDefinition(new TGACmdGetInitialWeightCommand(), new TGACmdGetInitialWeightResponse());
            // A null response marks a set command that returns no payload to parse.
            Instrument.AddCommandDefinition(new TGACmdSetTemperatureCalibrationCommand(), null);
            Instrument.AddCommandDefinition(new TGACmdGetTemperatureCalibrationCommand(),
                new TGACmdGetTemperatureCalibrationResponse());
            // The get and set calibration pairs registered here are the same request types listed
            // in SupportedCalibrations below.
            Instrument.AddCommandDefinition(new TGACmdSetDtaCalibrationCommand(), null);
            Instrument.AddCommandDefinition(new TGACmdGetDtaCalibrationCommand(),
                new TGACmdGetDtaCalibrationResponse());
            // Room temperature calibration is registered as its own get and set pair.
            Instrument.AddCommandDefinition(new TGACmdSetRoomTemperatureCommand(), null);
            // The set command is also registered as an action status below, so StatusReceived sees
            // it and can re-read the actual state.
            Instrument.AddCommandDefinition(new MercuryCmdSetHeatExchangerEnableCommand(), null);
            Instrument.AddCommandDefinition(new MercuryCmdGetHeatExchangerEnableCommand(),
                new MercuryCmdGetHeatExchangerEnableCommandResponse());
            Instrument.AddCommandDefinition(new TGACmdGetRoomTemperatureCommand(),
                new TGACmdGetRoomTemperatureResponse());
            Instrument.AddCommandDefinition(new TGACmdIsHiResEnabledCommand(),
                new TGACmdIsHiResEnabledCommandResponse());
            Instrument.AddCommandDefinition(new TGACmdIsDTAEnabledCommand(),
                new TGACmdIsDTAEnabledCommandResponse());
            Instrument.AddCommandDefinition(new TGACmdGetExothermDownCommand(),
                new TGACmdGetExothermDownResponse());
            // The GDM set and get pair backs the GdmInstrumentType property and the read in Init.
            Instrument.AddCommandDefinition(new TGAGDMSetInstrumentType(), null);
            Instrument.AddCommandDefinition(new TGAGDMGetInstrumentType(), new TGAGDMGetInstrumentTypeResponse());
            // These two set commands are registered without a response argument.
            Instrument.AddCommandDefinition(new TGACmdSetExothermDownCommand());
            Instrument.AddCommandDefinition(new TGACmdSetBulbKitSelectionCommand());
            Instrument.AddCommandDefinition(new TGACmdGetBulbKitSelectionCommand(),
                new TGACmdGetBulbKitSelectionCommandResponse());
            #endregion //Command Definitions

            #region Status Definitions

            // Gives accessory statuses to this node; StatusReceived handles them under id
            // 0x02020002.
            Instrument.AddStatusDefinition(this, new TGAPCortexAccessoryStatus());
            // Gives action statuses for heat exchanger set commands to this node as
            // MercuryActionStatus.
            Instrument.AddActionStatusDefinition(this, new MercuryCmdSetHeatExchangerEnableCommand());
            #endregion //Status Definitions

            #region Special Command Definitions

            // Added directly with a 10000 ms response timeout and a fixed name.
            this.Instrument.CommandDefinitions.Add(new CommandDefinition(
                InstrumentCommandType.Write,
                "TGACmdModifyProcedureCommand",
                new TGACmdModifyProcedureCommand()) { ResponseTimeout = 10000 });
            // The read definition uses the same id and name that GetModifiedProcedure sends, and
            // parses the reply into TGACmdModifyProcedureCommand.
            this.Instrument.CommandDefinitions.Add(new CommandDefinition(
                InstrumentCommandType.Read,
                "TGACmdGetModifyProcedureCommand",
                new MercuryGenericGet(0x02000002u,
                    "TGACmdGetModifyProcedureCommand"),
                new TGACmdModifyProcedureCommand()) { ResponseTimeout = 10000 });
            #endregion //Special Command Definitions

            // Inert pan get and set definitions are used by GetInertPanEnabled, SetInertPanData
            // and Init.
            Instrument.AddCommandDefinition(new TGACmdGetInertPanEnabledCommand(),
                new TGACmdGetInertPanEnabledResponse());
            Instrument.AddCommandDefinition(new TGACmdSetInertPanDataCommand(),
                new TGACmdSetInertPanDataResponse());
            // Maps each calibration type this node supports to its get and set request; a type
            // missing from the map has no calibration commands on this node.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>
            {
                {
                    CalibrationTypes.Temperature, new MercuryCalibrationCommand()
                    {
                        GetRequest = new TGACmdGetTemperatureCalibrationCommand(),
                        SetRequest = new TGACmdSetTemperatureCalibrationCommand(),
                    }
                },
                {
                    CalibrationTypes.RoomTemperature, new MercuryCalibrationCommand()
                    {
                        GetRequest = new TGACmdGetRoomTemperatureCommand(),
                        SetRequest = new TGACmdSetRoomTemperatureCommand(),
                    }
                },
                {
                    CalibrationTypes.CalibrationTgaDta, new MercuryCalibrationCommand()
                    {
                        GetRequest = new TGACmdGetDtaCalibrationCommand(),
                        SetRequest = new TGACmdSetDtaCalibrationCommand(),
                    }
                }
            };
        }

        #endregion //Constructor

        #region IMercuryCortex
        /// <summary>
        /// Sends a Procedure to the instrument to be run.
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
        {
            // The caller's id is saved so it can be put back after the send.
            uint oldId = procedure.Id;
            //The current id is for "An empty Test"
            //This must be replaced with the manipulation command's ID before sending it to the instrument
            procedure.Id = 0x02010002u;
            // The send runs on a background task, so the caller gets control back before the
            // instrument replies and must not depend on procedure.Id while the task runs.
            Task.Factory.StartNew(() =>
            {
                //The current id is for "An empty Test"
                //This must be replaced with the manipulation command's ID before sending it to the instrument
                procedure.Id = 0x02010002u;
                // The blocking send uses the rewritten id, so the instrument treats it as the
                // modify command.
                InstrumentCommand result = Instrument.SendCommand(procedure);
                if (onCompletion != null)
                {
                    // The callback gets true only for InstrumentCommandResult.Success, and it
                    // always gets the raw command so callers can inspect the failure.
                    onCompletion(result.Result == InstrumentCommandResult.Success, result);
                }
                //Restore old id
                procedure.Id = oldId;
            });
            //Immediately return the procedure
            return true;
        }
        /// <summary>
        /// Gets the procedure (manipulation) that is about to be run on the cortex
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // With a callback this stays null, because the background task passes its result only
            // to onCompletion.
            IMercuryProcedure result = null;
            if (onCompletion != null)
            {
                // The callback path sends the request on a task and reports through onCompletion
                // alone.
                Task.Factory.StartNew(() =>
                {
                    // NotifyCommunicationsFailure is off, so a failed read here is handled quietly
                    // by returning false or null.
                    var comm = Instrument.SendCommand(new MercuryGenericGet(
                        0x02000002u, "TGACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false }
                        );
                    if (comm.Result == InstrumentCommandResult.Success)
                    {
                        // The cast gives null if the response is some other type, and the callback
                        // still gets true in that case.
                        TGACmdModifyProcedureCommand procedure = comm.Response as TGACmdModifyProcedureCommand;
                        onCompletion(true, procedure);
                    }
                    else
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                // The synchronous path blocks on the send; on failure, or on an unexpected
                // response type, the method returns null.
                var comm = Instrument.SendCommand(new MercuryGenericGet(
                    0x02000002u, "TGACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false }
                    );
                if (comm.Result == InstrumentCommandResult.Success)
                {
                    result = comm.Response as TGACmdModifyProcedureCommand;
                }
            }
            return result;
        }
        /// <summary>
        /// Get the current procedure on the instrument
        /// </summary>
        /// <param name="onCompletion">Optional completion callback. The same procedure that is getting returned</param>
        /// <returns>May be null if not asynchronous</returns>
        public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // Same two-mode pattern as GetModifiedProcedure: the callback path returns null at
            // once and reports later.
            IMercuryProcedure result = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    //Get the Response packet from 0x02000001
                    var comm = Instrument.SendCommand(new MercuryGenericGet(0x02000001u, "TGACmdGetProcedureAction"));
                    // Only a successful read gives a procedure; any other result sends false and
                    // null to the callback.
                    if (comm.Result == InstrumentCommandResult.Success)
                    {
                        IMercuryProcedure procedure = comm.Response as IMercuryProcedure;
                        if (onCompletion != null)
                        {
                            onCompletion(true, procedure);
                        }
                    }
                    else
                    {
                        if (onCompletion != null) onCompletion(false, null);
                    }
                });
            }
            else
            {
                //Get the Response packet from 0x02000001
                var comm = Instrument.SendCommand(new MercuryGenericGet(0x02000001u, "TGACmdGetProcedureAction"));
                // On a failed read the method returns null, which GetProcedure treats as having no
                // initial procedure.
                if (comm.Result == InstrumentCommandResult.Success)
                {
                    result = comm.Response as IMercuryProcedure;
                }
            }
            return result;
        }

        /// <summary>
        /// Get the procedure that's currently running on the system. Could be a Modified Procedure or the initial Procedure.
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // The modified procedure wins over the initial one: GetProcedure falls back to the
            // initial procedure only when the modified read gives null.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                // Both reads run synchronously on one background task, because the inner calls get
                // no callback and so block.
                Task.Factory.StartNew(() =>
                {
                    procedure = GetModifiedProcedure();
                    if (procedure == null) procedure = GetInitialProcedure();
                    // Success is reported as procedure != null, so two failed reads give the
                    // callback false and null.
                    if (onCompletion != null) onCompletion(procedure != null, procedure);
                });
            }
            else
            {
                // Synchronously this can cost two blocking round trips when no modified procedure
                // exists.
                procedure = GetModifiedProcedure();
                if (procedure == null) procedure = GetInitialProcedure();
            }
            return procedure;
        }

        /// <summary>
        /// Do you have a Hi-res Module attached
        /// </summary>
        public override bool IsHiResEnabled
        {
            // Derived classes can change the value through the protected setter; outside callers
            // can only read it.
            get => _isHiResEnabled;
            protected set
            {
                // An equal value returns early, so nothing is logged and no notification is
                // raised.
                if (_isHiResEnabled == value)
                    return;
                Instrument.Log.Debug("Instrument IsHiResEnabled changed to: " + value, false);
                _isHiResEnabled = value;
                RaisePropertyChanged("IsHiResEnabled");
            }
        }

        /// <summary>
        /// Do you have aDTA Sensor Attached
        /// </summary>
        public override bool IsDtaEnabled
        {
            // Read by GetBasicSignals each time the signal list is built.
            get => _isDtaEnabled;
            protected set
            {
                if (_isDtaEnabled == value)
                    return;
                Instrument.Log.Debug("Instrument IsDtaEnabled changed to: " + value, false);
                _isDtaEnabled = value;
                RaisePropertyChanged("IsDtaEnabled");
            }
        }

        /// <summary>
        /// Passes straight through to the base, overridden only to keep the setter protected.
        /// </summary>
        public override bool IsModulationEnabled
        {
            get => base.IsModulationEnabled;
            protected set => base.IsModulationEnabled = value;
        }

        /// <summary>
        /// Alias backed by UnloadPansEndOfSequence; both names raise the OpenFurnaceEndSequence
        /// notification.
        /// </summary>
        public bool OpenFurnaceEndSequence
        {
            get => UnloadPansEndOfSequence;
            set
            {
                UnloadPansEndOfSequence = value;
                RaisePropertyChanged("OpenFurnaceEndSequence");
            }
        }

        /// <summary>
        /// Raising OpenFurnaceEndSequence here keeps bindings to the alias current when the base
        /// property is set directly.
        /// </summary>
        public override bool UnloadPansEndOfSequence
        {
            get => base.UnloadPansEndOfSequence;
            set
            {
                base.UnloadPansEndOfSequence = value;
                RaisePropertyChanged("OpenFurnaceEndSequence");
            }
        }

        /// <summary>
        /// The cached value changes only after the instrument accepts the set.
        /// </summary>
        public MercuryExothermDirectionEnum ExothermDirection
        {
            get => _exothermDirection;
            set
            {
                // The set command is sent on every assignment, even if the value matches the
                // cache.
                var command = new TGACmdSetExothermDownCommand()
                {
                    ExothermDirection = value
                };

                InstrumentCommand result = Instrument.SendCommand(command);
                // On failure the cache keeps its old value, and nothing is logged or raised.
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (_exothermDirection != value)
                    {
                        _exothermDirection = value;
                        RaisePropertyChanged(nameof(ExothermDirection));
                    }
                }
            }
        }

        /// <summary>
        /// Same send-then-cache pattern as ExothermDirection.
        /// </summary>
        public MercuryTGABulbKitSelectionEnum BulbKitSelection
        {
            get => _bulbKitSelection;
            set
            {
                var command = new TGACmdSetBulbKitSelectionCommand
                {
                    BulbKitSelection = value
                };

                // Blocking send; the UI thread waits if this setter is called from it.
                InstrumentCommand result = Instrument.SendCommand(command);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (_bulbKitSelection != value)
                    {
                        _bulbKitSelection = value;
                        RaisePropertyChanged(nameof(BulbKitSelection));
                    }
                }
            }
        }

        /// <summary>
        /// The setter always sends the enable command. An action status may also arrive for it, and
        /// StatusReceived then re-reads the state.
        /// </summary>
        public bool HeatExchangerOn
        {
            get => _heatExchangerOn;
            set
            {
                var command = new MercuryCmdSetHeatExchangerEnableCommand
                {
                    IsEnabled = value
                };

                InstrumentCommand result = Instrument.SendCommand(command);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    // Logging and the notification happen only on a real change after a successful
                    // send.
                    if (_heatExchangerOn != value)
                    {
                        _heatExchangerOn = value;
                        RaisePropertyChanged(nameof(HeatExchangerOn));

                        Instrument.Log.Debug("Heat Exchanger On changed to: " + value, false);

                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, an equal value returns before any command is sent.
        /// </summary>
        public GdmInstrumentTypes GdmInstrumentType
        {
            get => _gdmInstrumentType;
            set
            {
                if (_gdmInstrumentType == value)
                    return;

                var instrumentTypeCommand = new TGAGDMSetInstrumentType()
                {
                    InstrumentType = value
                };

                // If the instrument rejects the type, the field keeps its old value, so a later
                // assignment of the same value sends again.
                InstrumentCommand result = Instrument.SendCommand(instrumentTypeCommand);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    _gdmInstrumentType = value;
                    RaisePropertyChanged(nameof(GdmInstrumentType));
                    Instrument.Log.Debug("GDM Instrument type changed to: " + value, false);
                }
            }
        }

        /// <summary>
        /// StartInit and EndInit bracket the whole refresh, and EndInit runs only at the end of the
        /// background task, after every query below has finished.
        /// </summary>
        public override void Init()
        {
            // flags set for more asynchronous startup
            this.StartInit();
            //Initialize the base properties
            base.Init();
            // The queries run one after another on one task, and each failed or mistyped reply
            // leaves that cached value unchanged.
            Task.Factory.StartNew(() =>
            {

                #region Hires - DTA - ExothermDown - BulbKit -Pan Check
                //Get the current Exotherm Direction (optional commands for Bird5, required for Mercury-TGA)
                var result = Instrument.SendCommand(new TGACmdGetExothermDownCommand());
                // Writes the field directly so reading the device value does not send it back as a
                // set command.
                if (result.Result == InstrumentCommandResult.Success)
                {
                    TGACmdGetExothermDownResponse response = result.Response as TGACmdGetExothermDownResponse;
                    if (response != null)
                    {
                        if (_exothermDirection != response.ExothermDirection)
                        {
                            _exothermDirection = response.ExothermDirection;
                            RaisePropertyChanged(nameof(ExothermDirection));
                        }
                    }
                }

                // Bulb kit read follows the same direct-field pattern as the exotherm read.
                result = Instrument.SendCommand(new TGACmdGetBulbKitSelectionCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    TGACmdGetBulbKitSelectionCommandResponse response = result.Response as TGACmdGetBulbKitSelectionCommandResponse;
                    if (response != null)
                    {
                        if (_bulbKitSelection != response.BulbKitSelection)
                        {
                            _bulbKitSelection = response.BulbKitSelection;
                            RaisePropertyChanged(nameof(BulbKitSelection));
                        }
                    }
                }

                //Check if Hires Module is present.
                result = Instrument.SendCommand(new TGACmdIsHiResEnabledCommand());
                // Hi-Res and DTA go through their protected setters, so a change is logged as well
                // as notified.
                if (result.Result == InstrumentCommandResult.Success)
                {
                    TGACmdIsHiResEnabledCommandResponse response = result.Response as TGACmdIsHiResEnabledCommandResponse;
                    if (response != null)
                    {
                        if (IsHiResEnabled != response.IsEnabled)
                        {
                            this.IsHiResEnabled = response.IsEnabled;
                        }
                    }
                }
                //Check if the DTA is enabled
                result = Instrument.SendCommand(new TGACmdIsDTAEnabledCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    TGACmdIsDTAEnabledCommandResponse response = result.Response as TGACmdIsDTAEnabledCommandResponse;
                    if (response != null)
                    {
                        if (IsDtaEnabled != response.IsEnabled)
                        {
                            this.IsDtaEnabled = response.IsEnabled;
                        }
                    }
                }

                // Heat exchanger state is read here so the cache matches the device before any
                // status arrives.
                result = Instrument.SendCommand(new MercuryCmdGetHeatExchangerEnableCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    MercuryCmdGetHeatExchangerEnableCommandResponse response = result.Response as MercuryCmdGetHeatExchangerEnableCommandResponse;
                    if (response != null)
                    {
                        if (_heatExchangerOn != response.IsEnabled)
                        {
                            // Field written directly so reading the current state does not
                            // send a set command back to the instrument.
                            _heatExchangerOn = response.IsEnabled;
                            RaisePropertyChanged(nameof(HeatExchangerOn));
                        }
                    }
                }

                // Writing _gdmInstrumentType directly avoids the setter, which would send
                // TGAGDMSetInstrumentType.
                result = Instrument.SendCommand(new TGAGDMGetInstrumentType());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    TGAGDMGetInstrumentTypeResponse response = result.Response as TGAGDMGetInstrumentTypeResponse;
                    if (response != null)
                    {
                        if (_gdmInstrumentType != response.InstrumentType)
                        {
                            _gdmInstrumentType = response.InstrumentType;
                            RaisePropertyChanged(nameof(GdmInstrumentType));
                        }
                    }
                }

                // This is a blocking call that logs on failure and gives null when the response is
                // not the expected type.
                var inertPanInfo = GetInertPanEnabled();
                if (inertPanInfo != null)
                {
                    // Only the integer 1 counts as enabled; for example 0 or 2 both give false.
                    IsInertPanTypeEnabled = inertPanInfo.IsInertPanEnabled == 1;
                }

                // Called inside the task after the last query, so it runs after Init itself has
                // returned.
                EndInit();
                #endregion //Hires - DTA - ExothermDown Check
            });
        }

        /// <summary>
        /// The base options are requested first, then Hi-Res presence is read again on a background
        /// helper.
        /// </summary>
        public override void GetAuthorizedOptions()
        {
            base.GetAuthorizedOptions();
            // StartNew takes work that returns an InstrumentCommand and a callback that receives
            // it; here the callback does not act on the result.
            StartNew(() =>
            {
                var result = Instrument.SendCommand(new TGACmdIsHiResEnabledCommand());
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is TGACmdIsHiResEnabledCommandResponse response)
                    {
                        if (IsHiResEnabled != response.IsEnabled)
                        {
                            IsHiResEnabled = response.IsEnabled;
                        }
                    }

                }

                // The command is returned so the callback can see its result.
                return result;
            }, ic =>
            {
                var r = ic.Result;
            });
        }

        #endregion //IMercuryCortex

        #region Node Overrides

        #region Signal List

        /// <summary>
        /// Get the List of Instrument ids that is used when we are doing modulation
        /// </summary>
        /// <returns></returns>
        public override List<int> GetModulatedBasicSignals()
        {
            // Both modulated lists return the same shared list, so callers should not change it.
            return TgaSignalLists.ModulatedTGASignals;
        }

        /// <summary>
        /// Get the List of Instrument ids that is used when we are doing modulation
        /// </summary>
        /// <returns></returns>
        public override List<int> GetModulatedExtendedSignals()
        {
            return TgaSignalLists.ModulatedTGASignals;
        }

        /// <summary>
        /// Id's That are the primary Signals needed for this instrument
        /// </summary>
        /// <returns></returns>
        public override List<int> GetBasicSignals()
        {
            // Copies the fundamental list so adding the DTA id does not change the shared static
            // list.
            List<int> retVal = new List<int>(TgaSignalLists.FundamentalList);
            // The DTA id is included only when Init has found the DTA enabled, so GetBasicSignals
            // should be called after Init completes.
            if (IsDtaEnabled)
                retVal.Add(56);
            return retVal;
        }

        /// <summary>
        /// Id's that are needed for Bird5 Extended signals
        /// </summary>
        /// <returns></returns>
        public override List<int> GetExtendedSignals()
        {
            // Returns the shared extended list as is, with no DTA check.
            return TgaSignalLists.ExtendedList;
        }

        #endregion //Signal List

        /// <summary>
        /// No equality check: every assignment raises a notification, even with the same value.
        /// </summary>
        public bool IsInertPanTypeEnabled
        {
            get => _isInertPanTypeEnabled;
            set
            {
                _isInertPanTypeEnabled = value;
                RaisePropertyChanged(nameof(IsInertPanTypeEnabled));
            }
        }

        public override void StatusReceived(IMercuryStatus status)
        {
            // The base handles the status first; this override then reacts only to heat exchanger
            // changes.
            base.StatusReceived(status);

            // check what was changed.
            if (status is MercuryActionStatus)
            {
                // Only a set heat exchanger command is handled; other action statuses fall through
                // and return.
                switch ((status as MercuryActionStatus).Command)
                {
                    case MercuryCmdSetHeatExchangerEnableCommand _:
                        // The status does not carry the new state, so the node reads it back with
                        // a get command instead of trusting the value it asked for.
                        StartNew(() =>
                        {
                            var result = Instrument.SendCommand(new MercuryCmdGetHeatExchangerEnableCommand());
                            if (result.Result == InstrumentCommandResult.Success)
                            {
                                var response = result.Response as MercuryCmdGetHeatExchangerEnableCommandResponse;
                                // The response is cast with as and then dereferenced, so this path
                                // expects a MercuryCmdGetHeatExchangerEnableCommandResponse
                                // whenever the read succeeds.
                                if (_heatExchangerOn != response.IsEnabled)
                                {
                                    _heatExchangerOn = response.IsEnabled;
                                    RaisePropertyChanged(nameof(HeatExchangerOn));
                                }
                            }

                            return result;
                        }, (ic) =>
                        {
                            // A failed read is only logged, and the cache keeps its previous
                            // value.
                            if (ic.Result != InstrumentCommandResult.Success)
                            {
                                Instrument.Log.Debug(
                                    "Heat Exchanger Action Status seen but not able to read: Result = " + ic.Result,
                                    false);
                            }
                        });
                        break;
                }

                // Action statuses never reach the key switch below.
                return;
            }

            // these are keys that have changed, these are not commands that the instrument is returning.
            var keyField = status.Id;
            switch (keyField)
            {
                // Statuses with this id are cast to TGAPCortexAccessoryStatus, the type registered
                // as a status definition in the constructor.
                case 0x02020002:
                    {
                        var myStatus = (TGAPCortexAccessoryStatus)status.Clone();
                        // Compares against the property but writes the field, so the device's
                        // report is cached without sending a set command.
                        if (HeatExchangerOn != myStatus.HeatExchangerOn)
                        {
                            _heatExchangerOn = myStatus.HeatExchangerOn;
                            RaisePropertyChanged(nameof(HeatExchangerOn));
                        }
                        break;
                    }
            }
        }

        #endregion //Node Overrides
        /// <summary>
        /// The local flag changes before the send and is not rolled back if the instrument rejects
        /// the command.
        /// </summary>
        public TGACmdSetInertPanDataResponse SetInertPanData(int isInertPanEnabled, float purgeFlowRate, float purgeTimeInMinutes)
        {
            IsInertPanTypeEnabled = isInertPanEnabled == 1;

            // Passes the integer flag to the instrument as given; only the local boolean uses the
            // equals-1 test.
            var command = new TGACmdSetInertPanDataCommand()
            {
                IsInertPanEnabled = isInertPanEnabled,
                PurgeFlowRate = purgeFlowRate,
                PurgeTimeInMinutes = purgeTimeInMinutes
            };

            var instrumentCommand = Instrument.SendCommand(command);
            // Failure is only logged at debug level, and the caller still gets whatever response
            // object came back.
            if (instrumentCommand.Result != InstrumentCommandResult.Success)
            {
                // warning, but you already know what you want.
                Instrument.Log.Debug(
                    string.Format($"TGACmdSetInertPanDataCommand failed with {instrumentCommand.Result}", CultureInfo.InvariantCulture), false);
            }

            // Gives null when the response is not a TGACmdSetInertPanDataResponse, for example
            // when the instrument returns no matching reply.
            return instrumentCommand.Response as TGACmdSetInertPanDataResponse;
        }

        /// <summary>
        /// Blocking query used by Init; callers must check for null before using the result.
        /// </summary>
        public TGACmdGetInertPanEnabledResponse GetInertPanEnabled()
        {
            var instrumentCommand = Instrument.SendCommand(new TGACmdGetInertPanEnabledCommand());

            // A failed read is logged, and the method still returns the cast response rather than
            // throwing.
            if (instrumentCommand.Result != InstrumentCommandResult.Success)
            {
                // warning, but you already know what you want.
                Instrument.Log.Debug(
                    string.Format($"TGACmdGetInertPanEnabledCommand failed with {instrumentCommand.Result}", CultureInfo.InvariantCulture), false);
            }

            // Init maps IsInertPanEnabled equal to 1 on this response to IsInertPanTypeEnabled.
            return instrumentCommand.Response as TGACmdGetInertPanEnabledResponse;
        }
    }
}
