using RequestCenter;
using System.Collections.Generic;
using System;
using System.Text;
using CalroVex.MercuryDeviceSupport;
using CalroVex.CommonComponents.InstrumentAR.Touchscreen.Commands;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.Accessories;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using System.IO;
using CalroVex.Utils;
using System.Reflection;
using System.Linq;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen;
using CalroVex.CommonComponents.General;
using System.Collections.ObjectModel;
using System.Threading;
using System.Threading.Tasks;
using System.Diagnostics;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.General;
using System.Globalization;
using CalroVex.Rheology.AR.InstrumentAR.Touchscreen.Commands;
using Immutable2;

namespace CalroVex.CommonComponents.InstrumentAR.Touchscreen
{
    /// <summary>
    /// Front-panel link for one instrument: pushes status, method, prompts and keys, runs the
    /// firmware upgrade handshake, and brokers mode switching and mailbox pass-through for the
    /// remote controller.
    /// </summary>
    public sealed class ArTouchscreen : IArTouchscreen, IRheoGuideRemoteController
    {
        #region Data Members
        /// <summary>
        /// Store data about the mercury instrument
        /// </summary>
        private RequestCenter.IRequestHandler _requestHandler;
        /// <summary>
        /// Store data about the touchscreen version
        /// </summary>
        private System.Version _touchscreenAppVersion = new System.Version();
        /// <summary>
        /// A list of the current instrument keys installed in the instrument
        /// </summary>
        private List<TAKey> _instKeys = new List<TAKey>();
        /// <summary>
        /// The keyed options whose enabled state is reported to the instrument, one bit each
        /// </summary>
        private int[] _instrumentKeyedOptions = new int[] { 32768, 1048576, 8388608, 4194304, 67108864, 134217728, 268435456 };
        /// <summary>
        /// Store the state of the upgrade ack
        /// </summary>
        private ArGetTouchscreenAckResponse.AckStatusCode _upgradeStatus;
        /// <summary>
        /// The step of the method that is currently running (for real time display)
        /// </summary>
        private Guid _runningStepId = Guid.Empty;
        /// <summary>
        /// Store the attributes used for Mercury
        /// </summary>
        private readonly IDhrInstrument _mercuryInstrument;
        /// <summary>
        /// Store the method and the results
        /// </summary>
        private DHRMethod _method;
        /// <summary>
        /// Store the real time status
        /// </summary>
        public DHRStatus _dhrRealTimeStatus;
        /// <summary>
        /// Event flag indicating if an ack has been received for an upgrade of the touchscreen
        /// </summary>
        public AutoResetEvent UpgradeAckReceivedEvent { get; set; }
        /// <summary>
        /// The TaskCompletionSource used to indicate that the response of a switch mode request has been received
        /// </summary>
        private volatile TaskCompletionSource<EmptyType> _switchModeResponseTcs;
        /// <summary>
        /// The TaskCompletionSource used to indicate that a check mode request has been received
        /// </summary>
        private volatile TaskCompletionSource<EmptyType> _checkModeRequestTcs;

        /// <summary>
        /// A map from the names of commands to actual commands. This map is used for pass-through.
        /// </summary>
        private readonly IImmutableDictionary<string, Func<IImmutableList<byte>, ArSetMercuryCommand>> _rheoGuideCommandMap;
        #endregion Data Members

