/*
 * Adapts the shared cortex node to a TMA instrument. The constructor registers the preference,
 * cooler, enhanced-mode, accessory and modify-procedure commands, plus get/set pairs for three
 * calibration types. Init then reads the preferences on a background task to seed the Poisson
 * ratio. Procedure reads and writes go through Instrument.SendCommand. GetProcedure asks for the
 * modified procedure first and falls back to the initial one, and each read works either by
 * blocking or through a callback run on a task. Real-time signal statuses update force and
 * dimension, and CoolerOn mirrors the base Event1On flag, with change notifications forwarded to
 * it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.Common.MercuryDeviceSupport;
using System.Collections.Generic;
using CalroVex.Common.PrismUtility;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryTma.ProcedureClasses;
using CalroVex.InstrumentMercury;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesTma.Segments;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.CTECal;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP.MTMACTECal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentMercuryTma.Nodes
{
    public class TmaCortexNode : MercuryCortexNode, ITmaCortex
    {
        #region ITmaCortex Members

        /// <summary>
        /// Cached ratio, updated only after the instrument reports success for a set command, so it
        /// holds the last value the instrument accepted.
        /// </summary>
        private float _poissonRatio;

        /// <summary>
        /// Always false here, and the setter discards its value, so base code cannot turn hi-res on
        /// for this node.
        /// </summary>
        public override bool IsHiResEnabled
        {
            get
            {
                return false;
            }
            protected set
            {
            }
        }

        /// <summary>
        /// Like IsHiResEnabled, DTA is always reported off and assignments are ignored.
        /// </summary>
        public override bool IsDtaEnabled
        {
            get
            {
                return false;
            }
            protected set
            {

            }
        }

        /// <summary>
        /// The poisson ratio is used in the law of elasticity which relates longitudinal and transverse strains in a material.
        /// </summary>
        public float PoissonRatio
        {
            get { return _poissonRatio; }
            set
            {

                // The command goes to the instrument before any comparison with the cached value,
                // so assigning an unchanged value still costs a round trip.
                TmaCmdSetPreferencesCommand preferencesCommand = new TmaCmdSetPreferencesCommand(null) { PoissanRation = value };
                InstrumentCommand command = Instrument.SendCommand(preferencesCommand);
                // Only a successful command updates the field, logs and notifies. For example,
                // with 0.3 cached, assigning 0.3 sends the command, succeeds and raises nothing.
                if (command.Result == InstrumentCommandResult.Success)
                {
                    if (_poissonRatio != value)
                    {
                        _poissonRatio = value;
                        Instrument.Log.Info(2569, string.Format(Resources.PoissonRatioChanged, value));
                        RaisePropertyChanged(nameof(PoissonRatio));
                    }
                }
                else
                {
                    // On failure the cached value stays as it was; the result is only logged at
                    // debug level and no exception reaches the caller.
                    Instrument.Log.Debug("Failed to set Poisson Ratio to " + value + " Result: " + command.Result);
                }
            }
        }

        /// <summary>
        /// Set from real-time statuses in StatusReceived; the equality guard keeps a repeated
        /// reading from raising a notification.
        /// </summary>
        private float _currentForce;
        public float CurrentForce
        {
            get { return _currentForce; }
            protected set
            {
                if (_currentForce == value)
                {
                    return;
                }
                _currentForce = value;
                RaisePropertyChanged(nameof(CurrentForce));
            }
        }

        /// <summary>
        /// Filled the same way as CurrentForce, from the dimension signal of each real-time status.
        /// </summary>
        private float _currentDimension;
        public float CurrentDimension
        {
            get { return _currentDimension; }
            protected set
            {
                if (_currentDimension == value)
                {
                    return;
                }
                _currentDimension = value;
                RaisePropertyChanged(nameof(CurrentDimension));
            }
        }

        /// <summary>
        /// Storage stays in the base; the override raises a change notification on every set, even
        /// when the value is the same.
        /// </summary>
        public override bool IsModulationEnabled
        {
            get { return base.IsModulationEnabled; }
            protected set
            {
                base.IsModulationEnabled = value;
                RaisePropertyChanged(nameof(IsModulationEnabled));
            }
        }

        #endregion

        /// <summary>
        /// Each definition here uses a response timeout of 10000. Set commands are registered with
        /// a null response template because only their result is checked.
        /// </summary>
        public TmaCortexNode(IMercuryInstrument instrument)
            : base(instrument)
        {
            Instrument.AddCommandDefinition(new TmaCmdGetPreferencesCommand(), new TmaCmdGetPreferencesCommandResponse(), 10000);
            Instrument.AddCommandDefinition(new TmaCmdSetPreferencesCommand(null), null, 10000);

            Instrument.AddCommandDefinition(new TmaCmdGetMCACoolerCommand(), new TmaCmdGetMCACoolerCommandResponse(), 10000);
            Instrument.AddCommandDefinition(new TmaCmdGetEnhancedModeEnableCommand(), new TmaCmdGetEnhancedModeEnableCommandResponse(), 10000);
            Instrument.AddCommandDefinition(new TmaCmdGetAccessoryCommand(), new TmaCmdGetAccessoryCommandRespnse(), 10000);

            Instrument.AddCommandDefinition(new TmaCmdSetMCACoolerCommand(null), null, 10000);

            // The get definition pairs the generic get (0x00600002) with a
            // TMACmdModifyProcedureCommand template, which matches what GetModifiedProcedure sends
            // and casts the response to.
            Instrument.CommandDefinitions.Add(new CommandDefinition(CalroVex.MercuryDeviceSupport.InstrumentCommandType.Set, nameof(TMACmdModifyProcedureCommand), new TMACmdModifyProcedureCommand(), null, uint.MaxValue, int.MaxValue) { ResponseTimeout = 10000 });
            Instrument.CommandDefinitions.Add(new CommandDefinition(CalroVex.MercuryDeviceSupport.InstrumentCommandType.Get, "TMACmdGetModifyProcedureCommand", new MercuryGenericGet(0x00600002, "TMACmdGetModifyProcedureCommand"),
                 new TMACmdModifyProcedureCommand(), uint.MaxValue, int.MaxValue) { ResponseTimeout = 10000 });

            // Maps each calibration type to its get/set request pair. Set requests are built with
            // null and serve as templates.
            SupportedCalibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>()
            {
                { CalibrationTypes.Temperature, new MercuryCalibrationCommand{GetRequest = new TmaCmdGetTempCal(), SetRequest = new TmaCmdSetTempCal(null)} },
                {CalibrationTypes.CTE, new MercuryCalibrationCommand{GetRequest = new TmaCmdGetCTECalConstant(), SetRequest = new TmaCmdSetCTECalConstant(null)} },
                {CalibrationTypes.MTMACTE, new MercuryCalibrationCommand{GetRequest = new TmaCmdGetMTMACTECalConstant(), SetRequest = new TmaCmdSetMTMACTECalConstant(null)} }
            };

            // Forwards every Event1On change as a CoolerOn change, so listeners bound to CoolerOn
            // refresh when the base changes the event state.
            this.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == nameof(Event1On))
                {
                    RaisePropertyChanged(nameof(CoolerOn));
                }
            };
        }


        /// <summary>
        /// StartInit runs before base.Init, and EndInit runs on the task after the preference read
        /// whether it succeeds or not. The method returns before PoissonRatio is known.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                InstrumentCommand command = Instrument.SendCommand(new TmaCmdGetPreferencesCommand());
                if (command.Result == InstrumentCommandResult.Success)
                {
                    TmaCmdGetPreferencesCommandResponse preferencesResponse = command.Response as TmaCmdGetPreferencesCommandResponse;
                    // Assigning through the setter sends a set command carrying the value just
                    // read, and the cache changes only if that command succeeds too.
                    PoissonRatio = preferencesResponse.PoissonRatio;
                    RaisePropertyChanged(nameof(Init));
                }
                EndInit();
            });
        }

        /// <summary>
        /// A new function because tma may set the cooler, and thus must send a cortex procedure command
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override bool ModifyProcedure(IMercuryProcedure procedure, Action<bool, InstrumentCommand> onCompletion = null)
        {
            // The caller's Id is kept so it can be restored after the send. The result arrives
            // only through onCompletion with a success flag, and the method returns true without
            // waiting.
            var id = procedure.Id;
            procedure.Id = 0x06010002; // needed for future procedure saving after connect
            Task.Factory.StartNew(() =>
            {
                procedure.Id = 0x06010002; // needed for future procedure saving after connect
                Instrument.Log.Debug("Instrument service sending modified procedure to instrument on the wire");
                InstrumentCommand command = Instrument.SendCommand(procedure);
                onCompletion?.Invoke(command.Result == InstrumentCommandResult.Success, command);
                // Until this restore runs on the task, callers holding the procedure see the fixed
                // Id rather than their own.
                procedure.Id = id;
            });
            return true;
        }

        /// <summary>
        /// GetModifiedProcedure is overridden because tma takes modifications
        /// though a special path, because the cortex may alter the cooler settings procedure
        /// does not collect all signals
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override IMercuryProcedure GetModifiedProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // With a callback, the method returns null at once and the result arrives later
            // through the callback. Without one, it blocks on the send and returns the response,
            // or null on failure.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // NotifyCommunicationsFailure is off for this read, and the response is cast
                    // with as, so a response of another type is delivered as null.
                    InstrumentCommand command = Instrument.SendCommand(new MercuryGenericGet(0x00600002, "TMACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false });
                    if (command.Result == InstrumentCommandResult.Success)
                    {
                        TMACmdModifyProcedureCommand procedureNew = command.Response as TMACmdModifyProcedureCommand;
                        onCompletion(true, procedureNew);
                    }
                    else
                    {
                        onCompletion(false, null);
                    }
                });
            }
            else
            {
                InstrumentCommand command = Instrument.SendCommand(new MercuryGenericGet(0x00600002, "TMACmdGetModifyProcedureCommand") { NotifyCommunicationsFailure = false });
                if (command.Result == InstrumentCommandResult.Success)
                {
                    procedure = command.Response as TMACmdModifyProcedureCommand;
                }
            }
            return procedure;
        }

        /// <summary>
        /// GetInitialProcedure is overridden because tma takes modifications
        /// though a special path, because the cortex may alter the cooler settings
        /// procedure does not collect all signals.
        /// 
        /// it also represents the last procedure that executed on C4K
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override IMercuryProcedure GetInitialProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // Same blocking-or-callback pattern as GetModifiedProcedure, but it reads the
            // procedure with the generic get 0x0600_0001.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    InstrumentCommand command = Instrument.SendCommand(new MercuryGenericGet(0x0600_0001, "TMACmdGetProcedureAction"));
                    if (command.Result == InstrumentCommandResult.Success)
                    {
                        IMercuryProcedure procedureInitial = command.Response as IMercuryProcedure;
                        onCompletion?.Invoke(true, procedureInitial);
                    }
                    else
                    {
                        onCompletion?.Invoke(false, null);
                    }
                });
            }
            else
            {
                InstrumentCommand command = Instrument.SendCommand(new MercuryGenericGet(0x0600_0001, "TMACmdGetProcedureAction"));
                if (command.Result == InstrumentCommandResult.Success)
                {
                    procedure = command.Response as IMercuryProcedure;
                }
            }
            return procedure;
        }

        /// <summary>
        /// Gets the internally saved modified procedure if present, uses the parent node
        /// </summary>
        /// <param name="onCompletion"></param>
        /// <returns></returns>
        public override IMercuryProcedure GetProcedure(Action<bool, IMercuryProcedure> onCompletion = null)
        {
            // The modified procedure takes precedence; the initial one is fetched only when the
            // modified read yields null. The callback's flag is true when either lookup returned a
            // procedure.
            IMercuryProcedure procedure = null;
            if (onCompletion != null)
            {
                Task.Factory.StartNew(() =>
                {
                    // Calls the blocking forms (no callback), so both sends run one after another
                    // inside this task.
                    procedure = GetModifiedProcedure();
                    procedure = procedure ?? GetInitialProcedure();
                    onCompletion(procedure != null, procedure);
                });
            }
            else
            {
                procedure = GetModifiedProcedure();
                procedure = procedure ?? GetInitialProcedure();
            }
            return procedure;
        }

        /// <summary>
        /// Modulated force and stress are appended once when at least one segment is
        /// TMAModulateForce. Two such segments still add just those two signals.
        /// </summary>
        public override List<int> GetProcedureSegmentSignals(List<IMercurySegment> segments)
        {
            List<int> ret = base.GetProcedureSegmentSignals(segments);
            if (segments.Any(x => x is TMAModulateForce))
            {
                ret.AddRange(new List<int> { (int)FundamentalSignals.ModulatedForce, (int)FundamentalSignals.ModulatedStress });
            }
            return ret;
        }

        /// <summary>
        /// For the modulated case the TMA signal lists replace the base node's lists.
        /// </summary>
        public override List<int> GetModulatedBasicSignals()
        {
            return CalroVex.InstrumentMercuryTma.ProcedureClasses.TmaSignalLists.ModulatedBasic;
        }

        /// <summary>
        /// Returns the same list that GetExtendedSignals appends for the TMAEM model.
        /// </summary>
        public override List<int> GetModulatedExtendedSignals()
        {
            return CalroVex.InstrumentMercuryTma.ProcedureClasses.TmaSignalLists.EnhancedModeExtendedList;
        }

        public override List<int> GetBasicSignals()
        {
            // Copies the fundamental list so that appending the EM signals leaves the shared list
            // unchanged. A TMAEM model gets the fundamental signals followed by the
            // FundamentalEMList entries.
            List<int> signalsToTransmit = new List<int>(TmaSignalLists.FundamentalList);
            if (Model == MercuryInstrumentModels.TMAEM)
            {
                signalsToTransmit.AddRange(TmaSignalLists.FundamentalEMList);
            }
            return signalsToTransmit;
        }

        public override List<int> GetExtendedSignals()
        {
            // Copied for the same reason as in GetBasicSignals; only the TMAEM model gets the
            // enhanced-mode extended signals added.
            List<int> signalsToTransmit = new List<int>(TmaSignalLists.Extended);
            if (Model == MercuryInstrumentModels.TMAEM)
            {
                signalsToTransmit.AddRange(TmaSignalLists.EnhancedModeExtendedList);
            }
            return signalsToTransmit;
        }

        /// <summary>
        /// Base handling runs first, and then real-time signal statuses are mapped onto force and
        /// dimension.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is MercuryRealTimeSignalsStatus)
            {
                MercuryRealTimeSignalsStatus signalsStatus = status as MercuryRealTimeSignalsStatus;
                IMercuryTmaInstrument tmaI = Instrument as IMercuryTmaInstrument;
                // The instrument's force and dimension enums are one-based positions. If
                // GetForceEnum returned 3, the force would be read from SignalList[2].
                CurrentForce = signalsStatus.SignalList[tmaI.GetForceEnum() - 1];
                CurrentDimension = signalsStatus.SignalList[tmaI.GetDimensionEnum() - 1];
            }
        }

        /// <summary>
        /// An alias for Event1On under a cooler name. The setter raises CoolerOn itself, in
        /// addition to the constructor's handler that reacts to Event1On.
        /// </summary>
        public bool CoolerOn
        {
            get => Event1On;
            set
            {
                Event1On = value;
                RaisePropertyChanged(nameof(CoolerOn));
            }
        }

        /// <summary>
        /// Applies the same mapping as the constructor's lambda: an Event1On change is reported as
        /// a CoolerOn change.
        /// </summary>
        private void On_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args.PropertyName == nameof(Event1On))
            {
                RaisePropertyChanged(nameof(CoolerOn));
            }
        }
    }
}
