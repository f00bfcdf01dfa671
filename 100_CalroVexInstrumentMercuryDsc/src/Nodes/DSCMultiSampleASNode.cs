using Prism.Events;
using System;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Common.General;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.AutoSampler;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.Thermal.Mercury.InstrumentSupport.TrayAndPans;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses;
using System.Threading.Tasks;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    /// <summary>
    /// This class represents the implementation of a auto sampler designed to run several samples and a reference
    /// </summary>
    /// <seealso cref="DSCASNode" />
    /// <seealso cref="IMultiDSCAutoSampler" />
    public class DSCMultiSampleASNode
        : DSCASNode, IMultiDSCAutoSampler
        
    {
        /// <summary>
        /// These are the instrument location numbers of the reference sensor and the A, B and C
        /// sample sensors. They are used as the From or To side of move commands.
        /// </summary>
        private readonly int _multiSampleReferenceLocation = 519;
        private readonly int _multiSampleALocation = 520;
        private readonly int _multiSampleBLocation = 521;
        private readonly int _multiSampleCLocation = 522;

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DSCMultiSampleASNode"/> class.
        /// </summary>
        /// <param name="instrument">The instrument to resolve</param>
        public DSCMultiSampleASNode(IMercuryInstrument instrument)
            : base(instrument)
        {
            //add status definition
            Instrument.AddStatusDefinition(this, new DscASExtendedStatus());
        }

        /// <summary>
        /// StartInit runs before base.Init. EndInit runs on a separate task, so Init returns
        /// without waiting for it.
        /// </summary>
        public override void Init()
        {
            StartInit();
            base.Init();
            Task.Factory.StartNew(
                    () =>
                    {
                        EndInit();
                    });
        }
        #endregion
        #region Overrides of DSCASStatusProperties

        /// <summary>
        /// This replaces the base handling so that only TrayPresent is taken from the basic status.
        /// A change notification is raised only when the value actually changes.
        /// </summary>
        protected override void SetDSCASStatusProperties(MercuryASStatus status)
        {
            if (TrayPresent != status.TrayPresent)
            {
                TrayPresent = status.TrayPresent;
                RaisePropertyChanged(nameof(TrayPresent));
            }
        }
        #endregion
        #region overrides of DSCAsStatusProperties

        /// <summary>
        /// LastKnownArmPosition is notified together with LidStatus, because its reported value is
        /// expected to depend on the lid state.
        /// </summary>
        protected override void SetSingleDSCASStatusProperties(MercuryASStatus status)
        {
            //set the status out values
            if (_lidStatus != status.LidStatus)
            {
                _lidStatus = status.LidStatus;
                RaisePropertyChanged(nameof(LidStatus));
                RaisePropertyChanged("LastKnownArmPosition");
            }
        }

        /// <summary>
        /// This copies the per-sensor return slots from the extended status and notifies only the
        /// values that changed. The sample A slot is stored in the inherited SampleReturnLocation.
        /// </summary>
        private void SetDSCASStatusProperties(DscASExtendedStatus status)
        {
            //set the returns
            if (SampleReturnLocation != status.SampleAReturnLocation)
            {
                SampleReturnLocation = status.SampleAReturnLocation;
                RaisePropertyChanged(nameof(SampleReturnLocation));
            }

            if (SampleBReturnLocation != status.SampleBReturnLocation)
            {
                SampleBReturnLocation = status.SampleBReturnLocation;
                RaisePropertyChanged(nameof(SampleBReturnLocation));
            }

            if (SampleCReturnLocation != status.SampleCReturnLocation)
            {
                SampleCReturnLocation = status.SampleCReturnLocation;
                RaisePropertyChanged(nameof(SampleCReturnLocation));
            }

            if (ReferenceReturnLocation != status.RefReturnLocation)
            {
                ReferenceReturnLocation = status.RefReturnLocation;
                RaisePropertyChanged(nameof(ReferenceReturnLocation));
            }
        }

        /// <summary>
        /// Gets the number tray locations.
        /// </summary>
        /// <value>
        /// The number tray locations.
        /// </value>
        public override int NumberTrayLocations
        {
            //the number of locations should be 54 per the hardware guys
            get
            {
                // This is a fixed count of 54 tray locations, used instead of any value from
                // status.
                return 54;
            }
        }

        #endregion

        #region IMultiSampleAutoSamplerArm

        /// <summary>
        /// Gets the B sensor return location.
        /// </summary>
        public int SampleBReturnLocation { get; private set; }

        /// <summary>
        /// Gets the C sensor return location.
        /// </summary>
        public int SampleCReturnLocation { get; private set; }
        #endregion

        /// <summary>
        /// The base class handles the status first, and the extended return-slot fields are applied
        /// afterward. Other status types only go through the base handling.
        /// </summary>
        public override void StatusReceived(IMercuryStatus status)
        {
            base.StatusReceived(status);
            if (status is DscASExtendedStatus)
            {
                var dscStatus = status as DscASExtendedStatus;

                SetDSCASStatusProperties(dscStatus);
            }
        }


        public override bool LoadReference(int location, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
            
                Instrument.Log.Debug("Load Reference Pan sent to Instrument", false);

                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction()
                {
                    FromLocation = location,
                    ToLocation = _multiSampleReferenceLocation,
                    PanType = MercuryPanTypesEnum.Unknown
                });

                // On success, the arm is recorded over the cell and the lid is always closed for a
                // reference load, with no option to leave it open.
                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
                    LidStatus = MercuryMoveLidState.Close;
                }
                else
                {
                    // When the code is 310, the arm is recorded over the cell and the lid closed,
                    // the same as on a clean success. The method returns true here because the
                    // final check would return false for a result that is not Success.
                    if (cmd.ErrorCode == 310u)
                    {
                        _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
                        LidStatus = MercuryMoveLidState.Close;
                        return true; //success
                    }
                    else
                    {
                         Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmd.Result, false);
                    }
               }

                return cmd.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }

        public override bool UnloadReference(Action<bool> onCompletion = null, bool closeLid = true)
        {
            return StartNew(() =>
            {
                // A return location of 0 means no reference return slot is known. Nothing is sent,
                // and the call still reports success after the optional lid close.
                if (ReferenceReturnLocation == 0)
                {
                    if (closeLid) LidStatus = MercuryMoveLidState.Close;
                    return true;
                }

                Instrument.Log.Debug("Unload Reference Pan sent to Instrument", false);



                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction()
                {
                    FromLocation = _multiSampleReferenceLocation,
                    ToLocation = ReferenceReturnLocation,
                    PanType = MercuryPanTypesEnum.Unknown
                });

                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    _lastKnownArmPosition = AutosamplerArmPosition.OverTray;
                    if (closeLid) LidStatus = MercuryMoveLidState.Close;
                }
                else
                {
                    // Unloading accepts more codes as success than loading does. Besides 310,
                    // codes 303 and 308 also count as done. For each of them the arm is recorded
                    // over the tray and the lid closed when asked.
                    if (cmd.ErrorCode == 310u ||
                        cmd.ErrorCode == 303u ||
                        cmd.ErrorCode == 308u)
                    {
                        _lastKnownArmPosition = AutosamplerArmPosition.OverTray;
                        if (closeLid) LidStatus = MercuryMoveLidState.Close;
                        return true;
                    }
                    else
                    {
                        Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmd.Result, false);
                    }
                }

                return cmd.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }


        /// <summary>
        /// Loads a sample pan
        /// </summary>
        /// <param name="trayLocation">The tray location.</param>
        /// <param name="sensorLocation">The sample sensor location.</param>
        /// <param name="onCompletion">The operation to perform when the sample pan movement is complete.</param>
        /// <param name="closeLidAtEnd">if set to <c>true</c> [close lid at end].</param>
        /// <returns>
        /// True if the command is dispatched successfully, otherwise false.
        /// </returns>
        public bool LoadPan(int trayLocation, int sensorLocation, bool closeLidAtEnd, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                Instrument.Log.Debug("Load Sample Pan sent to Instrument: Pan " + trayLocation + " To Sensor: " + sensorLocation,
                         false);

                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction
                {
                    FromLocation = trayLocation,
                    ToLocation = sensorLocation,
                    PanType = MercuryPanTypesEnum.Unknown
                });

                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    // A load ends with the arm over the sensor cell.
                    _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
                    if (closeLidAtEnd) LidStatus = MercuryMoveLidState.Close;
                }
                else
                {
                    if (cmd.ErrorCode == 310u)
                    {
                        _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
                        if (closeLidAtEnd) LidStatus = MercuryMoveLidState.Close;
                        return true; //success
                    }
                    else
                    {
                        // The log line about the lid is written only when a lid close was
                        // requested. The other move methods log it on every failure.
                        if (closeLidAtEnd)
                        {
                            Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmd.Result, false);
                        }
                    }
                }

                return cmd.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }

        /// <summary>
        /// Unloads a sample pan from a sensor and moves it to the designated location on the tray.
        /// </summary>
        /// <param name="sensorLocation">The sensor location to unload from.</param>
        /// <param name="trayLocation">The tray return location.</param>
        /// <param name="onCompletion">The callback to perform when unload is complete.</param>
        /// <param name="closeLid">if set to <c>true</c> [close lid].</param>
        /// <returns>
        /// True if the operation is commmenced correctly, otherwise false.
        /// </returns>
        public bool UnloadPan(int sensorLocation, int trayLocation, Action<bool> onCompletion = null, bool closeLid = true)
        {
            return StartNew(() =>
            {
                // A trayLocation of 0 means no return slot is known, so no move is sent and the
                // call counts as success. Because of this, the batch unloads can skip a sensor
                // whose return location from status is still 0 without failing the whole run.
                if (trayLocation == 0)
                {
                    if (closeLid) LidStatus = MercuryMoveLidState.Close;
                    return true;
                }

                Instrument.Log.Debug("Unload Sample Pan sent to Instrument: Sensor: " + sensorLocation +
                                            " tray return location: " + trayLocation, false);



                InstrumentCommand cmd = Instrument.SendCommand(new MercuryCmdASMovePanAction()
                {
                    FromLocation = sensorLocation,
                    ToLocation = trayLocation,
                    PanType = MercuryPanTypesEnum.Unknown
                });

                if (cmd.Result == InstrumentCommandResult.Success)
                {
                    // An unload ends with the arm over the tray.
                    _lastKnownArmPosition = AutosamplerArmPosition.OverTray;
                    if (closeLid) LidStatus = MercuryMoveLidState.Close;
                }
                else
                {
                    if (cmd.ErrorCode == 310u)
                    {
                        _lastKnownArmPosition = AutosamplerArmPosition.OverTray;
                        if (closeLid) LidStatus = MercuryMoveLidState.Close;
                        return true;
                    }
                    else
                    {
                        Instrument.Log.Debug("Cannot send close lid command due to auto sampler failing to complete the load sample pan command. Result: " + cmd.Result, false);
                    }
                }

                return cmd.Result == InstrumentCommandResult.Success;
            }, onCompletion);
        }


        /// <summary>
        /// Unloads all samples. Note all of these pans are being unloaded into the known location of the sample return.
        /// Assumes that the tray is empty if it is able to do this. Client is expected to handle this condition.
        /// </summary>
        /// <param name="onCompletion">The callback to perform when unload is complete.</param>
        /// <param name="closeLid">if set to <c>true</c> [close lid].</param>
        /// <returns>True if the operation is commmenced correctly, otherwise false.</returns>
        public bool UnloadAllSamples(Action<bool> onCompletion = null, bool closeLid = true)
        {
            // The three unloads run in order A, B, C and each one leaves the lid open. The first
            // failure stops the chain, so the later sensors are not touched and the lid state is
            // left unchanged. The lid is closed only after all three succeed.
            return StartNew(() =>
            {
                Instrument.Log.Debug("Load Pans sent to Instrument", false);

                // The nested UnloadPan is called from inside an already started operation. Its
                // result is used directly as a bool, so this depends on StartNew returning the
                // operation outcome.
                if (!UnloadPan(_multiSampleALocation,
                                                      SampleReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }
                if (!UnloadPan(_multiSampleBLocation,
                                                      SampleBReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }
                if (!UnloadPan(_multiSampleCLocation,
                                                      SampleCReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }

                // This runs only after all three unloads succeeded. The arm is left over the tray
                // and, when asked, the lid is closed once at the end instead of after each move.
                _lastKnownArmPosition = AutosamplerArmPosition.OverTray;
                if (closeLid) LidStatus = MercuryMoveLidState.Close;
                return true;
            }, onCompletion);
        }

             

        /// <summary>
        /// Load sample pans from trays A, B, C into sensors A, B, C.
        /// </summary>
        public bool LoadSamplePansFromTrays(int trayA, int trayB, int trayC, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                Instrument.Log.Debug($"Load sample pans (REST): trayA={trayA} trayB={trayB} trayC={trayC}", false);

                // A tray value of 0 or below skips that sensor. For example, trayA=5, trayB=0,
                // trayC=7 loads A and C and leaves B as it is.
                if (trayA > 0 && !LoadPan(trayA, _multiSampleALocation, false, null))
                    return false;
                if (trayB > 0 && !LoadPan(trayB, _multiSampleBLocation, false, null))
                    return false;
                if (trayC > 0 && !LoadPan(trayC, _multiSampleCLocation, false, null))
                    return false;

                // If every tray value was 0 or below, no pan moved, so the arm position is kept.
                // The lid is still set to Close in either case.
                if (trayA > 0 || trayB > 0 || trayC > 0)
                    _lastKnownArmPosition = AutosamplerArmPosition.OverCell;
                LidStatus = MercuryMoveLidState.Close;
                return true;
            }, onCompletion);
        }

        /// <summary>
        /// Unload sample pans from sensors and return them to the current sample return locations.
        /// Only unload the sensors that are requested.
        /// </summary>
        public bool UnloadSamplePansFromSensors(bool unloadA, bool unloadB, bool unloadC, Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                // Asking to unload no sensor counts as a failure, not as a no-op success.
                if (!unloadA && !unloadB && !unloadC)
                    return false;

                Instrument.Log.Debug($"Unload sample pans (REST): unloadA={unloadA} unloadB={unloadB} unloadC={unloadC}", false);

                if (unloadA && !UnloadPan(_multiSampleALocation, SampleReturnLocation, null, closeLid: false))
                    return false;
                if (unloadB && !UnloadPan(_multiSampleBLocation, SampleBReturnLocation, null, closeLid: false))
                    return false;
                if (unloadC && !UnloadPan(_multiSampleCLocation, SampleCReturnLocation, null, closeLid: false))
                    return false;

                _lastKnownArmPosition = AutosamplerArmPosition.OverTray;
                LidStatus = MercuryMoveLidState.Close;
                return true;
            }, onCompletion);
        }

        /// <summary>
        /// Each position is loaded when its location is not 0 and unloaded to its known return slot
        /// when it is 0. For example, (5, 0, 0, 12) loads A from 5, unloads B and C, and loads the
        /// reference from 12. The steps run in order A, B, C, R and stop at the first failure.
        /// </summary>
        public bool LoadSamples(int locationA, int locationB, int locationC, int locationR,
                        Action<bool> onCompletion = null)
        {
            return StartNew(() =>
            {
                Instrument.Log.Debug("Load Pans sent to Instrument", false);

                //  Handle the sample A load or unload
                if (locationA != 0 ?
                                 !LoadPan(locationA, _multiSampleALocation, false) :
                                 !UnloadPan(_multiSampleALocation,
                                                      SampleReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }

                // handle the sample B load or unload
                if (locationB != 0 ?
                                 !LoadPan(locationB, _multiSampleBLocation, false) :
                                 !UnloadPan(_multiSampleBLocation,
                                                      SampleBReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }

                //handle the sample C load or unload
                if (locationC != 0 ?
                                 !LoadPan(locationC, _multiSampleCLocation, false) :
                                 !UnloadPan(_multiSampleCLocation,
                                                      SampleCReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }
                //handle the reference load or unload
                if (locationR != 0 ?
                                 !LoadPan(locationR, _multiSampleReferenceLocation, false) :
                                 !UnloadPan(_multiSampleReferenceLocation,
                                                      ReferenceReturnLocation,
                                                      closeLid: false))
                {
                    return false;
                }

                // The arm is recorded over the cell when any position was loaded, since a load
                // ends at a sensor. If every position was only unloaded, the last move ended at
                // the tray.
                bool autoSamplerArmOverCell = (locationA != 0 ||
                                              locationB != 0 ||
                                              locationC != 0 ||
                                              locationR != 0);
                _lastKnownArmPosition = autoSamplerArmOverCell ? AutosamplerArmPosition.OverCell : AutosamplerArmPosition.OverTray;
                LidStatus = MercuryMoveLidState.Close;
                return true;
            }, onCompletion);
        }
    }
}