        #region Constructor
        /// <summary>
        /// Constructs a touch screen handling object
        /// </summary>
        public ArTouchscreen(IRequestHandler requestHandler, string ipAddress, IDhrInstrument instrument)
        {
            // The instrument and handler must be assigned before MercurySetup, which connects,
            // reads the version and keys, and registers the handler.
            _mercuryInstrument = instrument;
            _requestHandler = requestHandler;
            _dhrRealTimeStatus = new DHRStatus();
            // Keys are read here so that SendMasterInfo and the first status are sent after the
            // instrument holds its key list.
            MercurySetup(ipAddress);
            SendMasterInfo();
            // wait for temperature until after keys are set; otherwise, the instrument will not retrieve temperature limits
            SendTriosRealTimeStatus(new DHRStatus(ArRealTimeStatus.StatusIdle, ArAccessoryState.Disabled, new DoubleRange(ArLimits.DefaultLowErrTemperatureLimit, ArLimits.DefaultUpperErrTemperatureLimit)));

            // Maps each mailbox command's enum name to a factory that wraps a payload in that
            // command. Only these ten names can be passed through; SendRheoGuideMailboxInstrument
            // returns false for any other name.
            _rheoGuideCommandMap = ImmutableDictionary<string, Func<
                IImmutableList<byte>, ArSetMercuryCommand>>.Create(
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox331Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox331Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox332Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox332Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox333Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox333Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox334Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox334Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox335Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox335Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox336Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox336Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox337Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox337Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox338Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox338Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox339Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox339Command) { Payload = buffer }),
                RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox340Command.ToString(),
                (Func<IImmutableList<byte>, ArSetMercuryCommand>)((buffer) => new ArSetRheoGuideMailboxCommand(RheoGuideMailboxSetCommands.ArSetRheoGuideMailbox340Command) { Payload = buffer })
                );
        }
        #endregion Constructor

        #region Public Properties
        /// <summary>
        /// The mercury real time status state
        /// </summary>
        public DHRStatus DHRRealTimeStatus
        {
            get
            {
                return _dhrRealTimeStatus;
            }
            set
            {
                // Resends only on a change, so setting an equal status repeatedly sends nothing.
                if (!_dhrRealTimeStatus.IsSameAs(value))
                {
                    _dhrRealTimeStatus = value;
                    SendTriosRealTimeStatus(value);
                }
            }
        }

        /// <summary>
        /// Sets the current method that is being run and sends it to Mercury if the method exists (is not null)
        /// </summary>
        public DHRMethod Method
        {
            get
            {
                return _method;
            }
            set
            {
                // Every set resends, even when the value is the same. A null method is stored but
                // nothing is sent.
                _method = value;
                SendMethodAndRunningStep();
            }
        }

        /// <summary>
        /// If the running step id has been set, send a crafted method to the touchscreen so that the step slightly longer
        /// than the running step is the absolute start, in order to recreate where the run is on the touchscreen
        /// </summary>
        public Guid RunningStepId
        {
            get
            {
                return _runningStepId;
            }
            set
            {
                // Resends the method so the touchscreen starts from the new running step; nothing
                // is sent while Method is null.
                _runningStepId = value;
                SendMethodAndRunningStep();
            }
        }

        /// <summary>
        /// Retrieves the touhscreen app version
        /// </summary>
        public System.Version TouchscreenAppVersion
        {
            get
            {
                // A default Version prints as "0.0", so this also catches a version never read.
                // The getter then makes one blocking attempt, which can pop an alarm dialog and
                // sleep 1 s on failure.
                if (_touchscreenAppVersion == null || _touchscreenAppVersion.ToString() == "0.0")
                {
                    GetTouchscreenAppVersion(1);
                }
                return _touchscreenAppVersion;
            }
            set
            {
                _touchscreenAppVersion = value;
            }
        }

        /// <summary>
        /// The instrument keys that have been installed in the instrument
        /// </summary>
        public List<TAKey> InstKeys
        {
            get
            {
                return _instKeys;
            }
        }

        /// <summary>
        /// The status of the touchscreen upgrade, the results of the ack received from the instrument
        /// </summary>
        public ArGetTouchscreenAckResponse.AckStatusCode UpgradeStatus
        {
            get
            {
                return _upgradeStatus;
            }
            set
            {
                // Goes through the setter so that any thread waiting in WaitTouchscreenAck wakes.
                // Upgrade writes the field directly so its reset does not signal.
                _upgradeStatus = value;

                if (UpgradeAckReceivedEvent != null)
                {
                    UpgradeAckReceivedEvent.Set();
                }
            }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Wait for an ack from the instrument for upgrading
        /// </summary>
        /// <returns>True if an ack was received with the expected status</returns>
        private bool WaitTouchscreenAck(ArGetTouchscreenAckResponse.AckStatusCode nextStatus)
        {
            // Wait for dialog response
            CheckParameter.ForNull(UpgradeAckReceivedEvent, null);
            // Blocks for up to 10 s. The AutoResetEvent clears itself once released, so each ack
            // satisfies exactly one wait.
            bool bWait = UpgradeAckReceivedEvent.WaitOne(10000);
            MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 35621, "touhscreen ack received: " + bWait, null);

            // An ack that arrives with a different status still counts as failure, for example
            // StartOk while LoaderReady is expected.
            return bWait && UpgradeStatus == nextStatus;
        }
        /// <summary>
        /// Performs the equivalent of a software upgrade by sending the image to the instrument
        /// in packets of 5000 bytes
        /// </summary>
        /// <param name="withBytes">the entire firmware image in bytes</param>
        public void Upgrade(byte[] withBytes, Action<long, long> onData = null)
        {
            // The work runs on a pool thread, but the caller is blocked on wevent until it
            // finishes, so Upgrade returns only after the whole sequence ends.
            ManualResetEvent wevent = new ManualResetEvent(false);
            // A fresh event and an Unknown status stop a stale ack from an earlier run satisfying
            // the first wait.
            AutoResetEvent previousAckEvent = UpgradeAckReceivedEvent;
            UpgradeAckReceivedEvent = new AutoResetEvent(false);
            previousAckEvent?.Dispose();
            _upgradeStatus = ArGetTouchscreenAckResponse.AckStatusCode.Unknown;
            Task.Factory.StartNew(() =>
            {
                try
                {
                Stopwatch sw = Stopwatch.StartNew();
                FletcherChecksum fch = new FletcherChecksum();
                // Computed over the whole image before any packet is sent, and passed to the end
                // command. The cast to int there keeps only the low 32 bits.
                ulong checksum = fch.GetChecksum(withBytes, 16);
                // A failed stop only raises an alert. The start is still attempted, and its own
                // ack decides whether data is sent.
                string result = SendTouchscreenStop();
                if (result != string.Empty)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 35620, string.Format(CultureInfo.CurrentCulture, CommonComponents.InstrumentAR.Properties.Resources.TouchscreenUpgradeFailedMessageTemplate, result), null);
                }

                result = SendTouchscreenStartUpgrade((byte)ArGetTouchscreenAckResponse.UpgradeType.MercuryUpgrade, withBytes.Length);
                if (result == string.Empty)
                {
                    // Packet size. A 12,000-byte image goes out as 5,000, 5,000 and 2,000 bytes.
                    int dataSize = 5 * 1000;
                    using (MemoryStream ms = new MemoryStream(withBytes.Length))
                    {
                        ms.Write(withBytes, 0, withBytes.Length);
                        ms.Seek(0, SeekOrigin.Begin);
                        byte[] buffer = new byte[dataSize];

                        while (ms.Position != ms.Length)
                        {
                            int size = ms.Read(buffer, 0, dataSize);
                            // Only the final short read shrinks the buffer, so the last packet
                            // carries no stale bytes from the previous one.
                            if (size < dataSize)
                            {
                                byte[] trimmedBuffer = new byte[size];
                                Array.Copy(buffer, 0, trimmedBuffer, 0, size);
                                buffer = trimmedBuffer;
                            }
                            // Reports progress after the read but before the send, so the position
                            // already includes this packet. With 12,000 bytes the reports are
                            // 5,000, 10,000 and 12,000 of 12,000.
                            onData?.Invoke(ms.Position, ms.Length);
                            SendTouchscreenDataCommand(buffer);
                        }
                    }
                    // Skipped when the start failed, so the last error message is the one
                    // reported. An empty image sends no packets and goes straight to the end
                    // command with length 0.
                    result = SendTouchscreenEndUpgrade(withBytes.Length, (int)checksum);
                }
                if (result != string.Empty)
                {
                    MainAppNotify.NotifyDialog(NotificationLevel.Alarm, 35620, string.Format(CultureInfo.CurrentCulture, CommonComponents.InstrumentAR.Properties.Resources.TouchscreenUpgradeFailedMessageTemplate, result), null);
                }
                long elapsed = sw.ElapsedMilliseconds;
                }
                finally
                {
                    wevent.Set();
                }
            });
            wevent.WaitOne();
            wevent.Dispose();
        }


        /// <summary>
        /// Stops the touchscreen application so that it can be upgraded
        /// </summary>
        /// <returns>An empty string on success; otherwise the error message</returns>
        public string SendTouchscreenStop()
        {
            // Waits for LoaderReady, which means the touchscreen application has stopped and the
            // loader will accept an image.
            InstrumentCommand response = _mercuryInstrument.SendCommand(new ArTouchscreenStopCommand(), null);
            return WaitTouchscreenAck(ArGetTouchscreenAckResponse.AckStatusCode.LoaderReady) ? string.Empty : CommonComponents.InstrumentAR.Properties.Resources.TouchscreenUpgradeStopFailed;
        }

        /// <summary>
        /// Starts the touchscreen upgrade
        /// </summary>
        /// <param name="fileid">the type of the upgrade file</param>
        /// <param name="filelength">the length of the upgrade file</param>
        /// <returns>An empty string on success; otherwise the error message</returns>
        public string SendTouchscreenStartUpgrade(int fileid, int filelength)
        {
            InstrumentCommand response = _mercuryInstrument.SendCommand(new ArTouchscreenStartUpgradeCommand(fileid, filelength), null);
            return WaitTouchscreenAck(ArGetTouchscreenAckResponse.AckStatusCode.StartOk) ? string.Empty : CommonComponents.InstrumentAR.Properties.Resources.TouchscreenUpgradeStartFailed;
        }

        /// <summary>
        /// Finishes the touchscreen upgrade
        /// </summary>
        /// <param name="filelength">the length of the upgrade file</param>
        /// <param name="cs">the checksum of the upgrade file</param>
        /// <returns>An empty string on success; otherwise the error message</returns>
        public string SendTouchscreenEndUpgrade(int filelength, int cs)
        {
            InstrumentCommand response = _mercuryInstrument.SendCommand(new ArTouchscreenEndUpgradeCommand(filelength, cs), null);
            return WaitTouchscreenAck(ArGetTouchscreenAckResponse.AckStatusCode.FinishOk) ? string.Empty : CommonComponents.InstrumentAR.Properties.Resources.TouchscreenUpgradeFinishFailed;
        }

        /// <summary>
        /// Sends a packet of the upgrade data
        /// </summary>
        /// <param name="bytes">the data of the packet</param>
        public void SendTouchscreenDataCommand(byte[] bytes)
        {
            // Sent without waiting for an ack. Packets are paced only by the send call itself.
            InstrumentCommand response = _mercuryInstrument.SendCommand(new ArTouchscreenDataCommand(bytes), null);
        }

        /// <summary>
        /// Send the realtime signals of the ProceesTask
        /// </summary>
        /// <param name="signals">The signals to send</param>
        public void SendTriosRealtimeSignals(Collection<ISignal> signals)
        {
            // Each signal adds "&name\nvalue\nunits". A leading '&' is then dropped, so two
            // signals give "Torque\n30\nNm&Angle\n4\ndeg".
            var str = new StringBuilder();

            // Generate the signals string as below:
            // Torque\n30\nNm&Angle\n4\ndeg ...
            // Details please refer to page "[A7]RT_MethodRunning"
            foreach (ISignal sig in signals)
            {
                str.Append("&");
                str.Append(sig.Name);
                str.Append("\n");
                str.Append(sig.Value);
                str.Append("\n");
                str.Append(sig.Units);
            }

            // With no signals the string stays empty and an empty signal list is still sent.
            if (str.Length > 0)
            {
                // eliminate the prefix character '&' 
                str.Remove(0, 1);
            }

            ArSetTriosRealTimeSignalsCommand cmd = new ArSetTriosRealTimeSignalsCommand();
            cmd.RealTimeSignals = str.ToString();

            _mercuryInstrument.SendCommand(cmd, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send the DHR Real time status (idle, running, lcr meter & connected, or not) to Mercury
        /// </summary>
        public void SendTriosRealTimeStatus(DHRStatus status)
        {
            _mercuryInstrument.SendCommand(new ArSetRealTimeStatusCommand
            {
                RealTimeStatus = status.RealTimeStatus,
                LCRMeterStatus = status.LCRMeterStatus,
                TemperatureLowerLimit = status.TemperatureRange.Min,
                TemperatureUpperLimit = status.TemperatureRange.Max
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send a command to Mercury, to display (or remove) a warning indicator on Mercury's screen
        /// </summary>
        /// <param name="doDisplay">Whether it will display the warning indicator in Mercury (or remove it)</param>
        public void SendWarningWindowDisplay(bool doDisplay)
        {
            _mercuryInstrument.SendCommand(new ArSetWarningDisplayCommand
            {
                DoDisplay = doDisplay
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send a command to Mercury, to display a Message Box on Mercury's screen
        /// </summary>
        /// <param name="state">State of the current process</param>
        /// <param name="messageBoxButtons">Buttons shown on the bottom</param>
        /// <param name="message">Message string</param>
        /// <param name="title">Title of the message box</param>
        public void SendShowMessageBox(int state, int messageBoxButtons = 0, string title = "", string message = "", string content = "")
        {
            // Null text is replaced with empty strings so the command never carries null fields.
            if (title == null)
            {
                title = "";
            }

            if (message == null)
            {
                message = "";
            }

            if (content == null)
            {
                content = "";
            }
            _mercuryInstrument.SendCommand(new ArSetTAMessageBoxCommand
            {
                State = state,
                Message = message,
                MessageBoxButtons = messageBoxButtons,
                Title = title,
                Content = content
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Sends method, a List of requests, that running has started for specific steps and update 
        /// Touchscreen's method clock
        /// </summary>
        private void SendMethod(int startIndex, List<string> method, List<Guid> stepIds)
        {
            SendMethod(startIndex, method, stepIds, Guid.Empty);
        }

        /// <summary>
        /// Sends method, a List of requests, that running has started for specific steps and update 
        /// Touchscreen's method clock.
        /// Send running step id to make Touchscreen recreate the running step as the start
        /// </summary>
        private void SendMethod(int startIndex, List<string> method, List<Guid> stepIds, Guid runningStepId)
        {
            _mercuryInstrument.SendCommand(new ArSetMethodCommand
            {
                Method = method,
                StepIds = stepIds,
                StartIndex = startIndex,
                RunningStepId = runningStepId
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// send the method and running step to the touchscreen instrument
        /// could be null at the time
        /// </summary>
        public void SendMethodAndRunningStep()
        {
            if (Method != null)
            {
                // The method decides the start index and step list from the running step id.
                // Guid.Empty means no step is running.
                Method.GetMethodToSend(_runningStepId, out int startIndex, out List<string> method,
                                       out List<Guid> stepIds);
                SendMethod(startIndex, method, stepIds, _runningStepId);
            }
        }

        /// <summary>
        /// Sends a notification to the the touchscreen instrument
        /// </summary>
        /// <param name="icon">Determines if our notification will have a Ok button or a Cancel button</param>
        /// <param name="title">Title that will appear on the Notification Pop up</param>
        /// <param name="message">Message below the title</param>
        /// <param name="content">Content below the message</param>
        public void SendNotification(int state, MessageBoxIcon icon, string title, string message, string content)
        {
            _mercuryInstrument.SendCommand(new ArSetNotificationCommand
            {
                State = state,
                Icon = icon,
                Title = title,
                Message = message,
                Content = content
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Sends a Gap Setting Status Form
        /// </summary>
        /// <param name="state">Determines if our notification will have a Ok button or a Cancel button</param>
        public void SendGapSettingStatusForm(int state)
        {
            _mercuryInstrument.SendCommand(new ArSetGapSettingStatusFormCommand
            {
                State = state
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Sends a Yes No Form
        /// </summary>
        /// <param name="state">Determines if our notification will have a Yes button or a Cancel button</param>
        /// <param name="title">Title that will appear on the Notification Pop up</param>
        /// <param name="message">Message below the title</param>
        public void SendYesNoForm(int state, bool doNotDisplayAgain, string title, string message)
        {
            _mercuryInstrument.SendCommand(new ArSetYesNoFormCommand
            {
                State = state,
                DoNotDisplayAgain = doNotDisplayAgain,
                Title = title,
                Message = message
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send the current geometry info
        /// </summary>
        /// <param name="name">the name of the geometry</param>
        /// <param name="gap">the gap of the geometry</param>
        /// <param name="loadingGap">the loading gap</param>
        public void SendGeomtryInfo(string name, double gap, double loadingGap,
                                    GeometryType geomType = GeometryType.NotApplicable,
                                    int alignmentPosition = int.MinValue)
        {
            _mercuryInstrument.SendCommand(new ArSetGeometryInfoCommand
            {
                GeomName = name,
                Gap = gap,
                LoadingGap = loadingGap,
                GeomType = geomType,
                AlignmentPosition = alignmentPosition
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send the sample name and the operator name
        /// </summary>
        /// <param name="name">sample name</param>
        /// <param name="op">operator name</param>
        public void SendSampleInfo(string name, string op)
        {
            _mercuryInstrument.SendCommand(new ArSetSampleInfoCommand
            {
                SampleName = name,
                Operator = op
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// This one sends the master version, master type, and the appropriate keyed options to Mercury
        /// </summary>
        private void SendMasterInfo()
        {
            int installedKeyedOptions = 0;
            // Bit i is set when the option at index i of _instrumentKeyedOptions is enabled. If
            // options 0 and 2 are enabled the value is 5, so the array order is part of the
            // protocol.
            if (MainApp.App is IKeyedOptionsApp iApp)
            {
                // Send the installed keys
                for (int i = 0; i < _instrumentKeyedOptions.Length; i++)
                {
                    if (iApp.IsOptionKeysEnabled(_instrumentKeyedOptions[i]))
                    {
                        installedKeyedOptions |= 1 << i;
                    }
                }
            }

            _mercuryInstrument.SendCommand(new ArSetMasterInfoCommand
            {
                MasterVersion = Assembly.GetExecutingAssembly().GetName().Version,
                MasterType = (MainApp.App is IDocViewApp) ? (int)MasterType.DesktopApp : (int)MasterType.WebApp,
                InstalledKeyedOptions = installedKeyedOptions
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send instruction for instrument calibration
        /// </summary>
        /// <param name="calInstrType"></param>
        /// <param name="geometryTypeCode"></param>
        public void SendCalInstruction(int calInstrType, int geometryTypeCode, int calTime, int tareGap)
        {
            // Unlike the other senders, this one is silently skipped while the instrument is
            // disconnected.
            if (!_mercuryInstrument.IsConnected)
                return;
            _mercuryInstrument.SendCommand(new ArSetCalInstructionCommand()
            {
                CalInstructionType = calInstrType,
                GeometryTypeCode = geometryTypeCode,
                CalTime = calTime,
                TareGap = tareGap
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Send instrument value set by sender
        /// </summary>
        /// <param name="valueItems">The value set that will be sent to instrument</param>
        public void SendInstValueSetBySender(InstrumentValueItem[] valueItems)
        {
            int valuesSet = 0;
            foreach (InstrumentValueItem item in valueItems)
            {
                // The enum value picks the bit: items 0 and 3 give 9. A repeated item sets the
                // same bit again and has no further effect.
                valuesSet |= (1 << (int)item);
            }
            _mercuryInstrument.SendCommand(new ArSetInstValueSetBySenderCommand()
            {
                ValuesSet = valuesSet
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Display A BlocklyInputFormMercury
        /// </summary>
        public void SendBlocklyInputFromSingle(int state, string returnString, int inputMode, string title, string prompt)
        {
            _mercuryInstrument.SendCommand(new ArSetBlocklyInputFormSingleCommand()
            {
                State = state,
                ReturnString = returnString,
                InputMode = inputMode,
                Title = title,
                Prompt = prompt
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Display A BlocklyInputButtonPair
        /// </summary>
        public void SendBlocklyInputButtonPair(int state, int returnSelection, string title, string prompt, string button1Text, string button2Text)
        {
            _mercuryInstrument.SendCommand(new ArSetBlocklyInputButtonPairCommand()
            {
                State = state,
                ReturnSelection = returnSelection,
                Title = title,
                Prompt = prompt,
                Button1Text = button1Text,
                Button2Text = button2Text
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Display A BlocklyInputSampleInfo
        /// </summary>
        public void SendBlocklyInputSampleInfo(int state, string sampleName = "", string opt = "", string project = "",
            string notes = "")
        {
            _mercuryInstrument.SendCommand(new ArSetBlocklyInputSampleInfoCommand()
            {
                State = state,
                SampleName = sampleName,
                Operator = opt,
                Project = project,
                Notes = notes
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Display A BlocklyActionRequired
        /// </summary>
        public void SendBlocklyActionRequired(int state, string title, string message)
        {
            _mercuryInstrument.SendCommand(new ArSetBlocklyActionRequiredCommand()
            {
                State = state,
                Title = title,
                Message = message
            }, instrumentCommand =>
            {
            });
        }
        /// <summary>
        /// Display the FastTrack load page
        /// </summary>
        public void SendFastTrackLoadPage(string title, string text, bool[] buttonVisible, bool[] buttonEnabled, bool showTemperatureUnit,
            double temperature)
        {
            _mercuryInstrument.SendCommand(new ArSetFastTrackLoadPageDisplayCommand()
            {
                Title = title,
                Text = text,
                ButtonsEnabled = buttonEnabled,
                ButtonsVisible = buttonVisible,
                ShowTemperaturePrompt = showTemperatureUnit,
                Temperature = temperature
            }, instrumentCommand =>
            {
            });
        }

        /// <summary>
        /// Gets the touchscreen version number if the instrument is connected and on then sets the version number to
        /// _touchscreenAppversion
        /// </summary>
        private void GetTouchscreenAppVersion(int maxRetries)
        {
            int retries = 0;
            while (retries < maxRetries)
            {
                if (TryGetTouchsceenAppVersion())
                {
                    return;
                }
                // The pause also follows the last failed attempt, so a failure costs maxRetries
                // seconds. Each failed attempt also raises an alarm dialog.
                Thread.Sleep(1000);
                retries++;
            }
        }

        /// <summary>
        /// Try to get the touchscreen version
        /// </summary>
        /// <returns>success</returns>
        private bool TryGetTouchsceenAppVersion()
        {
            InstrumentCommand response = _mercuryInstrument.SendCommand(new ArGetTouchscreenAppVersionCommand(), null);
            var appResponse = response.Response as ArGetTouchscreenAppVersionResponse;

            if (appResponse != null)
            {
                if (appResponse.TouchscreenAppVersion != null)
                {
                    // Stored only when a version was returned, so a failure keeps the previous
                    // value.
                    _touchscreenAppVersion = appResponse.TouchscreenAppVersion;
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 10000,
                        "touchscreen version installed: " + _touchscreenAppVersion);
                    return true;
                }
            }

            string errMessage = appResponse == null ? "no response" : "no version";
            MainAppNotify.NotifyDialog(NotificationLevel.Alarm, 35622,
                CommonComponents.InstrumentAR.Properties.Resources.TouchscreenVersionReadFailed + errMessage);

            return false;
        }

        /// <summary>
        /// Send the instrument keys to the instrument
        /// </summary>
        public void SendKeysToInstrument()
        {
            _mercuryInstrument.SendCommand(new ArSetInstKeysCommand { Keys = InstKeys }, instrumentCommand =>
                {
                });
        }

        /// <summary>
        /// Send command to overwrite keys on instrument with empty list
        /// </summary>
        public void DeleteKeysOnInstrument()
        {
            _mercuryInstrument.SendCommand(new ArSetInstKeysCommand { Keys = new List<TAKey>() }, instrumentCommand =>
                {
                });
        }

        public void DeleteKeyOnInstrument(TAKey keyToDelete)
        {
            // Sends only when the key was present. The trimmed list overwrites all keys on the
            // instrument.
            if (InstKeys.Remove(keyToDelete))
            {
                _mercuryInstrument.SendCommand(new ArSetInstKeysCommand { Keys = InstKeys }, instrumentCommand =>
                    {
                    });
            }
        }

        /// <summary>
        /// Gets the instrument keys currently stored in the instrument
        /// </summary>
        private void GetKeysOnInstrument()
        {
            InstrumentCommand response = _mercuryInstrument.SendCommand(new ArGetInstKeysCommand(), null);
            var arGetInstKeysResponse = response.Response as ArGetInstKeysResponse;

            // Keys are compared with the local clock. Expired keys are dropped from the local
            // list.
            var validKeys = arGetInstKeysResponse.Keys.Where(x => x.ExpirationDate > DateTime.Now);
            _instKeys.Clear();
            _instKeys.AddRange(validKeys);

            // if some keys were deleted, re-send the updated installed keys list
            if (_instKeys.Count != arGetInstKeysResponse.Keys.Count)
            {
                SendKeysToInstrument();
            }
        }

        /// <summary>
        /// On touchscreen disconnect, shut down the connection and set the sample/op names to be empty
        /// </summary>
        public void OnDisconnect()
        {
            // Sample info and the method are cleared while the link is still up, and the
            // disconnect comes last. When already disconnected, nothing is sent.
            if (_mercuryInstrument.IsConnected)
            {
                SendSampleInfo("", "");
                SendMethod(0, new List<string>(), new List<Guid>());
                _mercuryInstrument.Disconnect();
            }
        }

        /// <summary>
        /// Controls the Mercury connection and task such as obtaining the version number
        /// </summary>
        private void MercurySetup(string ipAddress)
        {
            // An empty address skips connecting, the version and key reads, and handler
            // registration. The constructor still sends master info and status.
            if (ipAddress == "")
                return;
            _mercuryInstrument.Connect(ipAddress);
            GetTouchscreenAppVersion(5);
            GetKeysOnInstrument();

            // register requests for touch screen.
            RequestCenter.RequestCenter.Manager.RegisterHandler(_requestHandler);
        }

        /// <summary>
        /// Should be called after the send response to switch mode request mailbox has been set.
        /// </summary>
        public void NotifyReadyToRetrieveSwitchModeResponse()
        {
            // Reaching here with no pending request is only logged at debug level; the call then
            // does nothing.
            if (_switchModeResponseTcs == null)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Debug, 999, "_switchModeResponseTcs is null when switch mode response mail box is set");
            }
            _switchModeResponseTcs?.TrySetResult(default(EmptyType));
        }

        /// <summary>
        /// Request authorization from the remote controller to switch mode.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        /// <param name="timeoutMs">The timeout duration in milliseconds.</param>
        /// <returns>The request result.</returns>
        public async Task<RheoGuideSwitchModeState> RequestRemoteControllerAuthorizationAsync(
            RheoGuideControlMode targetMode, int timeoutMs)
        {
            var instanceId = Guid.NewGuid();
            // The completion source is created before the request is sent, so a reply signalled
            // right after sending is not lost.
            _switchModeResponseTcs = new TaskCompletionSource<EmptyType>();
            RequestSwitchMode(targetMode, instanceId);
            
            try
            {
                var response = await GetSwitchModeRequestReplyAsync(timeoutMs).ConfigureAwait(false);
                // A reply counts only if it echoes this call's instance id and command type. A
                // late reply to an earlier request is reported as unpaired.
                if (response.InstanceId != instanceId || response.CommandType != RheoGuideModeSwitchCommandType.SwitchMode)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35626, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeUnpairedReply);
                    return RheoGuideSwitchModeState.RequestUnpairedReply;
                }

                switch (response.ResponseType)
                {
                    case RheoGuideModeSwitchResponseType.Accepted:
                        return RheoGuideSwitchModeState.Accepted;
                    case RheoGuideModeSwitchResponseType.Rejected:
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Alert, 35624, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwtichModeUserRejected);
                        return RheoGuideSwitchModeState.RequestRejected;
                    case RheoGuideModeSwitchResponseType.FailedToSwitch:
                    // Any response type not handled above is treated as a failed switch.
                    default:
                        MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35623, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeFailed);
                        return RheoGuideSwitchModeState.FailedToSwitchMode;
                }
            }
            catch (OperationCanceledException)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35626, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeLostCommunication);
                return RheoGuideSwitchModeState.RequestTimeout;
            }
        }

        /// <summary>
        /// Confirm that remote controller has switched mode.
        /// </summary>
        /// <param name="expectedMode">The expected mode.</param>
        /// <param name="timeoutMs">The timeout duration in milliseconds.</param>
        /// <returns>The request result.</returns>
        public async Task<RheoGuideSwitchModeState> ConfirmModeAsync(RheoGuideControlMode expectedMode, int timeoutMs)
        {
            var instanceId = Guid.NewGuid();
            // The check shares the switch-mode completion source, so only one switch, check or
            // force request may be pending at a time.
            _switchModeResponseTcs = new TaskCompletionSource<EmptyType>();
            RequestCheckMode(expectedMode, instanceId);

            try
            {
                var response = await GetSwitchModeRequestReplyAsync(timeoutMs).ConfigureAwait(false);
                if (response.InstanceId != instanceId || response.CommandType != RheoGuideModeSwitchCommandType.CurrentMode)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35626, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeUnpairedReply);
                    return RheoGuideSwitchModeState.CheckModeUnpairedReply;
                }

                // A paired reply reporting a different mode is a mismatch, not a timeout.
                if (response.Mode != expectedMode)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35627, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeMismatch);
                    return RheoGuideSwitchModeState.CheckModeMismatch;
                }

                return RheoGuideSwitchModeState.Complete;
            }
            catch (OperationCanceledException)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35625, "check mode timeout");
                return RheoGuideSwitchModeState.CheckModeTimeout;
            }
        }

        /// <summary>
        /// Request the remote controller to forcefully switch mode without consideration of the remote controller's
        /// current state, enabled features or whether user requests rejection of forcefully switching mode.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        /// <param name="timeoutMs">The timeout duration in milliseconds.</param>
        /// <returns>The request result.</returns>
        public async Task<RheoGuideSwitchModeState> ForceRemoteControllerSwitchModeAsync(
            RheoGuideControlMode targetMode, int timeoutMs)
        {
            var instanceId = Guid.NewGuid();
            _switchModeResponseTcs = new TaskCompletionSource<EmptyType>();
            ForceSwitchMode(targetMode, instanceId);
            
            try
            {
                var response = await GetSwitchModeRequestReplyAsync(timeoutMs).ConfigureAwait(false);

                if (response.InstanceId != instanceId || response.CommandType != RheoGuideModeSwitchCommandType.ForceSwitchMode)
                {
                    MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35626, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeUnpairedReply);
                    return RheoGuideSwitchModeState.RequestUnpairedReply;
                }

                // A forced switch has no accept or reject. Any paired reply counts as accepted.
                return RheoGuideSwitchModeState.Accepted;
            }
            catch (OperationCanceledException)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Alarm, 35626, CommonComponents.InstrumentAR.Properties.Resources.RheoGuideSwitchModeLostCommunication);
                return RheoGuideSwitchModeState.RequestTimeout;
            }
        }

        /// <summary>
        /// Waits for a switch mode response.
        /// </summary>
        /// <param name="timeoutMs">The timeout duration in milliseconds.</param>
        /// <returns>The response if no timeout; on timeout an OperationCanceledException is thrown.</returns>
        private async Task<ArGetSwitchModeReplierResultResponse> GetSwitchModeRequestReplyAsync(int timeoutMs)
        {
            using (var cts = new CancellationTokenSource())
            {
                cts.CancelAfter(timeoutMs);
                var timeoutTcs = new TaskCompletionSource<EmptyType>();
                // Expects the caller to have set _switchModeResponseTcs first. Waiting on it
                // alongside timeoutTcs lets the wait end either way.
                var tasks = new Task[] { _switchModeResponseTcs.Task, timeoutTcs.Task };
                var token = cts.Token;

                // The token's callback completes timeoutTcs when the timeout elapses; disposing
                // the registration stops a late timeout from firing after a reply.
                using (token.Register(() => timeoutTcs.TrySetResult(default(EmptyType))))
                {
                    var completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                    if (completedTask == timeoutTcs.Task)
                    {
                        // The token is cancelled whenever timeoutTcs completes, so this throws
                        // OperationCanceledException and the null return is never reached.
                        token.ThrowIfCancellationRequested();
                        return null;
                    }

                    // The result is read only after the mailbox signal, because the reply is
                    // fetched from the instrument, not carried by the notification.
                    var ic = _mercuryInstrument.SendCommand(new ArGetSwitchModeReplierResultCommand(), null);
                    return (ArGetSwitchModeReplierResultResponse)ic.Response;
                }
            }
        }

        /// <summary>
        /// Sends a switch mode request.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        /// <param name="instanceId">The instance ID.</param>
        private void RequestSwitchMode(RheoGuideControlMode targetMode, Guid instanceId)
        {
            _mercuryInstrument.SendCommand(new ArSetSwitchModeInitiatorCommand(
                RheoGuideModeSwitchCommandType.SwitchMode,
                targetMode,
                instanceId), instrumentCommand =>
                {
                });
        }

        /// <summary>
        /// Send a force switch mode request.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        /// <param name="instanceId">The instance ID.</param>
        private void ForceSwitchMode(RheoGuideControlMode targetMode, Guid instanceId)
        {
            _mercuryInstrument.SendCommand(new ArSetSwitchModeInitiatorCommand(
                RheoGuideModeSwitchCommandType.ForceSwitchMode,
                targetMode,
                instanceId), instrumentCommand =>
                {
                });
        }

        /// <summary>
        /// Send a current mode request to query the current mode.
        /// </summary>
        /// <param name="expectedMode">The expected mode stated in the request.</param>
        /// <param name="instanceId">The instance ID.</param>
        private void RequestCheckMode(RheoGuideControlMode expectedMode, Guid instanceId)
        {
            _mercuryInstrument.SendCommand(new ArSetSwitchModeInitiatorCommand(
                RheoGuideModeSwitchCommandType.CurrentMode,
                expectedMode,
                instanceId), instrumentCommand =>
                {
                });
        }

        /// <summary>
        /// Indicates that a check mode request has been received. This allows
        /// switching of modes as part of the response to a check mode request.
        /// </summary>
        public void NotifyReceiveCheckModeRequest()
        {
            // A signal with no pending wait is ignored.
            _checkModeRequestTcs?.TrySetResult(default(EmptyType));
        }

        /// <summary>
        /// Wait for a check mode request from the remote controller.
        /// </summary>
        /// <param name="timeoutMs">Timeout in millisecond</param>
        /// <returns>The check mode request.</returns>
        public async Task<ArGetSwitchModeInitiatorResultResponse> WaitForRemoteControlCheckModeRequest(int timeoutMs)
        {
            // Replaces any earlier wait's source. A request that arrives before this line does not
            // complete the new wait.
            _checkModeRequestTcs = new TaskCompletionSource<EmptyType>();
            var timeoutTcs = new TaskCompletionSource<EmptyType>();
            using (var cts = new CancellationTokenSource())
            {
                cts.CancelAfter(timeoutMs);
                var tasks = new Task[] { _checkModeRequestTcs.Task, timeoutTcs.Task };
                var token = cts.Token;

                using (token.Register(() => timeoutTcs.TrySetResult(default(EmptyType))))
                {
                    var completedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                    if (completedTask == timeoutTcs.Task)
                    {
                        // Unlike the switch-mode wait, a timeout here returns null instead of
                        // throwing.
                        return null;
                    }

                    var ic = _mercuryInstrument.SendCommand(new ArGetSwitchModeInitiatorResultCommand(), null);
                    return (ArGetSwitchModeInitiatorResultResponse)ic.Response;
                }
            }
        }
        
        /// <summary>
        /// Replies to a switch mode request.
        /// </summary>
        /// <param name="targetMode">The target mode.</param>
        /// <param name="instanceId">The instance ID.</param>
        /// <param name="responseType">The response type.</param>
        public Task ReplyToSwitchModeRequest(RheoGuideControlMode targetMode, Guid instanceId,
            RheoGuideModeSwitchResponseType responseType)
        {
            // Runs on a pool thread so the caller can await the send instead of blocking on it.
            return Task.Run(() =>
            {
                _mercuryInstrument.SendCommand(new ArSetSwitchModeReplierCommand(
                    RheoGuideModeSwitchCommandType.SwitchMode,
                    targetMode,
                    instanceId,
                    responseType), instrumentCommand =>
                    {
                    });
            });
        }
        
        /// <summary>
        /// Replies to a current mode request.
        /// </summary>
        /// <param name="currentMode">The current mode.</param>
        /// <param name="instanceId">The instance ID.</param>
        public Task ReplyToCheckModeRequest(RheoGuideControlMode currentMode, Guid instanceId)
        {
            return Task.Run(() =>
            {
                // A mode report carries no accept or reject, so the response type is NA.
                _mercuryInstrument.SendCommand(new ArSetSwitchModeReplierCommand(
                    RheoGuideModeSwitchCommandType.CurrentMode,
                    currentMode,
                    instanceId,
                    RheoGuideModeSwitchResponseType.NA), instrumentCommand =>
                    {
                    });
            });
        }

        /// <summary>
        /// Send the value in a mailbox to the instrument. This mailbox mechanism is primarily used by the RheoGuide
        /// remote controller to pass-through commands to the instrument.
        /// </summary>
        /// <param name="request">The request that contains the name of the mailbox and the value to be written.</param>
        /// <returns>True if successful.</returns>
        public bool SendRheoGuideMailboxInstrument(IRequest request)
        {
            // Unknown command names return false and send nothing.
            if (((ILookupValueStronglyTyped<string, Func<IImmutableList<byte>, ArSetMercuryCommand>>)_rheoGuideCommandMap).TryGet(request.Command, out Func<IImmutableList<byte>, ArSetMercuryCommand> commandFunc))
            {
                // The payload must be stored under "Payload" in a Dictionary<string, object>
                // InfoEx, as an IImmutableList<byte>.
                var buffer = (IImmutableList<byte>)((Dictionary<string, object>)request.InfoEx)["Payload"];
                _mercuryInstrument.SendCommand(commandFunc(buffer), instrumentCommand =>
                {
                });
                return true;
            }

            return false;
        }
        #endregion
    }
}
