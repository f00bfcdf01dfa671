// Plain stand-in for the microscope camera driver. No camera driver is part of this build, so
// Connect finds no camera: the camera stays disconnected, no frames arrive and the failure is
// written to the camera log. Settings sent while disconnected are kept and read back.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Automatic gain modes of the camera.
    /// </summary>
    public enum GainAuto
    {
        Off,
        Once,
        Continuous
    }

    /// <summary>
    /// Receives the errors and messages of the camera.
    /// </summary>
    public interface ICameraLog
    {
        void LogError(ushort notificationNumber, string message, Exception exception, bool showError = true);

        void LogErrorUnlessRepeated(ushort notificationNumber, string message, Exception exception, bool showError = true);

        void LogMessage(ushort notificationNumber, string message);
    }

    /// <summary>
    /// One frame from the camera: the image, or the exception that replaced it.
    /// </summary>
    public class FrameEventArgs : EventArgs
    {
        public FrameEventArgs(Image image, ulong frameId)
        {
            Image = image;
            FrameId = frameId;
        }

        public FrameEventArgs(Exception exception, ulong frameId)
        {
            Exception = exception;
            FrameId = frameId;
        }

        public Image Image { get; }

        public ulong FrameId { get; }

        public Exception Exception { get; }
    }

    /// <summary>
    /// A single frame could not be read; acquisition goes on.
    /// </summary>
    public class FrameFailException : Exception
    {
        public FrameFailException(string failureText)
            : base(failureText)
        {
            FailureText = failureText;
        }

        public string FailureText { get; }
    }

    /// <summary>
    /// Name of the camera that is connected.
    /// </summary>
    public class MicroscopeCameraInfo
    {
        public MicroscopeCameraInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    /// <summary>
    /// The microscope camera: connection, acquisition settings and frame bookkeeping.
    /// </summary>
    public class MicroscopeCamera : IDisposable
    {
        private const ushort CameraMessageNumber = 0;

        private readonly EventHandler<FrameEventArgs> _frameReceived;
        private readonly ICameraLog _log;
        private readonly Stopwatch _timestampClock = new Stopwatch();
        private readonly List<ulong> _missedFrames = new List<ulong>();
        private readonly List<ulong> _badFrames = new List<ulong>();

        public MicroscopeCamera(EventHandler<FrameEventArgs> frameReceived, ICameraLog log)
        {
            _frameReceived = frameReceived;
            _log = log;
            _timestampClock.Start();
        }

        /// <summary>
        /// Set while a received image is being used, so it is not replaced under the user.
        /// </summary>
        public static bool ImageInUse { get; set; }

        public event EventHandler ConnectionStateChanged;

        public bool HasError { get; private set; }

        public bool Connected { get; private set; }

        public MicroscopeCameraInfo ConnectedCamera { get; private set; }

        public double FrameRate { get; private set; }

        public double ExposureTime { get; private set; }

        public double Gain { get; private set; }

        public GainAuto GainAuto { get; private set; }

        public double MinFrameRate => 0.0;

        public double MaxFrameRate => 0.0;

        public double MinExposureTime => 0.0;

        public double MinGain => 0.0;

        public double MaxGain => 0.0;

        public Size ImageSize => Size.Empty;

        public ulong LastFrameId { get; private set; }

        public string StatusInformation => Connected ? ConnectedCamera.Name : "No camera connected";

        public int TotalMissedFramesSinceReset => _missedFrames.Count;

        public int TotalBadFramesSinceReset => _badFrames.Count;

        public IReadOnlyCollection<ulong> MissedFramesSinceReset => _missedFrames;

        public IReadOnlyCollection<ulong> BadFramesSinceReset => _badFrames;

        /// <summary>
        /// Longest exposure that fits in one frame at the current frame rate, or at the given one.
        /// </summary>
        public double GetMaxExposureTime()
        {
            return GetMaxExposureTime(FrameRate);
        }

        public double GetMaxExposureTime(double frameRate)
        {
            return frameRate > 0.0 ? 1.0 / frameRate : 0.0;
        }

        public bool SetFrameRate(double frameRate, bool adjustExposure)
        {
            FrameRate = frameRate;
            if (adjustExposure && ExposureTime > GetMaxExposureTime())
            {
                ExposureTime = GetMaxExposureTime();
            }
            return true;
        }

        public void SetExposureTime(double exposureTime)
        {
            ExposureTime = exposureTime;
        }

        public void SetGain(double gain)
        {
            Gain = gain;
        }

        public void SetGainAuto(GainAuto gainAuto)
        {
            GainAuto = gainAuto;
        }

        /// <summary>
        /// Looks for a camera; none is reachable, so the camera stays disconnected.
        /// </summary>
        public void Connect()
        {
            bool wasConnected = Connected;
            Connected = false;
            ConnectedCamera = null;
            LogMessage("No microscope camera found.");
            if (wasConnected)
            {
                ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Disconnect()
        {
            if (Connected)
            {
                Connected = false;
                ConnectedCamera = null;
                ConnectionStateChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public void SetError(ushort notificationNumber, string message, Exception exception)
        {
            HasError = true;
            _log?.LogError(notificationNumber, message, exception);
        }

        public void LogMessage(string message)
        {
            _log?.LogMessage(CameraMessageNumber, message);
        }

        /// <summary>
        /// Starts the frame timestamps again from zero and clears the missed and bad frame lists.
        /// </summary>
        public void ResetTimestamp()
        {
            _timestampClock.Restart();
            _missedFrames.Clear();
            _badFrames.Clear();
        }

        /// <summary>
        /// The camera timestamp now, in clock ticks since the last reset.
        /// </summary>
        public ulong LatchTimestamp()
        {
            return (ulong)_timestampClock.ElapsedTicks;
        }

        /// <summary>
        /// Converts a camera timestamp to seconds since the last reset.
        /// </summary>
        public double ConvertTimestampToRealWorldTime(ulong timestamp)
        {
            return (double)timestamp / Stopwatch.Frequency;
        }

        public void Dispose()
        {
            Disconnect();
            _timestampClock.Stop();
        }
    }
}
