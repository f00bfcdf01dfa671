/*
 * Drives the instrument's transducer for tare, pre-weigh and furnace-life work by sending commands
 * through the instrument object and copying the replies into properties that raise change
 * notifications. The constructor registers the status and command definitions needed to decode
 * these messages, so they are in place before Init sends its queries. Init runs a background task
 * that fetches tare status, pre-weigh status, pre-weigh data and furnace-life parameters in that
 * order, between StartInit and EndInit. Unsolicited statuses arrive through StatusReceived, which
 * updates tare items, the pans currently being tared and the pre-weigh object. A flag shared by
 * the bulk select and unselect methods and ItemOnPropertyChanged stops per-item changes from being
 * forwarded while a whole selection is rewritten.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes;
using CalroVex.InstrumentMercurySdt.Nodes.Transducer;
using CalroVex.InstrumentMercuryTypesSdt.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesSdt.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercurySdt.Nodes.Transducer
{
    /// <summary>
    /// Adds tare pan selection, pre-weigh and furnace-life handling on top of the base transducer
    /// node, keeping TareItems, PreWeigh and FurnaceLifeInfo in step with the instrument.
    /// </summary>
    public class SDTTransducerNode : MercuryTransducerNode, ISDTTransducer
    {
        #region Members
        /// <summary>
        /// Holds the tare item whose tray location matches the reference pan id in the latest
        /// tare-state status. It is null when no item matches, for example when the id is 0 after a
        /// tare finishes. A change notification is raised on every set, even when the value is the
        /// same.
        /// </summary>
        public MercuryTareStatusItem CurrentReferencePanTaring
        {
            get => _currentReferencePanTaring;
            set
            {
                _currentReferencePanTaring = value;
                RaisePropertyChanged(nameof(CurrentReferencePanTaring));
            }
        }

        /// <summary>
        /// Rejects a pan number outside the instrument's range, or one with no matching tare item,
        /// and returns false without sending anything. Otherwise it stores the new PanType on the
        /// local item before sending, so the item keeps the new type whatever the instrument
        /// answers. It returns true only when the result is Success.
        /// </summary>
        public bool SetTarePanPanType(int panNumber, MercuryPanTypesEnum panType)
        {
            Instrument.Log.Debug($"Sending Set Pan Type to instrument");
            // Both bounds are inclusive, so MinPanNumber and MaxPanNumber are accepted.
            if (panNumber > Instrument.MaxPanNumber || panNumber < Instrument.MinPanNumber) return false;
            // Only the first item with this tray location is updated.
            var theItem = TareItems.FirstOrDefault((x) => x.TrayLocation == panNumber);
            if (theItem is null)
            {
                return false;
            }

            theItem.PanType = panType;
            var result = Instrument.SendCommand(new SDTTransducerSetPanTypeForTareCommand
                    { TrayLocation = theItem.TrayLocation, PanType = theItem.PanType });
            return result.Result == InstrumentCommandResult.Success;
        }

        /// <summary>
        /// Sends the location without checking the range or TareItems. The pan number is cast
        /// straight to uint for the command.
        /// </summary>
        public bool SetPanSensorLocation(int panNumber, MercurySensorLocation location)
        {
            Instrument.Log.Debug("Sending Set Sensor Location to instrument");
            var result = Instrument.SendCommand(new SDTTransducerSetTrayLocationTareTypeCommand()
                    { TrayLocation = (uint)panNumber, SensorLocation = location });
            return result.Result == InstrumentCommandResult.Success;
        }

        /// <summary>
        /// Returns true without sending when the instrument is not connected, so callers such as
        /// TareSinglePan carry on as if the selection had worked. An empty list sends an empty
        /// selection; UnSelectAllTarePans uses this to clear every pan.
        /// </summary>
        public bool SetPansToTare(List<int> panLocations)
        {
            if (!Instrument.IsConnected)
            {
                return true;
            }

            Instrument.Log.Debug($"Sending Set Pan List to Tare to instrument");
            // Convert.ToUInt32 throws OverflowException for a negative location, so a list such as
            // {3, -1} fails before any command is sent.
            List<uint> pansToTare = panLocations.Select(Convert.ToUInt32).ToList();
            var result = Instrument.SendCommand(new SDTTransducerSelectTrayLocationForTareCommand()
                    { PansToTare = pansToTare });
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to send set tray location for tare: " + result.Result);
                return false;
            }

            return true;
        }

        #endregion

        #region Constructors
        public SDTTransducerNode(IMercuryInstrument instrument) : base(instrument)
        {
            // PreWeigh is created first because StatusReceived, UpdateTrayLocation and Init all
            // dereference it.
            PreWeigh = new PreWeighImplementation(instrument);
            // Tare Commands
            Instrument.AddStatusDefinition(this, new SDTTransducerTareStatus());
            Instrument.AddStatusDefinition(this, new SDTTransducerTareStateChangeStatus());

            // Pre Weigh Commands
            Instrument.AddStatusDefinition(this, new SDTTransducerPreWeighStatus());
            Instrument.AddStatusDefinition(this, new SDTTransducerPreWeighDataStatus());
            // Each generic get pairs a control id with the response type used to parse its reply.
            // Init and the refresh methods later cast result.Response to these types.
            Instrument.AddCommandDefinition(new MercuryGenericGet((uint)ControlId.CmdTransducerGetTareStatus), 
                new SDTTransducerGetTareStatusResponse());
            Instrument.AddCommandDefinition(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighData),
                new SDTTransducerGetPreWeighDataResponse());
            Instrument.AddCommandDefinition(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighStatus),
                new SDTTransducerGetPreWeighStatusResponse());
            Instrument.AddCommandDefinition(new SDTTransducerSetTrayLocationTareTypeCommand());
            Instrument.AddCommandDefinition(new SDTTransducerSetPanTypeForTareCommand());
            Instrument.AddCommandDefinition(new SDTTransducerSelectTrayLocationForTareCommand());
            // Registering the force-tare action here lets ForceTare send it later.
            Instrument.AddCommandDefinition(new MercuryGenericAction((uint)ControlId.CmdTransducerForceTare));

            // Pre Weigh Commands
            Instrument.AddStatusDefinition(this, new SDTTransducerPreWeighDataStatus());
            Instrument.AddStatusDefinition(this, new SDTTransducerPreWeighStatus());
            Instrument.AddCommandDefinition(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighData),
                new SDTTransducerGetPreWeighDataResponse());
            Instrument.AddCommandDefinition(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighStatus),
                new SDTTransducerGetPreWeighStatusResponse());
            Instrument.AddCommandDefinition(new SDTTransducerSelectTrayLocationForPreweighCommand());
            Instrument.AddCommandDefinition(new MercuryGenericAction((uint)ControlId.CmdTransducerStartPreWeighCal));
            Instrument.AddCommandDefinition(new MercuryGenericAction((uint)ControlId.CmdTransducerStartPreWeigh));


            // Furnace Life Test Commands
            Instrument.AddCommandDefinition(new MercuryGenericAction((uint)ControlId.CmdTransducerResetFurnaceLife));
            // Pairs the furnace-life query with the response type that RefreshFurnaceTime expects.
            Instrument.AddCommandDefinition(new MercuryGenericGet((uint)ControlId.CmdTransducerGetFurnaceLifeParameters), 
                new SDTTransducerGetFurnaceLifeParametersResponse());
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// The base handler runs first, then the status id selects which local state to update. Ids
        /// not listed here are handled only by the base.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            switch (status.Id)
            {
                case (uint)ControlId.StatusTransducerTare:
                {
                    // Uses a direct cast, so a status with this id that is not an
                    // SDTTransducerTareStatus throws instead of being skipped as in the other
                    // cases.
                    var tareStatusItems =
                        ((SDTTransducerTareStatus)status).TareItems;
                    foreach (var mercuryTareStatusItem in tareStatusItems)
                    {
                        // Entries with tray location 0 are not passed to UpdateTrayLocation.
                        if (mercuryTareStatusItem.TrayLocation == 0) continue;
                        UpdateTrayLocation(mercuryTareStatusItem);
                    }
                    break;
                }

                case (uint)ControlId.StatusTransducerTareState:
                {
                    if (status is not SDTTransducerTareStateChangeStatus transducerTareStateChangeStatus) break;
                    // The remaining-cycle count is cast to int before it is stored.
                    TareCyclesRemaining = (int)transducerTareStateChangeStatus.TareCyclesRemaining;
                    // FirstOrDefault returns null for an id with no matching item, so a pan id of
                    // 0 clears the sample pan being tared.
                    CurrentSamplePanTaring = TareItems.FirstOrDefault(pan => pan.TrayLocation == transducerTareStateChangeStatus.SamplePanId);
                    CurrentReferencePanTaring = TareItems.FirstOrDefault(pan => pan.TrayLocation == transducerTareStateChangeStatus.ReferencePanId);
                    // A tare is treated as finished only when both pan ids and the remaining
                    // cycles are all 0. RefreshTareItems then sends a query and waits for its
                    // result while the status is still being handled.
                    if (transducerTareStateChangeStatus.ReferencePanId == 0 &&
                        transducerTareStateChangeStatus.SamplePanId == 0 &&
                        TareCyclesRemaining == 0)
                    {
                        // The status change means tare has completed, check the current tare statuses
                        RefreshTareItems();
                    }
                    break;
                }
                case (uint)ControlId.StatusTransducerPreWeigh:
                {
                    if (status is not SDTTransducerPreWeighStatus preWeighStatus) break;
                    // Status messages update the pre-weigh properties, while data messages update
                    // the pre-weigh pans.
                    PreWeigh.PopulatePropertiesFromPreWeighStatus(preWeighStatus);
                    break;
                }
                case (uint)ControlId.StatusTransducerPreWeighData:
                {
                    if (status is not SDTTransducerPreWeighDataStatus preWeighDataStatus) break;
                    PreWeigh.PopulatePansFromPreWeighStatus(preWeighDataStatus);
                    break;
                }
            }
        }

        /// <summary>
        /// StartInit comes before base.Init and EndInit runs at the end of the task. A failed query
        /// is only logged, so the later queries and EndInit still run.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();
            Task.Factory.StartNew(() =>
            {
                // Get Tare Parameters
                var result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetTareStatus), null);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    var tareStatus = 
                        ((SDTTransducerGetTareStatusResponse)result.Response).TareStatus;
                    // Replaces the whole TareItems reference with the list from the response and
                    // announces it by its string name.
                    TareItems = tareStatus.TareItems;
                    RaisePropertyChanged("TareItems");
                }
                else
                {
                    Instrument.Log.Debug("Failed to get tare status: " + result.Result);
                }

                // Get Pre Weigh Status
                result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighStatus), null);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is SDTTransducerGetPreWeighStatusResponse preWeighStatusResponse)
                    {
                        PreWeigh.PopulatePropertiesFromPreWeighStatus(preWeighStatusResponse.PreWeighStatus);
                        // Both pre-weigh updates raise "PreWeigh" themselves because the object is
                        // changed in place, not replaced, so its property setter does not fire.
                        RaisePropertyChanged("PreWeigh");
                    }
                    else
                    {
                        Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Status Response");
                    }
                }
                else
                {
                    Instrument.Log.Debug("Get Pre Weigh Status Command Failed: Result = " + result.Result);
                }

                // Get Pre Weigh Data
                result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighData), null);
                if (result.Result == InstrumentCommandResult.Success)
                {
                    if (result.Response is SDTTransducerGetPreWeighDataResponse preWeighDataResponse)
                    {
                        PreWeigh.PopulatePansFromPreWeighStatus(preWeighDataResponse.PreWeighData);
                        RaisePropertyChanged("PreWeigh");

                    }
                    else
                    {
                        Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Data Status Response");
                    }
                }
                else
                {
                    Instrument.Log.Debug("Get Pre Weigh Data Status Command Failed: Result = " + result.Result);
                }
                // Furnace-life parameters are fetched last, just before EndInit.
                RefreshFurnaceTime();
                EndInit();
            });
        }

        public override bool StopWeightCal()
        {
            // Always returns false and sends no command.
            return false;
        }

        /// <summary>
        /// After the base update, the new sensor location is copied to the pre-weigh pan with the
        /// same tray number. If no pan matches, only the base update takes effect.
        /// </summary>
        protected override void UpdateTrayLocation(MercuryTareStatusItem tareItem)
        {
            base.UpdateTrayLocation(tareItem);
            var prewighPan =
                PreWeigh.PreWeighPans.FirstOrDefault(x => x.TrayNumber == tareItem.TrayLocation);
            if (prewighPan is not null)
            {
                prewighPan.SensorPosition = tareItem.SensorLocation;
            }
        }
        
        public override bool ApplyTrayConfiguration(Action<bool> onCompletion = null)
        {
            // Returns true without sending anything and does not invoke onCompletion.
            return true;
        }
        #endregion

        #region Private Methods
        public override bool RefreshTareItems()
        {
            // Returns false without sending only when the instrument is disconnected and the
            // autosampler is available. In every other case the query is sent.
            if (!Instrument.IsConnected && Instrument.AutoSampler.IsAvailable) return false;
            var result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetTareStatus), null);

            if (result.Result == InstrumentCommandResult.Success)
            {
                // A direct cast, so a reply of another type throws here.
                var status = (SDTTransducerGetTareStatusResponse)result.Response;
                // Copying into a new list gives TareItems a fresh reference instead of the
                // response's own list.
                var newStatus = new List<MercuryTareStatusItem>();
                newStatus.AddRange(status.TareStatus.TareItems);
                TareItems = newStatus;
                
                Instrument.Log.Debug("Get Tare Status successfully sent to the instrument");
            }

            else
            {
                Instrument.Log.Debug("Get Tare Status failed: result = " + result.Result);
            }
            return result.Result == InstrumentCommandResult.Success;
        }

        /// <summary>
        /// Fetches pre-weigh status, then pre-weigh data. A failed status command returns false
        /// before the data query is sent. A reply of the wrong type is only logged, so true can
        /// come back even when nothing was updated. Unlike Init, this method raises no change
        /// notification.
        /// </summary>
        public bool RefreshPreWeighDataFromInstrument()
        {
            var result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighStatus), null);
            if (result.Result == InstrumentCommandResult.Success)
            {
                if(result.Response is SDTTransducerGetPreWeighStatusResponse response)
                {
                    PreWeigh.PopulatePropertiesFromPreWeighStatus(response.PreWeighStatus);
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Status Response");
                }
            }
            else
            {
                Instrument.Log.Debug("Get Pre Weigh Status Command Failed: Result = " + result.Result);
                return false;
            }

            result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetPreWeighData), null);
            if (result.Result == InstrumentCommandResult.Success)
            {
                if (result.Response is SDTTransducerGetPreWeighDataResponse response)
                {
                    PreWeigh.PopulatePansFromPreWeighStatus(response.PreWeighData);
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Data Status Response");
                }
            }
            else
            {
                Instrument.Log.Debug("Get Pre Weigh Data Status Command Failed: Result = " + result.Result);
                return false;
            }
            return true;
        }
        #endregion
        
        #region ITransducerNode
        public override bool StartTareCalibration(Action<bool> onCompletion = null)
        {
            // Despite its name, this flag starts true and is cleared by any blocking condition, so
            // true means the tare may start. Every check runs, so the log lists all the reasons at
            // once.
            var errors = true;
            var errorString = new System.Text.StringBuilder();
            errorString.Append("Cannot tare due to: ");
            //Check instrument to insure it is not busy or in an bad state
            if (Instrument.Cortex.IsMajorErrorActive || Instrument.Cortex.IsCriticalErrorActive)
            {
                errors = false;
                errorString.Append("Cortex Has Errors. ");
            }
            
            if (Instrument.PCU.IsMajorErrorActive || Instrument.PCU.IsCriticalErrorActive)
            {
                errors = false;
                errorString.Append("PCU Has Errors. ");
            }
            
            if (Instrument.Transducer.IsMajorErrorActive || Instrument.Transducer.IsCriticalErrorActive)
            {
                errors = false;
                errorString.Append("Transducer Has Errors. ");
            }

            if (Instrument.Cortex.InstrumentIsBusy)
            {
                errors = false;
                // The busy reason includes the Cortex progress mode in the logged message.
                errorString.Append("Cortex is busy: " + Instrument.Cortex.ProgressMode);
            }

            if (!errors)
            {
                Instrument.Log.Debug("Cannot tare: " + errorString);
                return false;
            }
            // The start command and onCompletion are handed to the base StartNew, and this method
            // returns whatever StartNew returns.
            return base.StartNew(() =>
            {
                var result = Instrument.SendCommand(new MercuryGenericAction((uint)ControlId.CmdTransducerStartTare), null);
                if (result.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Start Tare failed: result = " + result.Result);
                    return false;
                }
                Instrument.Log.Debug("Start Tare successfully sent to the instrument");
                return true;
            }, onCompletion);
        }

        /// <summary>
        /// The setter is private and is called only in the constructor; later updates change the
        /// object in place.
        /// </summary>
        public PreWeighImplementation PreWeigh
        {
            get => _preWeigh;
            private set
            {
                _preWeigh = value;
                RaisePropertyChanged(nameof(PreWeigh));
            }
        }
        /// <summary>
        /// Sends force tare directly, without the error and busy checks that StartTareCalibration
        /// makes.
        /// </summary>
        public bool ForceTare()
        {
            Instrument.Log.Debug("Sending Force Tare to the instrument");
            var result = Instrument.SendCommand(new MercuryGenericAction((uint)ControlId.CmdTransducerForceTare), null);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Force Tare Command Failed: result = " + result.Result);
                return false;
            }
            Instrument.Log.Debug("Force Tare Successful");
            return true;
        }

        /// <summary>
        /// Selects the one pan for tare, then starts the tare.
        /// </summary>
        public override bool TareSinglePan(int location)
        {
            // A failed selection stops here. When the instrument is disconnected, SetPansToTare
            // returns true, so the tare start is still attempted with no completion callback.
            if (!SetPansToTare(new List<int> { location }))
            {
                return false;
            }

            return StartTareCalibration();
        }
        #endregion
        /// <summary>
        /// While false, ItemOnPropertyChanged drops item changes, so a bulk update can end with one
        /// combined selection command.
        /// </summary>
        private bool _canSendPanUpdates = true;
        public void SelectAllTarePans()
        {
            // Item changes that reach ItemOnPropertyChanged during the loop are dropped, so the
            // loop raises no per-item events.
            _canSendPanUpdates = false;
            foreach (var pan in TareItems)
            {
                pan.SelectForTare = true;
            }
            _canSendPanUpdates = true;
            // After the loop every item is selected, so this sends the tray location of every tare
            // item.
            SetPansToTare(
                TareItems.Where(x => x.SelectForTare).
                    Select(x => (int)x.TrayLocation).ToList());
            RaisePropertyChanged("TareItems");
        }

        /// <summary>
        /// Furnace-life info is refreshed whether the reset succeeds or fails, so FurnaceLifeInfo
        /// reflects what the instrument now reports.
        /// </summary>
        public bool ResetFurnaceLife()
        {
            var result = Instrument.SendCommand(new MercuryGenericAction((uint)ControlId.CmdTransducerResetFurnaceLife), null);
            if (result.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Reset Furnace Life Command Failed: result = " + result.Result);
                RefreshFurnaceTime();
                return false;
            }
            Instrument.Log.Debug("Reset Furnace Life Command successfully sent to the instrument");
            RefreshFurnaceTime();
            return true;

        }
        SDTTransducerGetFurnaceLifeParametersResponse _furnaceLifeInfo;
        public SDTTransducerGetFurnaceLifeParametersResponse FurnaceLifeInfo
        {
            get => _furnaceLifeInfo;
            private set
            {
                _furnaceLifeInfo = value;
                RaisePropertyChanged("FurnaceLifeInfo");
            }
        }

        public void RefreshFurnaceTime()
        {
            // FurnaceLifeInfo changes only on Success with the expected response type; otherwise
            // the previous value is kept and the outcome is only logged.
            var result = Instrument.SendCommand(new MercuryGenericGet((uint)ControlId.CmdTransducerGetFurnaceLifeParameters), 
                null);
            if (result.Result == InstrumentCommandResult.Success)
            {
                if (result.Response is SDTTransducerGetFurnaceLifeParametersResponse response)
                {
                    FurnaceLifeInfo = response;
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to SDTTransducerGetFurnaceLifeParametersResponse");
                }
            }
            else
            {
                Instrument.Log.Debug("SDTTransducerGetFurnaceLifeParametersResponse Command Failed: Result = " + result.Result);
                return;
            }
        }


        public void UnSelectAllTarePans()
        {
            _canSendPanUpdates = false;
            foreach (var pan in TareItems)
            {
                pan.SelectForTare = false;
            }
            _canSendPanUpdates = true;
            // An empty list clears the tare selection on the instrument to match the local items.
            SetPansToTare(new List<int>());
            RaisePropertyChanged("TareItems");
        }

        protected override void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Forwarding resumes once the flag is restored, so single-item edits made elsewhere
            // still raise the tare-item change.
            if (!_canSendPanUpdates) return;
            RaiseTareItemChanged(sender, propertyChangedEventArgs);
        }
        #region Private members
        private MercuryTareStatusItem _currentReferencePanTaring;
        private PreWeighImplementation _preWeigh;
        #endregion Private members
    }
}
