using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CalroVex.Utils;
using CalroVex.VideoCapture.Properties;
using System.Diagnostics.CodeAnalysis;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.VideoCapture;

namespace CalroVex.VideoCapture
{
    /// <summary>
    /// Interface for controlling the video capture.
    /// </summary>
    public class VideoCaptureControl : UserControl
    {
        #region Fields

        private readonly object _key = new object();
        private readonly object _captureLock = new object();
        protected SnapShotCapture _snapShotCapture;
        protected int _currentVideoFormatIndex;

        protected DsDevice _currentDevice;

        // Instances of DirectShow interfaces
        private IBaseFilter _captureFilter;
        private IGraphBuilder _graphBuilder;
        protected ICaptureGraphBuilder2 _captureGraph;
        protected ISampleGrabber _sampleGrabber;
        private IMediaControl _mediaControl;
        private IMediaEventEx _mediaEvent;
        private IVideoWindow _videoWindow;
        private IBaseFilter _baseGrabFilter;

        // VideoInfoHeader for the ISampleGrabber
        protected VideoInfoHeader _videoInfoHeader;

        // List of available capture devices
        protected System.Collections.ArrayList _captureDevices;

        // member variables
        protected string _cameraName;    // Camera name
        protected int _snapShotTimerInterval = 1000;

        protected bool _initialized;
        protected bool _isDirectXInstalled;
        private System.Windows.Forms.Timer _snapShotTimerUpdate;
        private Bitmap _lastImageCaptured;
        protected bool _captureOn;

        protected enum FilterState
        {
            State_Stopped,
            State_Paused,
            State_Running
        }

        private delegate void CaptureSetter(bool captureOn);
        #endregion

        #region Member properties

        /// <summary>
        /// Gets or sets the caption of the control.
        /// </summary>
        /// <value>The caption of the control.</value>
        public string Caption { get; set; }

        /// <summary>
        /// Application. This MUST be set before the control is loaded.
        /// </summary>
        public IMainApp Application { get; set; }

        /// <summary>
        /// Is DirectX installed.
        /// </summary>
        /// <value><c>true</c> if the directx installed or not.</value>
        public bool IsDirectXInstalled
        {
            get { return _isDirectXInstalled; }
        }

        /// <summary>
        /// Gets a value indicating whether is camera connected.
        /// </summary>
        /// <value>
        /// <c>true</c> if is camera connected; otherwise, <c>false</c>.
        /// </value>
        public bool IsCameraConnected
        {
            // Connection is judged by whether an error message is showing, not by the graph state.
            get { return !(informationLabel.Visible); }
        }

        /// <summary>
        /// Gets or sets the name of the camera in use.
        /// If this is set and the control is initiated it will change camera if able to.
        /// </summary>
        public string CameraName
        {
            get { return _cameraName; }
            set
            {
                if (_initialized)
                {
                    // changing camera is only allowed while the control is initiated
                    if (string.CompareOrdinal(_cameraName, value) != 0)
                    {
                        // stop capturing
                        Stop();

                        // find specified device
                        var device = FindDevice(value);

                        // initialize, this will start capture
                        _cameraName = string.Empty;

                        if (device != null)
                        {
                            StartupVideo(device);
                        }
                    }
                }
                else
                {
                    // Cache value until Load is called
                    _cameraName = value;
                }
            }
        }

        public string ErrorMessage
        {
            get { return informationLabel.Text; }
        }
        #endregion

        // public methods

        #region Member functions

        /// <summary>
        /// Create a (Deep) Copy of the last captured image.
        /// </summary>
        /// <returns></returns>
        public Bitmap CreateCopyOfLastCapturedImage()
        { 
            lock (_key)
            {
                Bitmap createdCopy = null;
                if (_lastImageCaptured != null)
                { 
                    createdCopy = new Bitmap(_lastImageCaptured); 
                }
                return createdCopy;
            }
        }

        /// <summary>
        /// Gets the last captured image dimensions.
        /// </summary>
        /// <returns>Dimension (Width, Height) of the last captured image.</returns>
        protected ValueTuple<int, int> GetLastCapturedImageDimensions()
        {
            var lastImageCaptured = _lastImageCaptured;
            return (lastImageCaptured.Width, lastImageCaptured.Height);
        }

        /// <summary>
        /// Copies the new image into an image that will be used when an image is requested. 
        /// Now we will still be able to play with our own captured image without locking other access to this same image.
        /// </summary>
        /// <param name="newImageToCopy">The new image to store locally.</param>
        protected void CopyNewCapturedImage(Image newImageToCopy)
        {
            lock (_key)
            {
                var oldImage = _lastImageCaptured;
                _lastImageCaptured = new Bitmap(newImageToCopy);
                // If the last image on the instance contained data, we need to release it
                oldImage?.Dispose();
            }
        }

        public bool CaptureOn
        {
            get
            {
                lock(_captureLock)
                {
                    return _captureOn;
                }
            }
            set 
            {
                // Property writes from worker threads are marshalled to the UI thread because
                // SetCapture starts and stops a Windows Forms timer.
                if (MainApp.App.InvokeRequiredForUI)
                {
                    // Copies the value into a local before it is passed to BeginInvokeForUI.
                    var capture = value;
                    MainApp.App.BeginInvokeForUI(new CaptureSetter(SetCapture), capture);
                }
                else
                {
                    SetCapture(value);
                }
            }
        }

