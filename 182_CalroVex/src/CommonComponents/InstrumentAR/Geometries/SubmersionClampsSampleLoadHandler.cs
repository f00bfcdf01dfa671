using System;
using System.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary> Wraps the process of loading a sample using submersion clamps. </summary>
    internal class SubmersionClampsSampleLoadHandler : ISubmersionClampsSampleLoadHandler
    {
        /// <summary> The current state. </summary>
        private SubmersionClampsSampleLoadState _state;

        /// <summary> true if already disposed. </summary>
        private bool _alreadyDisposed;

        /// <summary> Signalled when the background step has completed. </summary>
        private readonly ManualResetEvent _performCompleted = new ManualResetEvent(false);

        /// <summary> Initializes a new instance of the <see cref="T:SubmersionClampsSampleLoadHandler"/> class. </summary>
        /// <param name="instrument"> The instrument. </param>
        public SubmersionClampsSampleLoadHandler(ArInstrument instrument)
        {
            Instrument = instrument;
        }

        /// <summary> The instrument. </summary>
        private ArInstrument Instrument { get; set; }

        /// <summary> Gets or sets the State. </summary>
        public SubmersionClampsSampleLoadState State
        {
            get
            {
                return _state;
            }

            set
            {
                // The event only fires on a real change, so setting the same state again is
                // silent.
                if (_state != value)
                {
                    _state = value;
                    OnActivityStateChanged();
                }
            }
        }

        /// <summary> Gets or sets the sample gap. </summary>
        /// <value> The sample gap. </value>
        private double SampleGap { get; set; }

        public bool IsIdle => true;

        public bool IsRunning => false;

        public bool IsCompletedSuccessfully => false;

        public bool IsWaitingForAccept => false;

        public bool IsAborted => false;

        public bool IsFailed => !FailReason.IsNoError;

        public bool IsCompleted => false;

        /// <summary> Whether the activity is waiting after sending a message to the process about the wet check. </summary>
        /// <value> <c>true</c> if this object is waiting for a response; otherwise, <c>false</c>. </value>
        public virtual bool IsWaitingForMsgAck { get; set; }

        IInstrumentAr IActivityHandler.Instrument => Instrument;

        /// <summary> Gets the reason because of what the test failed. </summary>
        /// <value> The fail reason. </value>
        public ActualCommsError FailReason { get; protected set; }

        public DateTime TimeStarted => DateTime.UtcNow;

        public bool AllowCancel => true;

        /// <summary> Event queue for all listeners interested in ActivityStateChanged events. </summary>
        public event EventHandler<ActivityStateChangedEventArgs> ActivityStateChanged;

        /// <summary> Initializes this object local variables. This object must be initialized before performing its functions. </summary>
        public void Initialize()
        {
        }

        /// <summary> Perform the current step in the process. </summary>
        public void Perform()
        {
            Instrument.UserAborted = false;
            FailReason = ActualCommsError.NoError;

            Instrument.Comms.ClearLastError();

            // The step runs on its own thread, but Perform blocks until that thread signals
            // completion, so callers see a synchronous call.
            var performThread = new Thread(PerformBackground)
            {
                Name = "AR Submersion Clamps Sample Load"
            };

            // Reset must come before Start so a fast-finishing thread's signal is not cleared.
            _performCompleted.Reset();
            performThread.Start();
            _performCompleted.WaitOne();
        }

        /// <summary> Executes the background action. </summary>
        public void PerformBackground()
        {
            try
            {
                CheckParameter.ForNull(Instrument, null);
                switch (State)
                {
                    case SubmersionClampsSampleLoadState.Prepare:
                        CommsReply<GapValue> readGapValueReply = Instrument.ReadGap();
                        if (readGapValueReply.IsNoError)
                        {
                            if (!readGapValueReply.Value.IsGapValid)
                            {
                                // Loading cannot start unless the gap has been zeroed and reads as
                                // valid.
                                FailReason = new ActualCommsError((ushort)ArCommsErrorCode.SubmersionClampsGapNotZeroed, Resources.SubmersionClampsGapNotZeroed, string.Empty);
                            }
                        }
                        else
                        {
                            FailReason = readGapValueReply.CommsError;
                        }

                        break;

                    case SubmersionClampsSampleLoadState.DisconnectGeometry:
                        CommsReply<GapValue> gapValueReply = Instrument.ReadGap();
                        if (gapValueReply.IsNoError)
                        {
                            // The sample gap is the measured gap less the gap-control offset; a
                            // negative result means the clamps are below the zero position and
                            // fails the step.
                            SampleGap = gapValueReply.Value.InstrumentGap - Instrument.GapControl.GapOffset;
                            if (SampleGap < 0)
                            {
                                FailReason = new ActualCommsError((ushort)ArCommsErrorCode.SubmersionClampsInvalidGap, Resources.SubmersionClampsInvalidGap, string.Empty);
                            }
                        }
                        else
                        {
                            FailReason = gapValueReply.CommsError;
                        }

                        break;

                    case SubmersionClampsSampleLoadState.GoToSampleLength:

                        // A zero or unset sample gap also fails, because DisconnectGeometry must
                        // have produced a positive gap first.
                        if (SampleGap > 0)
                        {
                            FailReason = Instrument.SendGap(SampleGap);
                        }
                        else
                        {
                            FailReason = new ActualCommsError((ushort)ArCommsErrorCode.SubmersionClampsInvalidGap, Resources.SubmersionClampsInvalidGap, string.Empty);
                        }

                        // The state moves on to TightenClamps even when sending the gap failed;
                        // callers must check FailReason.
                        State = SubmersionClampsSampleLoadState.TightenClamps;
                        break;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are reported to the user and not rethrown, so the finally block still
                // releases the waiting Perform call.
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 35222, string.Format(Resources.SubmersionClampsLoadFailed, State), ex, true, false);
            }
            finally
            {
                // Always signalled, otherwise Perform would wait forever.
                _performCompleted.Set();
            }
        }

        public void Cancel()
        {
            Instrument.UserAborted = true;
        }

        /// <summary> Raises the ActivityStateChanged event. </summary>
        private void OnActivityStateChanged()
        {
            EventHandler<ActivityStateChangedEventArgs> localactivityStateChanged = ActivityStateChanged;
            localactivityStateChanged?.Invoke(this, new ActivityStateChangedEventArgs());
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary> Releases the resources used by this object. </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed)
            {
                return;
            }

            if (isDisposing)
            {
                _performCompleted?.Close();
            }

            // Indicate that this object is disposed.
            _alreadyDisposed = true;
        }
    }
}
