using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using SharpAvi.Output;
using AviCodec = SharpAvi.KnownFourCCs.Codecs;


namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Handles simple video recording to a single file
    /// </summary>
    internal class SimpleRecorder : IMicroscopeRecorder, ITimeLeftSupport
    {
        #region Members and events


        private readonly ManualResetEvent _allFramesStored = new ManualResetEvent(false);
        /// <summary>
        /// Raised when the recordiung has been stopped
        /// </summary>
        public event EventHandler RecordingStopped;

        /// <summary>
        /// Raised when the recording fails for any reason
        /// </summary>
        public event EventHandler<VideoFileFailEventArgs> RecordingFailed;
        #endregion Members and events

        #region Construction and disposal

        /// <summary>
        /// Initializes a new instance of the SimpleRecorder class
        /// </summary>
        /// <param name="compressed">true to compress the TIFF images</param>
        /// <param name="width">width of output field in pixels</param>
        /// <param name="height">height of output field in pixels</param>
        /// <param name="frameRate">rate of frame storage captured in images per second</param>
        /// <param name="fileNameSupport">instance of a file name support to use when recording requested</param>
        /// <param name="microscope">provides access to the microscope</param>           
        /// <param name="videoFormat">indicates the type of video format to use</param>
        /// <param name="scalarsIn">Scalars accessor for sending into recorder</param>
        /// <param name="scalarsOut">Scalars accessor for retrieving from recorder</param>
        public SimpleRecorder(
            bool compressed,
            int width, int height, int frameRate,
            IImageFileHandler fileNameSupport,
            MicroscopeAccessory microscope,
            MicroscopeVideoFormat videoFormat,
            IScalarAccessor scalarsIn, IScalarAccessor scalarsOut
            )
        {
            VideoFormat = videoFormat;

            if (videoFormat == MicroscopeVideoFormat.Avi)
            {
                // Create a AVI recorder
                FileRecorder = new AviRecorder(AviCodec.Uncompressed, 50, width, height, frameRate, scalarsOut)
                {
                    VideoStreamName = "Microscope"
                };

            }
            else
            {
                // Create a TIFF recorder
                FileRecorder = new MultiPageTiffRecorder(compressed, microscope, scalarsOut);
            }
            // A file recorder failure is passed on through this recorder's own stop and failure
            // path.
            FileRecorder.RecordingFailed += FileRecorder_RecordingFailed;
            FileNameSupport = fileNameSupport;
            ScalarsIn = scalarsIn;
            ScalarsOut = scalarsOut;
            Microscope = microscope;            
            FrameRate = frameRate;

            // This must come after Microscope is assigned.
            ScalarsOptions = Microscope.GetScalarAccessor();
        }
        #endregion Construction and disposal

        #region Properties

        /// <summary>
        /// The file recorder being used to record
        /// </summary>
        IVideoFileRecorder FileRecorder { get; set; }

        /// <summary>
        /// Gets the format of the recording being made
        /// </summary>
        public MicroscopeVideoFormat VideoFormat { get; private set; }

        /// <summary>
        /// Gets/sets the camera being used to provide source images
        /// </summary>
        public MicroscopeCamera Camera { get; set; }
        /// <summary>
        /// timer running for the length of the recording
        /// </summary>
        private System.Windows.Forms.Timer RecordingTimer { get; set; }

        /// <summary>
        /// true while the recording is being stopped
        /// </summary>
        private bool Closing { get; set; }


        /// <summary>
        /// Gets/sets a value indicating whether the recording has been stopped.  This is to ensure that
        /// if a second call is made to StopRecording after the first call then nothing is done, the recording
        /// file should not get closed again.
        /// </summary>
        protected bool RecordingAlreadyStopped { get; set; }

        /// <summary>
		/// Gets the remaining time to recording
		/// </summary>
		protected TimeLeftDisplayHandler TimeLeftDisplay { get; set; }

        /// <summary>
        /// indicates whether a recording is in progress or not
        /// </summary>
        protected bool Recording { get; set; }

        /// <summary>
        /// an event signifying that all the required frames have been stored
        /// and the recording should be ended
        /// </summary>
        protected ManualResetEvent AllFramesStored { get { return _allFramesStored; } }

        /// <summary>
		/// The last image recorded (before the current one)
		/// </summary>
		VideoImage LastImageBuffer { get; set; }

        /// <summary>
        /// Gets/sets the scalars transfer mechanism
        /// </summary>
        protected IScalarAccessor ScalarsIn { get; set; }

        /// <summary>
        /// Gets/sets the scalars transfer mechanism
        /// </summary>
        protected IScalarAccessor ScalarsOut { get; set; }

        /// <summary>
        /// Gets/sets the scalars transfer mechanism for options
        /// </summary>
        protected IScalarAccessor ScalarsOptions { get; set; }

        /// <summary>
        /// Gets/sets access to the microscope object
        /// </summary>
        protected MicroscopeAccessory Microscope { get; set; }

        /// <summary>
		/// Gets/sets a value used to name files recorded
		/// </summary>
        protected IImageFileHandler FileNameSupport { get; set; }

        /// <summary>
		/// Gets/sets the name of the file currently recording
		/// </summary>
		protected string CurrentFileName { get; set; }        

        /// <summary>
        /// Gets the name to this type of recorder.
        /// </summary>
        protected virtual string DisplayName { get { return Resources.SingleVideoRecordingType; } }

        /// <summary>
        /// Gets/sets the current status of recording being made
        /// </summary>
        protected MicroscopeVideoRecordingStatus Status
        {
            get { return (MicroscopeVideoRecordingStatus)ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeVideoRecordingStatus); }
            set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeVideoRecordingStatus, (int)value); }
        }        

        /// <summary>
        /// Gets/sets the time stamp at the start of the recording
        /// </summary>
        protected double TimeStampAtStart { get; set; }

        /// <summary>
        /// Gets/sets the frame id at the start of a recording
        /// </summary>
        protected ulong FrameIdAtStart { get; set; }

        /// <summary>
        /// Gets/stes the frameId of the first frame stored
        /// </summary>
        protected ulong FirstStoredFrame { get; set; }

        /// <summary>
        /// Gets/sets then frame of the last stored frame
        /// </summary>
        protected ulong LastStoredFrame { get; set; }

        /// <summary>
        /// Gets/sets the number of frames in a the recording
        /// </summary>
        protected int ExpectedFrameCount { get; set; }

        /// <summary> 
        /// Gets/sets the amount of frames to capture per second
        /// </summary>
        protected int FrameRate { get; set; }

        /// <summary>
        /// Gets/sets the file information attached to this recording
        /// </summary>
        protected ImageFileInformation FileDefinition { get; set; }


        /// <summary>
        /// Gets/sets the message format to use when the recording is stopped.
        /// It is assumed that this format will contain two formatting items:
        /// - {0} is the name of the current file
        /// - {1} is currently the number of frames recorded.
        /// </summary>
        protected string StopNotificationMessageFormat { get; set; }

        /// <summary>
        /// Gets/sets the notification number to use when the recording is stopped
        /// </summary>
        protected ushort StopNotificationNumber { get; set; }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Reports whether these recorder(s) want to retain individual images (normally false except maybe for
        /// some developer scenarios, to do with file save issues, which we want to keep).
        /// </summary>
        public bool StoringIndividualImages { get { return false; } }
        /// <summary>
        /// Gets the number of frames recorded so far
        /// </summary>
        public int StoredFrameCount
        {
            get { return ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeFrameCount); }
            protected set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeFrameCount, value); }
        }
        /// <summary>
        /// Starts recording
        /// </summary>
        public virtual void StartRecording()
        {
            try
            {
                AddVideoFile(MicroscopeVideoRecordingType.SingleVideo, string.Empty);
                // The camera's frame rate is used here, not the FrameRate the recorder was built
                // with. Example: 10 s at 25 fps gives 250 frames.
                ExpectedFrameCount = (int)(RecordingLength * Camera.FrameRate);
                // The event has to be reset before frames arrive, or RecordImage would drop them
                // all as already complete.
                AllFramesStored.Reset();

                CreateRecordingFile(FileDefinition.FileName);

                StartTimeLeftDisplay();

                // FirstStoredFrame is set back to 0 here, which re-enables the first-frame capture
                // in RecordImage.
                InitializeRecordingValues();

                // This is set only after the file and the start values are ready, so RecordImage
                // never sees a half-started recording.
                Recording = true;

                StartRecordingTimer(RecordingLength);
            }
            catch
            {
                // A failed start still closes and releases what was opened, with no stopped event
                // raised, and then the exception is rethrown.
                StopRecording(null, 0, false);
                throw;
            }
        }

		/// <summary>
		/// Gets the start time for this microscope data capture attempt.
		/// </summary>
		public virtual DateTime CaptureStartTime { get; protected set; }
        /// <summary>
        /// Gets the recording length in seconds
        /// </summary>
        public virtual double RecordingLength { get { return ScalarsIn.GetParameter(ARScalarIds.ArMicroscopeRecordingLength); } }

        /// <summary>
        /// Stops the recording
        /// </summary>
        /// <param name="notificationMessageFormat">Format of the notification to raise when done</param>
        /// <param name="notificationNumber">number to use for notification</param>
        public virtual void StopRecording(string notificationMessageFormat, ushort notificationNumber)
        {
            StopRecording(notificationMessageFormat, notificationNumber, true);
        }


        /// <summary>
        /// Records the given image
        /// </summary>
        /// <param name="bitmap">the image to record</param>
        /// <param name="frameId">the frame ID for the image</param>
        public virtual string RecordImage(Bitmap bitmap, ulong frameId)
        {
            // The zero timeout only checks the event and never blocks. Once all frames are stored,
            // later frames are ignored.
            if (Recording && (!AllFramesStored.WaitOne(0, false)))
            {
                // Off on a tangent if first frame of a recording is not the first captured
                if ((FirstStoredFrame != 0) && (frameId >= (FirstStoredFrame + (ulong)ExpectedFrameCount)))
                {
                    AllFramesStored.Set();
                    OnAllFramesStored();
                    return string.Empty;
                }

                bool imageKept;

                var exceptionMessage = string.Empty;

                if (LastImageBuffer != null)
                {
                    // Zero means nothing has been stored yet, so there is no gap to fill.
                    if (LastStoredFrame != 0)
                    {

                        // This counts the frame ids skipped since the last stored frame. Example:
                        // last 10 and now 13 gives 2, so the previous image is written twice more
                        // to fill the gap. A frame id that is not higher than the last one gives
                        // zero or less, and nothing is filled.
                        var frameInterval = (int)(frameId - LastStoredFrame - 1);
                        if (frameInterval > 0)
                        {
                            exceptionMessage = StoreImage(LastImageBuffer, frameInterval, out imageKept);
                        }
                    }
                }

                // Store the current data
                if (string.IsNullOrEmpty(exceptionMessage))
                {
                    var image = CopyImageToBuffer(bitmap, frameId);

                    if (FirstStoredFrame == 0)
                    {
                        FirstStoredFrame = frameId;
                    }
                    
                    LastStoredFrame = frameId;

                    // Store the image
                    exceptionMessage = StoreImage(image, 1, out imageKept);

                    // This image becomes the source for filling any gap before the next frame.
                    LastImageBuffer = image;
                }

                if(!string.IsNullOrEmpty(exceptionMessage))
                    Trace.WriteLine(exceptionMessage);
                
                return exceptionMessage;
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets/sets the number of seconds left to capture
        /// </summary>
        public int StatusTimeLeft
        {
            get { return ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeRecordingTimeLeft); }
            set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeRecordingTimeLeft, value); }
        }

        /// <summary>
        /// Gets/sets the number of seconds taken to capture
        /// </summary>
        public int StatusTimeTaken { get; set; }

        /// <summary>
        /// Gets/sets the metadata writing mechanism
        /// </summary>
        public IMicroscopeMetadata MetadataWriter { get; set; }

        /// <summary>
        /// Gets/sets the page association to apply to the files created
        /// </summary>
        public ImageFileInformation.ImageFileAssociation FileAssociation { get; set; }

        /// <summary>
        /// Gets a list of file names recorded.  Will normally contain zero or one file definitions, but it may
        /// contain more than one if so, e.g. in the maximum intensity projection recorder.
        /// </summary>
        public virtual List<ImageFileInformation> FileDefinitions
        {
            get
            {
                var definitions = new List<ImageFileInformation>();

                if (FileDefinition != null)
                {
                    definitions.Add(FileDefinition);
                }

                return definitions;
            }
        }

        /// <summary>		
        /// Disposes of any resources held		
        /// </summary>
        public virtual void Dispose()
        {
            // The handler is unsubscribed first so a late failure cannot trigger a stop while
            // disposing.
            FileRecorder.RecordingFailed -= FileRecorder_RecordingFailed;

            DisposeRecordingTimer();

            DisposeTimeLeftDisplay();

            // The stop runs before the event is closed because StopRecording does not touch it.
            // Nothing is raised while disposing.
            StopRecording(null, 0, false);

            AllFramesStored.Close();
            DisposeLastImageBuffer();
        }

        /// <summary>
        /// Creates the recording file
        /// </summary>
        /// <param name="fileName">file name (without extension) to use when creating recording file</param>
        protected void CreateRecordingFile(string fileName)
        {
            FileRecorder.CreateRecordingFile(fileName);
            
            CaptureStartTime = DateTime.UtcNow;
            CurrentFileName = fileName;


            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x8a7c, string.Format(Resources.VideoCaptureStarted, fileName),
                                         null);

        }

        /// <summary>
		/// Begins a recording timer with the length of the recording (in seconds)
		/// </summary>
		/// <param name="recordingLength">duration of recording</param>
        protected void StartRecordingTimer(double recordingLength)
        {
            // A length of zero or less starts no timer, so the recording ends only when the frame
            // count is reached or a stop is requested.
            if (recordingLength <= 0) return;

            // A Windows Forms timer has to be made on the UI thread so its Tick runs there. Calls
            // from other threads are sent across and this call returns at once.
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new StartRecordingTimerDelegate(StartRecordingTimer), recordingLength);
                return;
            }

            RecordingTimer = new System.Windows.Forms.Timer
            {
                Interval = (int)(recordingLength * 1000),
            };
            RecordingTimer.Tick += RecordingTimerTick;
            RecordingTimer.Start();
        }
        private delegate void StartRecordingTimerDelegate(double recordingTime);

        /// <summary>
        /// Stores the current image in the underlying recording
        /// </summary>
        /// <param name="image">the image to store</param>
        /// <param name="imageCount">the number of frames the image is stored as</param>
        /// <param name="imageKept">set when the recorder keeps the image</param>
        /// <returns>an error message, or empty on success</returns>
        protected string StoreImage(VideoImage image, int imageCount, out bool imageKept)
        {
            return FileRecorder.StoreImage(image, imageCount, out imageKept);
        }

        /// <summary>
		/// Copies the given image into the output buffer
		/// </summary>
		/// <param name="bitmap">the image to be copied</param>
        /// <param name="originalFrameId">the frame identifier when the image is requested</param>
        /// <returns>a copied image in buffer only form</returns>
		protected VideoImage CopyImageToBuffer(Bitmap bitmap, ulong originalFrameId)
        {
            return FileRecorder.CopyImageToBuffer(bitmap, originalFrameId,1);
        }

        /// <summary>
		/// Starts displaying time left based on record time
		/// </summary>
		protected void StartTimeLeftDisplay()
        {
            // This rounds up so a fractional length still shows its final second. Example: 2.1 s
            // shows 3.
            StartTimeLeftDisplay((int)Math.Ceiling(RecordingLength));

            Status = MicroscopeVideoRecordingStatus.Recording;
        }

        /// <summary>
		/// Starts displaying time left
		/// </summary>
		protected void StartTimeLeftDisplay(int time)
        {
            DisposeTimeLeftDisplay();

            // Any earlier display is disposed first, so only one display counts down at a time.
            TimeLeftDisplay = new TimeLeftDisplayHandler(this, DateTime.UtcNow, time);
            TimeLeftDisplay.Start();
        }

        /// <summary>
        /// Stops the recording
        /// </summary>
        /// <param name="notificationMessageFormat">message format to notify on when recording stops,</param>
        /// <param name="notificationNumber">number to use for notification</param>
        /// <param name="doRaiseEvent">True to raise and event on stop</param>
        protected string StopRecording(string notificationMessageFormat, ushort notificationNumber, bool doRaiseEvent)
        {
            var result = string.Empty;
            // The Closing check stops re-entry, for example a failure raised during
            // FileRecorder.StopRecording. RecordingAlreadyStopped makes any later stop do nothing.
            if (Closing || RecordingAlreadyStopped) return result;

            // Clearing Recording first makes RecordImage ignore frames that arrive during
            // shutdown.
            Recording = false;
            Closing = true;

            DisposeTimeLeftDisplay();

            try
            {
                // The camera state is read before the file recorder stops, so the log shows frame
                // ids from the actual moment of stopping.
                var frameIdAtEnd = Camera.LastFrameId;
                var frameInformation = GetFrameInformation();
                var expectedFrameCount = Camera.FrameRate * RecordingLength;

                FileRecorder.StopRecording();

                AddDebugInformation(notificationMessageFormat, notificationNumber, frameInformation, frameIdAtEnd, expectedFrameCount);

                // A metadata error makes the stop be reported as a failure instead of a normal
                // stop.
                result = StoreMetadata();

                if (FileDefinition != null)
                {
                    FileDefinition.RecordingStopped();
                }

                if (doRaiseEvent)
                {
                    if (string.IsNullOrEmpty(result))
                    {
                        OnRecordingStopped();
                    }
                    else
                    {
                        OnRecordingFailed(new VideoFileFailEventArgs { ErrorMessage = result });
                    }
                }
            }
            finally
            {
                // Completion is reported to the file name support even if stopping threw.
                Closing = false;
                if (FileDefinition != null)
                {
                    FileNameSupport.RecordingCompleted(FileDefinition);
                }
            }

            // This is set only when stopping did not throw, so a failed stop can be tried again.
            RecordingAlreadyStopped = true;
            return result;
        }

        void AddDebugInformation(string notificationMessageFormat, ushort notificationNumber, string frameInformation,
            ulong frameIdAtEnd, double expectedFrameCount)
        {
            if (!string.IsNullOrEmpty(notificationMessageFormat))
            {
                // The format receives the file name as {0} and the stored frame count as {1}.
                MainAppNotify.NotifyNoDialog(NotificationLevel.Info, notificationNumber, string.Format(notificationMessageFormat, CurrentFileName, StoredFrameCount), null);
            }

            var frameIdAfter = Camera.LastFrameId;

            //Debug tracking to identify any camera drop frame issues
            var details = string.Format(
                "In StopRecording {0} frameid start {1} end {2} after stop {3} first frame {4} last frame {5} expected {6} actual {7} {8}",
                frameInformation,
                FrameIdAtStart, frameIdAtEnd, frameIdAfter, FirstStoredFrame, LastStoredFrame, expectedFrameCount,
                LastStoredFrame - FirstStoredFrame + 1,
								Camera.StatusInformation);

            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 0x9087, details, null);
        }

        string GetFrameInformation()
        {
            var totalMissed = Camera.TotalMissedFramesSinceReset;
            var missedList = new StringBuilder();
            if (Camera.MissedFramesSinceReset.Count > 0)
            {
                missedList.Append("(");

                foreach (var missedFrame in Camera.MissedFramesSinceReset)
                {
                    missedList.Append(missedFrame + ",");
                }

                missedList.Append(")");

            }

            var totalBad = Camera.TotalBadFramesSinceReset;
            var badFrameList = new StringBuilder();
            if (Camera.BadFramesSinceReset.Count > 0)
            {
                badFrameList.Append("(");

                foreach (var badFrame in Camera.BadFramesSinceReset)
                {
                    badFrameList.Append(badFrame + ",");
                }

                badFrameList.Append(")");

            }

            return string.Format("missed {0} {1} bad {2} {3}", totalMissed, missedList, totalBad, badFrameList);
        }

        /// <summary>
        /// Initializes recording values for a recording
        /// </summary>
        protected void InitializeRecordingValues()
        {
            Camera.ResetTimestamp();
            // The start timestamp is taken right after the timestamp reset, so it is measured from
            // the new zero.
            TimeStampAtStart = Camera.ConvertTimestampToRealWorldTime(Camera.LatchTimestamp());
            FrameIdAtStart = Camera.LastFrameId;
            FirstStoredFrame = 0;
        }

        /// <summary>
        /// Stores meta data when the recording completes
        /// </summary>
        protected virtual string StoreMetadata()
        {
            if (MetadataWriter == null || String.IsNullOrEmpty(CurrentFileName))
                return String.Empty;

            return MetadataWriter.StoreMetadata(CurrentFileName, String.Empty, 0);
        }

        /// <summary>
        /// Raises the stopped event
        /// </summary>
        protected void OnRecordingStopped()
        {
            var handler = RecordingStopped;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Fetches the value of the option
        /// </summary>
        /// <param name="scalarId">Identity of the scalar in the options accessor</param>
        protected double GetOption(Guid scalarId)
        {
            // A value in the inbound scalars takes priority over the microscope option of the same
            // id.
            if (ScalarsIn.ContainsScalar(scalarId))
            {
                return ScalarsIn.GetParameter(scalarId);
            }

            return ScalarsOptions.GetParameter(scalarId);
        }

        /// <summary>
		/// Handler for ticks of the recording timer 
		/// </summary>
		/// <param name="sender">the timer</param>
		/// <param name="e">event arguments</param>
        protected virtual void RecordingTimerTick(object sender, EventArgs e)
        {
            // This only stops the timer. Ending the recording is left to overrides or the frame
            // count.
            DisposeRecordingTimer();
        }

        /// <summary>
        /// disposes of the recording timer
        /// </summary>
        protected void DisposeRecordingTimer()
        {
            if (RecordingTimer == null)
                return;

            RecordingTimer.Stop();
            RecordingTimer.Dispose();
            RecordingTimer = null;
        }

        /// <summary>
        /// Disposes of time left display
        /// </summary>
        protected void DisposeTimeLeftDisplay()
        {
            if (TimeLeftDisplay == null)
                return;

            TimeLeftDisplay.Dispose();
            TimeLeftDisplay = null;
        }

        /// <summary>
		/// Disposes of the last image buffer
		/// </summary>
        protected void DisposeLastImageBuffer()
        {
        }

        /// <summary>
		/// Occurs when we have all the frames we need
		/// </summary>
		protected virtual void OnAllFramesStored()
        {
            StopRecording(Resources.VideoCaptureCompleted, 0x8a7f, true);
        }

        /// <summary>
        /// Raises the recording failed event
        /// </summary>
        protected void OnRecordingFailed(VideoFileFailEventArgs e)
        {
            var handler = RecordingFailed;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Adds a video file
        /// </summary>
        /// <param name="videoRecordingType">the type of video file</param>
        /// <param name="additionalName">any additional details to describe the associationt</param>
        protected void AddVideoFile(MicroscopeVideoRecordingType videoRecordingType, string additionalName)
        {
            FileDefinition = FileNameSupport.AddVideoFile(this.DisplayName, additionalName, this.VideoFormat, videoRecordingType, FileAssociation);
            // The file stays marked as recording until StopRecording calls RecordingStopped on it.
            FileDefinition.IsRecording = true;
            FileDefinition.ObjectiveCalibrationValue = Microscope.ObjectiveCalibrationValue;
            FileDefinition.FrameRate = this.FrameRate;
        }

        /// <summary>
        /// Passes the fail onto our listeners
        /// </summary>
        /// <param name="sender">sender of event being passed on</param>
        /// <param name="e">arguments of the event</param>
        private void FileRecorder_RecordingFailed(object sender, VideoFileFailEventArgs e)
        {
            // The stop goes out with the stopped event, and then the failure is passed on. The
            // public overload raises the event, so listeners may see both.
            StopRecording(null, 0);

            OnRecordingFailed(e);
        }        
        #endregion Methods
    }
}
