/*
 * A time-lapse recorder that keeps only the newest camera frame and leaves timing to a
 * TimeLapseRecordingHelper. RecordImage copies each incoming frame into a buffer under a lock and
 * signals the helper. The helper's thread calls StoreLastImage at each interval to write that
 * buffer into the file opened by CreateRecordingFile. At the end it calls RecordingComplete, which
 * stops recording through the base class.
 */
using System.Drawing;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal class TimeLapseVideoRecorder : SimpleRecorder, ITimeLapseRecording
    {
		/// <summary>
		/// Guards LastImageBuffer between the camera thread in RecordImage and the helper thread in
		/// StoreLastImage.
		/// </summary>
		private readonly object _key = new object();

		private VideoImage LastImageBuffer { get; set; }
        private TimeLapseRecordingHelper RecordingHelper { get; set; }

        #region Construction

        public TimeLapseVideoRecorder(bool compressed, int width, int height, int frameRate, IImageFileHandler fileNameSupport,
            MicroscopeAccessory microscope, MicroscopeVideoFormat videoFormat, IScalarAccessor scalarsIn, IScalarAccessor scalarsOut)
            : base(compressed, width, height, frameRate, fileNameSupport, microscope, videoFormat, scalarsIn, scalarsOut)
        {
        }

        #endregion

        #region External recording control

        protected override string DisplayName
        {
            get
            {
                return Resources.MicroscopeTimeLapse;
            }
        }

        public override void StartRecording()
        {
            // Just for safety
            if (RecordingHelper != null)
            {
                // A previous helper's capture thread is ended and its events closed before a new
                // helper is made.
                RecordingHelper.StopRecording();
                RecordingHelper.Dispose();
            }

            // Initialise display
            StartTimeLeftDisplay();

            // Create recording helper
            RecordingHelper = new TimeLapseRecordingHelper(this);

            // Start recording
            RecordingHelper.StartRecording();
        }

        public override void StopRecording(string notificationMessageFormat, ushort notificationNumber)
        {
            // Stored before the helper is stopped, so RecordingComplete, which runs as the
            // helper's thread ends, shows the caller's message.
            StopNotificationMessageFormat = notificationMessageFormat;
            StopNotificationNumber = notificationNumber;

            if (RecordingHelper != null)
            {
                RecordingHelper.StopRecording();
            }
            base.StopRecording(notificationMessageFormat, notificationNumber);   
        }


		public override string RecordImage(Bitmap bitmap, ulong frameId)
		{
			// The copy is made outside the lock, so the camera thread holds it only to swap
			// buffers; an unstored older buffer is disposed, keeping only the newest frame.
			VideoImage newLastImage = CopyImageToBuffer(bitmap, frameId);

			lock(_key)
			{
				if (LastImageBuffer != null)
				{
					LastImageBuffer.Dispose();
				}
				LastImageBuffer = newLastImage;
				// Inform the timer/recording helper that the frame has been received
				if (RecordingHelper != null)
				{
					RecordingHelper.FrameReceived();
				}
			}

			return string.Empty;
		}

		#endregion
		
		#region ITimeLapseHelper Members

        public double TimeBetweenImages { get; set; }

        public IIlluminationHelper IlluminationHelper { get; set; }

        public void CreateRecordingFile()
        {
            AddVideoFile(MicroscopeVideoRecordingType.TimeLapseVideo, string.Empty);
            CreateRecordingFile(FileDefinition.FileName);
        }

        public void StoreLastImage()
        {
			lock(_key)
			{
				if (LastImageBuffer != null)
				{
					bool imageUsed;
					// When the image is not used, the buffer stays and may be stored again at the
					// next interval.
					string errorMessage = StoreImage(LastImageBuffer, 1, out imageUsed);
					if (!string.IsNullOrEmpty(errorMessage))
					{
						OnRecordingFailed(new VideoFileFailEventArgs() { ErrorMessage = errorMessage });
					}
					else
					{
						if (imageUsed)
						{
							// Clear the buffer now it's been saved
							LastImageBuffer = null;
						}
					}
				}
			}
        }

        /// <summary>
        /// A StopNotificationNumber above zero means an outside stop set it, so its message is
        /// shown; otherwise the completed message and 35455 are used.
        /// </summary>
        public void RecordingComplete()
        {
            // We may have had a stop called by outside world before end - in this case show the message
            StopRecording(StopNotificationNumber > 0 ? StopNotificationMessageFormat : Resources.VideoCaptureCompleted, StopNotificationNumber > 0 ? StopNotificationNumber : (ushort)35455);
        }

        #endregion

        #region Dispose

        public override void Dispose()
        {
            // Safety dispose - try explicit stop first
            if (RecordingHelper != null)
            {
                // The helper is stopped before the buffer is disposed, so its thread is no longer
                // storing images when the buffer goes away.
                RecordingHelper.StopRecording();
                RecordingHelper.Dispose();
            }

            if (LastImageBuffer != null)
            {
                LastImageBuffer.Dispose();
                LastImageBuffer = null;
            }

            base.Dispose();
        }

        #endregion
    }
}
