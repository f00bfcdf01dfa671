/*
 * Tracks and drives the transducer of a TGA instrument: it registers its command and status
 * definitions with the instrument, keeps local tare, pre-weigh, balance, weight calibration and
 * furnace lifespan state, and sends commands to select pans, start taring and read or reset that
 * state. The state is filled from two sources, replies to commands this node sends and status
 * messages routed into StatusReceived, and most changes are announced through
 * RaisePropertyChanged. Init runs StartInit and the base Init, then hands a fixed sequence of
 * queries to a background task that ends with EndInit. Each tare start checks the same three
 * preconditions, Cortex or PCU major errors and a busy Cortex, before sending anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using CalroVex.InstrumentMercury;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer;
using CalroVex.InstrumentMercuryTypesTga.Actions.Commands.Transducer.WeightCal;
using CalroVex.InstrumentMercuryTypesTga.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.Transducer;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Transducer.WeightCal;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;

namespace CalroVex.InstrumentMercuryTga.Nodes.Transducer
{
    /// <summary>
    /// Extends the Mercury transducer node with TGA tare sequences, pre-weigh, idle weight, weight
    /// calibration, magnet calibration and furnace lifespan handling, and fills its properties both
    /// from command replies and from incoming status messages.
    /// </summary>
    public class TGATransducerNode: MercuryTransducerNode, ITGATransducer
    {
        /// <summary>
        /// Name strings passed with each numeric id when building MercuryGenericGet and
        /// MercuryGenericAction commands.
        /// </summary>
        private const string GenericGetName = "GenericGet";
        private const string GenericActionName = "GenericAction";

        /// <summary>
        /// Ids sent with MercuryGenericGet; for most of them the constructor registers a typed
        /// response, and the casts after each SendCommand expect exactly that type.
        /// </summary>
        private const uint GetWeightCalResultsId = 50335748u;
        private const uint GetWeightCalStatusId = 50335749u;
        private const uint GetTareSequenceStateId = 50335751u;
        private const uint GetTareStatusId = 50335752u;
        private const uint GetPreWeighStatusId = 50335754u;
        private const uint GetIdleWeightStateId = 50335755u;
        private const uint GetSampleNetWeightId = 50335757u;
        private const uint GetFurnaceLifespanId = 50335758u;

        /// <summary>
        /// Ids sent with MercuryGenericAction; these carry no payload, so success is judged only by
        /// the command's Result.
        /// </summary>
        private const uint StartWeightCalId = 50401280u;
        private const uint AbortWeightCalId = 50401281u;
        private const uint ResumeWeightCalId = 50401282u;
        private const uint StartTareId = 50401290u;
        private const uint StartTareSequenceId = 50401307u;
        private const uint StartIdleWeightId = 50401308u;
        private const uint ResetFurnaceLifespanId = 50401310u;

        /// <summary>
        /// Ids matched against status.Id in StatusReceived to pick a handler; a status with any
        /// other id is handled only by the base class.
        /// </summary>
        private const uint WeightCalStatusId = 50466822u;
        private const uint TareStatusId = 50466823u;
        private const uint TareStateChangeStatusId = 50466824u;
        private const uint PreWeighProgressStatusId = 50466826u;
        private const uint IdleWeightStateStatusId = 50466827u;

        /// <summary>
        /// Sets default local state first, then registers every command and status definition used
        /// below, pairing each get with the response type that later casts depend on.
        /// </summary>
        public TGATransducerNode(IMercuryInstrument instrument) : base(instrument)
        {
            // Written to the field directly, so the default is neither logged nor raised; Init or
            // an idle-weight status replaces it through the property setter.
            _balanceState= BalanceStates.Autozero;

            this.TareItems=new List<MercuryTareStatusItem>();

            // Seeds 25 placeholder items for tray locations 1 to 25, all with one default pan
            // type; AsyncInitStuff clears them and loads the instrument's list once the tare
            // status query succeeds.
            for (int i = 1; i <= 25; i++)
                TareItems.Add(new MercuryTareStatusItem() { TrayLocation = (uint)i,PanType = MercuryPanTypesEnum.TGA_TopLoading_Alox90});

            // The as cast yields null when the instrument is not a TGAInstrument, and that value
            // is what both implementations receive.
            this.WeightCal =new WeightCalImplementation(instrument as TGAInstrument);
            // Assigned through the property so its setter subscribes PreWeighOnPropertyChanged,
            // which forwards PreWeighActive changes.
            this.PreWeigh=new PreWeighImplementation(instrument as TGAInstrument);

            //The Status 
            this.Instrument.AddStatusDefinition(this, new TGATransducerCriticalSignalStatus());
            this.Instrument.AddStatusDefinition(this, new TGATransducerBoardMonitorStatus());

            //Get Sample Pan Net Weight
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetSampleNetWeightId, GenericGetName), new MercuryTransducerGetWeightCalResultsResponse());

            //Get Tare Sequence State
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetTareSequenceStateId, GenericGetName), new TGATransducerGetTareSequenceStateResponse());

            //The Tare Status Message
            this.Instrument.AddStatusDefinition(this, new TGATransducerTareStatus());
            this.Instrument.AddStatusDefinition(this, new TGATransducerTareStateChangeStatus());

            //Get Tare Status
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetTareStatusId, GenericGetName), new TGATransducerGetTareStatusResponse());

            //Set Pan List For Tare
            this.Instrument.AddCommandDefinition(new TGATransducerSetPanListForTareCommand());

            //Get Idle Weight State
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetIdleWeightStateId, GenericGetName), new TGATransducerGetIdleWeightStateResponse());

            //The Idle Weight Status Message
            this.Instrument.AddStatusDefinition(this, new MercuryIdleWeightStatus());

            //the get pre-weigh status message
            this.Instrument.AddStatusDefinition(this, new MercuryTransducerPreWeighStatus());

            //The Get pre-weigh status command
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetPreWeighStatusId, GenericGetName), new MercuryTransducerPreWeighStatusResponse());


            //The Set pre-weigh pan selection command
            this.Instrument.AddCommandDefinition(new MercuryTransducerSetPanListForPreWeighCommand());

            //Start Tare Sequence Command
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(StartTareSequenceId, GenericActionName));


            //The Start Balance Idle command
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(StartIdleWeightId, GenericActionName));

            //The Reset Furnace Lifespan command
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(ResetFurnaceLifespanId, GenericActionName));
            
            //The Get Furnace Lifespan command
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetFurnaceLifespanId, GenericGetName), new TGACmdGetFurnaceLifespanResponse());

            //The Weight Cal Status message
            this.Instrument.AddStatusDefinition(this, new MercuryTransducerWeightCalStatus());

            //Start Weight Calibration
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(StartWeightCalId, GenericActionName));

            //Resume the weight cal
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(ResumeWeightCalId, GenericActionName));

            //Abort the weight cal
            this.Instrument.AddCommandDefinition(new MercuryGenericAction(AbortWeightCalId, GenericActionName));

            //Get Weight Status
            this.Instrument.AddCommandDefinition(new MercuryGenericGet(GetWeightCalStatusId, GenericGetName), new TGATransducerGetWeightCalStatusResponse());

            //Get the weight Calibration results
            this.Instrument.AddCommandDefinition(new TGATransducerGetWeightCalCommand(), new TGATransducerGetWeightCalResponse());

            //Master set of Reference Weight for Wtcal
            this.Instrument.AddCommandDefinition(new MercuryTransducerSetReferenceWeightsCommand());

            //Get Magnet CAL command
            this.Instrument.AddCommandDefinition(new TGATransducerGetMagnetCalCommand(), new TGATransducerGetMagnetCalResponse());

            //Set Magnet CAL command
            this.Instrument.AddCommandDefinition(new TGATransducerSetMagnetCalCommand());

            //Add supported calibrations.
            Dictionary<CalibrationTypes, MercuryCalibrationCommand> calibrations = new Dictionary<CalibrationTypes, MercuryCalibrationCommand>();
            // Magnet temperature is the only calibration exposed; its get request carries an
            // IgnoreList holding 1 and is paired with the matching set request.
            calibrations.Add(CalibrationTypes.MagnetTemperature, new MercuryCalibrationCommand() { GetRequest = new TGATransducerGetMagnetCalCommand(){IgnoreList = new List<uint>(){1} }, SetRequest = new TGATransducerSetMagnetCalCommand() });
            SupportedCalibrations = calibrations;

        }

        /// <summary>
        /// The base handler sees every status first; each case then also checks the runtime type,
        /// so a status whose id matches but whose type does not is skipped, and only the weight cal
        /// case logs that.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            switch (status.Id)
            {
                case TareStatusId:
                    if (status is TGATransducerTareStatus tareStatus)
                    {
                        //make sure we update the tray list.
                        foreach (var tareItem in tareStatus.TareItems)
                        {
                            // Items reporting tray location 0 are skipped; for example items at
                            // locations 0, 4 and 9 update only trays 4 and 9.
                            if (tareItem.TrayLocation != 0)
                                this.UpdateTrayLocation(tareItem);
                        }
                    }
                    break;
                case TareStateChangeStatusId:
                    if (status is TGATransducerTareStateChangeStatus tareStateChange)
                    {
                        
                        // The reported cycle count is cast to int before it is stored.
                        TareCyclesRemaining = (int)tareStateChange.TareCyclesRemaining;
                        // FirstOrDefault gives null when no item is at the sample pan sensor
                        // location, which clears CurrentSamplePanTaring.
                        this.CurrentSamplePanTaring = tareStateChange.TareItems.FirstOrDefault(pan => pan.SensorLocation == MercurySensorLocation.SamplePan);
                        TareSequenceState = tareStateChange.TareSequenceState;

                        //make sure we update the tray list.
                        foreach (var tareItem in tareStateChange.TareItems)
                        {
                            // Filters on tray location 0 here, whereas the init path filters by
                            // sensor location instead.
                            if (tareItem.TrayLocation != 0)
                                this.UpdateTrayLocation(tareItem);
                        }
                    }
                    break;
                case PreWeighProgressStatusId:
                    if (status is MercuryTransducerPreWeighStatus preWeightStatus)
                    {
                        // The status is copied into PreWeigh without a PreWeigh change being
                        // raised here; only a PreWeighActive change is forwarded, through
                        // PreWeighOnPropertyChanged.
                        this.PreWeigh.PopulatePropertiesFromStatus(preWeightStatus);
                    }
                    break;
                case IdleWeightStateStatusId:
                    if (status is MercuryIdleWeightStatus idleWeightStatus)
                    {
                        // Goes through the setter, which logs and raises only when the state
                        // actually changes.
                        BalanceState = idleWeightStatus.BalanceState;
                    }
                    break;
                case WeightCalStatusId:
                    if (status is MercuryTransducerWeightCalStatus weightCalStatus)
                    {
                        // WeightCal is updated first, then the success check reads the state from
                        // Instrument.Transducer rather than from this node's fields.
                        WeightCal.UpdateStatesFromStatus(weightCalStatus);
                        if (Instrument.Transducer.CurrentCalibrationState == WeightCalibrationStates.WeightCalProcessSuccessful)
                        {
                            //get the final weight cal results with cals
                            var response = this.Instrument.SendCommand(new MercuryGenericGet(GetWeightCalResultsId, GenericGetName));
                            if (response.Result == InstrumentCommandResult.Success)
                            {
                                if (response.Response is TGATransducerGetWeightCalResponse weightCalCommand)
                                {
                                    this.WeightCal.AppliedCalibration = weightCalCommand;
                                    this.RaisePropertyChanged(nameof(this.WeightCal));
                                }
                                else
                                {
                                    this.Instrument.Log.Debug("Failed to cast response to Get Weight Cal Response");
                                }
                            }
                            else
                            {
                                this.Instrument.Log.Debug("Get Weight Cal Command Failed: Result = " + response.Result);
                            }
                        }

                    }
                    else
                    {
                        // This else belongs to the type check, so only a weight cal id arriving
                        // with another status type is logged.
                        this.Instrument.Log.Debug("Failed to cast status to Weight Cal Status");
                    }

                    break;
            }
        }

        /// <summary>
        /// StartInit comes before base.Init, and the queries run on a background task so Init
        /// returns without waiting; EndInit is called at the end of that task.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();

            // The task is neither stored nor awaited, so callers cannot tell when the initial
            // queries finish except through EndInit's effects.
            Task.Factory.StartNew(AsyncInitStuff);
        }

        /// <summary>
        /// Sends the commands to take care of initting
        /// </summary>
        private void AsyncInitStuff()
        {
            //Get Tare Status
            var response = Instrument.SendCommand(new MercuryGenericGet(GetTareStatusId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                // The list is cleared on any successful reply, even one of another type; then it
                // stays empty but the change is still raised.
                var tareResponse = response.Response as TGATransducerGetTareStatusResponse;
                TareItems.Clear();
                if (tareResponse != null)
                    TareItems.AddRange(tareResponse.TareStatus.TareItems);

                RaisePropertyChanged(nameof(TareItems));
            }


            //Get Pre Weigh Status
            response = Instrument.SendCommand(new MercuryGenericGet(GetPreWeighStatusId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                if (response.Response is MercuryTransducerPreWeighStatusResponse preWeightResponse)
                {
                    // Unlike the StatusReceived path, this one raises a change for PreWeigh
                    // afterwards.
                    this.PreWeigh.PopulatePropertiesFromStatus(preWeightResponse.PreWeighStatus);
                    this.RaisePropertyChanged(nameof(this.PreWeigh));
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Status Response");
                }
            }
            else
            {
                Instrument.Log.Debug("Get Pre Weigh Status Command Failed: Result = " + response.Result);
            }


            //Get Balance Status
            response = Instrument.SendCommand(new MercuryGenericGet(GetIdleWeightStateId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                if (response.Response is TGATransducerGetIdleWeightStateResponse weightStateResponse)
                {
                    // Passed through the setter, so a state equal to the Autozero default is not
                    // logged.
                    this.BalanceState = weightStateResponse.BalanceState;
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Balance Status Response");
                }
            }
            else
            {
                Instrument.Log.Debug("Get Balance Status Command Failed: Result = " + response.Result);
            }


            //Get Weight Cal Status
            response = Instrument.SendCommand(new MercuryGenericGet(GetWeightCalStatusId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                if (response.Response is TGATransducerGetWeightCalStatusResponse weightCalStatusResponse)
                {
                    // Uses the get-status update method, separate from UpdateStatesFromStatus used
                    // for pushed status messages.
                    this.WeightCal.UpdateStatesFromGetStatus(weightCalStatusResponse);
                    this.RaisePropertyChanged(nameof(this.WeightCal));
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Weight Cal Response");
                }
            }
            else
            {
                Instrument.Log.Debug("Get Weight Cal Status Command Failed: Result = " + response.Result);
            }

            //Get Weight Cal Results

            response = Instrument.SendCommand(new MercuryGenericGet(GetWeightCalResultsId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                if (response.Response is TGATransducerGetWeightCalResponse weightCalResponse)
                {
                    // Updates both the calibration parameters and AppliedCalibration from one
                    // reply, where the status path sets only AppliedCalibration.
                    this.WeightCal.UpdateParametersFromCalGet(weightCalResponse);
                    this.WeightCal.AppliedCalibration = weightCalResponse;
                    this.RaisePropertyChanged(nameof(this.WeightCal));
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Weight Cal Response");
                }
            }
            else
            {
                Instrument.Log.Debug("Get Weight Cal Command Failed: Result = " + response.Result);
            }

            //Get Tare Results(even if the tare is inactive the device will return the last tare sequence results
            response = Instrument.SendCommand(new MercuryGenericGet(GetTareSequenceStateId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                if (response.Response is TGATransducerGetTareSequenceStateResponse tareStateResponse)
                {
                    this.TareCyclesRemaining = (int)tareStateResponse.TareCyclesRemaining;
                    this.CurrentSamplePanTaring = tareStateResponse.TareItems.FirstOrDefault(pan => pan.SensorLocation == MercurySensorLocation.SamplePan);
                    this.TareSequenceState = tareStateResponse.TareSequenceState;

                    //make sure we update the tray list.
                    foreach (var tareItem in tareStateResponse.TareItems)
                    {
                        // The sample pan item goes to CurrentSamplePanTaring instead of the tray
                        // list, so only items at other sensor locations update trays.
                        if (tareItem.SensorLocation != MercurySensorLocation.SamplePan)
                            this.UpdateTrayLocation(tareItem);
                    }
                }
            }

            // Its boolean result is ignored; it logs its own failures, and Hours keeps its value
            // when it fails.
            RefreshFurnaceHours();

            EndInit();
        }

        /// <summary>
        /// Checks the preconditions, sends a one-pan selection, then calls StartTareCalibration,
        /// which checks the same preconditions again before sending the start; the result is
        /// whatever that call returns.
        /// </summary>
        public override bool TareSinglePan(int location)
        {
            bool ok= true;
            StringBuilder messages=new StringBuilder();

            messages.Append("Cannot tare due to: ");
            // All three checks run before deciding, so the message lists every reason; an erroring
            // and busy Cortex gives "Cannot tare due to: Cortex Has Errors. Cortex is busy: "
            // followed by its mode.
            if (this.Instrument.Cortex.IsMajorErrorActive)
            {
                ok = false;
                messages.Append("Cortex Has Errors. ");
            }

            if (this.Instrument.PCU.IsMajorErrorActive)
            {
                ok = false;
                messages.Append("PCU Has Errors. ");
            }

            if (this.Instrument.Cortex.InstrumentIsBusy)
            {
                ok = false;
                // The hard cast to TGACortexNode is only evaluated when the Cortex reports busy.
                messages.Append("Cortex is busy: "+((TGACortexNode)Instrument.Cortex).ProgressMode);
            }


            if (!ok)
            {
                this.Instrument.Log.Debug("Cannot tare: " + messages);
                return false;
            }


            var response = this.Instrument.SendCommand(new TGATransducerSetPanListForTareCommand()
                { NumberOfPans = 1, TrayLocations = new List<uint>(){(uint)location} });


            // If the selection is rejected the start is never sent.
            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to set Tare Selection on instrument.  Result = " + response.Result);
                return false;
            }

            Instrument.Log.Debug("Successfully Sent Tare Pan Selection to instrument: Pan Number: " + location);

            // No onCompletion is passed, so the caller only gets the immediate return value.
            return StartTareCalibration();
        }

        /// <summary>
        /// Same flow as TareSinglePan for several trays; a null or empty list returns false at
        /// once, without logging or checking preconditions.
        /// </summary>
        public bool StartTareForPanLocations(IReadOnlyList<int> panLocations)
        {
            if (panLocations == null || panLocations.Count == 0)
            {
                return false;
            }

            // Check pre-conditions
            bool ok = true;
            StringBuilder messages = new StringBuilder();

            messages.Append("Cannot tare due to: ");
            if (this.Instrument.Cortex.IsMajorErrorActive)
            {
                ok = false;
                messages.Append("Cortex Has Errors. ");
            }

            if (this.Instrument.PCU.IsMajorErrorActive)
            {
                ok = false;
                messages.Append("PCU Has Errors. ");
            }

            if (this.Instrument.Cortex.InstrumentIsBusy)
            {
                ok = false;
                messages.Append("Cortex is busy: " + ((TGACortexNode)Instrument.Cortex).ProgressMode);
            }

            if (!ok)
            {
                this.Instrument.Log.Debug("Cannot tare: " + messages);
                return false;
            }

            var response = this.Instrument.SendCommand(new TGATransducerSetPanListForTareCommand()
            {
                NumberOfPans = panLocations.Count,
                TrayLocations = panLocations.Select(p => (uint)p).ToList()
            });

            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to set Tare Selection on instrument.  Result = " + response.Result);
                return false;
            }

            // Locations 3 and 5 are logged as "3,5".
            Instrument.Log.Debug("Successfully Sent Tare Pan Selection to instrument: " + string.Join(",", panLocations));

            return StartTareCalibration();
        }

        /// <summary>
        /// Synchronous pre-weigh refresh that returns true only when the command succeeds and the
        /// reply has the expected type; it raises no PreWeigh change itself.
        /// </summary>
        public bool RefreshPreWeighFromInstrument()
        {
            var response = this.Instrument.SendCommand(new MercuryGenericGet(GetPreWeighStatusId, GenericGetName));
            
            if (response.Result == InstrumentCommandResult.Success)
            {
                if (response.Response is MercuryTransducerPreWeighStatusResponse preWeightResponse)
                {
                    this.PreWeigh.PopulatePropertiesFromStatus(preWeightResponse.PreWeighStatus);
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Pre Weigh Status Response");
                    return false;
                }
            }
            else
            {
                Instrument.Log.Debug("Get Pre Weigh Status Command Failed: Result = " + response.Result);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Delegates to the weight cal implementation, whose result is returned unchanged.
        /// </summary>
        public override bool StopWeightCal()
        {
            return WeightCal.StopWeightCal();
        }
        
        
        /// <summary>
        /// Sends the trays marked SelectForTare as the tare list, then reads back the tare status
        /// and merges it into TareItems; a disconnected instrument returns false before anything is
        /// started.
        /// </summary>
        public override bool ApplyTrayConfiguration(Action<bool> onCompletion = null)
        {

            if (!Instrument.IsConnected)
                return false;

            // The work runs inside StartNew together with onCompletion, and the lambda's true or
            // false becomes the work's result.
            return StartNew(() =>
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("Pan Selections: ");
                var panNumbers = new List<uint>();
                foreach (var item in TareItems.Where(x => x.SelectForTare))
                {
                    panNumbers.Add(item.TrayLocation);
                    // Each location is followed by a comma, so trays 2 and 7 log as "Pan
                    // Selections: 2,7,".
                    builder.Append(item.TrayLocation+",");
                }

                //set the tara list
                var sendPans = new TGATransducerSetPanListForTareCommand();
                // With nothing selected the command is still sent, with zero pans and an empty
                // list.
                sendPans.NumberOfPans = panNumbers.Count;
                sendPans.TrayLocations = new List<uint>(panNumbers);
                InstrumentCommand setPanResult = Instrument.SendCommand(sendPans);
                if (setPanResult.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Failed to set Tare Selection on instrument.  Result = " + setPanResult.Result);
                    return false;
                }
                    

                Instrument.Log.Debug("Successfully Sent Tare Pan Selection to instrument: "+builder);

                //update the tare status
                setPanResult =
                    Instrument.SendCommand(new MercuryGenericGet(GetTareStatusId, GenericGetName));
                if (setPanResult.Result == InstrumentCommandResult.Success)
                {

                    var result = setPanResult.Response as TGATransducerGetTareStatusResponse;
                    List<MercuryTareStatusItem> tareItems = new List<MercuryTareStatusItem>();
                    if (result != null)
                    {
                        tareItems.AddRange(result.TareStatus.TareItems);
                    }

                    // Merges by tray location: only items already in TareItems are updated in
                    // place through Set, reported items with other locations are dropped, and no
                    // TareItems change is raised.
                    foreach (var item in tareItems)
                    {
                        var oldItem = TareItems.FirstOrDefault(x => x.TrayLocation == item.TrayLocation);
                        oldItem?.Set(item);
                    }
                    
                }
                else
                {
                    Instrument.Log.Debug("Get Tare Status failed: result = " + setPanResult.Result);
                }

                // A failed status read returns false even though the pan selection was already
                // accepted.
                if (setPanResult.Result != InstrumentCommandResult.Success)
                    return false;

                return true;
            }, onCompletion);

        }

      
        /// <summary>
        /// Replaces the whole list, unlike the merge in ApplyTrayConfiguration; a successful reply
        /// of another type leaves an empty list. Returns whether the command succeeded.
        /// </summary>
        public override bool RefreshTareItems()
        {
            var response = Instrument.SendCommand(new MercuryGenericGet(GetTareStatusId, GenericGetName));
            if (response.Result == InstrumentCommandResult.Success)
            {
                var result = response.Response as TGATransducerGetTareStatusResponse;
                List<MercuryTareStatusItem> tareItems = new List<MercuryTareStatusItem>();
                if (result != null)
                {
                    tareItems.AddRange(result.TareStatus.TareItems);
                }

                this.TareItems = tareItems;
                Instrument.Log.Debug("Get Tare Status successfully sent to the instrument");
            }
            else
            {
                Instrument.Log.Debug("Get Tare Status failed: result = " + response.Result);
            }

            return response.Result == InstrumentCommandResult.Success;
        }


        /// <summary>
        /// The precondition checks run synchronously and return false without starting work; only
        /// the start command is sent inside StartNew with onCompletion.
        /// </summary>
        public override bool StartTareCalibration(Action<bool> onCompletion = null)
        {

            bool ok = true;
            StringBuilder messages = new StringBuilder();

            messages.Append("Cannot tare due to: ");
            if (this.Instrument.Cortex.IsMajorErrorActive)
            {
                ok = false;
                messages.Append("Cortex Has Errors. ");
            }

            if (this.Instrument.PCU.IsMajorErrorActive)
            {
                ok = false;
                messages.Append("PCU Has Errors. ");
            }

            if (this.Instrument.Cortex.InstrumentIsBusy)
            {
                ok = false;
                messages.Append("Cortex is busy: " + ((TGACortexNode)Instrument.Cortex).ProgressMode);
            }


            if (!ok)
            {
                this.Instrument.Log.Debug("Cannot tare: " + messages);
                return false;
            }


            return StartNew(() =>
            {
                // A generic action with no payload that starts taring the selection sent earlier.
                var response = Instrument.SendCommand(new MercuryGenericAction(StartTareId, GenericActionName));
                if (response.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug("Start Tare failed: result = " + response.Result);
                    return false;
                }
                Instrument.Log.Debug("Start Tare successfully sent to the instrument");
                return true;
            }, onCompletion);
        }

        private WeightCalImplementation _weightCal;
        /// <summary>
        /// Set only in the constructor; reply handlers mutate the instance and then raise WeightCal
        /// themselves.
        /// </summary>
        public WeightCalImplementation WeightCal
        {
            get => _weightCal;
            private set { _weightCal = value; RaisePropertyChanged(nameof(WeightCal)); }
        }

        private PreWeighImplementation _preWeigh;
        public PreWeighImplementation PreWeigh
        {
            get => _preWeigh;
            private set
            {
                // Detaches the handler from the old implementation before attaching it to the new
                // one, so a replaced instance stops forwarding changes.
                if (this._preWeigh != null) this._preWeigh.PropertyChanged -= PreWeighOnPropertyChanged;
                _preWeigh = value;
                _preWeigh.PropertyChanged += PreWeighOnPropertyChanged;
                RaisePropertyChanged(nameof(PreWeigh));
            }
        }

        /// <summary>
        /// True while the pre-weigh sequence of the implementation is running.
        /// </summary>
        public bool PreWeightActive => _preWeigh != null && _preWeigh.PreWeighActive;

        /// <summary>
        /// Furnace lifespan hours from the last successful read; the setter raises a change on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        private float _hours;
        public float Hours
        {
            get => _hours;
            private set
            {
                _hours = value;
                RaisePropertyChanged(nameof(Hours));
            }
        }

        /// <summary>
        /// The refresh runs whether or not the reset succeeded, so Hours shows the instrument's
        /// current value either way.
        /// </summary>
        public void ResetFurnaceLifespan()
        {
            var resetResult =
                Instrument.SendCommand(new MercuryGenericAction(ResetFurnaceLifespanId, GenericActionName));
            if (resetResult.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug("Failed to reset the furnace lifespan! " + resetResult.Result, true);
            }

            //update the hours meter
            RefreshFurnaceHours();
        }

        /// <summary>
        /// Returns true only when the command succeeds and the reply is a
        /// TGACmdGetFurnaceLifespanResponse; otherwise Hours keeps its previous value.
        /// </summary>
        public bool RefreshFurnaceHours()
        {
            var hours = Instrument.SendCommand(new MercuryGenericGet(GetFurnaceLifespanId, GenericGetName));
            if (hours.Result == InstrumentCommandResult.Success)
            {
                if (hours.Response is TGACmdGetFurnaceLifespanResponse lifespanResponse)
                {
                    Hours = lifespanResponse.Hours;
                }
                else
                {
                    Instrument.Log.Debug("Failed to cast response to Get Furnace Lifetime Response");
                    return false;
                }
            }
            else
            {
                Instrument.Log.Debug("Get Furnace Lifetime  Command Failed: Result = " + hours.Result);
                return false;
            }

            return true;

        }

        /// <summary>
        /// Only PreWeighActive is forwarded, raised under this node's PreWeightActive name; other
        /// pre-weigh changes are not passed on.
        /// </summary>
        private void PreWeighOnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (propertyChangedEventArgs.PropertyName == "PreWeighActive")
            {
                this.RaisePropertyChanged(nameof(this.PreWeightActive));
            }
        }


        /// <summary>
        /// Backing field first written in the constructor to Autozero; after that, changes go
        /// through the setter.
        /// </summary>
        private BalanceStates _balanceState;
        public override BalanceStates BalanceState
        {
            get => _balanceState;
            protected set
            {
                // An equal value is ignored, so repeated statuses with the same state are neither
                // logged nor raised.
                if (value != _balanceState)
                {
                    Instrument.Log.Debug("Balance State Changed to: " + value);
                    _balanceState = value;
                    RaisePropertyChanged(nameof(BalanceState));
                }
            }
        }


    }
}
