/*
 * Models the PCA accessory as an optional instrument node and mirrors its state in local
 * properties that raise change notifications. The constructor registers one status definition and
 * six command definitions with the owning instrument. StatusReceived then copies eight flags from
 * each incoming DSCPCAStatus into the properties with private setters. Init begins base
 * initialization, then queries the enabled, shutter and third-party state on a background task and
 * calls EndInit once those queries are done. The IsEnabled and UseThirdPartyPCA setters send set
 * commands and update their cached fields only on success, while ManuallyInitialize re-reads the
 * enabled and third-party settings synchronously.
 */
using System.Threading.Tasks;
using CalroVex.InstrumentMercury.Nodes;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.PCA;
using CalroVex.InstrumentMercuryTypesDsc.Statuses;
using CalroVex.ThermalResources.Properties;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentMercuryDsc.Nodes
{
    /// <summary>
    /// A node representing the (optional) accessory device - PCA.
    /// </summary>
    public class DscPCANode : MercuryNode, IDscPcaNode
    {
        /// <summary>
        /// Backing fields for the properties below. _isEnabled and _useThirdParty are written from
        /// command responses or from successful set commands. The others are written from status
        /// messages, and _isShutterOpen is also set from Init's shutter query.
        /// </summary>
        private bool _isEnabled;
        private bool _isAlarmOn;
        private bool _isLampOn;
        private bool _isShutterOpen;
        private bool _isShutterHome;
        private bool _isLampReady;
        private bool _isFrontPanelLocked;
        private bool _isInCalibration;
        private bool _isExposureInFault;
        private bool _useThirdParty;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="instrument">The instrument owner.</param>
        public DscPCANode(IMercuryInstrument instrument)
            : base(instrument, MercuryNodeRole.Custom0, 0)
        {
            // Assigns the inherited identifier fields for version, bootloader version, heartbeat
            // status, heartbeat request and active errors.
            _versionId = 16826371;
            _versionBootloaderId = 16826372;
            _heartbeatStatusId = 16957441;
            _getHeartbeatStatusId = 16826370;
            _activeErrorsId = 16826369;

            this.LocalizedName = Resources.PCA;

            // IsAvailable depends on IsOnline, so every online-state change re-announces it,
            // whatever the event's bool value, so that listeners re-read it.
            Online += (sender, b) =>
            {
                RaisePropertyChanged(nameof(IsAvailable));
            };

            // Registers DSCPCAStatus for this node; StatusReceived below maps only statuses of
            // that type.
            instrument.AddStatusDefinition(this, new DSCPCAStatus());

            // Set actions are registered without a response type; get actions are registered with
            // the response type that Init and ManuallyInitialize later cast the reply to.
            instrument.AddCommandDefinition(new DSCCmdPCASetEnabledAction());
            instrument.AddCommandDefinition(new DSCCmdPCAGetEnabledAction(), new DSCCmdPCAGetEnabledResponse());
            instrument.AddCommandDefinition(new DSCCmdPCASetUseThirdPartyAction());
            instrument.AddCommandDefinition(new DSCCmdPCAGetUseThirdPartyAction(), new DSCCmdPCAGetUseThirdPartyActionResponse());
            instrument.AddCommandDefinition(new DSCCmdPCASetToggleShutterAction());
            instrument.AddCommandDefinition(new DSCCmdPCAGetToggleShutterAction(), new DSCCmdPCAGetToggleShutterResponse());
        }

        /// <summary>
        /// Indicates that this node may not be present in a connected instrument.
        /// </summary>
        public override bool Optional
        {
            get { return true; }
        }

        /// <summary>
        /// Respond to a status received from the node.
        /// </summary>
        /// <param name="status">The node status received.</param>
        public override void StatusReceived(IMercuryStatus status)
        {
            // The base class handles the status first. Statuses of any other type leave every PCA
            // flag unchanged.
            base.StatusReceived(status);

            if (status is DSCPCAStatus)
            {
                DSCPCAStatus dSCPCAStatus = status as DSCPCAStatus;

                // Each assignment goes through a private setter that notifies only when the flag
                // actually differs, so a repeated status with the same values raises nothing.
                IsAlarmOn = dSCPCAStatus.IsAlarmOn;

                IsLampOn = dSCPCAStatus.IsLampOn;

                IsShutterOpen = dSCPCAStatus.IsShutterOpen;

                IsShutterHome = dSCPCAStatus.IsShutterHome;

                IsLampReady = dSCPCAStatus.IsLampReady;

                IsFrontPanelLocked = dSCPCAStatus.IsFrontPanelLocked;

                IsInCalibration = dSCPCAStatus.IsInCalibration;

                IsExposureInFault = dSCPCAStatus.IsExposureInFault;
            }
        }

        /// <summary>
        /// Initialize this node.
        /// </summary>
        public override void Init()
        {
            // StartInit runs before base.Init, and EndInit runs only at the end of the background
            // task, so the node's initialization spans the three queries while Init itself returns
            // before they run.
            base.StartInit();
            base.Init();

            Task.Factory.StartNew(() =>
            {
                DSCCmdPCAGetEnabledAction dSCCmdPCAGetEnabledAction = new DSCCmdPCAGetEnabledAction();

                InstrumentCommand dscCmdPCAGetEnabledRsp = Instrument.SendCommand(dSCCmdPCAGetEnabledAction);

                // A failed command leaves _isEnabled unchanged and raises nothing. A successful
                // reply of an unexpected type still raises both notifications, carrying the old
                // value.
                if (dscCmdPCAGetEnabledRsp.Result == InstrumentCommandResult.Success)
                {
                    DSCCmdPCAGetEnabledResponse dSCCmdPCAGetEnabledResponse = dscCmdPCAGetEnabledRsp.Response as DSCCmdPCAGetEnabledResponse;

                    if (dSCCmdPCAGetEnabledResponse != null)
                    {
                        // Written to the field directly, bypassing the IsEnabled setter, so no set
                        // command is sent back to the instrument.
                        _isEnabled = dSCCmdPCAGetEnabledResponse.IsEnabled;
                    }

                    RaisePropertyChanged(nameof(IsEnabled));
                    RaisePropertyChanged(nameof(IsAvailable));
                }

                DSCCmdPCAGetToggleShutterAction dSCCmdPCAGetToggleShutterAction = new DSCCmdPCAGetToggleShutterAction();

                // The same variable is reused for the shutter and third-party replies. Each result
                // is checked on its own, so one failed query does not stop the next.
                dscCmdPCAGetEnabledRsp = Instrument.SendCommand(dSCCmdPCAGetToggleShutterAction);

                if (dscCmdPCAGetEnabledRsp.Result == InstrumentCommandResult.Success)
                {
                    DSCCmdPCAGetToggleShutterResponse dSCCmdPCAGetToggleShutterResponse = dscCmdPCAGetEnabledRsp.Response as DSCCmdPCAGetToggleShutterResponse;

                    if (dSCCmdPCAGetToggleShutterResponse != null)
                    {
                        IsShutterOpen = dSCCmdPCAGetToggleShutterResponse.ShutterOpen;
                    }
                }

                DSCCmdPCAGetUseThirdPartyAction dSCCmdPCAGetUseThirdPartyAction = new DSCCmdPCAGetUseThirdPartyAction();

                dscCmdPCAGetEnabledRsp = Instrument.SendCommand(dSCCmdPCAGetUseThirdPartyAction);

                if (dscCmdPCAGetEnabledRsp.Result == InstrumentCommandResult.Success)
                {
                    DSCCmdPCAGetUseThirdPartyActionResponse dSCCmdPCAGetUseThirdPartyActionResponse = dscCmdPCAGetEnabledRsp.Response as DSCCmdPCAGetUseThirdPartyActionResponse;

                    if (dSCCmdPCAGetUseThirdPartyActionResponse != null)
                    {
                        // Only a changed value raises UseThirdPartyPCA. The field is written
                        // directly, which avoids the setter's set command and log entry.
                        if (_useThirdParty != dSCCmdPCAGetUseThirdPartyActionResponse.UseThirdParty)
                        {
                            _useThirdParty = dSCCmdPCAGetUseThirdPartyActionResponse.UseThirdParty;
                            RaisePropertyChanged(nameof(UseThirdPartyPCA));
                        }
                    }
                }

                // Reached after all three queries whatever their results, since no failure result
                // returns early.
                base.EndInit();
            });
        }

        /// <summary>
        /// Asks the instrument to move the shutter to the opposite of the cached IsShutterOpen
        /// value; for example, a cached true sends ShutterOpen = false. The cached value changes
        /// only when StatusReceived or Init writes it, and a failed command is only logged at debug
        /// level.
        /// </summary>
        public void ToggleShutter()
        {
            DSCCmdPCASetToggleShutterAction dSCCmdPCASetToggleShutterAction = new DSCCmdPCASetToggleShutterAction
            {
                ShutterOpen = !IsShutterOpen
            };

            InstrumentCommand response = Instrument.SendCommand(dSCCmdPCASetToggleShutterAction);

            if (response.Result != InstrumentCommandResult.Success)
            {
                Instrument.Log.Debug($"Failed toggling the shutter: {response.Result.ToString()}");
            }
        }

        /// <summary>
        /// Gets or sets whether the PCA is enabled on the instrument.
        /// </summary>
        public bool IsEnabled
        {
            get { return _isEnabled; }

            set
            {
                // Setting the current value sends no command and raises no notification.
                if (_isEnabled == value)
                {
                    return;
                }

                DSCCmdPCASetEnabledAction dSCCmdPCASetEnabledAction = new DSCCmdPCASetEnabledAction
                {
                    IsEnabled = value
                };

                // The field changes only on success, but both notifications are raised either way
                // so that bound views re-read the cached value. For example, a failed attempt to
                // set true leaves IsEnabled false.
                InstrumentCommand response = Instrument.SendCommand(dSCCmdPCASetEnabledAction);

                if (response.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug($"Failed to set PCA Enabled to {value.ToString()}: {response.Result.ToString()}");
                }
                else
                {
                    _isEnabled = value;
                }

                RaisePropertyChanged(nameof(IsEnabled));
                RaisePropertyChanged(nameof(IsAvailable));
            }
        }

        /// <summary>
        /// The status-driven properties from here on share one pattern: a private setter that
        /// ignores equal values and otherwise stores the value and notifies. They are written only
        /// from StatusReceived, plus Init for IsShutterOpen.
        /// </summary>
        public bool IsAlarmOn
        {
            get { return _isAlarmOn; }
            private set
            {
                if (_isAlarmOn == value)
                {
                    return;
                }

                _isAlarmOn = value;

                RaisePropertyChanged(nameof(IsAlarmOn));
            }
        }

        public bool IsLampOn
        {
            get { return _isLampOn; }
            private set
            {
                if (_isLampOn == value)
                {
                    return;
                }

                _isLampOn = value;

                RaisePropertyChanged(nameof(IsLampOn));
            }
        }

        public bool IsShutterOpen
        {
            get { return _isShutterOpen; }
            private set
            {
                if (_isShutterOpen == value)
                {
                    return;
                }

                _isShutterOpen = value;

                RaisePropertyChanged(nameof(IsShutterOpen));
            }
        }

        public bool IsShutterHome
        {
            get { return _isShutterHome; }
            private set
            {
                if (_isShutterHome == value)
                {
                    return;
                }

                _isShutterHome = value;

                RaisePropertyChanged(nameof(IsShutterHome));
            }
        }

        public bool IsLampReady
        {
            get { return _isLampReady; }
            private set
            {
                if (_isLampReady == value)
                {
                    return;
                }

                _isLampReady = value;

                RaisePropertyChanged(nameof(IsLampReady));
            }
        }

        public bool IsFrontPanelLocked
        {
            get { return _isFrontPanelLocked; }
            private set
            {
                if (_isFrontPanelLocked == value)
                {
                    return;
                }

                _isFrontPanelLocked = value;

                RaisePropertyChanged(nameof(IsFrontPanelLocked));
            }
        }

        public bool IsInCalibration
        {
            get { return _isInCalibration; }
            private set
            {
                if (_isInCalibration == value)
                {
                    return;
                }

                _isInCalibration = value;

                RaisePropertyChanged(nameof(IsInCalibration));
            }
        }

        public bool IsExposureInFault
        {
            get { return _isExposureInFault; }
            private set
            {
                if (_isExposureInFault == value)
                {
                    return;
                }

                _isExposureInFault = value;

                RaisePropertyChanged(nameof(IsExposureInFault));
            }
        }       

        /// <summary>
        /// Is this node available to user action?
        /// </summary>
        public bool IsAvailable
        {
            // Computed without a backing field: true only when the node is online and the PCA is
            // enabled, so an online node with enabled false gives false. It is re-announced by the
            // Online handler and wherever IsEnabled is notified.
            get { return IsOnline && IsEnabled; }
        }

        /// <summary>
        /// Synchronous counterpart of Init's enabled and third-party queries, without StartInit,
        /// EndInit or the shutter query. It blocks the caller's thread for both commands and,
        /// unlike Init, raises notifications only when the returned value differs from the cache.
        /// </summary>
        public void ManuallyInitialize()
        {
            DSCCmdPCAGetEnabledAction dSCCmdPCAGetEnabledAction = new DSCCmdPCAGetEnabledAction();

            InstrumentCommand dscCmdPCAGetEnabledRsp = Instrument.SendCommand(dSCCmdPCAGetEnabledAction);

            if (dscCmdPCAGetEnabledRsp.Result == InstrumentCommandResult.Success)
            {
                DSCCmdPCAGetEnabledResponse dSCCmdPCAGetEnabledResponse = dscCmdPCAGetEnabledRsp.Response as DSCCmdPCAGetEnabledResponse;

                if (dSCCmdPCAGetEnabledResponse != null)
                {
                    if (_isEnabled != dSCCmdPCAGetEnabledResponse.IsEnabled)
                    {
                        _isEnabled = dSCCmdPCAGetEnabledResponse.IsEnabled;

                        RaisePropertyChanged(nameof(IsEnabled));
                        RaisePropertyChanged(nameof(IsAvailable));
                    }
                }
            }

            DSCCmdPCAGetUseThirdPartyAction dSCCmdPCAGetUseThirdPartyAction = new DSCCmdPCAGetUseThirdPartyAction();

            dscCmdPCAGetEnabledRsp = Instrument.SendCommand(dSCCmdPCAGetUseThirdPartyAction);

            if (dscCmdPCAGetEnabledRsp.Result == InstrumentCommandResult.Success)
            {
                DSCCmdPCAGetUseThirdPartyActionResponse dSCCmdPCAGetUseThirdPartyActionResponse = dscCmdPCAGetEnabledRsp.Response as DSCCmdPCAGetUseThirdPartyActionResponse;

                if (dSCCmdPCAGetUseThirdPartyActionResponse != null)
                {
                    if (_useThirdParty != dSCCmdPCAGetUseThirdPartyActionResponse.UseThirdParty)
                    {
                        _useThirdParty = dSCCmdPCAGetUseThirdPartyActionResponse.UseThirdParty;
                        RaisePropertyChanged(nameof(UseThirdPartyPCA));
                    }
                }
            }
        }
        
        /// <summary>
        /// Like IsEnabled, the cache is updated only after the instrument accepts the set command.
        /// On success, an informational entry is logged with the numeric code passed to Log.Info
        /// and the localized UseThirdPartyPCAChanged format filled with the new value.
        /// </summary>
        public bool UseThirdPartyPCA
         {
             get { return _useThirdParty; }
             set
             {
                if (_useThirdParty == value)
                {
                    return;
                }

                DSCCmdPCASetUseThirdPartyAction dSCCmdPCASetUseThirdPartyAction = new DSCCmdPCASetUseThirdPartyAction
                {
                    UseThirdParty = value
                };

                InstrumentCommand response = Instrument.SendCommand(dSCCmdPCASetUseThirdPartyAction);

                if (response.Result != InstrumentCommandResult.Success)
                {
                    Instrument.Log.Debug($"Failed to set PCA UseThirdPartyPCA to {value.ToString()}: {response.Result.ToString()}");
                }
                else
                {
                    _useThirdParty = value;
                    Instrument.Log.Info((ushort)2545, string.Format(Resources.UseThirdPartyPCAChanged, value));
                }

                // Raised on success and on failure, so that listeners re-read the cached value
                // after a rejected change.
                RaisePropertyChanged(nameof(UseThirdPartyPCA));
             }
         }
    }
}