        /// <summary>
        /// Gets the video format information for the current video format.
        /// </summary>
        /// <value>
        /// The video format information for the current video format.
        /// </value>
        public VideoFormatInfo CurrentVideoFormat { get; private set; }

        /// <summary>
        /// Gets the supported video formats.
        /// </summary>
        /// <value>
        /// The supported video formats.
        /// </value>
        public List<VideoFormatInfo> SupportedVideoFormats { get; private set; } = new List<VideoFormatInfo>();
        #endregion

        // private:
        #region Private constant variables

        private int HRESULT_S_OK = 0;
        private int SUPPORTED_BITS_PER_PIXEL = 24;
        protected int VIDEO_FORMAT_DEFAULT = -1;

        #endregion

        // events:

        #region Events

        public event EventHandler Connected;
        public event EventHandler Disconnected;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VideoCaptureControl"/> class.
        /// </summary>
        public VideoCaptureControl()
        {
            InitializeComponent();
           
            _currentVideoFormatIndex = VIDEO_FORMAT_DEFAULT;
        }
        #endregion
        
        #region Public Methods

        /// <summary>
        /// Shows the camera properties.
        /// </summary>
        public void ShowCameraProperties()
        {
            // check if a capture device is available
            if (_captureFilter == null)
                return;

            ShowPropertiesDialog();
        }

