using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;


using static CalroVex.Utils.MainApp;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.InstrumentAR.Properties;


namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Helper class to provide video recording from the microscope
    /// </summary>
    internal class MicroscopeVideoRecorder : IMicroscopeMetadata, IMicroscopeSettingsProvider, IDisposable
    {
        #region Private Data
        // Notification number for the stop of the capture on dispose
        private const ushort VideoCaptureStoppedNotification = 35454;

        // Cache the frame count when the recording stops for subsequent calls to the accessor, when the
        // "active" recording has been disposed
        private int _storedFrameCount;
        #endregion


        #region Private Properties
        private IImageFileHandler FileNameSupport { get; set; }
        private IScalarAccessor ScalarsCamera { get; set; }
        private IScalarAccessor ScalarsRecording { get; set; }
        private IScalarAccessor ScalarsOut { get; set; }
        private IMicroscopeMetadata MetadataWriter { get; set; }
        private MicroscopeAccessory Microscope { get; set; }
        private TimeLeftDisplayHandler TimeLeftDisplay { get; set; }
        private Timer DelayTimer { get; set; }

        /// <summary>
        /// Returns the image format from the UI scalar setting
        /// </summary>
        private ImageFormat ImageFormat
        {
            get
            {
                var unboxed = ScalarsRecording.GetIntParameter(ARScalarIds.ArMicroscopeImageFormat);
                return MicroscopeAccessory.IndexToImageFormat(unboxed);
            }
        }

        /// <summary>
        /// Returns the video format from the UI scalar setting
        /// </summary>
        private MicroscopeVideoFormat VideoFormat
        {
            get { return (MicroscopeVideoFormat)ScalarsRecording.GetIntParameter(ARScalarIds.ArMicroscopeVideoFormat); }
        }

        /// <summary>
        /// Returns video compressed from the UI scalar setting
        /// </summary>
        private bool VideoCompressed
        {
            get { return ScalarsRecording.GetBoolParameter(ARScalarIds.ArMicroscopeVideoCompressed); }
        }
        #endregion


        #region Construction
        /// <summary>
        /// Constructor to create the instance with a particular file format
        /// </summary>
        /// <param name="fileNameSupport">Interface for managing file names</param>
        /// <param name="scalarsCamera">Interface for camera scalars</param>
        /// <param name="scalarsRecording">Interface to retrieve UI scalars</param>
        /// <param name="metadataWriter">The metadata writer to use</param>
        /// <param name="microscope">The microscope device</param>
        /// <param name="initialStatus">The initial status for scalars</param>
        /// <param name="fileAssociation">The file association of this recorder (role in sequence)</param>
        public MicroscopeVideoRecorder(IImageFileHandler fileNameSupport,
            IScalarAccessor scalarsCamera,
            IScalarAccessor scalarsRecording,
            IMicroscopeMetadata metadataWriter,
            MicroscopeAccessory microscope,
            MicroscopeVideoRecordingStatus initialStatus,
            ImageFileInformation.ImageFileAssociation fileAssociation)
        {
            // Store params
            FileNameSupport = fileNameSupport;
            // Scalar readers are stored before CreateRecorder, because choosing and building a
            // recorder reads these settings.
            ScalarsCamera = scalarsCamera;
            ScalarsRecording = scalarsRecording;
            Microscope = microscope;
            // Status and frame-count output scalars are written through the microscope's own
            // accessor.
            ScalarsOut = Microscope.GetScalarAccessor();
            MetadataWriter = metadataWriter;
            // This recorder puts itself in as settings provider, so the metadata writer reads
            // values from the current recording.
            MetadataWriter.SettingsProvider = this;

            // Create the recorder instance for the right recording type
            CreateRecorder(fileAssociation);

            // Timer to support start times
            DelayTimer = new Timer();
            DelayTimer.Tick += DelayTimerTick;

            // If we are not in "waitasec" status then start recording now
            if (initialStatus != MicroscopeVideoRecordingStatus.WaitingForMotorCommand)
            {
                // StartRecording may still wait for the configured delay, in which case Status
                // becomes WaitingToStart and not Recording.
                StartRecording();
            }
            else
            {
                // Nothing starts here; the owner has to call StartRecording later, for example
                // once the motor command arrives.
                Status = initialStatus;
            }
        }
        #endregion


        #region Public API
        /// <summary>
        /// Starts the recording with a delay, as set in the recording settings
        /// </summary>
        public void StartRecording()
        {
            // The delay is in seconds; a value of zero or below starts the recording at once.
            double startDelay = DelayTime;
            if (startDelay > 0)
            {
                StartDelayTimer();
            }
            else
            {
                StartRecordingVideo();
            }
        }

        /// <summary>
        /// Stops recording video
        /// </summary>
        /// <param name="notificationMessageFormat">Message to display at the end</param>
        /// <param name="notificationNumber">Optional message number to include in the message</param>
        public void StopRecording(string notificationMessageFormat, ushort notificationNumber)
        {
            // After a stop the recorder is disposed and set to null, so a second call, such as the
            // one from Dispose, does nothing.
            if (Recorder != null)
            {
                Recorder.StopRecording(notificationMessageFormat, notificationNumber);
                // The recorder is disposed right after its stop call returns, so anything it
                // finishes asynchronously has to be done by then.
                DisposeRecorder();
            }
        }

        /// <summary>
        /// Records an image, as video or as discrete images depending on the recording settings
        /// </summary>
        /// <param name="bitmap">The image data to record</param>
        /// <param name="frameId">An frame identifier for this image</param>
        public string RecordImage(Bitmap bitmap, ulong frameId)
        {
            if (Recorder != null)
            {
                if (Status == MicroscopeVideoRecordingStatus.Recording)
                {
                    // Frames arriving while waiting for the delay or the motor command are dropped
                    // and give an empty string.
                    return Recorder.RecordImage(bitmap, frameId);
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Given a value and a scalar that represents it, return the local formatted and unitised
        /// value e.g. value 1 and scalar of Motor Gap would give "1.0 mm" if the current gap unit is set to "mm"
        /// </summary>
        /// <param name="value">The dlaue to format</param>
        /// <param name="scalarId">The scalar containing the settings</param>
        /// <param name="units">The units for this variable</param>
        /// <returns>The string value</returns>
        public static string FormatValueAndUnitsFromScalar(double value, Guid scalarId, out string units)
        {
            string result = String.Empty;
            units = String.Empty;

            // Find the scalar
            var scalar = ScalarManager2.Instance.GetScalarDefinition(scalarId);
            // An unknown scalar id gives an empty value and empty units, not an exception.
            if (scalar != null)
            {
                result = FormatValueAndUnitsFromVariable(value, scalar.VariableId, out units);
            }

            return result;
        }

        /// <summary>
        /// Given a value and a variable that represents it, return the local formatted and unitised
        /// value e.g. value 1 and variable of "Gap" would give "1.0 mm" if the current gap unit is set to mm
        /// </summary>
        /// <param name="value">The value to format</param>
        /// <param name="variableId">The variable Id with the settings</param>
        /// <param name="units">The units for this variable</param>
        /// <returns>The string value</returns>
        public static string FormatValueAndUnitsFromVariable(double value, Guid variableId, out string units)
        {
            string result = String.Empty;
            units = String.Empty;

            // Find the variable
            IVariableDisplay variable = VariablesManager.Instance.FindVariable(variableId);
            if (variable != null)
            {
                // Format it
                IVariablePreferences preferences = ApplicationHelper.VariablePreferences;
                // Units follow the user's current variable preferences, so the same value can
                // format differently between sessions.
                units = variable.GetCurrentUnits(preferences, null);
                result = variable.Format(value, preferences, null, false);
            }

            return result;
        }
        #endregion


        #region IMicroscopeMetadata Members
        /// <summary>
        /// The settings provider is always this instance
        /// </summary>
        public IMicroscopeSettingsProvider SettingsProvider
        {
            get { return this; }
            // The setter does nothing on purpose; this class always acts as its own settings
            // provider.
            set { }
        }

        /// <summary>
        /// Stores the metadata for an image file through the metadata writer
        /// </summary>
        /// <param name="imageFileName">The image file name</param>
        /// <param name="additionalFileNameText">Additional text for the file name</param>
        /// <param name="fileIndex">The index of the file</param>
        /// <returns>An error message, or empty on success</returns>
        public string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex)
        {
            return MetadataWriter.StoreMetadata(imageFileName, additionalFileNameText, fileIndex);
        }

        /// <summary>
        /// Stores the metadata for an image file with stack positions through the metadata writer
        /// </summary>
        /// <param name="imageFileName">The image file name</param>
        /// <param name="additionalFileNameText">Additional text for the file name</param>
        /// <param name="fileIndex">The index of the file</param>
        /// <param name="piezoPositions">The piezo positions of the stack</param>
        /// <param name="frameCounts">The frame counts per position</param>
        /// <returns>An error message, or empty on success</returns>
        public string StoreMetadata(string imageFileName, string additionalFileNameText, int fileIndex,
            List<double> piezoPositions, List<int> frameCounts)
        {
            return MetadataWriter.StoreMetadata(imageFileName, additionalFileNameText, fileIndex, piezoPositions, frameCounts);
        }
        #endregion


        #region IMicroscopeSettingsProvider Members
        /// <summary>
        /// Camera frame rate
        /// </summary>
        public double FrameRate
        {
            // When there is no microscope, camera settings read as 0 and not the scalar values.
            get { return (Microscope != null) ? ScalarsCamera.GetParameter(ARScalarIds.ArMicroscopeFrameRate) : 0; }
        }

        /// <summary>
        /// Camera exposure time
        /// </summary>
        public double ExposureTime
        {
            get { return (Microscope != null) ? ScalarsCamera.GetParameter(ARScalarIds.ArMicroscopeExposureTime) : 0; }
        }

        /// <summary>
        /// Camera gain
        /// </summary>
        public double Gain
        {
            get { return (Microscope != null) ? Microscope.Gain : 0; }
        }

        /// <summary>
        /// Camera automatic gain setting
        /// </summary>
        public int GainAuto
        {
            get { return (Microscope != null) ? (int)Microscope.GainAuto : 0; }
        }

        /// <summary>
        /// The recording type from the UI scalar setting
        /// </summary>
        public MicroscopeVideoRecordingType RecordingType
        {
            get { return (MicroscopeVideoRecordingType)ScalarsRecording.GetIntParameter(ARScalarIds.ArMicroscopeRecordingType); }
        }

        /// <summary>
        /// Current illumination
        /// </summary>
        public double Illumination
        {
            get { return (Microscope != null) ? Microscope.Illumination : 0; }
        }

        /// <summary>
        /// The speed of the running step, if known
        /// </summary>
        public double DhrSpeed
        {
            get
            {
                double result = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeDhrSpeed))
                    {
                        result = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeDhrSpeed]).GetDouble();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The shear rate of the running step, if known
        /// </summary>
        public double DhrShearRate
        {
            get
            {
                double result = 0;
                if (Microscope != null)
                {
                    // The speed is only known while a step has put it in the microscope bucket;
                    // otherwise the value is 0.
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeDhrSpeed))
                    {
                        double speed = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeDhrSpeed]).GetDouble();
                        // Shear rate comes from the speed and the current instrument gap, so it
                        // follows any gap change during the recording.
                        result = ArInstrumentConversion.VelocityToShearRate(speed, new GapValue(Gap), Microscope.Instrument);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The counter rotation speed, if known
        /// </summary>
        public double CounterRotateSpeed
        {
            get
            {
                double result = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeCounterRotateSpeed))
                    {
                        result = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeCounterRotateSpeed]).GetDouble();
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The counter rotation shear rate, if known
        /// </summary>
        public double CounterRotateShearRate
        {
            get
            {
                double result = 0;
                if (Microscope != null)
                {
                    if (Microscope.Bucket.Contains(ARScalarIds.ArMicroscopeCounterRotateSpeed))
                    {
                        double speed = ((SuperValue)Microscope.Bucket[ARScalarIds.ArMicroscopeCounterRotateSpeed]).GetDouble();
                        // Converted the same way as the step speed, using the current gap.
                        result = ArInstrumentConversion.VelocityToShearRate(speed, new GapValue(Gap), Microscope.Instrument);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// The instrument gap, or NaN if there is no microscope
        /// </summary>
        public double Gap
        {
            get
            {
                if (Microscope != null)
                {
                    return Microscope.Instrument.InstrumentGap;
                }

                // NaN, not 0, tells the reader that no gap is available; the shear-rate getters
                // only call this when a microscope is present.
                return double.NaN;
            }
        }

        /// <summary>
        /// The stored frame count of the running recording, or of the last one once it has been disposed
        /// </summary>
        public int StoredFrameCount
        {
            // Once the recorder has been disposed, the count saved in DisposeRecorder is returned
            // so metadata can still be read.
            get { return (Recorder != null) ? Recorder.StoredFrameCount : _storedFrameCount; }
        }

        /// <summary>
        /// Initial location offset
        /// </summary>
        public double InitialLocationOffset
        {
            get { return ScalarsCamera.GetParameter(ARScalarIds.ArMicroscopeInitialLocationOffset); }
        }

        /// <summary>
        /// Delay before the recording starts, in seconds
        /// </summary>
        public double DelayTime
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscopeRecordingDelayTime); }
        }

        /// <summary>
        /// Length of the recording
        /// </summary>
        public double RecordingLength
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscopeRecordingLength); }
        }

        /// <summary>
        /// Time between images in time lapse mode
        /// </summary>
        public double TimeBetweenImages
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscopeRecordingTimeLapse); }
        }

        /// <summary>
        /// Whether strobe lighting is used
        /// </summary>
        public bool StrobeLighting
        {
            get { return ScalarsRecording.GetBoolParameter(ARScalarIds.ArMicroscopeStrobeLighting); }
        }

        /// <summary>
        /// Whether time lapse records video (true) or images (false)
        /// </summary>
        public bool TimeLapseRecordingVideo
        {
            get { return ScalarsRecording.GetBoolParameter(ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo); }
        }

        /// <summary>
        /// Step size of the 3D stack
        /// </summary>
        public double ThreeDStackStepSize
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscope3dStackStepSize); }
        }

        /// <summary>
        /// Recording length of each 3D stack step
        /// </summary>
        public double ThreeDStackStepRecordingLength
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscope3dStackStepRecordingLength); }
        }

        /// <summary>
        /// Initial location of the 3D stack
        /// </summary>
        public double ThreeDStackInitialLocation
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscope3dStackInitialLocation); }
        }

        /// <summary>
        /// Final location of the 3D stack
        /// </summary>
        public double ThreeDStackFinalLocation
        {
            get { return ScalarsRecording.GetParameter(ARScalarIds.ArMicroscope3dStackFinalLocation); }
        }

        /// <summary>
        /// Calibration value of the selected objective
        /// </summary>
        public double ObjectiveCalibrationValue
        {
            get
            {
                double result = 0;
                if (Microscope != null)
                {
                    // Reads 0 when no objective is selected.
                    result = Microscope.Objectives.SelectedCalibrationValue;
                }

                return result;
            }
        }

        /// <summary>
        /// Radial position of the objective
        /// </summary>
        public double ObjectiveRadialPosition
        {
            get { return ScalarsCamera.GetParameter(ARScalarIds.ArMicroscopeObjectiveRadialPosition); }
        }

        /// <summary>
        /// Focus correction factor
        /// </summary>
        public double FocusCorrectionFactor
        {
            get { return ScalarsCamera.GetParameter(ARScalarIds.ArMicroscopeFocusCorrectionFactor); }
        }

        /// <summary>
        /// Polarization state
        /// </summary>
        public bool PolarizationOn
        {
            get { return ScalarsCamera.GetBoolParameter(ARScalarIds.ArMicroscopePolarizationOn); }
        }

        /// <summary>
        /// Selected filter
        /// </summary>
        public int Filter
        {
            get { return ScalarsCamera.GetIntParameter(ARScalarIds.ArMicroscopeFilter); }
        }

        /// <summary>
        /// Returns the geometry settings from the microscope
        /// </summary>
        /// <param name="diameter">The geometry diameter</param>
        /// <param name="angle">The geometry angle</param>
        /// <param name="gap">The geometry gap</param>
        /// <returns>The geometry type</returns>
        public GeometryType GetGeometrySettings(out double diameter, out double angle, out double gap)
        {
            // Unlike the other members this does not check for a null microscope.
            return Microscope.GetGeometrySettings(out diameter, out angle, out gap);
        }
        #endregion


        #region IDisposable Members
        /// <summary>
        /// Stops the recording and releases the resources
        /// </summary>
        public void Dispose()
        {
            // The timer is disposed first so a pending delayed start cannot fire during disposal.
            DisposeTimer();
            // Stopping raises the recorder's stop notification with the "capture stopped" message
            // before its resources are released.
            StopRecording(Resources.VideoCaptureStopped, VideoCaptureStoppedNotification);
            // Also handles the case where StopRecording did nothing because there was no recorder
            // left.
            DisposeRecorder();
            DisposeTimeLeftDisplay();
        }
        #endregion


        #region Private Helpers
        /// <summary>
        /// Index recorder instance
        /// </summary>
        public IMicroscopeRecorder Recorder { get; set; }

        /// <summary>
        /// Frame count value
        /// </summary>
        public int FrameCount
        {
            // Unlike StoredFrameCount, this gives 0 after the recorder is disposed and not the
            // saved count.
            get { return Recorder?.StoredFrameCount ?? 0; }
        }

        /// <summary>
        /// Video recording status
        /// </summary>
        public MicroscopeVideoRecordingStatus Status
        {
            // Status is held in an output scalar, so the UI and the recorders all see the same
            // value.
            get { return (MicroscopeVideoRecordingStatus)ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeVideoRecordingStatus); }
            set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeVideoRecordingStatus, (int)value); }
        }

        /// <summary>
        /// Illumination value
        /// </summary>
        public double IlluminationEntered
        {
            get { return (ScalarsCamera != null) ? ScalarsCamera.GetParameter(ARScalarIds.ArMicroscopeIlluminationEntered) : 0; }
        }

        /// <summary>
        /// Illumination state
        /// </summary>
        public bool IlluminationOn
        {
            get { return (ScalarsCamera != null) && ScalarsCamera.GetBoolParameter(ARScalarIds.ArMicroscopeIlluminationOn); }
        }

        /// <summary>
        /// Notification for when recording is stopped for normal reasons
        /// </summary>
        /// <remarks>Other event subscribers will not receive notifications for annormal stops</remarks>
        public event EventHandler RecordingStopped;

        /// <summary>
        /// Notification for when recording is stopped for abnormal reasons
        /// </summary>
        /// <remarks>Other event subscribers will not receive notifications for normal stops (use RecordingStopped instead)</remarks>
        public event EventHandler<VideoFileFailEventArgs> RecordingFailed;

        /// <summary>
        /// Attempts to create the appropriate recorder
        /// </summary>
        /// <param name="fileAssociation">The association of the file created</param>
        private void CreateRecorder(ImageFileInformation.ImageFileAssociation fileAssociation)
        {
            // Get the type based on the scalar values
            MicroscopeVideoRecordingType type = RecordingType;
            // Recording types not listed here, including the single-video type, use the simple
            // recorder.
            switch (type)
            {
                case MicroscopeVideoRecordingType.TimeLapseVideo:
                    Recorder = CreateTimeLapseRecorder();
                    break;
                case MicroscopeVideoRecordingType.ThreeDStack:
                    Recorder = Create3DStackVideoRecorder();
                    break;
                default:
                    Recorder = CreateSingleVideoRecorder();
                    break;
            }

            if (Recorder != null)
            {
                Recorder.FileAssociation = fileAssociation;
                // The type actually in use is published separately, so changes to the setting
                // later do not alter what is reported for the running recording.
                ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeRecordingTypeRunning, (int)type);
                Recorder.MetadataWriter = this;
                // Both events are hooked here; DisposeRecorder only unhooks RecordingStopped.
                Recorder.RecordingStopped += RecorderOnRecordingStopped;
                Recorder.RecordingFailed += RecorderRecordingFailed;
            }
        }

        /// <summary>
        /// Passes an event to the parent
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        private void RecorderOnRecordingStopped(object sender, EventArgs e)
        {
            // Stop events from a recorder already taken out by DisposeRecorder are not passed on.
            if (Recorder != null)
            {
                RecordingStopped?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Passes an event to the parent
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        private void RecorderRecordingFailed(object sender, VideoFileFailEventArgs e)
        {
            RecordingFailed?.Invoke(this, e);
        }

        /// <summary>
        /// Creates a new recording instance for simple video recording
        /// </summary>
        /// <returns>A new recorder instance</returns>
        private IMicroscopeRecorder CreateSingleVideoRecorder()
        {
            // The frame rate is cut to a whole number for the video encoder; for example 29.97
            // becomes 29.
            var recorder = new SimpleRecorder(VideoCompressed, Microscope.ImageSize.Width, Microscope.ImageSize.Height, (int) Microscope.FrameRate,
                FileNameSupport, Microscope, VideoFormat, ScalarsRecording, ScalarsOut)
            {
                Camera = Microscope.Camera
            };

            return recorder;
        }

        /// <summary>
        /// Creates a new recording instance for video recording in time lapse mode
        /// </summary>
        /// <returns>A new recorder instance</returns>
        private IMicroscopeRecorder CreateTimeLapseRecorder()
        {
            IMicroscopeRecorder recorder;
            IIlluminationHelper illuminationHelper = null;

            // Strobed illumination needs both the strobe setting and the light switched on.
            if (StrobeLighting && IlluminationOn)
            {
                // The helper is only created when the microscope can switch illumination on and
                // off.
                if ((Microscope.ConfigurationType & MicroscopeConfigurationType.Illumination) != 0)
                {
                    // We can only do illumination helper if we have on/off illumination
                    illuminationHelper = new IlluminationHelper(Microscope, IlluminationEntered);
                }
            }

            // If not recording video, use the image recorder
            if (!TimeLapseRecordingVideo)
            {
                // Create image recorder
                recorder = new TimeLapseImageRecorder(ImageFormat, FileNameSupport, Microscope, ScalarsOut)
                {
                    TimeBetweenImages = TimeBetweenImages,
                    RecordingLength = RecordingLength,
                    IlluminationHelper = illuminationHelper,
                };
            }
            else
            {
                // Time-lapse video takes TimeBetweenImages but not RecordingLength; the image
                // recorder takes both.
                recorder = new TimeLapseVideoRecorder(VideoCompressed,
                    Microscope.ImageSize.Width, Microscope.ImageSize.Height, (int)Microscope.FrameRate,
                    FileNameSupport, Microscope, VideoFormat, ScalarsRecording, ScalarsOut)
                {
                    TimeBetweenImages = TimeBetweenImages, 
                    Camera = Microscope.Camera,
                    IlluminationHelper = illuminationHelper,
                };
            }

            return recorder;
        }

        /// <summary>
        /// Creates a new recording instance for 3D stack video recording
        /// </summary>
        /// <returns>A new recorder instance</returns>
        private IMicroscopeRecorder Create3DStackVideoRecorder()
        {
            var recorder = new ThreeDStackVideoRecorder(VideoCompressed, Microscope.ImageSize.Width,
                Microscope.ImageSize.Height, (int) Microscope.FrameRate, FileNameSupport, Microscope, VideoFormat,
                ScalarsRecording, ScalarsOut) {Camera = Microscope.Camera};


            return recorder;
        }

        /// <summary>
        /// Disposes of the timer if currently created
        /// </summary>
        private void DisposeTimer()
        {
            Timer timer = DelayTimer;
            if (timer != null)
            {
                // The property is cleared before stopping so later calls find no timer and cannot
                // dispose it twice.
                DelayTimer = null;
                timer.Stop();
                timer.Dispose();
            }
        }

        /// <summary>
        /// Starts the delay timer start the recording
        /// </summary>
        private void StartDelayTimer()
        {
            // Windows Forms timers must be started on the UI thread, so calls from other threads
            // are sent back there.
            if (App.InvokeRequiredForUI)
            {
                App.BeginInvokeForUI(new NoParametersDelegate(StartDelayTimer));
            }
            else
            {
                Status = MicroscopeVideoRecordingStatus.WaitingToStart;

                DisposeTimeLeftDisplay();
                // Seconds shown are rounded up; for example a 2.3 s delay counts down from 3.
                TimeLeftDisplay = new TimeLeftDisplayHandler(Microscope, DateTime.UtcNow, (int) Math.Ceiling(DelayTime));
                TimeLeftDisplay.Start();

                // The interval is whole milliseconds; for example 2.3 s becomes 2300. A delay
                // under 1 ms would give 0, which the timer does not accept.
                DelayTimer.Interval = (int)(DelayTime * 1000);
                DelayTimer.Start();
            }
        }

        /// <summary>
        /// Timeout event to actually start the video
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        private void DelayTimerTick(object sender, EventArgs e)
        {
            // Disposing the timer first makes it fire only once.
            DisposeTimer();
            DisposeTimeLeftDisplay();
            StartRecordingVideo();
        }

        /// <summary>
        /// Starts the actual recording
        /// </summary>
        private void StartRecordingVideo()
        {
            if (Recorder != null)
            {
                DisposeTimeLeftDisplay();
                try
                {
                    Recorder.StartRecording();
                }
                catch
                {
                    // A recorder that fails to start is disposed before the exception is passed
                    // up, so no half-started recorder stays behind.
                    DisposeRecorder();
                    throw;
                }
            }
        }

        /// <summary>
        /// Disposes of the recorder if it was created
        /// </summary>
        private void DisposeRecorder()
        {
            IMicroscopeRecorder recorder = Recorder;
            // Recorder is cleared before disposal so stop events raised during Dispose are not
            // passed on.
            Recorder = null;
            if (recorder != null)
            {
                // Saved before disposal so StoredFrameCount still works afterwards.
                _storedFrameCount = recorder.StoredFrameCount;
                recorder.RecordingStopped -= RecorderOnRecordingStopped;
                recorder.Dispose();
            }
        }

        /// <summary>
        /// Disposes of the time left helper if it was created
        /// </summary>
        private void DisposeTimeLeftDisplay()
        {
            if (TimeLeftDisplay != null)
            {
                TimeLeftDisplay.Dispose();
                TimeLeftDisplay = null;
            }
        }

        /// <summary>
        /// Delegate to invoke a method without parameters on the UI thread
        /// </summary>
        private delegate void NoParametersDelegate();
        #endregion
    }
}
