/*
 * Runs a time-lapse capture on its own thread for an ITimeLapseRecording. It waits for the first
 * frame and stores it. At each TimeBetweenImages interval until the recording length elapses, it
 * clears a frame signal, waits for a fresh frame and stores that. The recorder calls FrameReceived
 * for every incoming frame to set the event the thread waits on, while StopRecording sets a second
 * event that interrupts every wait. When an illumination helper exists and the interval leaves
 * room, lighting is switched off after each store and back on TimeToSet before the next one; at
 * the end, the recorder's RecordingComplete is called.
 */
using System;
using System.Linq;
using System.Threading;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.VideoCapture;


namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal class TimeLapseRecordingHelper : IDisposable
    {
        /// <summary>
        /// Reset by StartRecording, set by StopRecording, and index 0 in every WaitAny here.
        /// </summary>
        private readonly ManualResetEvent _stopRecordingRequested = new ManualResetEvent(false);
        /// <summary>
        /// Set by FrameReceived from the recorder's frame path; reset just before each capture so
        /// only a frame arriving after that counts.
        /// </summary>
        private readonly ManualResetEvent _frameReceived = new ManualResetEvent(false);

        #region Threading

        private Thread RecordingThread { get; set; }

        private ITimeLapseRecording Recorder { get; set; }

        private ManualResetEvent StopRecordingRequested
        {
            get { return _stopRecordingRequested;  }
        }

        /// <summary>
        /// True while Recorder.RecordingComplete runs on the worker thread, which can re-enter
        /// StopRecording from that same thread.
        /// </summary>
        private bool RecordingCompleting { get; set; }

        #endregion

        #region Recording data access (that must exist)

        private int TimeBetweenImages
        {
            // Seconds converted to milliseconds with truncation: 2.5 gives 2500.
            get { return (int)(Recorder.TimeBetweenImages * 1000); }
        }

        private bool DoSwitchLighting
        {
            get 
            {
                bool result = false;
                if (Recorder.IlluminationHelper != null)
                {
                    // TimeToSet is treated as milliseconds: a 10000 ms interval with TimeToSet
                    // 3000 gives 4000 > 0, so switching applies, while TimeToSet 5000 gives 0 and
                    // does not.
                    result = TimeBetweenImages - Recorder.IlluminationHelper.TimeToSet * 2 > 0;
                }
                return result; 
            }
        }

        private double TimeToSetLighting
        {
            get { return Recorder.IlluminationHelper == null ? 0 : Recorder.IlluminationHelper.TimeToSet; }
        }

        #endregion

        #region Construction and destruction

        public TimeLapseRecordingHelper(ITimeLapseRecording recorder)
        {
            Recorder = recorder;
        }

        public void StartRecording()
        {
            RecordingThread = new Thread(TimedRecording)
                {
                    Name = "DHR time lapse recorder"
                };
            StopRecordingRequested.Reset();
            RecordingThread.Start();
        }

        public void StopRecording()
        {
            StopRecordingRequested.Set();
            // Copied once so the worker clearing RecordingThread cannot null it between the check
            // and Join.
            Thread recordingThread = RecordingThread;
            // Skipping Join while RecordingCompleting is true stops the worker from waiting on
            // itself when RecordingComplete calls back into this method.
            if (recordingThread != null && !RecordingCompleting)
            {
                recordingThread.Join();
                RecordingThread = null;
            }
        }

        public void FrameReceived()
        {
            _frameReceived.Set();
        }

        public void Dispose()
        {
            _stopRecordingRequested.Close();
            _frameReceived.Close();
        }

        #endregion

        /// <summary>
        /// time lapse in own thread
        /// </summary>
        private void TimedRecording()
        {
            try
            {
                // Prepare file name - ok to halt 
                Recorder.CreateRecordingFile();

                // Slots are measured from CaptureStartTime against UtcNow. Example: length 60 s
                // and interval 10 s give slots at +10 through +60; the +60 slot equals endTime and
                // is captured, then the loop exits, so 7 images are stored.
                DateTime nextStorageTime = Recorder.CaptureStartTime;
                DateTime endTime = Recorder.CaptureStartTime + new TimeSpan(0, 0, 0, 0, (int)(Recorder.RecordingLength * 1000));
                IVideoRecorderError recorderError = null;

                TimeSpan span = endTime - DateTime.UtcNow;
                // Waits for the first frame or a stop no longer than the recording end; a negative span
                // throws, and the catch below reports it. A stop completes the recording with no image.
                int firstHandle = WaitHandle.WaitAny(new WaitHandle[] { _stopRecordingRequested, _frameReceived }, span);
                // A timeout before the first frame skips all capture and RecordingComplete.
                if (firstHandle != WaitHandle.WaitTimeout)
                {
                    // Get first image - needed to complete the length and allow for the time lapse to be complete.
                    if (firstHandle == 1 && StoreLastImage())
                    {
                        do
                        {
                            // Determines when the next capture should occur. note as many as possible should be captured so at the end could be others.
                            nextStorageTime += new TimeSpan(0, 0, 0, 0, TimeBetweenImages);

                            // Pending means the next slot lies past the end: nothing more is
                            // captured, and the loop waits until endTime unless that time has
                            // already passed.
                            bool storagePending = nextStorageTime > endTime;
                            if (storagePending)
                            {
                                if (DateTime.UtcNow > endTime)
                                    break;
                            }

                            #region time to switch lighting on?

                            // Switch on light switching?
                            if (!storagePending && Recorder.IlluminationHelper != null)
                            {
                                TimeSpan timeToNextStore = nextStorageTime - DateTime.UtcNow;
                                // Lighting is only switched when more than twice TimeToSet remains
                                // before the next slot.
                                if (timeToNextStore.TotalMilliseconds > TimeToSetLighting * 2)
                                {
                                    // Switch on light switching at the appropriate time but not too early (messes up glass thermal control)
                                    DateTime nextSwitchLightOff = SwitchLightingOffIfRequired(nextStorageTime, ref recorderError);
                                    if (recorderError != null)
                                        break;

                                    if (!SwitchLightingOnIfRequired(nextSwitchLightOff, ref recorderError))
                                        break;
                                }
                            }

                            #endregion

                            // Wait for next storage time if there is enough interval (or end of recording)
                            TimeSpan storageInterval = (storagePending ? endTime : nextStorageTime) - DateTime.UtcNow;
                            // Skipped when the slot has already passed; a stop during the wait
                            // ends the loop.
                            if (storageInterval.TotalMilliseconds > 0 && StopRecordingRequested.WaitOne(storageInterval))
                                break;

                            // Capture after end can just take the last image
                            if (!storagePending)
                            {
                                // Clear last image received
                                ClearFrameReceived();

                                // Either user stop or frame received (or neither if vodei lagging)
                                WaitHandle[] waitHandles = new WaitHandle[] { _stopRecordingRequested, _frameReceived };
                                TimeSpan frameWait = endTime - DateTime.UtcNow;
                                // Bounded by the recording end and clamped at zero, since a
                                // negative timeout other than infinite is rejected.
                                int handleSet = WaitHandle.WaitAny(waitHandles, frameWait < TimeSpan.Zero ? TimeSpan.Zero : frameWait);
                                if (handleSet == 0)
                                    break;

                                // The buffered image is stored even on a timeout, then a timeout
                                // ends the loop.
                                if (!StoreLastImage() || handleSet == WaitHandle.WaitTimeout)
                                    break;
                            }

                        } while (nextStorageTime < endTime);

                        #region Switch off lighting

                        // Lights are turned off however the loop ended, when switching applies.
                        SwitchLightingOffIfRequired(nextStorageTime, ref recorderError);

                        #endregion
                    }

                    #region Completed grab, dispose of resources

                    // Finish 
                    try
                    {
                        // RecordingComplete leads back into StopRecording on this thread, so the
                        // flag must be set before it.
                        RecordingCompleting = true;
                        Recorder.RecordingComplete();
                        RecordingThread = null;
                    }
                    finally
                    {
                        RecordingCompleting = false; 
                    }

                    #endregion
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Exceptions other than out-of-memory are logged, and RecordingComplete is not
                // called then.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 35446, Resources.TimeLapseRecordingFailed, ex);
            }
            finally
            {
                RecordingThread = null;
            }
        }

        /// <summary>
        /// Waits, interruptibly, until the given time and then switches the lights on; it returns
        /// false on a stop or on an illumination error, which is passed out through recorderError.
        /// </summary>
        private bool SwitchLightingOnIfRequired(DateTime nextSwitchLightOn, ref IVideoRecorderError recorderError)
        {
            if (DoSwitchLighting)
            {
                TimeSpan timeToNextSwitchLightOn = nextSwitchLightOn - DateTime.UtcNow;
                if (timeToNextSwitchLightOn.TotalMilliseconds > 0 && StopRecordingRequested.WaitOne(timeToNextSwitchLightOn))
                    return false;
                IVideoRecorderError error = Recorder.IlluminationHelper.SwitchIlluminationOn();
                if (error.HasError)
                {
                    recorderError = error;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns MinValue when switching does not apply. Otherwise, a slot 10 s ahead with
        /// TimeToSet 3000 gives a switch-on time 7 s ahead. An error turning the lights off is
        /// passed back, but the time is still computed.
        /// </summary>
        private DateTime SwitchLightingOffIfRequired(DateTime nextStore, ref IVideoRecorderError recorderError)
        {
            DateTime nextSwitchLightOnTime = DateTime.MinValue;
            if (DoSwitchLighting)
            {
                // Switch off lights
                IVideoRecorderError error = Recorder.IlluminationHelper.SwitchIlluminationOff();
                if (error.HasError)
                {
                    recorderError = error;
                }

                // Time to switch lights back on so that they can be ready in time for next capture
                nextSwitchLightOnTime = nextStore - new TimeSpan(0, 0, 0, 0, (int)Recorder.IlluminationHelper.TimeToSet);
            }
            return nextSwitchLightOnTime;
        }

        /// <summary>
        /// Catches a failure from the recorder, logs it with the frame number StoredFrameCount + 1,
        /// and returns false so the capture loop stops.
        /// </summary>
        private bool StoreLastImage()
        {
            try
            {
                Recorder.StoreLastImage();
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 35445,
                    string.Format(Resources.TimeLapseRecordingFailRecordImage, Recorder.StoredFrameCount + 1), ex);
                return false;
            }
            return true;
        }

        private void ClearFrameReceived()
        {
            _frameReceived.Reset();
        }
    }
}
