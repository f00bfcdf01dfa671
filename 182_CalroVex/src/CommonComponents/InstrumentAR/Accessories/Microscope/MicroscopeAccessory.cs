/*
 * Drives a microscope accessory on a rheometer: it keeps the microscope's values in a scalar
 * bucket, sends illumination, focus and counter-rotation values to the instrument, runs a camera,
 * and records images or video. StartRefresh must run before most members, because it creates the
 * bucket, loads saved settings into it and registers background refresh, and many getters index
 * the bucket directly. Scalar change events come back through ScalarChanged, which seeds entered
 * values, updates the frame-count estimate and writes settings. Camera frames arrive in
 * OnFrameReceived, are held under a lock and fed to any active video recorder. Without a camera,
 * recording uses an instrument event command instead.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.OtherSteps;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories;
using CalroVex.Utils;

// ReSharper disable LocalizableElement
// ReSharper disable InconsistentNaming

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    // ReSharper disable once UnusedMember.Global
    internal class MicroscopeAccessory : IArCommsAccessory, IArAccessoryInternal, IArAccessory, IMicroscopeAccessory,
        ITimeLeftSupport, IDisposable, ICameraSettings, IArAccessoryAdjust
    {
        /// <summary>
        /// Pairs a command with the caption that ShowErrorMessage uses for its error box. The pairs
        /// are searched linearly in CommandTitles.
        /// </summary>
        private struct CommandTitle
        {
            public readonly MicroscopeCommand Command;
            public readonly string Title;

            public CommandTitle(MicroscopeCommand command, string title)
            {
                Command = command;
                Title = title;
            }
        }

        /// <summary>
        /// Carries a command and its value into the worker thread that DoCommand starts. The thread
        /// receives it as an untyped argument, and ProcessDoCommand casts it back.
        /// </summary>
        private class MicroscopeCommandSettings
        {
            public MicroscopeCommandSettings(MicroscopeCommand command, double value)
            {
                Command = command;
                Value = value;
            }

            public MicroscopeCommand Command { get; private set; }

            public double Value { get; private set; }
        }

        /// <summary>
        /// Per-channel state for the coalescing in SendValue. Sending marks a send in progress. A
        /// call that arrives meanwhile stores its value in NextValueToSend and sets
        /// DoSendValueAgain instead of sending. Every read and write of these flags happens under
        /// _sendLock.
        /// </summary>
        private class ValueSendInformation
        {
            public bool Sending { get; set; }

            public bool DoSendValueAgain { get; set; }

            public double NextValueToSend { get; set; }
        }

        /// <summary>
        /// Cap applied by GetMaxExposureTime. Any larger computed value, including the infinity a
        /// zero frame rate produces, is replaced by this.
        /// </summary>
        private const double MaxExposureTime = 60000000; // Convert to microseconds (60 seconds)
        private static readonly Guid MicroscopeBucketId = new Guid("{F9E3B272-7380-45E2-BB1A-CB0F90C9C18E}");

        /// <summary>
        /// Limit ids reported through LimitsIds. GetLimit also answers
        /// MicroscopeProcedureExposureTime, which is not in this list.
        /// </summary>
        private static readonly Guid[] MicroscopeLimitsIds =
        [
            ArLimitId.MicroscopeFrameRate,
            ArLimitId.MicroscopeExposureTime,
            ArLimitId.MicroscopeGain
        ];

        /// <summary>
        /// Added to the bucket in StartRefresh after the scalars of the microscope status
        /// definition, so the bucket also holds the recording, camera, delay and entered values
        /// listed here.
        /// </summary>
        private static readonly Guid[] AdditionalScalars =
        [
            ARScalarIds.ArMicroscopeIlluminationEntered,
            ARScalarIds.ArMicroscopeIlluminationOn,
            ARScalarIds.ArMicroscopePiezoPositionEntered,
            ARScalarIds.ArMicroscopeObjectiveRadialPosition,
            ARScalarIds.ArMicroscopeCameraName,
            ARScalarIds.ArMicroscopeImageFormat,
            ARScalarIds.ArMicroscopeVideoFormat,
            ARScalarIds.ArMicroscopeRecordingType,
            ARScalarIds.ArMicroscopeRecordingLength,
            ARScalarIds.ArMicroscopeRecordingTimeLapse,
            ARScalarIds.ArMicroscopeStrobeLighting,
            ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo,
            ARScalarIds.ArMicroscope3dStackCount,
            ARScalarIds.ArMicroscope3dStackTimeBetween,
            ARScalarIds.ArMicroscope3dStackInitialLocation,
            ARScalarIds.ArMicroscopeInitialLocationOffset,
            ARScalarIds.ArMicroscope3dStackFinalLocation,
            ARScalarIds.ArMicroscope3dStackStepSize,
            ARScalarIds.ArMicroscope3dStackStepRecordingLength,
            ARScalarIds.ArMicroscopeFrameRate,
            ARScalarIds.ArMicroscopeFrameRateEntered,
            ARScalarIds.ArMicroscopeExposureTime,
            ARScalarIds.ArMicroscopeExposureTimeEntered,
            ARScalarIds.ArMicroscopeGain,
            ARScalarIds.ArMicroscopeGainEntered,
            ARScalarIds.ArMicroscopeGainAuto,
            ARScalarIds.ArMicroscopeGainAutoEntered,
            ARScalarIds.ArMicroscopeFrameCount,
            ARScalarIds.ArMicroscopeVideoRecordingStatus,
            ARScalarIds.ArMicroscopeRecordingTimeLeft,
            ARScalarIds.ArMicroscopeDoWaitMotor,
            ARScalarIds.ArMicroscopeStepPiezoDelay,
            ARScalarIds.ArMicroscopeInitialPiezoDelay,
            ARScalarIds.ArMicroscopeLightingDelay,
            ARScalarIds.ArMicroscopeMaxFrames,
            ARScalarIds.ArMicroscopeStoreVideoWithResults
        ];

        /// <summary>
        /// Guards only the ValueSendInformation flags. The comms requests in SendValue run outside
        /// the lock, so a second caller can queue a value while a send is in flight.
        /// </summary>
        private readonly object _sendLock = new object();

        /// <summary>
        /// Covers the three commands that ProcessDoCommand dispatches. A command missing from this
        /// table gives an empty caption in ShowErrorMessage.
        /// </summary>
        private static readonly CommandTitle[] CommandTitles =
        [
            new CommandTitle(MicroscopeCommand.SetIllumination,
                Resources.MicroscopeSetIlluminationCommand),
            new CommandTitle(MicroscopeCommand.SetFocus, Resources.MicroscopeSetFocusCommand),
            new CommandTitle(MicroscopeCommand.SetCounterRotation,
                Resources.MicroscopeSetCounterRotationCommand)
        ];

        /// <summary>
        /// One coalescing record per SendValue channel: slot 0 is illumination, slot 1 is piezo
        /// position and slot 2 is counter rotation. SaveValueSettings uses the same slot numbers.
        /// </summary>
        private readonly ValueSendInformation _illuminationValueInformation = new ValueSendInformation();
        private readonly ValueSendInformation _piezoPositionValueInformation = new ValueSendInformation();
        private readonly ValueSendInformation _counterRotationValueInformation = new ValueSendInformation();

        /// <summary>
        /// LoadMicroscopeObjectives replaces this with the deserialized list when the file loads.
        /// Otherwise this empty default stays. Its SelectedItemChanged handler is attached only
        /// after loading.
        /// </summary>
        private MicroscopeObjectives _objectives = new MicroscopeObjectives();

        /// <summary>
        /// Serialises access to LastReceivedImage between the camera callback, CaptureImage and
        /// GetLastImage.
        /// </summary>
        private readonly object _imageLock = new object();

        private readonly MicroscopeCameraLog _cameraLog = new MicroscopeCameraLog();

        /// <summary>
        /// Backing field for CapturingVideo. Assign through the property so that StatusChanged is
        /// raised.
        /// </summary>
        private bool _capturingVideo;

        /// <summary>
        /// Only hooks the motor event and loads the objectives. The scalar bucket is created later,
        /// in StartRefresh. Until then, getters that index Bucket directly throw a
        /// NullReferenceException. Illumination, PiezoPosition, ConfigurationType and the
        /// counter-rotation getters guard against a null bucket.
        /// </summary>
        public MicroscopeAccessory(ArInstrument instrument)
        {
            Instrument = instrument;
            // ReSharper disable once LocalizableElement
            Instrument.MotorControl.MotorCommandSent += MotorControl_MotorCommandSent;
            LoadMicroscopeObjectives();
        }

        public event EventHandler<RecordingStoppedEventArgs> RecordingStopped;
        public event EventHandler ValuesChanged;

        /// <summary>
        /// Set when no entered illumination was saved, which the settings mark with a negative
        /// value. ScalarChanged then copies the next device-reported illumination into the entered
        /// value.
        /// </summary>
        private bool IlluminationValueNeedsUpdating { get; set; }

        /// <summary>
        /// Same deferred seeding as illumination, for the entered piezo position.
        /// </summary>
        private bool PiezoPositionValueNeedsUpdating { get; set; }

        /// <summary>
        /// Same deferred seeding, for the entered counter-rotation ratio. Only a change of the
        /// actual ratio triggers it.
        /// </summary>
        private bool CounterRotationValueNeedsUpdating { get; set; }

        /// <summary>
        /// Null until ConnectCamera succeeds. A camera that reports HasError is not assigned.
        /// </summary>
        public MicroscopeCamera Camera { get; private set; }

        /// <summary>
        /// Most recent frame from the camera callback. It is read and written only under
        /// _imageLock. CaptureImage and GetLastImage hand out clones of it.
        /// </summary>
        private Image LastReceivedImage { get; set; }

        /// <summary>
        /// True while StartRefresh fills the bucket. ScalarChanged then skips StoreSettings, so the
        /// values just loaded are not written straight back to settings.
        /// </summary>
        private bool Loading { get; set; }

        private MicroscopeVideoRecorder VideoRecorder { get; set; }

        /// <summary>
        /// Counts every callback while the camera is connected, including failed frames. Together
        /// with CountBadFrames it appears in the bad-frame and acquisition-error messages.
        /// </summary>
        private ulong TotalFrameCount { get; set; }

        private ulong CountBadFrames { get; set; }

        /// <summary>
        /// Write-only. It stores the enum as an int in the bucket. StartCapturingVideo copies the
        /// new recorder's initial status here.
        /// </summary>
        private MicroscopeVideoRecordingStatus RecordingStatus
        {
            set => Bucket[ARScalarIds.ArMicroscopeVideoRecordingStatus].SetValue((int) value);
        }

        /// <summary>
        /// Write-only. StartRefresh and OnEndRun restore SingleVideo, and
        /// CreateCopyOfLastCapturedImage sets ProcedureImageCapture.
        /// </summary>
        private MicroscopeVideoRecordingType RecordingTypeRunning
        {
            set => Bucket[ARScalarIds.ArMicroscopeRecordingTypeRunning].SetValue((int) value);
        }

        /// <summary>
        /// Set by SetInstrumentEvent and reset at the start of each StartCapturingVideo.
        /// StopCapturingVideo clears the instrument event only when this is true.
        /// </summary>
        private bool EventCommandSent { get; set; }

        // ReSharper disable once UnusedMember.Local
        public MicroscopeStatus DeviceStatus
        {
            // Yields only Ready or NotInstalled, following IsFitted. A connected camera alone
            // makes it Ready, because ConfigurationType adds the camera flag.
            get => IsFitted ? MicroscopeStatus.Ready : MicroscopeStatus.NotInstalled;
        }

        /// <summary>
        /// These four getters pass through camera values. Without a camera they fall back to 0.0 or
        /// GainAuto.Off, so GetFrameCount estimates zero frames for single-video and 3D-stack
        /// recordings.
        /// </summary>
        public double FrameRate
        {
            get
            {
                if (Camera != null)
                {
                    return Camera.FrameRate;
                }

                return 0.0;
            }
        }

        public double ExposureTime
        {
            get
            {
                if (Camera != null)
                {
                    return Camera.ExposureTime;
                }

                return 0.0;
            }
        }

        public double Gain
        {
            get
            {
                if (Camera != null)
                {
                    return Camera.Gain;
                }

                return 0.0;
            }
        }

        public GainAuto GainAuto
        {
            get
            {
                if (Camera != null)
                {
                    return Camera.GainAuto;
                }

                return GainAuto.Off;
            }
        }

        /// <summary>
        /// Forwarded from the selected objective. The calibration value also sets the image
        /// resolution in AddImageProperties and is stored on captured image file records.
        /// </summary>
        public string ObjectiveName
        {
            get => Objectives.SelectedObjectiveName;
        }

        public double ObjectiveCalibrationValue
        {
            get => Objectives.SelectedCalibrationValue;
        }

        /// <summary>
        /// The bucket-backed properties from here on persist through a chain. A change to the
        /// scalar fires ScalarChanged, which calls StoreSettings to copy the value into the
        /// matching Settings.Default entry.
        /// </summary>
        public double ObjectiveRadialPosition
        {
            get => GetDouble(ARScalarIds.ArMicroscopeObjectiveRadialPosition);
            private set => Bucket[ARScalarIds.ArMicroscopeObjectiveRadialPosition].SetValue(value);
        }

        public double FocusCorrectionFactor
        {
            get => GetDouble(ARScalarIds.ArMicroscopeFocusCorrectionFactor);
            private set => Bucket[ARScalarIds.ArMicroscopeFocusCorrectionFactor].SetValue(value);
        }

        public bool PolarizationOn
        {
            get => GetBool(ARScalarIds.ArMicroscopePolarizationOn);
            private set => Bucket[ARScalarIds.ArMicroscopePolarizationOn].SetValue(value);
        }

        public int Filter
        {
            get => GetInt(ARScalarIds.ArMicroscopeFilter);
            private set => Bucket[ARScalarIds.ArMicroscopeFilter].SetValue(value);
        }

        public double InitialLocationOffset
        {
            get => GetDouble(ARScalarIds.ArMicroscopeInitialLocationOffset);
            private set => Bucket[ARScalarIds.ArMicroscopeInitialLocationOffset].SetValue(value);
        }

        public bool DoWaitMotorCommand
        {
            get => Bucket[ARScalarIds.ArMicroscopeDoWaitMotor].GetBool();
            private set => Bucket[ARScalarIds.ArMicroscopeDoWaitMotor].SetValue(value);
        }

        public bool StoreVideoWithResults
        {
            get => Bucket[ARScalarIds.ArMicroscopeStoreVideoWithResults].GetBool();
            private set => Bucket[ARScalarIds.ArMicroscopeStoreVideoWithResults].SetValue(value);
        }

        /// <summary>
        /// Maps the stored index through IndexToImageFormat, so an out-of-range index gives Tiff.
        /// </summary>
        public ImageFormat ImageFormat
        {
            get
            {
                int index = Bucket[ARScalarIds.ArMicroscopeImageFormat].GetInt();
                return IndexToImageFormat(index);
            }
        }

        public int ImageFormatIndex
        {
            get => Bucket[ARScalarIds.ArMicroscopeImageFormat].GetInt();
            private set => Bucket[ARScalarIds.ArMicroscopeImageFormat].SetValue(value);
        }

        public MicroscopeVideoFormat VideoFormat
        {
            get => (MicroscopeVideoFormat) Bucket[ARScalarIds.ArMicroscopeVideoFormat].GetInt();
            private set => Bucket[ARScalarIds.ArMicroscopeVideoFormat].SetValue((int) value);
        }

        public MicroscopeVideoRecordingType RecordingType
        {
            get => (MicroscopeVideoRecordingType)Bucket[ARScalarIds.ArMicroscopeRecordingType].GetInt();
            private set => Bucket[ARScalarIds.ArMicroscopeRecordingType].SetValue((int) value);
        }

        /// <summary>
        /// Threshold that StartCapturingVideo and CheckFrameRate compare estimated frame counts
        /// against before asking the user to confirm.
        /// </summary>
        private int MaximumFrameCount
        {
            get => Bucket[ARScalarIds.ArMicroscopeMaxFrames].GetInt();
            set => Bucket[ARScalarIds.ArMicroscopeMaxFrames].SetValue(value);
        }

        private double RecordingLength
        {
            get => Bucket[ARScalarIds.ArMicroscopeRecordingLength].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscopeRecordingLength].SetValue(value);
        }

        private double RecordingDelayTime
        {
            get => Bucket[ARScalarIds.ArMicroscopeRecordingDelayTime].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscopeRecordingDelayTime].SetValue(value);
        }

        private bool TimeLapseImageOrVideo
        {
            get => Bucket[ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo].GetBool();
            set => Bucket[ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo].SetValue(value);
        }

        private double TimeBetweenImages
        {
            get => Bucket[ARScalarIds.ArMicroscopeRecordingTimeLapse].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscopeRecordingTimeLapse].SetValue(value);
        }

        private bool StrobeLighting
        {
            get => Bucket[ARScalarIds.ArMicroscopeStrobeLighting].GetBool();
            set => Bucket[ARScalarIds.ArMicroscopeStrobeLighting].SetValue(value);
        }

        private double ThreeDStackStepSize
        {
            get => Bucket[ARScalarIds.ArMicroscope3dStackStepSize].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscope3dStackStepSize].SetValue(value);
        }

        private double ThreeDStackInitialLocation
        {
            get => Bucket[ARScalarIds.ArMicroscope3dStackInitialLocation].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscope3dStackInitialLocation].SetValue(value);
        }

        private double ThreeDStackFinalLocation
        {
            get => Bucket[ARScalarIds.ArMicroscope3dStackFinalLocation].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscope3dStackFinalLocation].SetValue(value);
        }

        private double ThreeDStackStepRecordingLength
        {
            get => Bucket[ARScalarIds.ArMicroscope3dStackStepRecordingLength].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscope3dStackStepRecordingLength].SetValue(value);
        }

        private double ThreeDStackStepTimeBetween
        {
            get => Bucket[ARScalarIds.ArMicroscope3dStackTimeBetween].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscope3dStackTimeBetween].SetValue(value);
        }

        private int ThreeDStackCount
        {
            get => Bucket[ARScalarIds.ArMicroscope3dStackCount].GetInt();
            set => Bucket[ARScalarIds.ArMicroscope3dStackCount].SetValue(value);
        }

        private double StepPiezoDelay
        {
            get => Bucket[ARScalarIds.ArMicroscopeStepPiezoDelay].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscopeStepPiezoDelay].SetValue(value);
        }

        private double InitialPiezoDelay
        {
            get => Bucket[ARScalarIds.ArMicroscopeInitialPiezoDelay].GetDouble();
            set => Bucket[ARScalarIds.ArMicroscopeInitialPiezoDelay].SetValue(value);
        }

        public ArInstrument Instrument { get; private set; }

        /// <summary>
        /// Holds the connected camera's name or a status text. StartRefresh, ConnectCamera and
        /// Camera_ConnectionStateChanged set it. AddImageProperties writes it into saved images.
        /// </summary>
        public string CameraName
        {
            get => Bucket[ARScalarIds.ArMicroscopeCameraName].GetString();
        }

        public double LightingDelay
        {
            get => Bucket[ARScalarIds.ArMicroscopeLightingDelay].GetDouble();
            private set => Bucket[ARScalarIds.ArMicroscopeLightingDelay].SetValue(value);
        }

        /// <summary>
        /// Device-reported value that the background refresh fills in. Before StartRefresh creates
        /// the bucket it reads 0.0.
        /// </summary>
        public double Illumination
        {
            get
            {
                if (Bucket != null)
                {
                    return GetDouble(ARScalarIds.ArMicroscopeIllumination);
                }

                return 0.0;
            }
        }

        public double PiezoPosition
        {
            get
            {
                if (Bucket != null)
                {
                    return GetDouble(ARScalarIds.ArMicroscopePiezoPosition);
                }

                return 0.0;
            }
        }

        #region IArAccessoryInternal Members
        public DeviceProvider DeviceProvider => DeviceProvider.None;
        #endregion

        #region Properties for in-camera settings

        /// <summary>
        /// Computes 1 / frameRate × 1000 and caps the result at MaxExposureTime. A frame rate of 25
        /// gives 40. A frame rate of 0 gives positive infinity, which exceeds the cap, so 60000000
        /// is returned. A negative frame rate gives a negative result that the cap does not change.
        /// </summary>
        public static double GetMaxExposureTime(double frameRate)
        {
            // Return maximum exposure time as 1 over frame rate, with a maximum of 60 seconds.
            double maxExposure = 1.0 / frameRate * 1000.0; // Return value in microseconds
            if (maxExposure > MaxExposureTime)
            {
                maxExposure = MaxExposureTime;
            }

            return maxExposure;
        }

        #endregion

        #region Adding limit types and checking

        /// <summary>
        /// Gives AbsoluteZeroish for every id. GetLimitType narrows it to None when the device is
        /// unavailable.
        /// </summary>
        public static LimitsRecord.LimitsFlags GetAccessoryLimitType(Guid id)
        {
            return LimitsRecord.LimitsFlags.AbsoluteZeroish;
        }

        /// <summary>
        /// Adds no offline limits. Online limits come from the connected camera through GetLimit.
        /// </summary>
        public static void GetAccessoryLimitsOffline(ArLimits limits)
        {
            return;
        }

        /// <summary>
        /// Maps 0 to Jpeg, 1 to Png, 2 to Gif, 3 to Bmp, 4 to Tiff and 5 to Wmf. Any other index,
        /// including a negative one, keeps the Tiff default. The same index is the one
        /// ImageFormatIndex keeps in settings.
        /// </summary>
        public static ImageFormat IndexToImageFormat(int index)
        {
            ImageFormat result = ImageFormat.Tiff;

            switch (index)
            {
                case 0:
                    result = ImageFormat.Jpeg;
                    break;
                case 1:
                    result = ImageFormat.Png;
                    break;
                case 2:
                    result = ImageFormat.Gif;
                    break;
                case 3:
                    result = ImageFormat.Bmp;
                    break;
                case 4:
                    result = ImageFormat.Tiff;
                    break;
                case 5:
                    result = ImageFormat.Wmf;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Frames are length × rate, truncated toward zero by the int cast. A length of 2.5 at rate
        /// 30 gives 75. A length of 2.49 at rate 10 gives 24.9, which becomes 24.
        /// </summary>
        public static int GetSingleVideoFrameCount(double recordingLength, double frameRate)
        {
            return (int) (recordingLength * frameRate);
        }

        /// <summary>
        /// Counts one frame per whole interval and adds one more when the length divides evenly.
        /// Length 10 with interval 2 has remainder 0, and 10 / 2 = 5 plus one gives 6. Length 10
        /// with interval 3 has remainder 1, which gives 3. A zero interval returns 0 instead of
        /// dividing.
        /// </summary>
        public static int GetTimeLapseVideoFrameCount(double recordingLength, double timeBetweenImages)
        {
            int estimatedFrameCount = 0;

            double timeBetween = timeBetweenImages;
            if (!timeBetween.IsZeroish())
            {
                double remainder = recordingLength % timeBetween;
                estimatedFrameCount = (int) (recordingLength / timeBetween);
                if (remainder.IsZeroish())
                {
                    estimatedFrameCount += 1;
                }
            }

            return estimatedFrameCount;
        }

        /// <summary>
        /// Counts the focus positions between the two locations, ignoring direction through
        /// Math.Abs, then multiplies by the frames per step. Initial 0, final 10 and step 2 give a
        /// difference of 10: 5 steps, plus one for the even end, makes 6 positions. With a 0.5
        /// recording length per step at 20 frames per second, 6 × 0.5 × 20 = 60. A zero step size
        /// returns 0.
        /// </summary>
        public static int GetThreeDStackFrameCount(double threeDStackInitialLocation,
            double threeDStackFinalLocation,
            double threeDStackStepSize,
            double threeDStackStepRecordingLength,
            double frameRate)
        {
            int estimatedFrameCount = 0;

            double locationDifference = Math.Abs(threeDStackFinalLocation - threeDStackInitialLocation);
            double stepSize = threeDStackStepSize;
            if (!stepSize.IsZeroish())
            {
                double remainder = locationDifference % stepSize;
                int count = (int) (locationDifference / stepSize);
                if (remainder.IsZeroish())
                {
                    count += 1;
                }

                estimatedFrameCount = (int) (count * threeDStackStepRecordingLength * frameRate);
            }

            return estimatedFrameCount;
        }

        #endregion

        /// <summary>
        /// Reads the current geometry and gap from the instrument, then delegates to the static
        /// overload.
        /// </summary>
        public GeometryType GetGeometrySettings(
            out double diameter,
            out double angle,
            out double gap)
        {
            return GetGeometrySettings(Instrument.CurrentGeometry, Instrument.GapControl.CurrentGap.InstrumentGap,
                out diameter, out angle, out gap);
        }

        /// <summary>
        /// The outputs depend on the geometry type. Cone and plate sets diameter and angle and
        /// leaves gap at 0. Parallel plate sets diameter and gap, using the plate's own gap only
        /// when the instrument gap is NaN. Any other type, or an object that is not the matching
        /// class, leaves all three at 0. The type is returned in every case.
        /// </summary>
        public static GeometryType GetGeometrySettings(IGeometry geometry, double instrumentGap, 
            out double diameter, out double angle, out double gap)
        {
            diameter = 0.0;
            angle = 0.0;
            gap = 0.0;
            if (geometry.Type == GeometryType.ConeAndPlate)
            {
                // ReSharper disable once UseNullPropagation
                if (geometry is CommonComponents.RheologyGeneral.Geometries.ConeAndPlate cone)
                {
                    diameter = cone.Diameter;
                    angle = cone.Angle;
                }
            }
            else if (geometry.Type == GeometryType.ParallelPlate)
            {
                // ReSharper disable once UseNullPropagation
                if (geometry is CommonComponents.RheologyGeneral.Geometries.ParallelPlate plate)
                {
                    diameter = plate.Diameter;
                    gap = double.IsNaN(instrumentGap) ? plate.Gap : instrumentGap;
                }
            }

            return geometry.Type;
        }

        #region Commands sent to the microscope

        /// <summary>
        /// Public path. It sends with no notification and passes false for saving, so the entered
        /// illumination is not written to settings, unlike the DoCommand path.
        /// </summary>
        public ActualCommsError SetIllumination(double illumination, int maxTryCount = 1)
        {
            return SetIllumination(illumination, 0, string.Empty, maxTryCount, false);
        }
        
        /// <summary>
        /// Sends all three values in one low-priority request. Each is replaced with -1 when the
        /// current configuration lacks that feature. This bypasses the coalescing state of
        /// SendValue and saves nothing to settings.
        /// </summary>
        public ActualCommsError SendInstrumentSettings(double illumination, double piezoPosition,
            double counterRotationRatio)
        {
            MicroscopeCommsRequest request = new MicroscopeCommsRequest(CommsRequestFlags.LowPriority, Instrument);
            MicroscopeConfigurationType configurationType = ConfigurationType;

            ActualCommsError response = request.SetValues(FixIlluminationValue(illumination, configurationType),
                FixPiezoPositionValue(piezoPosition, configurationType),
                FixCounterRotationValue(counterRotationRatio, configurationType));
            
            return response;
        }

        /// <summary>
        /// Applies frame rate, then exposure time. Any exception except OutOfMemoryException
        /// becomes a camera-settings comms error. With no connected camera both setters do nothing
        /// and NoError is returned.
        /// </summary>
        public ActualCommsError SendCameraSettings(double frameRate, double exposureTime)
        {
            var failReason = ActualCommsError.NoError;
            try
            {
                SetFrameRate(frameRate);
                SetExposureTime(exposureTime);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                failReason = new ActualCommsError(ActualCommsError.ARMicroscopeFailSetCameraSettings,
                    string.Format(Resources.MicroscopeFailSetCameraSettings, ex), string.Empty);
            }

            return failReason;
        }

        #endregion

        #region Optional Scalars 

        /// <summary>
        /// Gets the scalar accessor to be used in the measuring stage
        /// </summary>
        /// <returns>Scalar accessor for the stage</returns>
        public IScalarAccessor GetScalarAccessor()
        {
            // The microscope stage exists for the entire experiment, therefore we can assume that the scalars
            // pool will be populated top to bottom.
            return new ScalarAccessor(ScalarPool, ScalarPool);
        }

        /// <summary>
        /// A negative ratio means "resend the entered ratio from the bucket", so -1 repeats
        /// whatever was last entered. The value goes through SendValue on slot 2 with no
        /// notification. On success the entered ratio is saved to settings.
        /// </summary>
        public ActualCommsError SetCounterRotation(double counterRotationRatio, int maxTryCount = 1)
        {
            double counterRotationRatioEntered = 
                GetDouble(ARScalarIds.ArMicroscopeCounterRotationRatioEntered);
            
            return SendValue(
                counterRotationRatio < 0.0 ? counterRotationRatioEntered : counterRotationRatio,
                _counterRotationValueInformation,
                2,
                MicroscopeConfigurationType.CounterRotation,
                0,
                string.Empty,
                ARScalarIds.ArMicroscopeCounterRotationRatio,
                maxTryCount);
        }
        #endregion
        
        #region IArCommsAccessory Members

        // ReSharper disable once UnusedMember.Global
        public DataConfigureSettings ExtendDataConfigure(DataConfigureSettings dataFlags,
            ArInstrumentRunTrail runTrail)
        {
            // Leaves the data configuration flags unchanged.
            return dataFlags;
        }
        #endregion
        
        #region IArClassSupported Members
        /// <summary>
        /// Method that uses AR globals to determine what dataconfigure variable should
        /// be added (second member) and which dataconfiguration vaiable needs to be updated
        /// (first member).
        /// </summary>
        /// <returns></returns>
        // ReSharper disable once UnusedMember.Global
        public List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags,
            ArInstrumentRunTrail runTrail)
        {
            List<DataConfigurationToVariable> returnValue = new List<DataConfigurationToVariable>();

            // Empty for now
            return returnValue;
        }

        /// <summary>
        /// Builds the pool and bucket and hooks the change handlers, then loads the saved values
        /// while Loading is set. The finally clears Loading even if a load throws. The frame-rate,
        /// exposure and gain loaders reach the camera only if it is already connected. Otherwise
        /// the entered scalars keep the values for Camera_ConnectionStateChanged to apply later.
        /// </summary>
        public void StartRefresh(ArInstrument instrument)
        {
            try
            {
                Loading = true;

                ScalarPool = new ScalarPool();
                Bucket = ScalarPool.AddBucket(MicroscopeBucketId);
                foreach (Guid scalarId in MicroscopeCommsRequest.MicroscopeStatusDefinition.ScalarIds)
                {
                    Bucket.Add(scalarId);
                }

                Bucket[ARScalarIds.ArMicroscopeConfiguration].SuperValueChanged += ConnectionTypeChanged;
                Bucket.Events.OnChanged += ScalarChanged;

                // Gives piezo position a two-element layout with 100 in its second element, in
                // both the bucket and the instrument's real-time scalars, before either is
                // registered for background refresh.
                Bucket[ARScalarIds.ArMicroscopePiezoPosition].Count = 2;
                Bucket[ARScalarIds.ArMicroscopePiezoPosition].SetValue(1, 100);
                Instrument.RealTimeScalars.Scalars[ARScalarIds.ArMicroscopePiezoPosition].Count = 2;
                Instrument.RealTimeScalars.Scalars[ARScalarIds.ArMicroscopePiezoPosition].SetValue(1, 100);

                // Each refresh session starts in single-video mode.
                RecordingTypeRunning = MicroscopeVideoRecordingType.SingleVideo;
                    
                foreach (Guid scalarId in AdditionalScalars)
                {
                    Bucket.Add(scalarId);
                }

                // Placeholder until ConnectCamera or a connection change writes a camera name or
                // failure text.
                Bucket[ARScalarIds.ArMicroscopeCameraName].SetValue(Resources.CameraNotConnected);
                LoadFrameRate();
                LoadExposureTime();
                LoadGain();
                LoadIlluminationSettings();
                LoadPiezoPositionSettings();
                LoadCounterRotationSettings();
                LoadSettings();
            }
            finally
            {
                Loading = false;
            }

            // Hooked after loading. Only later changes to the counter-rotate or DHR speed
            // recompute the reported velocity.
            Instrument.RealTimeScalars.Scalars.Events.OnChanged += RealTimeScalarChanged;

            // The status definition is registered against both the microscope bucket and the
            // real-time scalars. When the first values arrive in the bucket, ScalarChanged seeds
            // any entered values that the Load methods left flagged.
            instrument.AddBackgroundRefresh(
                new List<RefreshValueDefinition> {MicroscopeCommsRequest.MicroscopeStatusDefinition}, Bucket);
            instrument.AddBackgroundRefresh(
                new List<RefreshValueDefinition> {MicroscopeCommsRequest.MicroscopeStatusDefinition},
                Instrument.RealTimeScalars.Scalars);
            instrument.ForceBackgroundRefresh();


        }

        /// <summary>
        /// Removes only the bucket registration. The real-time scalars registration made in
        /// StartRefresh stays in place.
        /// </summary>
        public void DisableOptionalBackgroundRefresh(ArInstrument instrument)
        {
            instrument.RemoveBackgroundRefresh(new List<RefreshValueDefinition> { MicroscopeCommsRequest.MicroscopeStatusDefinition }, Bucket);
        }

        /// <summary>
        /// Only a conditioning step using the microscope-conditioning ramp needs this accessory.
        /// </summary>
        public bool StepNeedsAccessory(ProcedureType procedureType, int rampType)
        {
            return procedureType == ProcedureType.Conditioning && rampType == (int)CalroVex.CommonComponents.InstrumentAR.Conditioning.ArRamp.MicroscopeConditioning;
        }

        /// <summary>
        /// A step that does not need the microscope, or is disabled, passes. Otherwise an
        /// unavailable device fails with a message and a notification code. If the device is
        /// available and the step needs a camera that is not connected, the user may be asked
        /// whether to continue. With a connected camera, the frame estimate is checked by
        /// CheckFrameRate.
        /// </summary>
        public bool CanPerformStep(IProcedure step, ArInstrument instrument, out string message,
            out ushort notificationCode)
        {
            bool canRunStep = true;
            message = string.Empty;
            notificationCode = 0;
            if (StepNeedsAccessory(step.ProcedureType, step.RampType) && !step.Disabled)
            {
                canRunStep = DeviceAvailable && DeviceStatus == MicroscopeStatus.Ready;

                if (!canRunStep)
                {
                    if (!DeviceAvailable)
                    {
                        message = string.Format(CultureInfo.CurrentCulture,
                            Resources.CannotRunStepMissingMicroscopeAccessory, step.Name);

                        notificationCode = ActualCommsError.ARMicroscopeAccessoryUnavailable;
                    }
                    else if (DeviceStatus == MicroscopeStatus.NotReady)
                    {
                        message = string.Format(CultureInfo.CurrentCulture,
                            Resources.CannotRunStepMicroscopeAccessoryNotReady, step.Name);

                        notificationCode = ActualCommsError.ARMicroscopeAccessoryNotReady;
                    }
                }
                else
                {
                    if (ConditioningMicroscopeStep.GetStepRequiresCamera(step))
                    {
                        if (!IsCameraAvailable)
                        {
                            // When this warning is switched off, a missing camera lets the step
                            // run without asking.
                            if (Settings.Default.MicroscopeDoShowMissingCameraWarning)
                            {
                                using var yesNoDialog = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm(new CalroVex.Utils.YesNoForm(
                                    Properties.Resources.WarnMissingCamera,
                                    Properties.Resources.ExperimentRunWithMicroscopeTitle,
                                    Resources.Microscope, true, CalroVex.Utils.YesNoForm.ButtonsOption.Yes | YesNoForm.ButtonsOption.No));
                                var (result, windowOptionsChecked) = yesNoDialog.ShowDialog(
                                    MainApp.App.MainForm, (res, dlg) => dlg.DoNotShowAgain, () => (DialogResult.No, Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Accessories_Microscope_DoNotShowMissingCameraWarning()));
                                // Any answer other than Yes blocks the step.
                                if (result != DialogResult.Yes)
                                {
                                    canRunStep = false; // user doesn't want to run until problem is fixed
                                }

                                // The checkbox state comes back with the answer. Ticking it stores
                                // false, so later runs skip this prompt.
                                Settings.Default.MicroscopeDoShowMissingCameraWarning =
                                    !windowOptionsChecked;
                                Settings.Default.Save();
                            }
                        }
                        else
                        {
                            canRunStep = CheckFrameRate(step);
                        }
                    }
                }
            }

            return canRunStep;
        }

        /// <summary>
        /// Microscope conditioning steps are reported as not allowing multiple instances, with a
        /// message and code. Every other step kind is allowed.
        /// </summary>
        public bool AllowMultipleSteps(ProcedureType procedureType, int rampType, out string message,
            out ushort notificationCode)
        {
            message = string.Empty;
            notificationCode = 0;
            if (StepNeedsAccessory(procedureType, rampType))
            {
                message = Resources.MicroscopeOnlySingleConditioningStep;
                notificationCode = ActualCommsError.ARMicroscopeSingleConditioningStep;
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends information to be stored
        /// </summary>
        /// <param name="results"></param>
        /// <param name="pointIndex"></param>
        /// <param name="elapsedTime"></param>
        /// <param name="stepStartTime"></param>
        /// <param name="runTrail"></param>
        /// <param name="dataRecord"></param>
        /// <returns></returns>
        public void StoreValuesIfRequired(ResultsMatrix results, int pointIndex, double elapsedTime,
            DateTime stepStartTime, ArInstrumentRunTrail runTrail, IArBlockData dataRecord,
            bool doConvertInstrumentValues = true)
        {
            // Empty for now
        }

        // ReSharper disable once UnusedMember.Global
        public ActualCommsError BeforeEndRun(IResultsFile resultsFile, ArInstrumentRunTrail runTrail)
        {
            // Lets the last microscope trail item finish its work on the results file. A null
            // trail, an inactive accessory or an item of another type gives NoError.
            ActualCommsError returnValue = ActualCommsError.NoError;
            if (runTrail != null)
            {
                if (runTrail.IsAccessoryActive(AccessoryType))
                {
                    var current = runTrail.FindLastItem((int) AccessoryType) as ConditioningMicroscopeTrailItem;
                    if (current != null)
                    {
                        returnValue = current.AfterRun(resultsFile);
                    }
                }
            }
            
            return returnValue;
        }

        /// <summary>
        /// Stops any capture when the run used the microscope and the device is available. It then
        /// resets the running recording type to SingleVideo in every case, and always returns
        /// NoError.
        /// </summary>
        public ActualCommsError OnEndRun(ArInstrumentRunTrail runTrail)
        {
            ActualCommsError returnValue = ActualCommsError.NoError;
            if (DeviceAvailable)
            {
                if (runTrail != null)
                {
                    if (runTrail.IsAccessoryActive(AccessoryType))
                    {
                        var current = runTrail.FindLastItem((int) AccessoryType) as ConditioningMicroscopeTrailItem;
                        if (current != null)
                        {
                            StopCapturingVideo(Resources.VideoCaptureCompleted, ActualCommsError.ARMicroscopeVideoEnded);
                        }
                    }
                }
            }

            RecordingTypeRunning = MicroscopeVideoRecordingType.SingleVideo;
            
            return returnValue;
        }

        /// <summary>
        /// Stops capture with the app-closing message. StopCapturingVideo does nothing when no
        /// capture is active.
        /// </summary>
        public void EndBackgroundThread()
        {
            StopCapturingVideo(Resources.VideoCaptureStoppedAppClosing, 
                ActualCommsError.ARMicroscopeCaptureStoppedAppClosing);
        }

        #endregion

        #region IArAccessory Members

        public string Name
        {
            get =>  Resources.MicroscopeAccessoryName;
        }

        public string SerialNumber
        {
            get { return string.Empty; }
        }

        public ArAccessoryState Status
        {
            // Enabled exactly when IsFitted. DeviceAvailable derives from this, so a connected
            // camera alone makes the device available.
            get => IsFitted ? ArAccessoryState.Enabled : ArAccessoryState.NotAvailable;
        }

        public string StatusText
        {
            // When fitted, this formats the DeviceStatus text. When not fitted, it formats the
            // accessory state, which is then NotAvailable.
            get => IsFitted ? ArAccessories.FormatValue(ARVariableConstants.ArMicroscopeStatus,
                (int)DeviceStatus) : ArAccessories.FormatValue(ARVariableConstants.AccessoryState,
                (int)Status);
        }

        public ArAccessoryType AccessoryType
        {
            get => ArAccessoryType.Microscope;
        }

        public bool Enabled
        {
            get => true;
        }

        public ReadOnlyCollection<Guid> LimitsIds
        {
            // Wraps the static array in a new read-only view on each call.
            get => new ReadOnlyCollection<Guid>(MicroscopeLimitsIds);
        }

        // ReSharper disable once UnusedMember.Global
        public bool DeviceAvailable => Status == ArAccessoryState.Enabled;

        public LimitsRecord.LimitsFlags GetLimitType(Guid id)
        {
            if (DeviceAvailable)
            {
                return GetAccessoryLimitType(id);
            }

            return LimitsRecord.LimitsFlags.None;
        }

        /// <summary>
        /// Limits come from the connected camera: LoError picks the minimum and any other check
        /// picks the maximum. The procedure exposure limit asks the camera for its maximum at 1.0.
        /// No camera, a disconnected camera or an unknown id gives NaN.
        /// </summary>
        public double GetLimit(Guid id, LimitCheck type)
        {
            if (Camera != null)
            {
                if (Camera.Connected)
                {
                    if (id == ArLimitId.MicroscopeFrameRate)
                    {
                        return type == LimitCheck.LoError ? Camera.MinFrameRate : Camera.MaxFrameRate;
                    }

                    if (id == ArLimitId.MicroscopeExposureTime)
                    {
                        return type == LimitCheck.LoError ? Camera.MinExposureTime : Camera.GetMaxExposureTime();
                    }

                    if (id == ArLimitId.MicroscopeProcedureExposureTime)
                    {
                        return type == LimitCheck.LoError ? Camera.MinExposureTime : Camera.GetMaxExposureTime(1.0);
                    }

                    if (id == ArLimitId.MicroscopeGain)
                    {
                        return type == LimitCheck.LoError ? Camera.MinGain : Camera.MaxGain;
                    }
                }
            }

            return double.NaN;
        }

        /// <summary>
        /// Reports no match for any accessory.
        /// </summary>
        public bool Matches(IArAccessory accessoryToMatch)
        {
            return false;
        }

        public string GetDeviceConnectedNotification(out ushort notificationCode)
        {
            notificationCode = 0;
            return string.Empty;
        }

        public string GetDeviceDisconnectedNotification(out ushort notificationCode)
        {
            notificationCode = 0;
            return string.Empty;
        }

        /// <summary>
        /// Writes one boolean per optional feature into the caller's bucket, true when
        /// ConfigurationType has that flag. It also writes the camera name when a camera is
        /// connected. Nothing is written when the device is unavailable.
        /// </summary>
        public void StoreOptions(ScalarBucket scalarBucket)
        {
            if (DeviceAvailable)
            {
                AddConfigurationOption(scalarBucket, ARScalarIds.ArMicroscopeIlluminationAvailable,
                    MicroscopeConfigurationType.Illumination);
                AddConfigurationOption(scalarBucket, ARScalarIds.ArMicroscopePiezoPositionAvailable,
                    MicroscopeConfigurationType.PiezoPosition);
                AddConfigurationOption(scalarBucket, ARScalarIds.ArMicroscopeCounterRotationAvailable,
                    MicroscopeConfigurationType.CounterRotation);
                AddConfigurationOption(scalarBucket, ARScalarIds.ArMicroscopeCameraAvailable,
                    MicroscopeConfigurationType.CameraConnected);

                if (IsCameraAvailable && Camera.ConnectedCamera != null)
                {
                    AddConfigurationOption(scalarBucket, ARScalarIds.ArMicroscopeCameraName,
                        Camera.ConnectedCamera.Name);
                }
            }
        }

        private void AddConfigurationOption(ScalarBucket scalarBucket, Guid scalarId,
            MicroscopeConfigurationType configurationType)
        {
            scalarBucket.Add(scalarId);
            scalarBucket[scalarId].SetValue((ConfigurationType & configurationType) != 0);
        }

        private static void AddConfigurationOption(ScalarBucket scalarBucket, Guid scalarId, string text)
        {
            scalarBucket.Add(scalarId);
            scalarBucket[scalarId].SetValue(text);
        }

        /// <summary>
        /// Alter the value to be stored (if necessary) for microscope related variables.
        /// </summary>
        /// <param name="value"></param>
        /// <param name="variableId"></param>
        /// <returns></returns>
        public double AdjustValueToStore(double value, Guid variableId)
        {
            // Only velocity is adjusted. Every other variable comes back unchanged.
            if (variableId == VariableConstants.Velocity)
            {
                value = AdjustVelocityValue(value);
            }

            return value;
        }

        /// <summary>
        /// Adds the live counter-rotate speed when counter rotation is available and the ratio is a
        /// non-zero number. A velocity of 1.0 with a counter-rotate speed of -0.4 stores 0.6. A
        /// ratio of 0 or NaN stores the 1.0 unchanged.
        /// </summary>
        private double AdjustVelocityValue(double velocity)
        {
            if (IsCounterRotationAvailable)
            {
                double counterRotationRatio = CounterRotationRatio;
                if (!double.IsNaN(counterRotationRatio) && !counterRotationRatio.IsZeroish())
                {
                    double counterRotateSpeed =
                        Instrument.RealTimeScalars.Scalars[ARScalarIds.ArMicroscopeCounterRotateSpeed].GetDouble();
                    velocity += counterRotateSpeed;
                }
            }

            return velocity;
        }
        #endregion
        
        #region ArComponentSupport Members

        /// <summary>
        /// Microscope scalar bucket
        /// </summary>
        public ScalarBucket Bucket { get; private set; }

        public ScalarPool ScalarPool { get; private set; }

        #endregion

        #region Microscope feature setting settings

        public bool IsFitted
        {
            get => ConfigurationType != MicroscopeConfigurationType.None;
        }

        /// <summary>
        /// Reads the configured flags from the bucket, treating zero or a negative value as None.
        /// It then adds CameraConnected whenever a camera is connected. So a stored 0 with a
        /// connected camera gives CameraConnected alone, which still counts as fitted.
        /// </summary>
        public MicroscopeConfigurationType ConfigurationType
        {
            get
            {
                if (Bucket != null)
                {
                    var value = Bucket[ARScalarIds.ArMicroscopeConfiguration].GetInt();
                    var setting = MicroscopeConfigurationType.None;
                    if (value > 0)
                    {
                        setting = (MicroscopeConfigurationType) value;
                    }

                    if (IsCameraAvailable)
                    {
                        setting |= MicroscopeConfigurationType.CameraConnected;
                    }

                    return setting;
                }

                return MicroscopeConfigurationType.None;
            }
        }

        /// <summary>
        /// Returns the object that provides access to the microscope objectives.
        /// </summary>
        public IMicroscopeObjectives Objectives
        {
            get => _objectives;
        }

        public bool IsCameraAvailable
        {
            get => Camera != null && Camera.Connected;
        }

        /// <summary>
        /// Tests the CounterRotation flag of ConfigurationType. AdjustVelocityValue and
        /// UpdateRealTimeSpeed act only when it is set.
        /// </summary>
        public bool IsCounterRotationAvailable
        {
            get => (ConfigurationType & MicroscopeConfigurationType.CounterRotation) != 0;
        }
        
        public double CounterRotationRatio
        {
            get
            {
                if (Bucket != null)
                {
                    return GetDouble(ARScalarIds.ArMicroscopeCounterRotationRatio);
                }

                return 0.0;
            }
        }

        public double CounterRotationRatioEntered
        {
            get
            {
                if (Bucket != null)
                {
                    return GetDouble(ARScalarIds.ArMicroscopeCounterRotationRatioEntered);
                }

                return 0.0;
            }
        }
        #endregion

        #region Camera

        /// <summary>
        /// Raises StatusChanged only when the value actually changes. Assigning the same value
        /// again is silent.
        /// </summary>
        public bool CapturingVideo
        {
            get => _capturingVideo;
            private set
            {
                if (_capturingVideo != value)
                {
                    _capturingVideo = value;
                    OnStatusChanged();
                }
            }
        }

        public Size ImageSize
        {
            get { return Camera != null ? Camera.ImageSize : Size.Empty; }
        }

        #endregion

        #region Events

        public event EventHandler StatusChanged;

        public event EventHandler Closing;

        public event EventHandler<CounterRotationEventArgs> CounterRotationChanged;
        public event EventHandler<FrameEventArgs> FrameReceived;
        public event EventHandler<EventArgs> BeforeStartRecording;

        #endregion

        #region Actions

        /// <summary>
        /// Runs the command on a new thread and returns at once. Failures surface later through
        /// ShowErrorMessage on the UI thread. When the instrument is offline, nothing happens and
        /// no error is reported.
        /// </summary>
        public void DoCommand(MicroscopeCommand command, double value)
        {
            CheckParameter.ForNull(Instrument, null);

            if (Instrument.IsOnline)
            {
                var thread = new Thread(ProcessDoCommand) {Name = "AR microscope command"};
                thread.Start(new MicroscopeCommandSettings(command, value));
            }
        }

        /// <summary>
        /// Saves a grayscale clone of the latest frame while holding _imageLock, so the camera
        /// callback cannot replace the frame mid-save. The file is registered with the image file
        /// manager as a manual capture and receives resolution and camera-name properties; then
        /// metadata is stored for it. Save failures go to a dialog rather than being thrown, except
        /// OutOfMemoryException. Without a frame, nothing happens.
        /// </summary>
        public void CaptureImage()
        {
            lock (_imageLock)
            {
                Image image = LastReceivedImage;
                if (Instrument != null && image != null)
                {
                    using (var clone = ImageHelper.Clone8BppGrayScaleImage(image))
                    {
                        const ImageFileInformation.ImageFileAssociation fileAssociation =
                            ImageFileInformation.ImageFileAssociation.Manual;
                        ImageFileInformation imageFileInformation = Instrument.ImageFileManager.AddImageFile(
                            ImageFormat, fileAssociation);
                        imageFileInformation.ObjectiveCalibrationValue = ObjectiveCalibrationValue;
                        try
                        {
                            AddImageProperties(clone);
                            clone.Save(imageFileInformation.FileName, ImageFormat);
                            MetadataTextWriter metadataWriter = new MetadataTextWriter
                            {
                                SettingsProvider = new SingleImageMetadata(this)
                            };
                            metadataWriter.StoreMetadata(imageFileInformation.FileName, string.Empty, 0);
                        }
                        catch (OutOfMemoryException)
                        {
                            throw;
                        }
                        catch (Exception ex)
                        {
                            MainAppNotify.NotifyDialog(
                                Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                ActualCommsError.ARMicroscopeTempImageFailed,
                                string.Format(Resources.MicroscopeFailSaveTemporaryImage, imageFileInformation.FileName, ex.Message),
                                ex);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Estimates frames for the current recording type; above MaximumFrameCount the user is
        /// asked, and No cancels. BeforeStartRecording is raised before the already-capturing test,
        /// so it fires even while a capture runs. One scalar accessor serves as both camera and
        /// recording scalars, and the returned failReason is discarded. Exceptions are shown in a
        /// dialog.
        /// </summary>
        public void StartCapturingVideo()
        {
            bool doStartCapturingVideo = true;
            int frameCount = GetFrameCount();
            if (frameCount > MaximumFrameCount)
            {
                if (CalroVex.Utils.TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.CaptureVideoTitle,
                        string.Format(Resources.MicroscopeTooManyFramesForRecording,
                            frameCount, MaximumFrameCount), MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_StartCapturingVideoConfirmation())
                    == DialogResult.No)
                {
                    doStartCapturingVideo = false;
                }
            }

            if (doStartCapturingVideo && Instrument != null)
            {
                OnBeforeStartRecording();
                if (!CapturingVideo)
                {
                    try
                    {
                        IScalarAccessor scalars = GetScalarAccessor();
                        ActualCommsError failReason;
                        StartCapturingVideo(DoWaitMotorCommand, Instrument.ImageFileManager, scalars, scalars,
                            new MetadataTextWriter(), ImageFileInformation.ImageFileAssociation.Manual, out failReason);
                    }
                    catch (OutOfMemoryException)
                    {
                        throw;
                    }
                    catch (Exception ex)
                    {
                        MainAppNotify.NotifyDialog(
                            Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            ActualCommsError.ARMicroscopeVideoRecordingFailedStart,
                            string.Format(Resources.VideoRecordingFailedStart, ex.Message), ex);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false only when a capture is already active. With a camera, it replaces any old
        /// recorder, which starts in WaitingForMotorCommand or Recording according to
        /// doWaitMotorCommand. It then resets the frame count, status and time-left scalars before
        /// hooking the recorder's events. Without a camera, it sends an instrument event instead.
        /// </summary>
        public bool StartCapturingVideo(bool doWaitMotorCommand, IImageFileHandler fileNameSupport,
            IScalarAccessor scalarsInCamera, IScalarAccessor scalarsInRecording, IMicroscopeMetadata metadataWriter,
            ImageFileInformation.ImageFileAssociation fileAssociation, out ActualCommsError failReason)
        {
            failReason = ActualCommsError.NoError;
            if (!CapturingVideo)
            {
                // Reset here so that StopCapturingVideo clears only an event sent by this capture.
                EventCommandSent = false;
                if (IsCameraAvailable)
                {
                    try
                    {
                        DisposeVideoRecorder();
                        VideoRecorder = new MicroscopeVideoRecorder(fileNameSupport, scalarsInCamera,
                            scalarsInRecording, metadataWriter, this,
                            doWaitMotorCommand
                                ? MicroscopeVideoRecordingStatus.WaitingForMotorCommand
                                : MicroscopeVideoRecordingStatus.Recording, fileAssociation);

                        Bucket[ARScalarIds.ArMicroscopeFrameCount].SetValue(0);
                        RecordingStatus = VideoRecorder.Status;
                        Bucket[ARScalarIds.ArMicroscopeRecordingTimeLeft].SetValue(StatusTimeLeft);

                        VideoRecorder.RecordingStopped += VideoRecorder_RecordingStopped;
                        VideoRecorder.RecordingFailed += VideoRecorder_RecordingFailed;

                        CapturingVideo = true;
                    }
                    catch
                    {
                        // A failed setup leaves no half-built recorder. CapturingVideo stays false
                        // and the exception reaches the caller.
                        DisposeVideoRecorder();
                        throw;
                    }

                    return true;
                }
                else
                {
                    // The delay comes from the recording scalars. Capturing is marked true even
                    // when the event send fails; the error is then left in failReason.
                    double delayTime = scalarsInRecording.GetParameter(ARScalarIds.ArMicroscopeRecordingDelayTime);
                    failReason = SetInstrumentEvent(delayTime, doWaitMotorCommand);
                    CapturingVideo = true;
                    return true;
                }
            }

            return false;
        }

        public void StopCapturingVideo()
        {
            StopCapturingVideo(Resources.VideoCaptureStoppedByUser, ActualCommsError.ARMicroscopeVideoEndedByUser);
        }

        /// <summary>
        /// The finally clears CapturingVideo and disposes the recorder even when StopRecording
        /// throws. The instrument event is handled separately, so a capture started without a
        /// camera is ended through ClearInstrumentEvent.
        /// </summary>
        public void StopCapturingVideo(string notificationMessageFormat, ushort notificationNumber)
        {
            if (CapturingVideo)
            {
                if (VideoRecorder != null)
                {
                    try
                    {
                        VideoRecorder.StopRecording(notificationMessageFormat, notificationNumber);
                    }
                    finally
                    {
                        CapturingVideo = false;
                        DisposeVideoRecorder();
                    }
                }

                if (EventCommandSent)
                {
                    ClearInstrumentEvent();
                }
            }
        }

        /// <summary>
        /// Acts only on a connected camera. Settings and the bucket change only when the camera
        /// accepts the rate. The bucket receives the camera's own FrameRate, which may differ from
        /// the request, and ValuesChanged is raised afterwards.
        /// </summary>
        public void SetFrameRate(double value)
        {
            if (Camera != null)
            {
                if (Camera.Connected)
                {
                    if (Camera.SetFrameRate(value, true))
                    {
                        Settings.Default.CameraFrameRate = value;
                        Settings.Default.Save();
                        Bucket[ARScalarIds.ArMicroscopeFrameRate].SetValue(Camera.FrameRate);
                        OnValuesChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike SetFrameRate, the requested value is saved to settings without any acceptance
        /// check. The bucket takes the exposure the camera reports back.
        /// </summary>
        public void SetExposureTime(double value)
        {
            if (Camera != null)
            {
                if (Camera.Connected)
                {
                    Camera.SetExposureTime(value);
                    Settings.Default.CameraExposureTime = value;
                    Settings.Default.Save();
                    Bucket[ARScalarIds.ArMicroscopeExposureTime].SetValue(Camera.ExposureTime);
                }
            }
        }

        /// <summary>
        /// Same pattern as SetExposureTime: the request is saved and the camera's reported gain is
        /// stored.
        /// </summary>
        public void SetGain(double value)
        {
            if (Camera != null)
            {
                if (Camera.Connected)
                {
                    Camera.SetGain(value);
                    Settings.Default.CameraGain = value;
                    Settings.Default.Save();
                    double gain = Camera.Gain;
                    Bucket[ARScalarIds.ArMicroscopeGain].SetValue(gain);
                }
            }
        }

        /// <summary>
        /// Same pattern for gain mode. The enum is stored as an int both in settings and in the
        /// bucket.
        /// </summary>
        public void SetGainAuto(GainAuto value)
        {
            if (Camera != null)
            {
                if (Camera.Connected)
                {
                    Camera.SetGainAuto(value);
                    Settings.Default.CameraGainAuto = (int) value;
                    Settings.Default.Save();
                    Bucket[ARScalarIds.ArMicroscopeGainAuto].SetValue((int) Camera.GainAuto);
                }
            }
        }

        /// <summary>
        /// Returns a new grayscale clone, or null before any frame has arrived. The clone is taken
        /// under _imageLock and is independent of later frames.
        /// </summary>
        public Image GetLastImage()
        {
            Image clone = null;
            lock (_imageLock)
            {
                if (LastReceivedImage != null)
                {
                    clone = ImageHelper.Clone8BppGrayScaleImage(LastReceivedImage);
                }
            }

            return clone;
        }

        /// <summary>
        /// Marks the running type as a procedure image capture before copying. The mark is set even
        /// when no image is returned.
        /// </summary>
        public Image CreateCopyOfLastCapturedImage()
        {
            RecordingTypeRunning = MicroscopeVideoRecordingType.ProcedureImageCapture;
            return GetLastImage();
        }

        #endregion

        #region Camera status

        public int StatusTimeLeft
        {
            get => Bucket[ARScalarIds.ArMicroscopeRecordingTimeLeft].GetInt();
            set => Bucket[ARScalarIds.ArMicroscopeRecordingTimeLeft].SetValue(value);
        }

        public int StatusTimeTaken { get; set; }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Standard dispose pattern. The finalizer call is suppressed once resources are released
        /// here.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        private void ConnectionTypeChanged(object sender, SuperValueChangedEventArgs e)
        {
            OnStatusChanged();
        }

        private void OnStatusChanged()
        {
            StatusChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the recorder's file definitions, so VideoRecorder must still be set when this is
        /// called.
        /// </summary>
        private void OnRecordingStopped()
        {
            OnRecordingStopped(new RecordingStoppedEventArgs(VideoRecorder.Recorder.FileDefinitions));
        }

        private void OnRecordingStopped(RecordingStoppedEventArgs eventArgs)
        {
            RecordingStopped?.Invoke(this, eventArgs);
        }

        /// <summary>
        /// Raises RecordingStopped with the failure details first. A dialog follows only for a
        /// non-empty message.
        /// </summary>
        private void OnRecordingFailed(RecordingStoppedEventArgs eventArgs, string message, ushort notificationNumber)
        {
            OnRecordingStopped(eventArgs);
            if (!string.IsNullOrEmpty(message))
            {
                MainAppNotify.NotifyDialog(
                    Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, notificationNumber, message,
                    eventArgs.Exception, false);
            }
        }

        private void OnValuesChanged()
        {
            ValuesChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Handles each scalar id in a batched change. While an entered value is flagged as
        /// unseeded, the first device report of illumination or piezo position is copied into it.
        /// Counter-rotation changes, actual or entered, raise CounterRotationChanged after any
        /// seeding. Other ids refresh the frame-count estimate when they affect it, and are stored
        /// to settings unless loading. Exceptions are logged without a dialog.
        /// </summary>
        protected void ScalarChanged(object sender, MultipleEventArgs e)
        {
            try
            {
                for (int index = 0; index < e.Count; index++)
                {
                    Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[index]);
                    if (scalarId == ARScalarIds.ArMicroscopeIllumination && IlluminationValueNeedsUpdating)
                    {
                        FixInitialIlluminationValues();
                    }
                    else if (scalarId == ARScalarIds.ArMicroscopePiezoPosition && PiezoPositionValueNeedsUpdating)
                    {
                        FixInitialPiezoPositionValues();
                    }
                    else if (scalarId == ARScalarIds.ArMicroscopeCounterRotationRatio ||
                             scalarId == ARScalarIds.ArMicroscopeCounterRotationRatioEntered)
                    {
                        if (scalarId == ARScalarIds.ArMicroscopeCounterRotationRatio)
                        {
                            if (CounterRotationValueNeedsUpdating)
                            {
                                FixInitialCounterRotationValues();
                            }
                        }

                        OnCounterRotationRatioChanged(scalarId);
                    }
                    else
                    {
                        if (scalarId == ARScalarIds.ArMicroscopeRecordingType ||
                            scalarId == ARScalarIds.ArMicroscopeFrameRate ||
                            scalarId == ARScalarIds.ArMicroscopeRecordingLength ||
                            scalarId == ARScalarIds.ArMicroscope3dStackStepRecordingLength ||
                            scalarId == ARScalarIds.ArMicroscope3dStackInitialLocation ||
                            scalarId == ARScalarIds.ArMicroscope3dStackFinalLocation ||
                            scalarId == ARScalarIds.ArMicroscope3dStackStepSize)
                        {
                            UpdateFrameCountEstimate();
                        }

                        if (!Loading && scalarId != Guid.Empty)
                        {
                            StoreSettings(scalarId);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    ActualCommsError.ARMicroscopeScalarChangedFailed, "Microscope Scalar changed failed", ex);
            }
        }

        private void OnCounterRotationRatioChanged(Guid scalarId)
        {
            CounterRotationChanged?.Invoke(this, new CounterRotationEventArgs { ScalarId = scalarId });
        }

        /// <summary>
        /// Recomputes the overall velocity whenever either speed component changes in the real-time
        /// scalars. Other ids in the batch are ignored.
        /// </summary>
        protected void RealTimeScalarChanged(object sender, MultipleEventArgs e)
        {
            try
            {
                for (int index = 0; index < e.Count; index++)
                {
                    Guid scalarId = ScalarEventHelper.GetScalarIdFromEventArgs(e[index]);
                    if (scalarId == ARScalarIds.ArMicroscopeCounterRotateSpeed ||
                        scalarId == ARScalarIds.ArMicroscopeDhrSpeed)
                    {
                        UpdateRealTimeSpeed();
                    }
                }
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    ActualCommsError.ARMicroscopeRealTimeScalarChangedFailed,
                    @"Microscope real time scalar changed failed", ex);
            }
        }

        /// <summary>
        /// A counter-rotate speed of 0.3 with a DHR speed of 1.2 writes 1.5. Counter NaN with DHR
        /// 1.2 writes 1.2. Counter 0.3 with DHR NaN writes 0.3. Both NaN write nothing. The reads
        /// and the write happen within one transaction on the real-time scalars, which is held
        /// until the method returns.
        /// </summary>
        private void UpdateRealTimeSpeed()
        {
            if (IsCounterRotationAvailable &&
                Instrument != null &&
                Instrument.RealTimeScalars != null &&
                Instrument.RealTimeScalars.Scalars != null)
            {
                using var motorScalars =
                    Transaction.On(Instrument.RealTimeScalars.Scalars);
                {
                    double counterRotation =
                        Instrument.RealTimeScalars.Scalars[ARScalarIds.ArMicroscopeCounterRotateSpeed].GetDouble();
                    double dhrSpeed = Instrument.RealTimeScalars.Scalars[ARScalarIds.ArMicroscopeDhrSpeed].GetDouble();
                    // 1. If both the DHR speed and counter rotation are NaN, we assume that the motor is not running.
                    //    We should not update the overall speed.
                    // 2. If the DHR speed is NaN, we assume that the speed is not including the counter rotation. 
                    //    This assumption is true when the microscope is unable to make counter rotation.
                    //    In this condition, we set the overall speed with counter rotation only. 
                    //    The overall speed will be changed to the expected speed after counter rotation.
                    // 3. If both the DHR speed and counter rotation are given, calculate the overall speed by 
                    //    summing the DHR speed and counter rotation together.
                    double speed;
                    if (!double.IsNaN(counterRotation))
                    {
                        speed = counterRotation;
                        if (!double.IsNaN(dhrSpeed))
                        {
                            speed += dhrSpeed;
                        }
                    }
                    else
                    {
                        speed = dhrSpeed;
                    }

                    if (!double.IsNaN(speed))
                    {
                        Instrument.RealTimeScalars.Scalars[ArMotorControl.CurrentVelocityValueDefinition.ScalarId]
                            .SetValue(speed);
                    }
                }
            }
        }
        
        /// <summary>
        /// Worker-thread body for DoCommand. It clears the last comms error, dispatches on the
        /// command and shows any comms failure through ShowErrorMessage. Unexpected exceptions go
        /// to a dialog naming the command. The illumination command here saves its entered value,
        /// the focus command formats against the actual piezo position scalar, and counter rotation
        /// uses a single try.
        /// </summary>
        private void ProcessDoCommand(object parameter)
        {
            try
            {
                CheckParameter.ForNull(Instrument, null);
                Instrument.Comms.ClearLastError();

                MicroscopeCommandSettings settings = (MicroscopeCommandSettings) parameter;
                CheckParameter.ForNull(settings, null);

                ActualCommsError failReason = ActualCommsError.NoError;
                switch (settings.Command)
                {
                        case MicroscopeCommand.SetIllumination:
                            failReason = SetIllumination(settings.Value, 0, string.Empty, 1, true);
                            break;
                        case MicroscopeCommand.SetFocus:
                            failReason = SetPiezoPosition(settings.Value, 0,  string.Empty,
                                ARScalarIds.ArMicroscopePiezoPosition);
                            break;
                        case MicroscopeCommand.SetCounterRotation:
                            failReason = SetCounterRotation(settings.Value);
                            break;
                }

                if (!failReason.IsNoError)
                {
                    ShowErrorMessage(failReason, settings.Command);
                }
            }
            catch (Exception ex)
            {
                MicroscopeCommandSettings settings = (MicroscopeCommandSettings) parameter;
                string msg = string.Format(Resources.MotorDoCommandFailed, 
                    settings != null ? settings.Command.ToString() : string.Empty);
                MainAppNotify.NotifyDialog(
                    Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, ActualCommsError.ARMotorCommandFailed,
                    msg, ex, true);
            }
        }

        /// <summary>
        /// Seeds the entered illumination from the first device value and sets the on flag for any
        /// non-zero value: 0 gives off and 35 gives on. Clearing the flag leaves later changes
        /// alone.
        /// </summary>
        private void FixInitialIlluminationValues()
        {
            using (Transaction.On(Bucket))
            {
                var initIllumination = Bucket[ARScalarIds.ArMicroscopeIllumination].GetDouble();
                Bucket[ARScalarIds.ArMicroscopeIlluminationEntered].SetValue(initIllumination);
                Bucket[ARScalarIds.ArMicroscopeIlluminationOn].SetValue(!initIllumination.IsZeroish());
            }

            IlluminationValueNeedsUpdating = false;
        }

        /// <summary>
        /// A negative saved value means nothing was entered yet, so seeding waits for the first
        /// device value. Otherwise the saved on setting decides: negative derives it from the value
        /// being non-zero, positive means on and zero means off.
        /// </summary>
        private void LoadIlluminationSettings()
        {
            double entered = Settings.Default.MicroscopeEnteredIllumination;
            int on = Settings.Default.MicroscopeIlluminationOn;
            if (entered < 0.0)
            {
                IlluminationValueNeedsUpdating = true;
            }
            else
            {
                Bucket[ARScalarIds.ArMicroscopeIlluminationEntered].SetValue(entered);
                Bucket[ARScalarIds.ArMicroscopeIlluminationOn].SetValue(on < 0
                    ? !entered.IsZeroish()
                    : (on > 0 ? true : false));
            }
        }

        /// <summary>
        /// Reads both scalars inside one bucket transaction, then writes them to settings outside
        /// it.
        /// </summary>
        private void SaveIlluminationSettings()
        {
            double entered;
            int on;
            using (Transaction.On(Bucket))
            {
                entered = Bucket[ARScalarIds.ArMicroscopeIlluminationEntered].GetDouble();
                on = Bucket[ARScalarIds.ArMicroscopeIlluminationOn].GetInt();
            }

            Settings.Default.MicroscopeEnteredIllumination = entered;
            Settings.Default.MicroscopeIlluminationOn = on;
            Settings.Default.Save();
        }

        /// <summary>
        /// Slot 0 of SendValue. Saving defaults to true here, whereas the public overload passes
        /// false.
        /// </summary>
        private ActualCommsError SetIllumination(double illumination, ushort notificationNumber, string notificationMessage, int maxTryCount = 1, bool doSaveSettings = true)
        {
            return SendValue(illumination, _illuminationValueInformation, 0,
                MicroscopeConfigurationType.Illumination, notificationNumber, notificationMessage,
                ARScalarIds.ArMicroscopeIllumination, maxTryCount, doSaveSettings);
        }

        /// <summary>
        /// Returns the same -1 that SendValue puts into the slots it is not sending whenever the
        /// configuration lacks illumination. The piezo and counter-rotation versions below follow
        /// the same rule.
        /// </summary>
        private static double FixIlluminationValue(double illumination, MicroscopeConfigurationType configurationType)
        {
            return (configurationType & MicroscopeConfigurationType.Illumination) == 0 ? -1.0 : illumination;
        }

        /// <summary>
        /// Seeds the entered piezo position from the first device value and clears the flag so that
        /// later changes are left alone.
        /// </summary>
        private void FixInitialPiezoPositionValues()
        {
            using (Transaction.On(Bucket))
            {
                var initPiezoPosition = Bucket[ARScalarIds.ArMicroscopePiezoPosition].GetDouble();
                Bucket[ARScalarIds.ArMicroscopePiezoPositionEntered].SetValue(initPiezoPosition);
            }

            PiezoPositionValueNeedsUpdating = false;
        }

        /// <summary>
        /// A negative saved position defers seeding to the first device value.
        /// </summary>
        private void LoadPiezoPositionSettings()
        {
            double entered = Settings.Default.MicroscopeEnteredPiezoPosition;
            if (entered < 0.0)
            {
                PiezoPositionValueNeedsUpdating = true;
            }
            else
            {
                Bucket[ARScalarIds.ArMicroscopePiezoPositionEntered].SetValue(entered);
            }
        }

        private void SavePiezoPositionSettings()
        {
            double entered = GetDouble(ARScalarIds.ArMicroscopePiezoPositionEntered);
            Settings.Default.MicroscopeEnteredPiezoPosition = entered;
            Settings.Default.Save();
        }

        /// <summary>
        /// Slot 1 of SendValue. The scalarId only selects the value and units in the optional
        /// notification. Settings are saved on success.
        /// </summary>
        public ActualCommsError SetPiezoPosition(double piezoPosition, ushort notificationNumber, string message, Guid scalarId, int maxTryCount = 1)
        {
            return SendValue(piezoPosition, _piezoPositionValueInformation, 1,
                MicroscopeConfigurationType.PiezoPosition, notificationNumber, message,
                scalarId, maxTryCount);
        }

        /// <summary>
        /// Issues a read request and returns the piezo position, or NaN together with the error
        /// when the request fails.
        /// </summary>
        public CommsReply<double> ReadPiezoPosition()
        {
            MicroscopeCommsRequest request = new MicroscopeCommsRequest(CommsRequestFlags.LowPriority, Instrument);
            ActualCommsError response = request.Request();

            return new CommsReply<double>(response.IsNoError ? request.PiezoPosition : double.NaN, response);
        }

        private static double FixPiezoPositionValue(double piezoPosition, MicroscopeConfigurationType configurationType)
        {
            return (configurationType & MicroscopeConfigurationType.PiezoPosition) == 0 ? -1.0 : piezoPosition;
        }

        /// <summary>
        /// Seeds the entered ratio from the first actual ratio the device reports.
        /// </summary>
        private void FixInitialCounterRotationValues()
        {
            using (Transaction.On(Bucket))
            {
                var initCounterRotation = Bucket[ARScalarIds.ArMicroscopeCounterRotationRatio].GetDouble();
                Bucket[ARScalarIds.ArMicroscopeCounterRotationRatioEntered].SetValue(initCounterRotation);
            }

            CounterRotationValueNeedsUpdating = false;
        }

        /// <summary>
        /// A negative saved ratio defers seeding to the first device value.
        /// </summary>
        private void LoadCounterRotationSettings()
        {
            double entered = Settings.Default.MicroscopeEnteredCounterRotation;
            if (entered < 0.0)
            {
                CounterRotationValueNeedsUpdating = true;
            }
            else
            {
                Bucket[ARScalarIds.ArMicroscopeCounterRotationRatioEntered].SetValue(entered);
            }
        }

        private void SaveCounterRotationSettings()
        {
            double entered = GetDouble(ARScalarIds.ArMicroscopeCounterRotationRatioEntered);
            Settings.Default.MicroscopeEnteredCounterRotation = entered;
            Settings.Default.Save();
        }

        /// <summary>
        /// Reads inside a transaction on the bucket, which is disposed on return. These helpers
        /// have no null check, so Bucket must already exist.
        /// </summary>
        protected double GetDouble(Guid scalarId)
        {
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetDouble();
            }
        }

        protected bool GetBool(Guid scalarId)
        {
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetBool();
            }
        }

        protected int GetInt(Guid scalarId)
        {
            using (Transaction.On(Bucket))
            {
                return Bucket[scalarId].GetInt();
            }
        }

        private static double FixCounterRotationValue(double counterRotationRatio, MicroscopeConfigurationType configurationType)
        {
            return (configurationType & MicroscopeConfigurationType.CounterRotation) == 0 ? -1.0 : counterRotationRatio;
        }

        /// <summary>
        /// Sends one value in its slot of a three-slot request, with -1 in the other slots. If a
        /// send on the same channel is running, the value is queued as the next to send and NoError
        /// returns at once; only the last queued value survives. After each success the running
        /// caller may notify and save, then loops to send any queued value. A failure ends the
        /// loop, and Sending is cleared in the finally.
        /// </summary>
        private ActualCommsError SendValue(double value, ValueSendInformation valueSendInformation, int valueIndex,
            MicroscopeConfigurationType configurationType, ushort notificationNumber, string notificationMessage, 
            Guid scalarId, int maxTryCount = 1, bool doSaveSettings = true)
        {
            ActualCommsError failReason = ActualCommsError.NoError;
            bool sending;
            lock (_sendLock)
            {
                sending = valueSendInformation.Sending;
            }

            if (!sending)
            {
                try
                {
                    lock (_sendLock)
                    {
                        valueSendInformation.Sending = true;
                    }

                    bool doSendValueAgain;
                    do
                    {
                        doSendValueAgain = false;
                        MicroscopeCommsRequest request = new MicroscopeCommsRequest(
                            CommsRequestFlags.LowPriority, Instrument) {MaxTryCount = maxTryCount};

                        double[] values = new[] { -1.0, -1.0, -1.0 };
                        // FixValue turns the value into -1 when the live configuration lacks this
                        // feature, so that slot then carries -1 too.
                        values[valueIndex] = FixValue(value, configurationType);

                        failReason = request.SetValues(values[0], values[1], values[2]);
                        if (failReason.IsNoError)
                        {
                            // Notifies only when both a positive number and a non-empty message
                            // format are given. The format receives the value followed by a space
                            // and its units.
                            if (notificationNumber > 0 && !string.IsNullOrEmpty(notificationMessage))
                            {
                                MainAppNotify.NotifyNoDialog(
                                    Common.PublicInterfaces.Utils.Enums.NotificationLevel
                                        .Information, notificationNumber,
                                    string.Format(notificationMessage, MicroscopeVideoRecorder
                                        .FormatValueAndUnitsFromScalar(value, scalarId, out string units)+" " + units));
                            }
                            if (doSaveSettings)
                            {
                                SaveValueSettings(valueIndex);
                            }

                            // A value queued during a failed pass stays flagged. It is sent after
                            // the next successful send on this channel.
                            lock (_sendLock)
                            {
                                if (valueSendInformation.DoSendValueAgain)
                                {
                                    doSendValueAgain = true;
                                    value = valueSendInformation.NextValueToSend;
                                    valueSendInformation.DoSendValueAgain = false;
                                }
                            }
                        }
                        else
                        {
                            // EXIT LOOP after failure
                            break;
                        }
                    } while (doSendValueAgain);
                }
                finally
                {
                    lock (_sendLock)
                    {
                        valueSendInformation.Sending = false;
                    }
                }
            }
            else
            {
                lock (_sendLock)
                {
                    valueSendInformation.DoSendValueAgain = true;
                    valueSendInformation.NextValueToSend = value;
                }
            }

            return failReason;
        }

        /// <summary>
        /// Instance form of the Fix*Value helpers that tests against the live ConfigurationType.
        /// </summary>
        private double FixValue(double value, MicroscopeConfigurationType configurationTypeToTest)
        {
            return (ConfigurationType & configurationTypeToTest) == 0 ? -1.0 : value;
        }

        /// <summary>
        /// The slot index selects which entered value is persisted. Any index outside 0 to 2 saves
        /// nothing.
        /// </summary>
        private void SaveValueSettings(int valueIndex)
        {
            switch (valueIndex)
            {
                case 0:
                    SaveIlluminationSettings();
                    break;
                case 1:
                    SavePiezoPositionSettings();
                    break;
                case 2:
                    SaveCounterRotationSettings();
                    break;
            }
        }

        private void ShowErrorMessage(ActualCommsError failReason, MicroscopeCommand command)
        {
            string caption = string.Empty;
            foreach (CommandTitle title in CommandTitles)
            {
                if (title.Command == command)
                {
                    caption = title.Title;
                    break;
                }
            }

            ShowErrorThreadSafe(caption, failReason);
        }

        private delegate void ShowErrorDelegate(string title, ActualCommsError failReason);

        /// <summary>
        /// Reposts itself to the UI thread when called from elsewhere, returning before the box
        /// appears. On the UI thread it shows the error box, and it also logs a notification for
        /// every error code except 33110.
        /// </summary>
        protected void ShowErrorThreadSafe(string title, ActualCommsError failReason)
        {
            if (MainApp.App.InvokeRequiredForUI)
            {
                MainApp.App.BeginInvokeForUI(new ShowErrorDelegate(ShowErrorThreadSafe), title, failReason);
            }
            else
            {
                CalroVex.Utils.TAMessageBox.ShowWithRequest(MainApp.App.MainForm, title, failReason.DisplayText,
                    MessageBoxIcon.Hand);
                if (failReason.ErrorCode != 33110)
                {
                    MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                        failReason.ErrorCode, title + "\n" + failReason.DisplayText);
                }
            }
        }

        private bool _alreadyDisposed;

        /// <summary>
        /// Runs only once, and Closing is raised first even for a non-disposing call. The disposing
        /// path disposes the camera, the recorder and the pool. It also unhooks the bucket, motor,
        /// real-time and objective handlers and deletes temporary image files.
        /// </summary>
        void Dispose(bool isDisposing)
        {
            if (this._alreadyDisposed)
            {
                return;
            }
            
            Closing?.Invoke(this, EventArgs.Empty);
            if (isDisposing)
            {
                if (Camera != null)
                {
                    Camera.Dispose();
                }

                DisposeVideoRecorder();
                if (Bucket != null)
                {
                    Bucket.Events.OnChanged -= ScalarChanged;
                    Bucket[ARScalarIds.ArMicroscopeConfiguration].SuperValueChanged -= ConnectionTypeChanged;
                }

                if (Instrument != null)
                {
                    Instrument.ImageFileManager.DeleteAllTemporaryFiles();
                    Instrument.MotorControl.MotorCommandSent -= MotorControl_MotorCommandSent;
                    if (Instrument.RealTimeScalars != null && Instrument.RealTimeScalars.Scalars != null)
                    {
                        Instrument.RealTimeScalars.Scalars.Events.OnChanged -= RealTimeScalarChanged;
                    }
                }

                if (ScalarPool != null)
                {
                    ScalarPool.Dispose();
                }

                _objectives.SelectedItemChanged -= _objectives_SelectedItemChanged;
            }

            _alreadyDisposed = true;
        }

        /// <summary>
        /// Clears VideoRecorder before unhooking and disposing the recorder, so AddFrameToVideo and
        /// the stop paths see null rather than a recorder being torn down.
        /// </summary>
        private void DisposeVideoRecorder()
        {
            MicroscopeVideoRecorder recorder = VideoRecorder;
            if (recorder != null)
            {
                VideoRecorder = null;
                recorder.RecordingStopped -= VideoRecorder_RecordingStopped;
                recorder.RecordingFailed -= VideoRecorder_RecordingFailed;
                recorder.Dispose();
            }
        }

        /// <summary>
        /// Reads the objectives list from the per-user XML file when that file exists; a missing
        /// file keeps the empty default. The saved selection is applied only if it is a valid
        /// index, before the change handler is attached, so restoring it does not write the setting
        /// back. Load errors go to a dialog and the default list is kept.
        /// </summary>
        private void LoadMicroscopeObjectives()
        {
            string filename = MicroscopeObjectivesFileName;
            if (File.Exists(filename))
            {
                using (var sr = new StreamReader(filename))
                {
                    try
                    {
                        XmlSerializer xmlReader = new XmlSerializer(typeof(MicroscopeObjectives));
                        var objectives = xmlReader.Deserialize(sr) as MicroscopeObjectives;
                        if (objectives != null)
                        {
                            _objectives = objectives;

                            // "Quietly" set the selected index since no events are currently hooked up.
                            int selectedObjective = Settings.Default.MicroscopeSelectedObjective;
                            if (selectedObjective >= 0 && selectedObjective < objectives.Count)
                            {
                                _objectives.SelectedIndex = selectedObjective;
                            }
                        }
                        else
                        {
                            Trace.WriteLine("Warning: The microscope objectives file did not contain a MicroscopeObjectives");
                        }
                    }
                    catch (Exception ex)
                    {
                        string msg = string.Format(
                            CalroVex.CommonComponents.InstrumentAR.Properties.ExceptionResources.FailedLoadMicroscopeObjectives,
                            filename);
                        MainAppNotify.NotifyDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                            ActualCommsError.ARMicroscopeObjectiveLoadFailed, msg, ex, true);
                    }
                }
            }

            _objectives.SelectedItemChanged += _objectives_SelectedItemChanged;
        }

        /// <summary>
        /// Overwrites the file as UTF-8. Only IOException is reported; other serializer exceptions
        /// propagate. The writer is closed in the finally either way.
        /// </summary>
        public void SaveMicroscopeObjectives()
        {
            string filename = MicroscopeObjectivesFileName;
            StreamWriter sw = null;
            try
            {
                XmlSerializer xsw = new XmlSerializer(typeof(MicroscopeObjectives));
                sw = new StreamWriter(filename, false, System.Text.Encoding.UTF8);
                xsw.Serialize(sw, _objectives);
            }
            catch (IOException ioex)
            {
                MainAppNotify.NotifyDialog(
                    Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    ActualCommsError.ARMicroscopeObjectiveSaveFailed,
                    string.Format(ExceptionResources.FailedSaveMicroscopeObjectives, filename), ioex);
            }
            finally
            {
                if (sw != null)
                {
                    sw.Close();
                }
            }
        }
        /// <summary>
        /// Persists the selected objective index on every selection change.
        /// </summary>
        private void _objectives_SelectedItemChanged(object sender, EventArgs e)
        {
            Settings.Default.MicroscopeSelectedObjective = _objectives.SelectedIndex;
            Settings.Default.Save();
        }
        
        /// <summary>
        /// Does nothing once a camera exists. A new camera that reports HasError is discarded, and
        /// the name scalar shows the failure text. A healthy camera is kept and watched for
        /// connection changes. Construction exceptions go to a dialog. The failure paths write to
        /// Bucket, so StartRefresh must have run.
        /// </summary>
        public void ConnectCamera()
        {
            if (Camera == null)
            {
                try
                {
                    var aCamera = new MicroscopeCamera(OnFrameReceived, _cameraLog);
                    if(aCamera.HasError)
                    {
                        Bucket[ARScalarIds.ArMicroscopeCameraName].SetValue(Resources.CameraConnectFailed);
                    }
                    else
                    {
                        Camera = aCamera;
                        Camera.ConnectionStateChanged += Camera_ConnectionStateChanged;
                    }
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyDialog(
                        Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 
                        ActualCommsError.ARMicroscopeNewCameraFailed,
                        Resources.MicroscopeFailedCreateCamera, ex, true);
                    Bucket[ARScalarIds.ArMicroscopeCameraName].SetValue( Resources.CameraConnectFailed);
                }
            }
        }

        /// <summary>
        /// With no camera this is a first connection. Otherwise a connected camera is disconnected
        /// before Connect is called again.
        /// </summary>
        public void ReconnectCamera()
        {
            if (Camera == null)
            {
                ConnectCamera();
            }
            else
            {
                if (Camera.Connected)
                {
                    Camera.Disconnect();
                }

                Camera.Connect();
            }
        }

        /// <summary>
        /// Resolves the file in a per-user application data folder. Each access creates the folder
        /// if it is missing.
        /// </summary>
        private static string MicroscopeObjectivesFileName
        {
            get
            {
                string applicationDataPath =
                    CalroVex.Utils.MainApp.App.Prefs.GetApplicationDataPath(
                        ApplicationDataScope.UserRelative, new[] { "DHRMicroscope" });
                if (!Directory.Exists(applicationDataPath))
                {
                    Directory.CreateDirectory(applicationDataPath);
                }

                string filename = Path.Combine(applicationDataPath, "MicroscopeObjectives.xml");
                return filename;
            }
        }

        /// <summary>
        /// Copies each persisted value into its bucket scalar. StartRefresh calls this while
        /// Loading is true, so the change events it causes do not save the values again.
        /// </summary>
        private void LoadSettings()
        {
            // ReSharper disable LocalizableElement
            ObjectiveRadialPosition = Settings.Default.MicroscopeObjectiveRadialPosition;
            FocusCorrectionFactor = Settings.Default.MicroscopeFocusCorrectionFactor;
            InitialLocationOffset = Settings.Default.MicroscopeInitialLocationOffset;
            RecordingLength = Settings.Default.MicroscopeRecordingLength;
            RecordingDelayTime = Settings.Default.MicroscopeRecordingDelayTime;
            TimeBetweenImages = Settings.Default.MicroscopeRecordingTimeLapse;
            StrobeLighting = Settings.Default.MicroscopeStrobeLighting;
            ThreeDStackCount = Settings.Default.Microscope3dStackCount;
            ThreeDStackStepTimeBetween = Settings.Default.Microscope3dStackTimeBetween;
            ThreeDStackInitialLocation = Settings.Default.Microscope3dStackInitialLocation;
            ThreeDStackFinalLocation = Settings.Default.Microscope3dStackFinalLocation;
            ThreeDStackStepSize = Settings.Default.Microscope3dStackStepSize;
            ThreeDStackStepRecordingLength = Settings.Default.Microscope3dStackStepRecordingLength;
            StepPiezoDelay = Settings.Default.MicroscopeStepPiezoDelay;
            InitialPiezoDelay = Settings.Default.MicroscopeInitialPiezoDelay;
            LightingDelay = Settings.Default.MicroscopeLightingDelay;
            ImageFormatIndex = Settings.Default.MicroscopeImageFormat;
            VideoFormat = (MicroscopeVideoFormat) Settings.Default.MicroscopeVideoFormat;
            DoWaitMotorCommand = Settings.Default.MicroscopeDoWaitMotorCommand;
            RecordingType = (MicroscopeVideoRecordingType)Settings.Default.MicroscopeRecordingType;
            TimeLapseImageOrVideo = Settings.Default.MicroscopeTimeLapseImageOrVideo;
            MaximumFrameCount = Settings.Default.MicroscopeMaxFrames;
            StoreVideoWithResults = Settings.Default.MicroscopeStoreVideoWithResults;
            PolarizationOn = Settings.Default.MicroscopePolarizationOn;
            Filter = Settings.Default.MicroscopeFilter;
            // ReSharper restore LocalizableElement
        }

        /// <summary>
        /// Copies the one changed scalar into its matching setting, then saves. An id with no match
        /// still triggers Save with nothing changed.
        /// </summary>
        private void StoreSettings(Guid scalarId)
        {
            // ReSharper disable LocalizableElement
            if (scalarId == ARScalarIds.ArMicroscopeObjectiveRadialPosition)
            {
                Settings.Default.MicroscopeObjectiveRadialPosition = ObjectiveRadialPosition;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeFocusCorrectionFactor)
            {
                Settings.Default.MicroscopeFocusCorrectionFactor = FocusCorrectionFactor;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeInitialLocationOffset)
            {
                Settings.Default.MicroscopeInitialLocationOffset = InitialLocationOffset;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeRecordingLength)
            {
                Settings.Default.MicroscopeRecordingLength = RecordingLength;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeRecordingDelayTime)
            {
                Settings.Default.MicroscopeRecordingDelayTime = RecordingDelayTime;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeRecordingTimeLapse)
            {
                Settings.Default.MicroscopeRecordingTimeLapse = TimeBetweenImages;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeStrobeLighting)
            {
                Settings.Default.MicroscopeStrobeLighting = StrobeLighting;
            }
            else if (scalarId == ARScalarIds.ArMicroscope3dStackCount)
            {
                Settings.Default.Microscope3dStackCount = ThreeDStackCount;
            }
            else if (scalarId == ARScalarIds.ArMicroscope3dStackTimeBetween)
            {
                Settings.Default.Microscope3dStackTimeBetween = ThreeDStackStepTimeBetween;
            }
            else if (scalarId == ARScalarIds.ArMicroscope3dStackInitialLocation)
            {
                Settings.Default.Microscope3dStackInitialLocation = ThreeDStackInitialLocation;
            }
            else if (scalarId == ARScalarIds.ArMicroscope3dStackFinalLocation)
            {
                Settings.Default.Microscope3dStackFinalLocation = ThreeDStackFinalLocation;
            }
            else if (scalarId == ARScalarIds.ArMicroscope3dStackStepSize)
            {
                Settings.Default.Microscope3dStackStepSize = ThreeDStackStepSize;
            }
            else if (scalarId == ARScalarIds.ArMicroscope3dStackStepRecordingLength)
            {
                Settings.Default.Microscope3dStackStepRecordingLength = ThreeDStackStepRecordingLength;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeStepPiezoDelay)
            {
                Settings.Default.MicroscopeStepPiezoDelay = StepPiezoDelay;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeInitialPiezoDelay)
            {
                Settings.Default.MicroscopeInitialPiezoDelay = InitialPiezoDelay;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeLightingDelay)
            {
                Settings.Default.MicroscopeLightingDelay = LightingDelay;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeImageFormat)
            {
                Settings.Default.MicroscopeImageFormat = ImageFormatIndex;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeVideoFormat)
            {
                Settings.Default.MicroscopeVideoFormat = (int) VideoFormat;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeDoWaitMotor)
            {
                Settings.Default.MicroscopeDoWaitMotorCommand = DoWaitMotorCommand;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeRecordingType)
            {
                Settings.Default.MicroscopeRecordingType = (int)RecordingType;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeRecordingTimeLapseImageOrVideo)
            {
                Settings.Default.MicroscopeTimeLapseImageOrVideo = TimeLapseImageOrVideo;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeMaxFrames)
            {
                Settings.Default.MicroscopeMaxFrames = MaximumFrameCount;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeStoreVideoWithResults)
            {
                Settings.Default.MicroscopeStoreVideoWithResults = StoreVideoWithResults;
            }
            else if (scalarId == ARScalarIds.ArMicroscopePolarizationOn)
            {
                Settings.Default.MicroscopePolarizationOn = PolarizationOn;
            }
            else if (scalarId == ARScalarIds.ArMicroscopeFilter)
            {
                Settings.Default.MicroscopeFilter = Filter;
            }
            // ReSharper restore LocalizableElement

            Settings.Default.Save();
        }

        #region Camera

        /// <summary>
        /// Counts each callback while the camera is connected. A frame with an image becomes
        /// LastReceivedImage, is fed to any active recording and is forwarded through
        /// FrameReceived, all inside _imageLock, so subscribers run while the lock is held. A frame
        /// without an image goes to OnFrameError.
        /// </summary>
        private void OnFrameReceived(object sender, FrameEventArgs args)
        {
            if (Camera != null)
            {
                if (Camera.Connected)
                {
                    TotalFrameCount++;
                    Image image = args.Image;
                    if (image != null)
                    {
                        lock (_imageLock)
                        {
                            LastReceivedImage = image;
                            MicroscopeCamera.ImageInUse = true;
                            AddFrameToVideo(LastReceivedImage, args.FrameId);
                            FrameReceived?.Invoke(this, args);
                        }
                    }
                    else
                    {
                        OnFrameError(args);
                    }
                }
            }
        }

        /// <summary>
        /// A FrameFailException is a recoverable bad frame: it is counted and logged, for example
        /// as the 3rd bad frame of 120 total. Any other failure sets a camera error and stops
        /// acquisition by disconnecting. An error during that disconnect is recorded on the camera.
        /// </summary>
        private void OnFrameError(FrameEventArgs args)
        {
            FrameFailException exception = args.Exception as FrameFailException;
            if (exception != null)
            {
                // received a bad frame but we can keep going
                CountBadFrames++;
                // ReSharper disable once LocalizableElement
                string text = String.Format(Resources.MicroscopeBadFrameReceived,
                    exception.FailureText, CountBadFrames, TotalFrameCount);
                MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                    ActualCommsError.ARMicroscopeBadFrameReceived, text, exception);
            }
            else
            {
                if (Camera != null)
                {
                    // ReSharper disable once LocalizableElement
                    Camera.SetError(ActualCommsError.ARMicroscopeAcquisitionError,
                        // ReSharper disable once LocalizableElement
                        string.Format(Resources.MicroscopeAcquisitionError, CountBadFrames, TotalFrameCount),
                        args.Exception);
                    try
                    {
                        Camera.Disconnect();
                        Camera.LogMessage(Resources.MicroscopeAcquisitionStoppedAfterError);
                    }
                    catch (Exception ex)
                    {
                        Camera.SetError(ActualCommsError.ARMicroscopeCameraStopError,
                            Resources.MicroscopeErrorWhileStoppingAcquisition, ex);
                    }
                }
            }
        }

        /// <summary>
        /// On connect, it reapplies the entered frame rate and exposure time and shows the camera's
        /// name; gain is not reapplied here. On disconnect, the name reverts to the not-connected
        /// text. StatusChanged is raised either way.
        /// </summary>
        private void Camera_ConnectionStateChanged(object sender, EventArgs e)
        {
            if (Camera != null)
            {
                if (!Camera.Connected)
                {
                    Bucket[ARScalarIds.ArMicroscopeCameraName].SetValue(Resources.CameraNotConnected);
                }
                else
                {
                    SetFrameRate(GetDouble(ARScalarIds.ArMicroscopeFrameRateEntered));
                    SetExposureTime(GetDouble(ARScalarIds.ArMicroscopeExposureTimeEntered));
                    Bucket[ARScalarIds.ArMicroscopeCameraName].SetValue(Camera.ConnectedCamera.Name);
                }

                OnStatusChanged();
            }
        }

        /// <summary>
        /// Stores the saved value as the entered rate first, so it is still there for
        /// Camera_ConnectionStateChanged when no camera is connected yet.
        /// </summary>
        private void LoadFrameRate()
        {
            double value = Settings.Default.CameraFrameRate;
            Bucket[ARScalarIds.ArMicroscopeFrameRateEntered].SetValue(value);
            SetFrameRate(value);
        }

        private void LoadExposureTime()
        {
            double value = Settings.Default.CameraExposureTime;
            Bucket[ARScalarIds.ArMicroscopeExposureTimeEntered].SetValue(value);
            SetExposureTime(value);
        }

        /// <summary>
        /// Gain and gain mode are pushed only from here. Camera_ConnectionStateChanged does not
        /// resend them on connection.
        /// </summary>
        private void LoadGain()
        {
            double value = Settings.Default.CameraGain;
            Bucket[ARScalarIds.ArMicroscopeGainEntered].SetValue(value);
            SetGain(value);

            var valueAuto = (GainAuto)Settings.Default.CameraGainAuto;
            Bucket[ARScalarIds.ArMicroscopeGainAutoEntered].SetValue((int) valueAuto);
            SetGainAuto(valueAuto);
        }

        /// <summary>
        /// The CapturingVideo setter already raises StatusChanged when the value changes, so
        /// subscribers may receive it twice. RecordingStopped follows with the recorder's file
        /// definitions.
        /// </summary>
        private void VideoRecorder_RecordingStopped(object sender, EventArgs e)
        {
            CapturingVideo = false;
            OnStatusChanged();
            OnRecordingStopped();
        }

        /// <summary>
        /// Picks the message in priority order: an explicit error message, else the fail reason's
        /// text, else the exception's message. A user-aborted fail reason without an error message
        /// raises nothing.
        /// </summary>
        private void VideoRecorder_RecordingFailed(object sender, VideoFileFailEventArgs e)
        {
            bool aborted = false;
            string message = string.Empty;
            if (!string.IsNullOrEmpty(e.ErrorMessage))
            {
                message = e.ErrorMessage;
            }
            else if (!e.FailReason.IsNoError)
            {
                if (!e.FailReason.IsUserAborted)
                {
                    message = e.FailReason.DisplayText;
                }
                else
                {
                    aborted = true;
                }
            }
            else
            {
                message = e.Exception != null ? e.Exception.Message : string.Empty;
            }

            if (!aborted)
            {
                OnRecordingFailed(
                    new RecordingStoppedEventArgs(VideoRecorder.Recorder.FileDefinitions, e.Exception, e.FailReason, e.ErrorMessage), 
                    string.Format("Recording failed - {0}", message), ActualCommsError.ARMicroscopeRecordingFailed);
            }
        }

        /// <summary>
        /// Only Bitmap frames are recorded; others are skipped. File definitions are captured first
        /// because the error stop disposes the recorder and clears VideoRecorder. A non-empty
        /// comment from RecordImage means the frame failed, so recording stops and the failure is
        /// reported. An exception is reported without stopping.
        /// </summary>
        private void AddFrameToVideo(Image image, UInt64 frameId)
        {
            if (CapturingVideo && VideoRecorder != null)
            {
                Bitmap bitmap = image as Bitmap;
                if (bitmap != null)
                {
                    var fileDefinitions = VideoRecorder.Recorder.FileDefinitions;
                    try
                    {
                        string comment = VideoRecorder.RecordImage(bitmap, frameId);
                        if (!string.IsNullOrEmpty(comment))
                        {
                            StopCaptureVideoOnError();
                            OnRecordingFailed(new RecordingStoppedEventArgs(fileDefinitions, 
                                null, ActualCommsError.NoError, comment),
                                string.Format(Resources.MicroscopeFailedRecordImage, comment),
                                ActualCommsError.ARMicroscopeRecordingFailed);
                        }
                    }
                    catch (Exception ex)
                    {
                        OnRecordingFailed(new RecordingStoppedEventArgs(fileDefinitions, ex,
                            ActualCommsError.NoError, string.Empty),
                            string.Format(Resources.MicroscopeFailedRecordImage, ex.Message),  
                            ActualCommsError.ARMicroscopeRecordingFailed);
                    }
                }
            }
        }

        /// <summary>
        /// Clears CapturingVideo before stopping, so frames arriving meanwhile are not added.
        /// </summary>
        private void StopCaptureVideoOnError()
        {
            if (CapturingVideo && VideoRecorder != null)
            {
                try
                {
                    CapturingVideo = false;
                    VideoRecorder.StopRecording(null, 0);
                    DisposeVideoRecorder();
                }
                catch (OutOfMemoryException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    OnRecordingFailed(new RecordingStoppedEventArgs(VideoRecorder.Recorder.FileDefinitions, ex,
                        ActualCommsError.NoError, string.Empty), 
                        string.Format(Resources.VideoRecordingFailedStop, ex.Message),
                        ActualCommsError.ARMicroscopeVideoFailedToStop);
                }
            }
        }

        /// <summary>
        /// Starts a recorder that is waiting for motor movement. In any other state the motor event
        /// is ignored.
        /// </summary>
        private void MotorControl_MotorCommandSent(object sender, EventArgs e)
        {
            if (CapturingVideo)
            {
                if (VideoRecorder != null)
                {
                    if (VideoRecorder.Status == MicroscopeVideoRecordingStatus.WaitingForMotorCommand)
                    {
                        VideoRecorder.StartRecording();
                    }
                }
            }
        }

        private void OnBeforeStartRecording()
        {
            BeforeStartRecording?.Invoke(this, EventArgs.Empty);
        }
        
        private void UpdateFrameCountEstimate()
        {
            Bucket[ARScalarIds.ArMicroscopeEstimatedFrameCount].SetValue(GetFrameCount());
        }

        /// <summary>
        /// Chooses the estimator by recording type. Any other type estimates 0 frames. Single video
        /// and 3D stack use the camera frame rate, so they also estimate 0 without a camera.
        /// </summary>
        private int GetFrameCount()
        {
            int frameCount = 0;
            switch (RecordingType)
            {
                case MicroscopeVideoRecordingType.SingleVideo:
                    frameCount = GetSingleVideoFrameCount(RecordingLength, FrameRate);
                    break;
                case MicroscopeVideoRecordingType.TimeLapseVideo:
                    frameCount = GetTimeLapseVideoFrameCount(RecordingLength, TimeBetweenImages);
                    break;
                case MicroscopeVideoRecordingType.ThreeDStack:
                    frameCount = GetThreeDStackFrameCount(ThreeDStackInitialLocation, ThreeDStackFinalLocation,
                        ThreeDStackStepSize, ThreeDStackStepRecordingLength, FrameRate);
                    break;
            }

            return frameCount;
        }
        
        /// <summary>
        /// Uses the live camera frame rate when the step keeps the existing settings, and the
        /// step's own rate otherwise, to estimate the step's frames. Above MaximumFrameCount the
        /// user is asked, and No blocks the run.
        /// </summary>
        private bool CheckFrameRate(IHasScalars step)
        {
            bool returnValue = true;
            double frameRate;
            if (step.ScalarPool[ARScalarIds.ArProcedureMicroscopeUseExisting].GetBool())
            {
                frameRate = FrameRate;
            }
            else
            {
                frameRate = step.ScalarPool[ARScalarIds.ArProcedureMicroscopeFrameRate].GetDouble();
            }

            int frameCount = ConditioningMicroscopeStepScalarHandler.CalculateEstimatedFrameCount(
                step.ScalarPool.MainBucket, frameRate);
            if (frameCount > MaximumFrameCount)
            {
                if (CalroVex.Utils.TAMessageBox.ShowWithRequest(MainApp.App.MainForm, Resources.ExperimentRunTitle,
                        string.Format(Resources.MicroscopeTooManyFramesForRun, frameCount, MaximumFrameCount),
                        MessageBoxButtons.YesNo,
                        MessageBoxIcon.Warning, () => Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<CalroVex.Rheology.AR.InstrumentAR.IRheology_AR_InstrumentAR_ModalDialogDefaultResultProvider>().CommonComponents_InstrumentAR_Accessories_Microscope_MicroscopeAccessory_PromptMicroscopeTooManyFramesForRun())
                    == DialogResult.No)
                {
                    returnValue = false;
                }
            }
            return returnValue;
        }

        /// <summary>
        /// The resolution comes from the selected objective's calibration value. The camera name is
        /// written as an image property.
        /// </summary>
        public void AddImageProperties(Bitmap image)
        {
            ImageMetadataWriter.SetImageResolution(image, ObjectiveCalibrationValue);

            // Add the camera name as an image property
            ImageMetadataWriter.AddProperty(272, CameraName, image);
        }

        /// <summary>
        /// Sends an event command built from the delay and the motor-wait choice. EventCommandSent
        /// is set whatever the comms result, so StopCapturingVideo will clear the event. The
        /// notification is logged whether or not the send succeeded, and the comms result is
        /// returned.
        /// </summary>
        private ActualCommsError SetInstrumentEvent(double delayTime, bool doWaitMotorCommand)
        {
            // ReSharper disable once LocalizableElement
            string command = EventStep.MakeEventCommand(0, delayTime, 60 * 60 * 24,
                doWaitMotorCommand ? 1 : 0);
            ActualCommsError commsResult = Instrument.SendCommsRequest(command, CommsRequestFlags.LowPriority);
            EventCommandSent = true;

            // ReSharper disable once LocalizableElement
            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information, ActualCommsError.ARMicroscopeVideoStartedViaEvent,
                "Microscope instrument event sent");
            return commsResult;
        }

        /// <summary>
        /// Sends an event command with all-zero parameters and clears CapturingVideo. The comms
        /// result is not checked.
        /// </summary>
        private void ClearInstrumentEvent()
        {
            string command = EventStep.MakeEventCommand(0, 0, 0, 0);
            Instrument.SendCommsRequest(command, CommsRequestFlags.LowPriority);
            CapturingVideo = false;
            // ReSharper disable once LocalizableElement
            MainAppNotify.NotifyNoDialog(Common.PublicInterfaces.Utils.Enums.NotificationLevel.Information,
                ActualCommsError.ARMicroscopeVideoStoppedViaEventClearud,
                "Microscope instrument event cleared");
        }

        #endregion
    }
}

// ReSharper restore InconsistentNaming
// ReSharper restore LocalizableElement
