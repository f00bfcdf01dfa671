using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;


using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Utils;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using static CalroVex.Utils.MainApp;


namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    /// <summary>
    /// Helper class to provide time lapse image recording from the microscope
    /// </summary>
    internal class TimeLapseImageRecorder : IMicroscopeRecorder, ITimeLapseRecording, ITimeLeftSupport
    {
        #region Private Data
        private const ushort TimeLapseImageCaptureStarted = 35452;
        private const ushort TimeLapseImageCaptureComplete = 35455;

        /// <summary>
        /// Guards LastImage between the camera thread in RecordImage and the timing helper saving
        /// images.
        /// </summary>
        private readonly object _key = new object();
        #endregion

        
        #region Private Properties
        private Image LastImage { get; set; }
        private ImageFormat ImageFormat { get; set; }
        private TimeLapseRecordingHelper RecordingHelper { get; set; }
        private IImageFileHandler FileNameSupport { get; set; }
        private TimeLeftDisplayHandler TimeLeftDisplay { get; set; }
        private IScalarAccessor ScalarsOut { get; set; }
        /// <summary>
        /// Write-only; the output scalar shared with the owning recorder holds the status.
        /// </summary>
        private MicroscopeVideoRecordingStatus Status { set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeVideoRecordingStatus, (int) value); } }
        private int ImageNumber { get; set; }
        private MicroscopeAccessory Microscope { get; set; }
        #endregion


        #region Construction
        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="imageFormat">The direct image format to use</param>
        /// <param name="fileNameSupport">Interface for managing file names</param>
        /// <param name="microscope">The microscope</param>
        /// <param name="scalarsOut">Interface for output scalars</param>
        public TimeLapseImageRecorder(ImageFormat imageFormat, IImageFileHandler fileNameSupport, MicroscopeAccessory microscope, IScalarAccessor scalarsOut)
        {
            ImageFormat = imageFormat;
            FileNameSupport = fileNameSupport;
            ScalarsOut = scalarsOut;
            FileDefinitions = new List<ImageFileInformation>();
            Microscope = microscope;
        }
        #endregion


        #region IMicroscopeRecorder Members
        /// <summary>
        /// Returns constant true because this is the images recorder implementation
        /// </summary>
        public bool StoringIndividualImages => true;

        /// <summary>
        /// The frame count of the recorded output file
        /// </summary>
        public int StoredFrameCount
        {
            // The count lives in an output scalar, so the owner's cached count comes from the same
            // value.
            get { return ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeFrameCount); }
            protected set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeFrameCount, value); }
        }

        /// <summary>
        /// The time that recording started
        /// </summary>
        public DateTime CaptureStartTime { get; private set; }

        /// <summary>
        /// The length of the recording (zero for continuous recording)
        /// </summary>
        public double RecordingLength { get; set; }

        /// <summary>
        /// Indicates a metadata provider which can store information about recordings
        /// including the image files. Set to null to disable storing metadata on
        /// produced files.
        /// </summary>
        public IMicroscopeMetadata MetadataWriter { get; set; }

        /// <summary>
        /// The file association of the file created
        /// </summary>
        public ImageFileInformation.ImageFileAssociation FileAssociation { get; set; }

        /// <summary>
        /// A list of file definitions of the recorded images
        /// </summary>
        /// <remarks>
        /// The "Index" member of the file definition will indicate the step'd image index
        /// only if three-dimensional stacking was used.
        /// </remarks>
        public List<ImageFileInformation> FileDefinitions { get; protected set; }

        /// <summary>
        /// Event to notify when the recording has stopped
        /// </summary>
        public event EventHandler RecordingStopped;

        /// <summary>
        /// Event to notify when the recording has failed
        /// </summary>
        public event EventHandler<VideoFileFailEventArgs> RecordingFailed;

        /// <summary>
        /// Starts recording
        /// </summary>
        public void StartRecording()
        {
            if (RecordingHelper != null)
            {
                // A restart stops and throws away any earlier timing helper, so two helpers never
                // save images at the same time.
                RecordingHelper.StopRecording();
                RecordingHelper.Dispose();
            }

            // Reset the image number and recorder
            ImageNumber = 0;
            // The helper calls back through ITimeLapseRecording, which decides when images are
            // stored.
            RecordingHelper = new TimeLapseRecordingHelper(this);

            // Notify that the capture has started
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, TimeLapseImageCaptureStarted,
                Resources.TimeLapseImageCaptureStarted, null);

            // Show the time left for the recording
            DisposeTimeLeftDisplay();
            // With a recording length of 0 (continuous) the countdown starts at 0.
            TimeLeftDisplay = new TimeLeftDisplayHandler(this, DateTime.UtcNow, (int) Math.Ceiling(RecordingLength));
            TimeLeftDisplay.Start();

            // Status is set before timing starts so the first frame is taken as recording.
            Status = MicroscopeVideoRecordingStatus.Recording;

            // Start the timing
            RecordingHelper.StartRecording();
        }

        /// <summary>
        /// Stops recording
        /// </summary>
        /// <param name="notificationMessageFormat">Message to display at the end</param>
        /// <param name="notificationNumber">Optional message number to include in the message</param>
        public void StopRecording(string notificationMessageFormat, ushort notificationNumber)
        {
            // Saved for RecordingComplete, which reports with this message and number once the
            // helper finishes.
            StopNotificationMessageFormat = notificationMessageFormat;
            StopNotificationNumber = notificationNumber;
            if (RecordingHelper != null)
            {
                RecordingHelper.StopRecording();
            }
            else
            {
                // With no helper there is nothing to finish, so the stop event is raised at once
                // and the completion notice is skipped.
                OnRecordingStopped();
            }
        }

        /// <summary>
        /// Records an image stream
        /// </summary>
        /// <param name="bitmap">The image to record. This method should clone the
        /// image synchronously, if it needs a copy of it what it can store. The caller
        /// will dispose of the image on return from this method</param>
        /// <param name="frameId">An internal frame id to help with synchronisation</param>
        public string RecordImage(Bitmap bitmap, ulong frameId)
        {
            // Get the processed clone of the image
            var clone = ImageHelper.Clone8BppGrayScaleImage(bitmap);

            // Store it for recording
            lock (_key)
            {
                // Dispose of the old last image
                LastImage?.Dispose();
                // Only the newest frame is kept; earlier frames that were not stored by the next
                // interval are disposed.
                LastImage = clone;

                // Notify the recording engine
                RecordingHelper?.FrameReceived();
            }

            return string.Empty;
        }
        #endregion


        #region ITimeLeftSupport Members
        /// <summary>
        /// The amount of time left in this status, in seconds
        /// </summary>
        public int StatusTimeLeft
        {
            get { return ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscopeRecordingTimeLeft); }
            set { ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscopeRecordingTimeLeft, value); }
        }

        /// <summary>
        /// The amount of time taken in this status, in seconds
        /// </summary>
        public int StatusTimeTaken { get; set; }
        #endregion


        #region ITimeLapseRecording Members
        /// <summary>
        /// The delay between images. Set to 0 for "use exposure time"
        /// </summary>
        public double TimeBetweenImages { get; set; }

        /// <summary>
        /// The illumination helper to use for this time lapse recording, or null if
        /// the interface should not be used
        /// </summary>
        public IIlluminationHelper IlluminationHelper { get; set; }

        /// <summary>
        /// Creates the file on disk where data will be stored as needed. All failures
        /// of the recording should be triggered by an exception to help (the recording
        /// will not attempt to save on failure)
        /// </summary>
        public void CreateRecordingFile()
        {
            // Remember when we started
            CaptureStartTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Stores the last recorded image. If this interface is not used then the recording
        /// code will always stop as soon as it has a new image available.
        /// </summary>
        public void StoreLastImage()
        {
            lock (_key)
            {
                // Store the image we have in the recording (if one)
                if (LastImage != null)
                {
                    // The lock is re-entrant, so StoreImage can take it again on this thread.
                    StoreImage(LastImage);
                }
            }
        }

        /// <summary>
        /// Called when the recording is complete to allow the sub-classes to close
        /// files, store metadata or send notifications
        /// </summary>
        public void RecordingComplete()
        {
            DisposeTimeLeftDisplay();
            // A nonzero stop number means an external stop: its message format gets an empty first
            // argument and the frame count as the second.
            MainAppNotify.NotifyNoDialog(NotificationLevel.Info, StopNotificationNumber > 0 ? StopNotificationNumber : TimeLapseImageCaptureComplete,
                StopNotificationNumber > 0 ? string.Format(StopNotificationMessageFormat, string.Empty, StoredFrameCount) : string.Format(Resources.TimeLapseImageCaptureComplete, StoredFrameCount), null);
            OnRecordingStopped();

        }
        #endregion


        #region IDisposable Members
        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            if (RecordingHelper != null)
            {
                // No stop notification message is set here, so any completion the helper raises
                // uses number 0 and the default message.
                RecordingHelper.StopRecording();
                RecordingHelper.Dispose();
            }

            // Dispose of the last image
            if (LastImage != null)
            {
                LastImage.Dispose();
                LastImage = null;
            }
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Logic to store the received image from above
        /// </summary>
        /// <param name="image">The image to store</param>
        private void StoreImage(Image image)
        {
            lock (_key)
            {
                if (image != null)
                {
                    // Create filename
                    ImageFileInformation fileInfo = FileNameSupport.AddImageFile(ImageFormat, FileAssociation, ImageNumber);
                    // ImageNumber is read before the increment below, so file names and indexes
                    // start at 0.
                    fileInfo.Index = ImageNumber;
                    fileInfo.ObjectiveCalibrationValue = Microscope.ObjectiveCalibrationValue;
                    // Only the name format is set here; the index is filled into it wherever the
                    // file name is built.
                    fileInfo.FileNameWithNumberFormat = Resources.TimeLapseFileAndImageName;

                    // Store it
                    try
                    {
                        // Always increment!
                        ImageNumber++;

                        // Write image to file
                        image.Save(fileInfo.FileName, ImageFormat);

                        // Immediately add it to the file definitions so if we bail it is still recorded
                        FileDefinitions.Add(fileInfo);

                        // Add any metadata if we have somewhere it can go
                        if (MetadataWriter != null)
                        {
                            string error = MetadataWriter.StoreMetadata(fileInfo.FileName, String.Empty,
                                fileInfo.Index);
                            if (!String.IsNullOrEmpty(error))
                            {
                                // A metadata error is reported but the image is still counted,
                                // since the file is already saved.
                                OnRecordingFailed(new VideoFileFailEventArgs() {ErrorMessage = error});
                            }
                        }

                        fileInfo.RecordingStopped();

                        // Increment the stored frame count
                        StoredFrameCount++;
                    }
                    catch (Exception ex)
                    {
                        // A failed save still uses up an image number, so later files never reuse
                        // a name.
                        OnRecordingFailed(new VideoFileFailEventArgs() {Exception = ex});
                    }
                }
            }
        }

        /// <summary>
        /// The notification number to show for the end of the recording
        /// </summary>
        protected ushort StopNotificationNumber { get; set; }

        /// <summary>
        /// The message to show for the end of the recording
        /// </summary>
        protected string StopNotificationMessageFormat { get; set; }

        /// <summary>
        /// To send an event to notify into the external world
        /// </summary>
        private void OnRecordingStopped()
        {
            RecordingStopped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// To send an event to notify into the external world
        /// </summary>
        private void OnRecordingFailed(VideoFileFailEventArgs e)
        {
            RecordingFailed?.Invoke(this, e);
        }

        /// <summary>
        /// Disposes of the time left helper if it was created
        /// </summary>
        protected void DisposeTimeLeftDisplay()
        {
            if (TimeLeftDisplay != null)
            {
                TimeLeftDisplay.Dispose();
                TimeLeftDisplay = null;
            }
        }
        #endregion
    }
}