        /// <summary>
        /// Shows dialog for selecting camera/capture device.
        /// </summary>
        public void SelectCamera()
        {
            // check if DirectX is installed
            if (!_isDirectXInstalled)
                return;

            // find all capture devices
            GetCaptureDevices();

            // If there is one or more available capture device, ask the user to select one and start live
            if (_captureDevices.Count > 0)
            {
                using (var dialog = DialogWrapper.CreateFromForm(new DeviceSelector(_captureDevices, _cameraName))) {
                    var (result, device) = dialog.ShowDialog((_, dlg) => dlg.SelectedDevice,
                                                             () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_VideoCapture_ModalDialogDefaultResultProvider>().VideoCapture_VideoCaptureControls_GetDevice());

                    if (result == DialogResult.OK)
                    {
                        // set selected device in class member field
                        // assign IMoniker, used for loading the selected capture device
                        // capture in preview window
                        if (device != null)
                        {
                            // Need to stop the capture device first.
                            StopGraph();
                            if (!(StartupVideo(device)))
                            {
                                TAMessageBox.Show(this, Resources.Video_Title,
                                                  informationLabel.Text, MessageBoxIcon.Exclamation);
                            }
                            else
                            {
                                _currentDevice = device;
                                GetAllSupported24BppVideoFormats();

                                //start the capture process
                                if (SnapShotTimerUpdate != null)
                                {
                                    // StopGraph stopped the timer without changing CaptureOn, so
                                    // it is restarted here if capture was on.
                                    if (CaptureOn)
                                    {
                                        SnapShotTimerUpdate.Start();
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // With no devices the graph is stopped and the name cleared, yet Connected is
                // still raised after Disconnected.
                TAMessageBox.Show(this, Resources.Video_Title,
                                  informationLabel.Text, MessageBoxIcon.Asterisk);
                StopGraph();
                _cameraName = string.Empty;
                OnConnected();
            }
        }

       /// <summary>
        /// Starts up the video with the current device.
        /// </summary>
        public void StartupVideoWithExistingDevice()
        {
            //start the capture process
            StartupVideo(_currentDevice);

            if (SnapShotTimerUpdate != null)
            {
                if (CaptureOn)
                {
                    SnapShotTimerUpdate.Start();
                }
            }
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        public void Start()
        {
            if (!_isDirectXInstalled)
                return;

            // Only restarts if the last camera name is still in the device list; otherwise nothing
            // changes.
            if (_initialized)
            {
                // Find if the camera is still there
                var device = FindDevice(_cameraName);
                if (device != null)
                {
                    StopGraph();
                    StartupVideo(device);
                }
            }
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        public void Stop()
        {
            CaptureOn = false;
            StopGraph();          
        }

        public static bool IsCorrectDirectXVersion()
        {
            // Only checks that this system file exists; its presence is taken to mean the required
            // DirectX components are installed.
            return System.IO.File.Exists(System.IO.Path.Combine(Environment.SystemDirectory, "dpnhpast.dll"));
        }

        /// <summary>
        /// Releases what an AM_MEDIA_TYPE points to: the optional IUnknown and the format block. A
        /// formatSize of 0 counts as having no block to free.
        /// </summary>
        public static void FreeMediaType(ref AMMediaType mediaType)
        {
            if (mediaType != null)
            {
                if (mediaType.unkPtr != IntPtr.Zero)
                {
                    object obj = Marshal.GetObjectForIUnknown(mediaType.unkPtr);
                    Marshal.FinalReleaseComObject(obj);
                }
                if (mediaType.formatSize != 0 && mediaType.formatPtr != IntPtr.Zero)
                {
                    Marshal.FreeCoTaskMem(mediaType.formatPtr);
                }
                mediaType = null;
            }
        }

        public void SetVideoFormatIndex(int videoFormatIndex)
        {
            if (videoFormatIndex >= 0 && videoFormatIndex < SupportedVideoFormats.Count)
            {
                _currentVideoFormatIndex = videoFormatIndex;
                CurrentVideoFormat = SupportedVideoFormats[videoFormatIndex];
            }
        }
        #endregion

        #region Protected functions

        /// <summary>
        /// Snapshots the capture done.
        /// </summary>
        protected virtual void SnapShotCapture()
        {
            if (_sampleGrabber != null)
            {
                // A missing _videoInfoHeader means SetupGraph has not finished, so no capture
                // object is made and the calls below run with a null callback.
                if (_snapShotCapture == null && _videoInfoHeader != null)
                {
                    _snapShotCapture = new SnapShotCapture(_sampleGrabber, _videoInfoHeader);
                    _snapShotCapture.CaptureDone += SnapShotCapture_CaptureDone;
                }

                try
                {
                    _snapShotCapture?.ResetCapture();
                    // The argument 1 selects the callback that receives the whole buffer rather
                    // than the sample object.
                    _sampleGrabber.SetCallback(_snapShotCapture, 1);
                }
                catch (Exception ex)
                {
                    // Any failure stops capture and the graph so the timer does not keep retrying
                    // against a broken grabber.
                    Stop();
                    if (ex is System.Runtime.InteropServices.COMException comEx)
                    {
                        ShowInformation(Resources.Video_SamplegrabberFailed, 27424,  ex.Message, comEx.ErrorCode);
                    }
                    else
                    {
                        ShowInformation(Resources.Video_SamplegrabberFailed, 27424, ex.Message);
                    }
                }
            }
        }

        protected virtual void SnapShotCapture_CaptureDone(object sender, EventArgs e)
        {
            if (sender is SnapShotCapture snapShotCapture)
            {
                CopyNewCapturedImage(snapShotCapture.LastCapturedImage);
            }
        }

        protected virtual void VideoCaptureControl_Load(object sender, EventArgs e)
        {
            if (DesignMode)
                return;

            // Set before the DirectX check, so CameraName changes act immediately after Load even
            // when no device could start.
            _initialized = true;

            if (!IsCorrectDirectXVersion())
            {
                ShowInformation(Resources.Video_DirectXNotInstalled,
                                27421);
            }
            else
            {
                _isDirectXInstalled = true;

                // Find all capture devices
                if (!GetCaptureDevices())
                {
                    return;
                }

                DsDevice device = null;
                if (!string.IsNullOrEmpty(_cameraName))
                {
                    device = FindDevice(_cameraName);
                }

                if (device == null)
                {
                    // If a camera was found and we have no camera to try for, use the first (idx=0) device.
                    if (_captureDevices.Count >= 1)
                    {
                        // With no remembered name, or one that is no longer present, the first
                        // device listed is used.
                        device = _captureDevices[0] as DsDevice;
                    }
                }

                if (device == null)
                {
                    ShowInformation(Resources.Video_NoCaptureDeviceSelected,
                                    27440);
                }
                else StartupVideo(device);
            }
        }

        /// <summary>
        /// Snapshot Timer Update.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void SnapShotTimerUpdate_Tick(object sender, EventArgs e)
        {
            if (_captureOn)
            {
                //Stop the timer
                if (SnapShotTimerUpdate != null) 
                { 
                    SnapShotTimerUpdate.Stop();

                    // Now update picturebox with a new snapshot-image
                    this.SnapShotCapture();
                } 

                //Set the timer to execute again
                if (SnapShotTimerUpdate != null) 
                { 
                    SnapShotTimerUpdate.Start(); 
                }
            }
        }

        /// <summary>
        /// Update our class member variable with our available devices classes for video capture.
        /// </summary>
        protected bool GetCaptureDevices()
        {
            ClearCaptureDevices();

            // The list is cleared first because the old DsDevice entries are disposed; an empty or
            // null result leaves an empty list so Count can be read safely.
            DsDev.GetDevicesOfCat(FilterCategory.VideoInputDevice, out _captureDevices);

            if (_captureDevices == null || _captureDevices.Count == 0)
            {
                _captureDevices = new System.Collections.ArrayList();
                ShowInformation(Resources.Video_NoDevices,    
                                27401);

                return false;
            }
            else
            {
                // Hides any earlier error text, and IsCameraConnected reads that as connected.
                informationLabel.Visible = false;
                return true;
            }
        }

        /// <summary>
        /// Startups the video.
        /// </summary>
        /// <param name="device">The device.</param>
        protected virtual bool StartupVideo(DsDevice device, bool isStartupFromInstrument = false)
        {
            // Each step needs the one before it: filter, then interfaces, then graph, then window,
            // then run. Any failure after the filter exists tears everything down through Stop.
            try
            {
                // create capture device
                if (!CreateCaptureDevice(device.Mon))
                {
                    return false;
                }

                // get graph builder interfaces
                if (!GetInterfaces())
                {
                    Stop();
                    return false;
                }// if(!this.GetInterfaces())

                //  set up the graph and run it
                if (!SetupGraph(isStartupFromInstrument))
                {
                    Stop();
                    return false;
                }// if(!this.SetupGraph())


                // set up video window
                if (!SetupVideoWindow())
                {
                    Stop();

                    return false;
                }// if(!this.SetupVideoWindow())

                //run graph
                int hr = _mediaControl.Run();
                // A failure code is turned into an exception so the catch below reports it with
                // its HRESULT.
                if (hr < 0)
                {
                    Marshal.ThrowExceptionForHR(hr);
                }

                // The camera name is recorded only after the graph runs, so a failed start leaves
                // it empty from StopGraph.
                _cameraName = device.Name;

                OnConnected();
                return true;
            }
            catch (Exception ex)
            {
                Stop();
                if (ex is System.Runtime.InteropServices.COMException comEx)
                {
                    ShowInformation(Resources.Video_CouldNotStartVideo, 27421,
                                    ex.Message, comEx.ErrorCode);
                }
                else
                {
                    ShowInformation(Resources.Video_CouldNotStartVideo, 27421,
                                    ex.Message);
                }
            }

            return false;
        }

        /// <summary>
        /// Windows this.WndProc.
        /// </summary>
        /// <param name="m">The Windows <see cref="T:System.Windows.Forms.Message"></see> to process.</param>
        protected override void WndProc(ref Message m)
        {
            // Graph events are drained here only while _mediaEvent is set; StopGraph clears the
            // notify window before it nulls the field.
            if (m.Msg == NativeMethods.WM_GRAPHNOTIFY)
            {
                if (_mediaEvent != null)
                    OnGraphNotify();
            }
            else
                base.WndProc(ref m);       // NOTE: don't call for our WM_GRAPHNOTIFY or we spiral
        }

        protected void ShowInformation(string message, ushort errorCode,
                                       string additionalText = null)
        {
            informationLabel.Text = message;
            if (additionalText != null)
            {
                // The additional text is appended after a space; the label is the text that both
                // the user sees and the notification carries.
                informationLabel.Text += " " + additionalText;
            }
            informationLabel.Visible = true;

            // This information does not have an exception stack trace, so toss in a null.
            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                (ushort)(errorCode), informationLabel.Text, null, false);
        }

        protected void ShowInformation(string message, ushort errorCode,
                                       string additionalText, int result)
        {
            // The message is a format string whose {0} gets the HRESULT in hex; for example
            // -2147467259 becomes "80004005".
            informationLabel.Text = string.Format(message, result.ToString("X")) + " " + additionalText;
            informationLabel.Visible = true;

            // This information does not have an exception stack trace, so toss in a null.
            MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                (ushort)(errorCode), informationLabel.Text, null, false);
        }

        /// <summary>
        /// Try to find specified device in list of captured devices
        /// </summary>
        /// <param name="name">Name of device to find</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "Can't dispose the return value since we are finding it.")]
        protected DsDevice FindDevice(string name)
        {
            if (!string.IsNullOrEmpty(name) && _captureDevices != null)
            {
                foreach (DsDevice d in _captureDevices)
                {
                    // Matched without case and in list order, so the first device with a matching
                    // name wins.
                    if (string.Compare(name, d.Name, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        return d;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Disposes.
        /// </summary>
        /// <param name="disposing">If set to <c>true</c> [disposing].</param>
        protected virtual void DisposeMain(bool disposing)
        {
            //Shut it down
            CloseInterfaces();

            //Clean up managed objects
            if (disposing)
            {
                _lastImageCaptured?.Dispose();
                // Unhooks the capture event so a late callback cannot reach a disposed control.
                if (_snapShotCapture != null)
                {
                    _snapShotCapture.CaptureDone -= SnapShotCapture_CaptureDone;
                }
            }
        }

        protected void GetAllSupported24BppVideoFormats()
        {
            if (_captureFilter != null)
            { 
                var dsUtils = new DsUtils();
                IPin pin;

                if (dsUtils.GetPin(_captureFilter, PinDirection.Output, 0, out pin) == HRESULT_S_OK)
                {
                    try
                    {
                        int hr = pin.EnumMediaTypes(out var mediaTypeEnum);
                        if (hr == HRESULT_S_OK)
                        {
                            try
                            {
                                SupportedVideoFormats.Clear();

                                mediaTypeEnum.Reset();

                                // Fetches one media type at a time; the fetched-count pointer is
                                // passed as zero, so only the return code shows whether an entry
                                // came back.
                                nint[] mediaTypePtrArray = new nint[1];
                                nint fetched = IntPtr.Zero;
                                VideoFormatInfo videoFormatInfo = null;
                                while (mediaTypeEnum.Next(1, mediaTypePtrArray, fetched) == HRESULT_S_OK)
                                {
                                    AMMediaType mediaType = null;
                                    try
                                    {
                                        if (mediaTypePtrArray[0] != IntPtr.Zero)
                                        {
                                            mediaType = (AMMediaType)Marshal.PtrToStructure(mediaTypePtrArray[0], typeof(AMMediaType));

                                            VideoInfoHeader videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(mediaType.formatPtr, typeof(VideoInfoHeader));

                                            //Only include formats of pixels with 24 bits in it.
                                            if (videoInfoHeader.BmiHeader.BitCount == SUPPORTED_BITS_PER_PIXEL)
                                            {
                                                videoFormatInfo = new VideoFormatInfo(mediaType, videoInfoHeader);
                                                SupportedVideoFormats.Add(videoFormatInfo);
                                            }
                                            else
                                            {
                                                FreeMediaType(ref mediaType);
                                            }
                                        }
                                    }
                                    catch (Exception)
                                    {
                                        // The media type is freed here only on failure; once it is
                                        // wrapped in a VideoFormatInfo the wrapper owns it.
                                        if (videoFormatInfo != null)
                                        {
                                            GC.SuppressFinalize(videoFormatInfo);
                                        }
                                        if (mediaType != null)
                                        {
                                            FreeMediaType(ref mediaType);
                                        }
                                        else
                                        {
                                            ShowInformation(Resources.Video_AM_MEDIA_TYPE_Leaked, 0, string.Empty);
                                        }
                                        throw;
                                    }
                                    finally
                                    {
                                        if (mediaTypePtrArray[0] != IntPtr.Zero)
                                        {
                                            Marshal.FreeCoTaskMem(mediaTypePtrArray[0]);
                                            mediaTypePtrArray[0] = IntPtr.Zero;
                                        }
                                    }
                                }
                            }
                            finally
                            {
                                Marshal.ReleaseComObject(mediaTypeEnum);
                            }
                        }
                    }
                    catch
                    {
                        for (int i = 0; i < SupportedVideoFormats.Count; ++i)
                        {
                            SupportedVideoFormats[i].Dispose();
                        }
                        throw;
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(pin);
                    }
                }
            }
        }

        protected virtual void SetCapture(bool captureOn)
        {
            lock(_captureLock)
            {
                _captureOn = captureOn;
                if (SnapShotTimerUpdate != null)
                {
                    if (captureOn)
                    {
                        SnapShotTimerUpdate.Start();
                    }
                    else
                    {
                        SnapShotTimerUpdate.Stop();

                        if (_snapShotCapture != null)
                        {
                            _snapShotCapture.CaptureDone -= SnapShotCapture_CaptureDone;
                        }
                        _snapShotCapture = null;
                    }
                }
            }
        }
        #endregion

        #region Private,Helper functions

        protected System.Windows.Forms.Timer SnapShotTimerUpdate
        {
            get
            {
                if (_snapShotTimerUpdate == null)
                {
                    _snapShotTimerUpdate = new System.Windows.Forms.Timer();
                    _snapShotTimerUpdate.Tick += SnapShotTimerUpdate_Tick;
                    _snapShotTimerUpdate.Interval = _snapShotTimerInterval;
                }
                return _snapShotTimerUpdate;
            }
        }

        /// <summary>
        /// Sets the video resolution and rate of the filter
        /// </summary>
        /// <param name="videoResolutionIndex">Index of video resolution from selected list</param>
        /// <returns>Connecting media type if selected index is valid else it is the default AMMediaType</returns>
        private AMMediaType SetVideoResolution(int videoResolutionIndex)
        {
            var mediaType = new AMMediaType();
            mediaType.majorType = MediaType.Video;
            mediaType.subType = MediaSubType.RGB24;
            mediaType.formatType = FormatType.VideoInfo;

            // SupportedVideoFormats must already be filled; otherwise every index counts as out of
            // range and the device keeps its own format.
            if (videoResolutionIndex >= 0 && videoResolutionIndex < SupportedVideoFormats.Count)
            {
                var videoResolution = SupportedVideoFormats[videoResolutionIndex];
                int hresult = 0;
                object streamConfigObj = null;
                Guid pinCategory = PinCategory.Capture;
                Guid videoMediaType = MediaType.Video;
                Guid streamConfigGuid = typeof(IAMStreamConfig).GUID;
                // A return of 0 means the capture pin exposes IAMStreamConfig; any other result
                // skips setting the format without an error.
                if (_captureGraph.FindInterface(ref pinCategory, ref videoMediaType,
                                                _captureFilter, ref streamConfigGuid, out streamConfigObj) == 0)
                {
                    try
                    {
                        IAMStreamConfig streamConfig = streamConfigObj as IAMStreamConfig;
                        if (streamConfig != null)
                        {

                            hresult = streamConfig.SetFormat(videoResolution.MediaType);
                            if (hresult != 0)
                            {
                                Marshal.ThrowExceptionForHR(hresult);
                            }
                            // CurrentVideoFormat changes only after SetFormat succeeds.
                            CurrentVideoFormat = videoResolution;
                        }
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(streamConfigObj);
                    }
                }
            }

            return mediaType;
        }

        private void OnConnected()
        {
            Connected?.Invoke(this, EventArgs.Empty);
        }

        private void OnDisconnected()
        {
            Disconnected?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Create capture device using the name of the capture device passed in
        /// </summary>
        /// <returns>
        /// true if it succeeds, false if it fails.
        /// </returns>
        private bool CreateCaptureDevice(System.Runtime.InteropServices.ComTypes.IMoniker mon)
        {
            object capObj = null;

            try
            {
                // Bind Moniker to a filter object
                var guid = typeof(IBaseFilter).GUID;
                // The moniker is bound straight to IBaseFilter; this is what creates the device's
                // capture filter.
                mon.BindToObject(null, null, ref guid, out capObj);

                _captureFilter = (IBaseFilter)capObj;
                // Nulled after ownership passes to _captureFilter so the finally block does not
                // release the filter that is now in use.
                capObj = null;

                return true;
            }
            catch (Exception ex)
            {
                ShowInformation(Resources.Video_CouldNotCreateCaptureDevice,
                                27434, ex.Message);
                return false;
            }
            finally
            {
                if (capObj != null)
                {
                    Marshal.ReleaseComObject(capObj);
                }
            }
        }

        /// <summary>
        /// Get DirectShow interface pointers from capture graph
        /// </summary>
        /// <returns>true if it succeeds, false if it fails.</returns>
        private bool GetInterfaces()
        {
            try
            {
                // The control, media event and video window interfaces are all casts of the one
                // filter graph object, so they share its lifetime.
                _graphBuilder = (IGraphBuilder)(new FilterGraph());
                _captureGraph = (ICaptureGraphBuilder2)(new CaptureGraphBuilder2());
                _sampleGrabber = (ISampleGrabber)(new SampleGrabber());
                _mediaControl = (IMediaControl)_graphBuilder;
                _videoWindow = (IVideoWindow)_graphBuilder;
                _mediaEvent = (IMediaEventEx)_graphBuilder;
                _baseGrabFilter = (IBaseFilter)_sampleGrabber;

                return true;
            }
            catch (Exception ex)
            {
                ShowInformation(Resources.Video_FailedGetInterfaces,
                                27435, ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Stop the Graph.
        /// </summary>
        private void StopGraph()
        {
            // Holds the same lock as SetCapture so a capture switch cannot run in the middle of
            // teardown.
            lock (_captureLock)
            {
                try
                {
                    // Checks the backing field so stopping never creates the timer through the
                    // lazy property.
                    if (_snapShotTimerUpdate != null)
                    {
                        SnapShotTimerUpdate.Stop();
                    }

                    //Stop capture
                    if (_mediaControl != null)
                    {
                        _mediaControl.Stop();
                        _mediaControl = null;
                    }

                    if (_mediaEvent != null)
                    {
                        // Detaches the notify window first so no WM_GRAPHNOTIFY arrives for a
                        // graph that is being torn down.
                        _mediaEvent.SetNotifyWindow(IntPtr.Zero, NativeMethods.WM_GRAPHNOTIFY, IntPtr.Zero);
                        _mediaEvent = null;
                    }

                    // Remove filters from the graph
                    if (_videoWindow != null)
                    {
                        // The video window is hidden and unparented before the graph is released
                        // so the renderer window does not stay on livePanel.
                        _videoWindow.put_Visible(NativeMethods.OAFALSE);
                        _videoWindow.put_Owner(IntPtr.Zero);
                        _videoWindow = null;
                    }

                    // _baseGrabFilter is the same object as _sampleGrabber cast to another
                    // interface, so it is only cleared here and released once through
                    // _sampleGrabber.
                    _baseGrabFilter = null;
                    if (_sampleGrabber != null)
                    {
                        Marshal.ReleaseComObject(_sampleGrabber);
                        _sampleGrabber = null;
                    }

                    if (_captureGraph != null)
                    {
                        Marshal.ReleaseComObject(_captureGraph);
                        _captureGraph = null;
                    }

                    if (_graphBuilder != null)
                    {
                        Marshal.ReleaseComObject(_graphBuilder);
                        _graphBuilder = null;
                    }

                    if (_captureFilter != null)
                    {
                        Marshal.ReleaseComObject(_captureFilter);
                        _captureFilter = null;
                    }

                    _videoInfoHeader = null;
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                                 14400,
                                                 Resources.StopGraphFailed, ex, false);
                }

                // The name is cleared and Disconnected raised even when teardown threw, so
                // listeners always see the camera as gone.
                _cameraName = string.Empty;

                OnDisconnected();
            }
        }

        private void CloseInterfaces()
        {
            StopGraph();

            try
            {
                ClearCaptureDevices();
            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
                                             14401,
                                             Resources.ClearCaptureDevicesFailed, ex, false);
            }
        }

        private void ClearCaptureDevices()
        {
            if (_captureDevices != null)
            {
                foreach (object dev in _captureDevices)
                {
                    DsDevice device = dev as DsDevice;
                    // Every entry is assumed to be a DsDevice; the list is built only by
                    // GetDevicesOfCat or left empty.
                    device.Dispose();
                }
                _captureDevices = null;
            }
        }

        private bool SetupGraph(bool isStartupFromInstrument = false)
        {
            string errMsg = string.Empty;
            ushort errCode = 0;
            try
            {
                // errMsg and errCode are updated before each step so the catch block reports the
                // step that failed.
                errMsg = Resources.Video_SetFilterGraph;
                errCode = 27427;

                {
                    // The capture graph builder must be tied to the filter graph before any
                    // RenderStream call can place filters into it.
                    int hr = _captureGraph.SetFiltergraph(_graphBuilder);
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                errMsg = Resources.Video_AddCaptureFilter;
                errCode = 27422;

                {
                    int hr = _graphBuilder.AddFilter(_captureFilter, "Ds.NET Video Capture Device");
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                // Fills SupportedVideoFormats before SetVideoResolution reads it, so a startup
                // with this flag can apply a saved format index.
                if (isStartupFromInstrument)
                {
                    GetAllSupported24BppVideoFormats();
                }

                //Set media type of capture device
                AMMediaType vidType = SetVideoResolution(_currentVideoFormatIndex);

                errMsg = Resources.Video_SetMediaType;
                errCode = 27424;

                //Set video & rate
                {
                    // The grabber's media type has to be set before it is connected by
                    // RenderStream below, or the pins may agree on a format other than RGB24.
                    int hr = _sampleGrabber.SetMediaType(vidType);
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                errMsg = Resources.Video_AddGrabber;
                errCode = 27425;

                //Add Base grabber filter to graph
                {
                    int hr = _graphBuilder.AddFilter(_baseGrabFilter, "Ds.NET Grabber");
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                errMsg = Resources.Video_RenderStream;
                errCode = 27430;

                //Connect preview pin
                {
                    var DSGuidCapturePreview = PinCategory.Preview;
                    var DSGuidCaptureVideo = MediaType.Video;
                    // Null source and sink filters let the capture graph builder add whatever
                    // renderer the preview pin needs.
                    int hr = _captureGraph.RenderStream(ref DSGuidCapturePreview,
                                                        ref DSGuidCaptureVideo,
                                                        _captureFilter, null, null);
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                errMsg = Resources.Video_RenderStreamGrabber;
                errCode = 27436;

                //Show pin
                {
                    // The capture pin is routed through the sample grabber, while the preview pin
                    // above goes straight to a renderer, so snapshots and the live picture come
                    // from separate streams.
                    var DSGuidCapturePreview = PinCategory.Capture;
                    var DSGuidCaptureVideo = MediaType.Video;
                    int hr = _captureGraph.RenderStream(ref DSGuidCapturePreview, ref DSGuidCaptureVideo,
                                                        _captureFilter, null, _baseGrabFilter);
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                errMsg = Resources.Video_UnknownGrabberMediaFormat;
                errCode = 27437;

                //Sets the video info of the capture device
                {
                    // Reuses vidType for the connected type; the requested type built by
                    // SetVideoResolution is only what was asked for, while the connected type is
                    // what the pins agreed on after RenderStream.
                    vidType = new AMMediaType();
                    int hr = _sampleGrabber.GetConnectedMediaType(vidType);
                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);

                    // Without a VIDEOINFOHEADER block the snapshot code has no width, height or
                    // bit count to read frames with, so the graph is refused here instead of
                    // failing on the first capture.
                    if ((vidType.formatType != FormatType.VideoInfo) ||
                        (vidType.formatPtr == IntPtr.Zero))
                    {
                        //Unable to display the Video Resolution before playing, please update driver
                        ShowInformation(errMsg, errCode);
                        return false;
                    }

                    // Copies the connected format header into a managed object so the grabbed
                    // frame size and layout stay known after the native format block is freed just
                    // below.
                    _videoInfoHeader = (VideoInfoHeader)Marshal.PtrToStructure(vidType.formatPtr, typeof(VideoInfoHeader));

                    //Free resource used to get information of the capture device
                    Marshal.FreeCoTaskMem(vidType.formatPtr);
                    // Zeroes the pointer after freeing it so no later free of this media type can
                    // release the same block a second time.
                    vidType.formatPtr = IntPtr.Zero;
                }

                errMsg = Resources.Video_SetUpSamplegrabber;
                errCode = 27438;

                //Set up the sample grabber
                {
                    // With buffering off and one-shot off, frames reach the grabber only through
                    // the callback that SnapShotCapture installs.
                    int hr = _sampleGrabber.SetBufferSamples(false);
                    // SetOneShot runs only if SetBufferSamples succeeded; the check below rethrows
                    // whichever call failed.
                    if (hr == 0)
                        hr = _sampleGrabber.SetOneShot(false);

                    if (hr < 0) Marshal.ThrowExceptionForHR(hr);
                }

                return true;
            }
            catch (Exception ex)
            {
                if (ex is System.Runtime.InteropServices.COMException comEx)
                {
                    ShowInformation(errMsg, errCode,
                                    ex.Message, comEx.ErrorCode);
                }
                else
                {
                    ShowInformation(errMsg, errCode,
                                    ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Set up video window
        /// </summary>
        /// <returns>true if it succeeds, false if it fails.</returns>
        private bool SetupVideoWindow()
        {
            try
            {
                // Set the video window to be a part of the main app

                {
                    // Puts the renderer window inside livePanel; WS_CHILD below keeps it clipped
                    // to that panel.
                    var hr = _videoWindow.put_Owner(livePanel.Handle);
                    if (hr < 0)
                    {
                        Marshal.ThrowExceptionForHR(hr);
                    }
                }

                {
                    int WindowStyle = (int)(NativeMethods.tagWindowStyle.WS_CHILD | NativeMethods.tagWindowStyle.WS_CLIPCHILDREN);

                    var hr = _videoWindow.put_WindowStyle(WindowStyle);
                    if (hr < 0)
                    {
                        Marshal.ThrowExceptionForHR(hr);
                    }
                }

                // Size is set before the window is made visible so the first frame does not appear
                // at the renderer's default size.
                ResizeVideoWindow();

                //Make the video window visible, now that it is set on the control
                {
                    int hr = _videoWindow.put_Visible(NativeMethods.OATRUE);
                    if (hr < 0)
                    {
                        Marshal.ThrowExceptionForHR(hr);
                    }
                }

                //Get the graphical event
                {
                    // Graph events are posted to this control's handle and picked up in WndProc.
                    var hr = _mediaEvent.SetNotifyWindow(this.Handle, NativeMethods.WM_GRAPHNOTIFY, IntPtr.Zero);
                    if (hr < 0)
                    {
                        Marshal.ThrowExceptionForHR(hr);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                if (ex is System.Runtime.InteropServices.COMException comEx)
                {
                    ShowInformation(Resources.Video_FailedSetUpVideoWindow,
                                    27439, ex.Message, comEx.ErrorCode);
                }
                else
                {
                    ShowInformation(Resources.Video_FailedSetUpVideoWindow,
                                    27439, ex.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Resize the video preview window to take the whole size of the control.
        /// </summary>
        private void ResizeVideoWindow()
        {
            if (_videoWindow != null)
            {
                // Uses the client rectangle of the whole control, so the video covers the full
                // control area.
                var rc = this.ClientRectangle;

                _videoWindow.SetWindowPosition(0, 0, rc.Right, rc.Bottom);
            }
        }

        /// <summary>
        /// Capture the events. This method is directshow event of the graph that is created once we specify window handle of our control
        /// </summary>
        private void OnGraphNotify()
        {
            int hr;
            do
            {
                DsEvCode code;
                nint evParam1, evParam2;

                // A timeout of 0 polls without blocking; when the queue is empty GetEvent returns
                // a failure code and the loop ends.
                hr = _mediaEvent.GetEvent(out code, out evParam1, out evParam2, 0);
                if (hr < 0)
                {
                    break;
                }

                // Free the event data.
                hr = _mediaEvent.FreeEventParams(code, evParam1, evParam2);
            } while (hr == 0);
        }

        /// <summary>
        /// Event handling of Resize of form to set the video window again.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void VideoCaptureControl_Resize(object sender, EventArgs e)
        {
            ResizeVideoWindow();
        }

        private void ShowPropertiesDialog()
        {
            ISpecifyPropertyPages pSpec;
            DsCAUUID cauuid;
            cauuid = new DsCAUUID();
            try
            {
                // Get property page to show
                pSpec = _captureFilter as ISpecifyPropertyPages;
                if (pSpec == null)
                {
                    return;
                }

                object[] pDev = new object[1];
                pDev[0] = _captureFilter;
                int hr = pSpec.GetPages(out cauuid);

                // Get IUnknown for the filter
                Guid[] pGuid = new Guid[cauuid.cElems];
                for (int i = 0; i < cauuid.cElems; i++)
                {
                    // Steps through the native GUID array; each step moves by the size of a GUID.
                    IntPtr ptrGuidi = new IntPtr((long)cauuid.pElems + (Marshal.SizeOf(typeof(Guid)) * i));
                    pGuid[i] = (Guid)Marshal.PtrToStructure(ptrGuidi, typeof(Guid));
                }

                // Show the property page
                hr = NativeMethods.OleCreatePropertyFrame(Handle, 30, 30, null, 1, pDev, cauuid.cElems,
                                         pGuid, 0, 0, IntPtr.Zero);

            }
            catch (Exception ex)
            {
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Warning,
                                           14402,
                                           Resources.FailShowProperties, ex, true, false);
            }
            finally
            {
                // The GUID array from GetPages is allocated by COM and must be freed here, even if
                // showing the pages failed.
                if (cauuid.pElems != IntPtr.Zero)
                    Marshal.FreeCoTaskMem(cauuid.pElems);
            }
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="VideoCaptureControl"/> and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            // Graph teardown runs whether or not disposing is true, because the COM objects are
            // not managed resources.
            DisposeMain(disposing);
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoCaptureControl));
            this.informationLabel = new System.Windows.Forms.Label();
            this.livePanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // informationLabel
            // 
            this.informationLabel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.informationLabel, "informationLabel");
            this.informationLabel.Name = "informationLabel";
            // 
            // livePanel
            // 
            this.livePanel.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.livePanel, "livePanel");
            this.livePanel.Name = "livePanel";
            // 
            // VideoCaptureControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.informationLabel);
            this.Controls.Add(this.livePanel);
            this.Name = "VideoCaptureControl";
            this.Load += new System.EventHandler(this.VideoCaptureControl_Load);
            this.Resize += new System.EventHandler(this.VideoCaptureControl_Resize);
            this.ResumeLayout(false);

        }
        #endregion

        #region Fields for Component Designer
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label informationLabel;
        private System.Windows.Forms.Panel livePanel;
        #endregion
    }
}
