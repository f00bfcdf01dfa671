// The SA FEP node and its tare status, written from their callers (the SA instrument model, the SA
// view models and options). The SA FEP carries the balance: weight calibration, taring, pre-weigh,
// the balance temperature and its single point (housing) temperature calibration. The command and
// status ids are those of SACommsSubCommandId; the tare status layout follows the TGA tare status.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesSa;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep;
using CalroVex.InstrumentMercuryTypesSa.Actions.Commands.Fep.WeightTaring;
using CalroVex.InstrumentMercuryTypesSa.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercurySa.Nodes
{
    /// <summary>
    /// Tare state of the SA tray pans: for each pan whether it is selected for tare, its pan type,
    /// tray location, tare state, tare weight and whether it is in use.
    /// </summary>
    public class SAFepTareStatus : MercuryStatus
    {
        /// <summary>
        /// Starts empty and is replaced, not appended to, by each ReadFromBinary; CopyFrom replaces
        /// it with clones of another status's items.
        /// </summary>
        public List<MercuryTareStatusItem> TareItems { get; private set; } = new List<MercuryTareStatusItem>();

        public SAFepTareStatus() : base(SACommsSubCommandId.SAFepTareStatus, "SAFepTareStatus")
        {
        }

        /// <summary>
        /// After the base status header, every remaining byte of the stream is taken as tare
        /// records of 28 bytes each: four UInt32 fields, a Double tare weight and a final UInt32. A
        /// stream with 56 bytes left gives two items. If the remainder is not a whole number of
        /// records, BinaryReader throws EndOfStreamException on the partial one, so this status has
        /// to be the last thing in the stream.
        /// </summary>
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);

            TareItems = new List<MercuryTareStatusItem>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                MercuryTareStatusItem tareItem = new MercuryTareStatusItem();
                // Flags are read as UInt32, and any non-zero value counts as true.
                tareItem.SelectForTare = reader.ReadUInt32() != 0;
                tareItem.PanType = (MercuryPanTypesEnum)reader.ReadUInt32();
                // The sensor location is not part of the record, so each item gets the enum's
                // default value.
                tareItem.SensorLocation = default(MercurySensorLocation);
                tareItem.TrayLocation = reader.ReadUInt32();
                tareItem.TareState = (MercuryTareState)reader.ReadUInt32();
                tareItem.Tare = reader.ReadDouble();
                tareItem.IsUsed = reader.ReadUInt32() != 0;
                TareItems.Add(tareItem);
            }
        }

        public override string ToString()
        {
            return "SAFepTareStatus";
        }

        /// <summary>
        /// Each item is replaced by its Clone() result rather than having the same reference
        /// copied, so the copy's list does not hold the source's item objects.
        /// </summary>
        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SAFepTareStatus other = o as SAFepTareStatus;
            CheckParameter.ForAsFailure(other);
            TareItems = other.TareItems.Select(x => (MercuryTareStatusItem)x.Clone()).ToList();
        }

        /// <summary>
        /// A fresh status filled through CopyFrom, so Clone and CopyFrom cannot drift apart.
        /// </summary>
        public override object Clone()
        {
            SAFepTareStatus clone = new SAFepTareStatus();
            clone.CopyFrom(this);
            return clone;
        }
    }

    /// <summary>
    /// Response to the SA FEP get tare status command: the tare status after the response header.
    /// </summary>
    public class SAFepGetTareStatusResponse : MercuryResponse
    {
        /// <summary>
        /// Created up front so ReadFromBinary can fill it directly; CopyFrom replaces it with a
        /// clone.
        /// </summary>
        public SAFepTareStatus TareStatus { get; private set; } = new SAFepTareStatus();

        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            base.ReadFromBinary(reader, instrumentVersion);
            // The tare status continues from where the response header ends and reads to the end
            // of the stream.
            TareStatus.ReadFromBinary(reader, instrumentVersion);
        }

        public override string ToString()
        {
            return "SAFepGetTareStatusResponse";
        }

        public override void CopyFrom(object o)
        {
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            SAFepGetTareStatusResponse other = o as SAFepGetTareStatusResponse;
            CheckParameter.ForAsFailure(other);
            // Cloned so the copied response does not share the other response's status object.
            TareStatus = (SAFepTareStatus)other.TareStatus.Clone();
        }

        public override object Clone()
        {
            SAFepGetTareStatusResponse clone = new SAFepGetTareStatusResponse();
            clone.CopyFrom(this);
            return clone;
        }
    }

    /// <summary>
    /// The SA FEP node: furnace (balance chamber) node with the balance's weight calibration,
    /// taring, pre-weigh and balance temperature.
    /// </summary>
    public class SAFepNode : MercuryFEPNode, IMercurySAAFep
    {
        /// <summary>
        /// Name given to each MercuryGenericGet for the tare status, both in the definition
        /// registered in the constructor and in the commands sent later.
        /// </summary>
        private const string GenericGetName = "GenericGet";

        /// <summary>
        /// Never null after the TareItems setter runs, since the setter substitutes an empty list
        /// for null.
        /// </summary>
        private List<MercuryTareStatusItem> _tareItems = new List<MercuryTareStatusItem>();
        private MercuryTareStatusItem _currentSamplePanTaring;
        private MercuryTareSequenceState _tareSequenceState;
        private BalanceStates _balanceState;
        private WeightCalibrationModes _calibrationType;
        private WeightCalibrationPoint _calibrationPoint;
        private WeightCalibrationPoint _calibrationWeightRange;
        private WeightCalibrationStates _calibrationState;
        private CalibrationProcessEnum _calibrationProcess;
        private WeightCalibrationStates _currentCalibrationState;
        private string _weightCalStatusText = string.Empty;
        private double _initialWeight;
        private bool _userWeightRangeDisable;
        private bool _lowWeightEnable;
        private bool _highWeightEnable;
        private float _balanceTemperature;
        private float _measureTemp;
        private float _referenceTemp;
        private DateTime _singlePointCalTimeApplied;

        /// <summary>
        /// Sets the sub-command ids the base FEP node uses for version, bootloader version, active
        /// errors, program upgrade and heartbeat, then creates the weight calibration and pre-weigh
        /// helpers. Each status definition lets incoming statuses with that id be decoded into the
        /// given type. Each command definition pairs a command with the response object its reply
        /// is read into, and commands without a response object are registered alone.
        /// </summary>
        public SAFepNode(IMercuryInstrument instrument) : base(instrument)
        {
            _versionId = SACommsSubCommandId.MercurySAFEPGetVersionCommand;
            _versionBootloaderId = SACommsSubCommandId.MercurySAFEPGetCbootVersionCommand;
            _activeErrorsId = SACommsSubCommandId.MercurySAFEPGetActiveErrorsCommand;
            _upgradeId = SACommsSubCommandId.MercurySAFEPProgramApplicationCommand;
            _heartbeatStatusId = SACommsSubCommandId.MercurySAFEPHeartbeatStatus;
            _getHeartbeatStatusId = SACommsSubCommandId.MercurySAGetFEPHeartbeatStatusCommand;

            // When the instrument is not an SAInstrument, the cast gives null, and that null is
            // what WeightCalImplementation receives.
            WeightCal = new WeightCalImplementation(instrument as SAInstrument);
            PreWeigh = new PreWeighImplementation(instrument);

            Instrument.AddStatusDefinition(this, new SAFepTareStatus());
            // The weight calibration status reuses the general transducer status type under the SA
            // FEP id, which is why StatusReceived matches on MercuryTransducerWeightCalStatus.
            Instrument.AddStatusDefinition(this, new MercuryTransducerWeightCalStatus { Id = SACommsSubCommandId.SAFepWeightCalStatus });

            // Replies to the generic get with the tare status id are read into
            // SAFepGetTareStatusResponse; RefreshTareItems and ApplyTrayConfiguration depend on
            // that type when they cast the reply.
            Instrument.AddCommandDefinition(new MercuryGenericGet(SACommsSubCommandId.SAFepGetTareStatus, GenericGetName), new SAFepGetTareStatusResponse());
            Instrument.AddCommandDefinition(new SAFepGetWeightCalStatus(), new SAFepGetWeightCalStatusResponse());
            Instrument.AddCommandDefinition(new SAFepSetPanListForTareCommand());
            Instrument.AddCommandDefinition(new SAStartWeightTareCommand());
            Instrument.AddCommandDefinition(new SAStopWeightTareCommand());
            Instrument.AddCommandDefinition(new SAClearTareCommand());
            Instrument.AddCommandDefinition(new SAGetBalanceHousingTempCalCommand(), new SAGetBalanceHousingTempCalResponse());
            Instrument.AddCommandDefinition(new SASetBalanceHousingTempCalCommand());
            Instrument.AddCommandDefinition(new SAGetBalanceTemperatureCommand(), new SAGetBalanceTemperatureResponse());
            Instrument.AddCommandDefinition(new SASetBalanceTemperatureCommand());
            Instrument.AddCommandDefinition(new SAGetInitialWeightCommand(), new SAGetInitialWeightResponse());
            Instrument.AddCommandDefinition(new SAGetUserSelectedWeightRange(), new SAGetUserSelectedWeightRangeResponse());
            Instrument.AddCommandDefinition(new SASetUserSelectedWeightRangeCommand());
        }

        #region Tare

        /// <summary>
        /// Raised with the changed item as sender whenever a property of any item in the current
        /// list changes.
        /// </summary>
        public event ChangedEventHandler TareItemChanged;

        /// <summary>
        /// Assigning a list hooks the change handler of each item, so a change to any pan is
        /// passed on through TareItemChanged.
        /// </summary>
        public List<MercuryTareStatusItem> TareItems
        {
            get { return _tareItems; }
            set
            {
                // Handlers are removed from the old items first, so pans no longer in the list
                // stop raising TareItemChanged.
                if (_tareItems != null)
                {
                    foreach (var item in _tareItems)
                    {
                        item.PropertyChanged -= TareItemOnPropertyChanged;
                    }
                }
                // A null value becomes an empty list, keeping _tareItems non-null for every reader
                // of TareItems.
                _tareItems = value ?? new List<MercuryTareStatusItem>();
                foreach (var item in _tareItems)
                {
                    item.PropertyChanged += TareItemOnPropertyChanged;
                }
                RaisePropertyChanged(nameof(TareItems));
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every assignment, even of the same item, unlike
        /// TareSequenceState and BalanceState.
        /// </summary>
        public MercuryTareStatusItem CurrentSamplePanTaring
        {
            get { return _currentSamplePanTaring; }
            set
            {
                _currentSamplePanTaring = value;
                RaisePropertyChanged(nameof(CurrentSamplePanTaring));
            }
        }

        public MercuryTareSequenceState TareSequenceState
        {
            get { return _tareSequenceState; }
            set
            {
                // Assigning the current value is ignored, so no event is raised.
                if (_tareSequenceState == value) return;
                _tareSequenceState = value;
                RaisePropertyChanged(nameof(TareSequenceState));
            }
        }

        public BalanceStates BalanceState
        {
            get { return _balanceState; }
            set
            {
                if (_balanceState == value) return;
                // Logged only on a real change, since equal values return above.
                Instrument.Log.Debug("Balance State Changed to: " + value);
                _balanceState = value;
                RaisePropertyChanged(nameof(BalanceState));
            }
        }

        private void TareItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TareItemChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Reads the tare status from the instrument and replaces the tare items with it.
        /// </summary>
        public bool RefreshTareItems()
        {
            // Sent and awaited on the calling thread; Init calls this from its background task.
            var response = Instrument.SendCommand(new MercuryGenericGet(SACommsSubCommandId.SAFepGetTareStatus, GenericGetName));
            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Get Tare Status failed: result = " + response.Result);
                return false;
            }

            var result = response.Response as SAFepGetTareStatusResponse;
            // The new list holds the same item objects as the response's status, not copies. A
            // successful reply of another type leaves an empty list but still returns true, and
            // either way the setter re-hooks the change handlers.
            TareItems = result != null ? new List<MercuryTareStatusItem>(result.TareStatus.TareItems) : new List<MercuryTareStatusItem>();
            return true;
        }

        /// <summary>
        /// Sends the pans selected for tare to the instrument, then reads the tare status back
        /// into the existing items.
        /// </summary>
        public bool ApplyTrayConfiguration(Action<bool> onCompletion = null)
        {
            // Returns false without scheduling anything while disconnected; otherwise the work is
            // handed to StartNew together with onCompletion.
            if (!Instrument.IsConnected)
                return false;

            return StartNew(() =>
            {
                // Tray locations of the selected pans, in list order; with nothing selected, a
                // count of 0 and an empty list are sent.
                var panNumbers = TareItems.Where(x => x.SelectForTare).Select(x => x.TrayLocation).ToList();
                var sendPans = new SAFepSetPanListForTareCommand
                {
                    NumberOfPans = panNumbers.Count,
                    TrayLocations = new List<uint>(panNumbers)
                };
                var result = Instrument.SendCommand(sendPans);
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Tare Selection on instrument.  Result = " + result.Result);
                    return false;
                }

                result = Instrument.SendCommand(new MercuryGenericGet(SACommsSubCommandId.SAFepGetTareStatus, GenericGetName));
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Get Tare Status failed: result = " + result.Result);
                    return false;
                }
                if (result.Response is SAFepGetTareStatusResponse statusResponse)
                {
                    foreach (var item in statusResponse.TareStatus.TareItems)
                    {
                        // Existing items are updated in place by tray location instead of the list
                        // being replaced, so handlers hooked by the TareItems setter stay
                        // attached. Status items with no matching location are skipped, and no new
                        // items are added.
                        TareItems.FirstOrDefault(x => x.TrayLocation == item.TrayLocation)?.Set(item);
                    }
                }
                return true;
            }, onCompletion);
        }

        /// <summary>
        /// Starts taring the selected pans, unless the instrument has errors or is busy.
        /// </summary>
        public bool StartTareCalibration(Action<bool> onCompletion = null)
        {
            // Every blocking condition is collected before deciding, so the log lists all of them:
            // with an FEP error and a busy Cortex it reads "Cannot tare due to: FEP Has Errors.
            // Cortex is busy. ".
            var messages = new StringBuilder();
            if (Instrument.Cortex.IsMajorErrorActive || Instrument.Cortex.IsCriticalErrorActive)
            {
                messages.Append("Cortex Has Errors. ");
            }
            if (IsMajorErrorActive || IsCriticalErrorActive)
            {
                messages.Append("FEP Has Errors. ");
            }
            if (Instrument.Cortex.InstrumentIsBusy)
            {
                messages.Append("Cortex is busy. ");
            }
            if (messages.Length > 0)
            {
                Instrument.Log.Debug("Cannot tare due to: " + messages);
                return false;
            }

            // Only the start command is sent here; the pans tared are whatever selection was last
            // sent to the instrument.
            return StartNew(() => StartWeightTare(), onCompletion);
        }

        public bool StopTareCalibration(Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                var result = Instrument.SendCommand(new SAStopWeightTareCommand());
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Stop Tare failed: result = " + result.Result);
                    return false;
                }
                return true;
            }, onCompletion);
        }

        public bool ClearTares(Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                var result = Instrument.SendCommand(new SAClearTareCommand());
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Clear Tare failed: result = " + result.Result);
                    return false;
                }
                return true;
            }, onCompletion);
        }

        /// <summary>
        /// Selects only the given pan for tare, sends the selection and starts the tare.
        /// </summary>
        public bool TareSinglePan(int location)
        {
            // Sent synchronously on the calling thread. The local TareItems selection flags are
            // left unchanged, so a later ApplyTrayConfiguration sends the locally selected pans
            // again.
            var result = Instrument.SendCommand(new SAFepSetPanListForTareCommand
            {
                NumberOfPans = 1,
                TrayLocations = new List<uint> { (uint)location }
            });
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to set Tare Selection on instrument.  Result = " + result.Result);
                return false;
            }
            // Called with no completion callback, and its error and busy checks still apply, so
            // the one-pan selection can be sent while the tare itself is refused.
            return StartTareCalibration();
        }

        /// <summary>
        /// Sends only the start command and waits for its result; StartTareCalibration runs it
        /// through StartNew after its checks.
        /// </summary>
        public bool StartWeightTare()
        {
            var result = Instrument.SendCommand(new SAStartWeightTareCommand());
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Start Tare failed: result = " + result.Result);
                return false;
            }
            Instrument.Log.Debug("Start Tare successfully sent to the instrument");
            return true;
        }

        #endregion

        #region Weight calibration

        public WeightCalImplementation WeightCal { get; private set; }

        public PreWeighImplementation PreWeigh { get; private set; }

        public WeightCalibrationModes CalibrationType => _calibrationType;

        public WeightCalibrationPoint CalibrationPoint => _calibrationPoint;

        public WeightCalibrationPoint CalibrationWeightRange => _calibrationWeightRange;

        public WeightCalibrationStates CalibrationState => _calibrationState;

        public CalibrationProcessEnum CalibrationProcess => _calibrationProcess;

        public WeightCalibrationStates CurrentCalibrationState
        {
            get { return _currentCalibrationState; }
            set
            {
                _currentCalibrationState = value;
                RaisePropertyChanged(nameof(CurrentCalibrationState));
            }
        }

        public string WeightCalStatusText
        {
            get { return _weightCalStatusText; }
            set
            {
                _weightCalStatusText = value;
                RaisePropertyChanged(nameof(WeightCalStatusText));
            }
        }

        public double InitialWeight
        {
            get { return _initialWeight; }
            set
            {
                _initialWeight = value;
                RaisePropertyChanged(nameof(InitialWeight));
            }
        }

        public bool UserWeightRangeDisable
        {
            get { return _userWeightRangeDisable; }
            set
            {
                _userWeightRangeDisable = value;
                RaisePropertyChanged(nameof(UserWeightRangeDisable));
            }
        }

        public bool LowWeightEnable
        {
            get { return _lowWeightEnable; }
            set
            {
                _lowWeightEnable = value;
                RaisePropertyChanged(nameof(LowWeightEnable));
            }
        }

        public bool HighWeightEnable
        {
            get { return _highWeightEnable; }
            set
            {
                _highWeightEnable = value;
                RaisePropertyChanged(nameof(HighWeightEnable));
            }
        }

        /// <summary>
        /// Sends the user weight range: auto ranging when the user range is disabled, else the low
        /// (0) or high (1) range as enabled.
        /// </summary>
        public bool SetUserWightRange()
        {
            // AutoRangeEnable is 1 when the user range is disabled. RangeType follows
            // HighWeightEnable alone and LowWeightEnable is not read, so HighWeightEnable false
            // gives 0 whatever LowWeightEnable holds. Init maps the reply back the same way.
            var cmd = new SASetUserSelectedWeightRangeCommand
            {
                AutoRangeEnable = UserWeightRangeDisable ? 1u : 0u,
                RangeType = HighWeightEnable ? 1u : 0u
            };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Set User Weight Range failed: result = " + result.Result);
                return false;
            }
            return true;
        }

        /// <summary>
        /// All four fields are stored before any event is raised, so a handler reacting to one
        /// property reads the other three already updated.
        /// </summary>
        private void UpdateFromWeightCalStatus(WeightCalibrationModes type, WeightCalibrationPoint point,
            WeightCalibrationPoint range, WeightCalibrationStates state)
        {
            _calibrationType = type;
            _calibrationPoint = point;
            _calibrationWeightRange = range;
            _calibrationState = state;
            RaisePropertyChanged(nameof(CalibrationType));
            RaisePropertyChanged(nameof(CalibrationPoint));
            RaisePropertyChanged(nameof(CalibrationWeightRange));
            RaisePropertyChanged(nameof(CalibrationState));
        }

        #endregion

        #region Balance temperature

        /// <summary>
        /// Setting the balance temperature sends it to the instrument.
        /// </summary>
        public float BalanceTemperature
        {
            get { return _balanceTemperature; }
            set
            {
                // While disconnected, the value is only stored locally. When connected and the
                // send fails, the stored value and its event are left as they were.
                if (Instrument.IsConnected)
                {
                    var result = Instrument.SendCommand(new SASetBalanceTemperatureCommand { Temperature = value });
                    if (result.Result != InstrumentCommandResult.Success)
                    {
                        Instrument.Log.Debug("Set Balance Temperature failed: result = " + result.Result);
                        return;
                    }
                }
                _balanceTemperature = value;
                RaisePropertyChanged(nameof(BalanceTemperature));
            }
        }

        public float MeasureTemp
        {
            get { return _measureTemp; }
            set
            {
                _measureTemp = value;
                RaisePropertyChanged(nameof(MeasureTemp));
            }
        }

        public float ReferenceTemp
        {
            get { return _referenceTemp; }
            set
            {
                _referenceTemp = value;
                RaisePropertyChanged(nameof(ReferenceTemp));
            }
        }

        public DateTime SinglePointCalTimeApplied
        {
            get { return _singlePointCalTimeApplied; }
            set
            {
                _singlePointCalTimeApplied = value;
                RaisePropertyChanged(nameof(SinglePointCalTimeApplied));
            }
        }

        /// <summary>
        /// Reads the balance housing (single point) temperature calibration from the instrument.
        /// </summary>
        public bool RefreshSinglePointTempCal()
        {
            var result = Instrument.SendCommand(new SAGetBalanceHousingTempCalCommand());
            // Both a failed result and a reply of another type end here; in the second case the
            // logged result reads Success.
            if (result.Result != InstrumentCommandResult.Success || !(result.Response is SAGetBalanceHousingTempCalResponse response))
            {
                Instrument.Log.Debug("Get Balance Housing Temperature Calibration failed: result = " + result.Result);
                return false;
            }
            MeasureTemp = response.MeasureTemperature;
            ReferenceTemp = response.ReferenceTemperature;
            SinglePointCalTimeApplied = response.TimeApplied;
            return true;
        }

        /// <summary>
        /// Sends the measured and reference temperatures as a new single point temperature
        /// calibration, applied now.
        /// </summary>
        public bool SetSinglePointTempCal()
        {
            // Each set carries a new GUID and the local current time.
            var cmd = new SASetBalanceHousingTempCalCommand
            {
                GUID = Guid.NewGuid(),
                TimeApplied = DateTime.Now,
                MeasureTemperature = MeasureTemp,
                ReferenceTemperature = ReferenceTemp
            };
            var result = Instrument.SendCommand(cmd);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Set Balance Housing Temperature Calibration failed: result = " + result.Result);
                return false;
            }
            // The applied time is stored only after the instrument accepts the command, so a
            // failed send keeps the previous time.
            SinglePointCalTimeApplied = cmd.TimeApplied;
            return true;
        }

        #endregion

        #region Node

        /// <summary>
        /// The base handles the status first; tare and weight calibration statuses are then applied
        /// to this node's own state.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is SAFepTareStatus tareStatus)
            {
                foreach (var item in tareStatus.TareItems)
                {
                    // Items reporting tray location 0 are skipped. The rest update the matching
                    // existing item in place, and locations with no item are ignored.
                    if (item.TrayLocation == 0) continue;
                    TareItems.FirstOrDefault(x => x.TrayLocation == item.TrayLocation)?.Set(item);
                }
            }
            else if (status is MercuryTransducerWeightCalStatus weightCalStatus)
            {
                UpdateFromWeightCalStatus(weightCalStatus.CalibrationType, weightCalStatus.CalibrationPoint,
                    weightCalStatus.CalibrationWeightRange, weightCalStatus.CalibrationState);
                // WeightCal gets the same status, so its own states follow the node's.
                WeightCal.UpdateStatesFromStatus(weightCalStatus);
            }
        }

        /// <summary>
        /// Reads the tare items, weight calibration state, initial weight, user weight range, balance
        /// temperature and single point temperature calibration from the instrument.
        /// </summary>
        public override void Init()
        {
            // StartInit runs before the base init, and EndInit only at the end of the background
            // task, after every read below. Each read stands alone: a failed or mistyped reply
            // skips that value, and the others still run.
            StartInit();
            base.Init();
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                RefreshTareItems();

                var result = Instrument.SendCommand(new SAFepGetWeightCalStatus());
                if (result.Result == InstrumentCommandResult.Success && result.Response is SAFepGetWeightCalStatusResponse calStatus)
                {
                    // CalibrationProcess is set only here; weight calibration statuses do not
                    // update it.
                    _calibrationProcess = calStatus.CalibrationProcess;
                    UpdateFromWeightCalStatus(calStatus.CalibrationType, calStatus.CalibrationPoint,
                        calStatus.CalibrationWeightRange, calStatus.CalibrationState);
                    WeightCal.UpdateStatesFromGetStatus(calStatus);
                    RaisePropertyChanged(nameof(CalibrationProcess));
                }

                result = Instrument.SendCommand(new SAGetInitialWeightCommand());
                if (result.Result == InstrumentCommandResult.Success && result.Response is SAGetInitialWeightResponse initialWeight)
                {
                    // Read only here; nothing else in this node updates InitialWeight.
                    InitialWeight = initialWeight.InitialWeight;
                }

                result = Instrument.SendCommand(new SAGetUserSelectedWeightRange());
                if (result.Result == InstrumentCommandResult.Success && result.Response is SAGetUserSelectedWeightRangeResponse range)
                {
                    // Mirror of SetUserWightRange: a RangeType other than 0 or 1 leaves both
                    // LowWeightEnable and HighWeightEnable false.
                    UserWeightRangeDisable = range.AutoRangeEnable != 0;
                    HighWeightEnable = range.RangeType == 1;
                    LowWeightEnable = range.RangeType == 0;
                }

                result = Instrument.SendCommand(new SAGetBalanceTemperatureCommand());
                if (result.Result == InstrumentCommandResult.Success && result.Response is SAGetBalanceTemperatureResponse balanceTemperature)
                {
                    // The field is written directly because the BalanceTemperature setter would
                    // send the value back to the instrument.
                    _balanceTemperature = balanceTemperature.Temperature;
                    RaisePropertyChanged(nameof(BalanceTemperature));
                }

                // Fills MeasureTemp, ReferenceTemp and SinglePointCalTimeApplied; a failure here
                // is only logged, and EndInit still runs.
                RefreshSinglePointTempCal();
                EndInit();
            });
        }

        #endregion
    }
}
