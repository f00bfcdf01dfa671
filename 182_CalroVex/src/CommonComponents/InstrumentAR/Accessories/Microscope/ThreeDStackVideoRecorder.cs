/*
 * Records a microscope 3D stack on a worker thread by stepping the piezo through evenly spaced
 * positions between the initial and final location. At each position it turns frame recording on
 * until the base recorder signals that the step's frames are stored. Each stack is written to its
 * own video file, with a pause between stacks. The piezo positions and per-step frame counts
 * gathered for a stack are written as metadata for that file. StartRecording launches the thread,
 * and StopRecording sets a shared event that every wait in the loop watches, then joins the
 * thread; completion or failure is reported through the base class events.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.InstrumentARComms;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope
{
    internal class ThreeDStackVideoRecorder : SimpleRecorder
	{
		#region Constants / Internal state

	    /// <summary>
	    /// Shared stop signal: StartRecording resets it, StopRecording sets it, and each settling,
	    /// frame and between-stack wait checks it, so a stop ends the current wait at once.
	    /// </summary>
	    private readonly ManualResetEvent _stopRecordingRequested = new ManualResetEvent(false);
	    /// <summary>
	    /// Actual piezo readings, one per step that reached recording; replaced at the start of
	    /// each stack and handed to the metadata writer together with _frameCounts.
	    /// </summary>
	    private List<double> _piezoPositions = new List<double>();
	    /// <summary>
	    /// Frames stored per step, taken as the change in StoredFrameCount across the step; a step
	    /// cut short by a stop also adds an entry, so this can hold one more entry than
	    /// _piezoPositions.
	    /// </summary>
	    private List<int> _frameCounts = new List<int>();

		#endregion

        #region External data access

        /// <summary>
        /// These getters read the input scalars on every access rather than caching them, so each
        /// use sees the current value.
        /// </summary>
        private int StackCount
        {
            get
            {
                return ScalarsIn.GetIntParameter(ARScalarIds.ArMicroscope3dStackCount);
            }
        }

        private double StepSize
        {
            get
            {
                return ScalarsIn.GetParameter(ARScalarIds.ArMicroscope3dStackStepSize);
            }
        }

        private double InitialLocation
        {
            get
            {
                return ScalarsIn.GetParameter(ARScalarIds.ArMicroscope3dStackInitialLocation);
            }
        }

        private double FinalLocation
        {
            get
            {
                return ScalarsIn.GetParameter(ARScalarIds.ArMicroscope3dStackFinalLocation);
            }
        }

        private double StepRecordingLength
        {
            get
            {
                return ScalarsIn.GetParameter(ARScalarIds.ArMicroscope3dStackStepRecordingLength);
            }
        }

        private double TimeBetweenStacks
        {
            get
            {
                return ScalarsIn.GetParameter(ARScalarIds.ArMicroscope3dStackTimeBetween);
            }
        }

        /// <summary>
        /// Both piezo delays are used as millisecond timeouts (cast to int for WaitOne); the
        /// initial delay applies to the first step of a stack, the step delay to every later step.
        /// </summary>
        private double StepPiezoDelay
        {
            get
            {
                return GetOption(ARScalarIds.ArMicroscopeStepPiezoDelay); 
            }
        }

        private double InitialPiezoDelay
        {
            get
            {
                return GetOption(ARScalarIds.ArMicroscopeInitialPiezoDelay);
            }
        }

        private Thread RecordingThread { get; set; }

        private ManualResetEvent StopRecordingRequested
        {
            get { return _stopRecordingRequested; }
        }

        private bool RecordingCompleting { get; set; }

        #endregion

        /// <summary>
        /// Zero-based here but stored one-based in the output scalar: setting 0 writes 1, and
        /// reading 1 returns 0.
        /// </summary>
        private int StackNumber
        {
            get
            {
                return ScalarsOut.GetIntParameter(ARScalarIds.ArMicroscope3dStackNumber) - 1;
            }
            set
            {
                ScalarsOut.SetIntParameter(ARScalarIds.ArMicroscope3dStackNumber, value + 1);
            }
        }

        #region Construction

        public ThreeDStackVideoRecorder(bool compressed, int width, int height, int frameRate,
            IImageFileHandler fileNameSupport, MicroscopeAccessory microscope, MicroscopeVideoFormat videoFormat,
            IScalarAccessor scalarsIn, IScalarAccessor scalarsOut)
            : base(compressed, width, height, frameRate, fileNameSupport, microscope, videoFormat, scalarsIn, scalarsOut)
        {
            // Publishes stack 1 in the output scalar before any recording starts.
            StackNumber = 0;
        }

		#endregion

		#region File access

		/// <summary>
		/// Adds a per-stack suffix to the file name only when more than one stack is configured,
		/// tags the definition with the stack index and keeps it in FileDefinitions, so every
		/// stack's file is listed.
		/// </summary>
		public void CreateRecordingFile(int stackIndex)
		{
			string stackText = StackCount > 1 ? ImageFileManagerHelper.GetThreeDStackAdditionalText(stackIndex) : string.Empty;
			AddVideoFile(MicroscopeVideoRecordingType.ThreeDStack, stackText);
			FileDefinition.Index = stackIndex;
			_fileDefinitions.Add(FileDefinition);
			CreateRecordingFile(FileDefinition.FileName);
		}

		#endregion
		
		#region External recording control

		protected override string DisplayName
        {
            get
            {
                return Resources.ThreeDStackRecordingType;
            }
        }

        /// <summary>
        /// Length of one stack only; StackCount and TimeBetweenStacks are not included.
        /// </summary>
        public override double RecordingLength
        {
            get
            {
                // Number of steps is determined by difference between initial and final location ad step size
                // This only makes sense if the step size is valid
                int stepCount = StepSize > 0 ? ((int)(Math.Abs(FinalLocation - InitialLocation) / StepSize)) + 1 : 1;
                // Example: initial 0, final 10, step 2.5 gives 10/2.5 = 4, plus 1 = 5 steps, and
                // 15 s at 3 s per step; a step of 3 truncates 3.33 to 3, giving 4 steps, and a
                // step size of zero or less counts as one step.
                return stepCount * StepRecordingLength;
            }
        }

        public override void StartRecording()
        {
            RecordingThread = new Thread(ThreeDStackRecording)
            {
                Name = "DHR Microscope 3D stack recorder"
            };
            // Reset before the thread starts so a stop left over from a previous run does not end
            // the new one immediately.
            StopRecordingRequested.Reset();
            RecordingThread.Start();
        }

        public override void StopRecording(string notificationMessageFormat, ushort notificationNumber)
        {
            // Stored before the event is set so RecordStack, which reads them after its loop ends,
            // closes the file with the caller's message and number.
            StopNotificationMessageFormat = notificationMessageFormat;
            StopNotificationNumber = notificationNumber;
            StopRecordingRequested.Set();
            if (RecordingThread != null)
            {
                // Blocks until the worker has closed the file and raised its completion or failure
                // event.
                RecordingThread.Join();
                RecordingThread = null;
            }
        }

        public override string RecordImage(Bitmap bitmap, ulong frameId)
        {
            // Frames arriving while Recording is false, between steps and during piezo moves and
            // settling, are dropped and yield an empty string.
            return Recording ? base.RecordImage(bitmap, frameId) : string.Empty;
        }

		#endregion
		
		#region External properties
		
		/// <summary>
		/// Gains one entry per stack file created by this instance.
		/// </summary>
		private readonly List<ImageFileInformation> _fileDefinitions = new List<ImageFileInformation>();
		public override List<ImageFileInformation> FileDefinitions
		{
			get { return _fileDefinitions; }
		}

		#endregion

		#region Dispose

		public override void Dispose()
        {
			// Closes the stop event owned by this class, then lets the base release its own
			// resources.
			_stopRecordingRequested.Close();
			base.Dispose();
        }

		#endregion

		#region Internal recording control

		/// <summary>
		/// Runs up to StackCount stacks and ends early when a stack returns an error message or a
		/// stop interrupts the wait between stacks. It then raises RecordingStopped or
		/// RecordingFailed with the last message, with RecordingCompleting true while the event
		/// runs. Exceptions other than out-of-memory are logged and reported as a failure;
		/// out-of-memory is rethrown.
		/// </summary>
		private void ThreeDStackRecording()
		{
            Recording = false;
            try
            {
				string errorMessage = string.Empty;
				// With StackCount 0 or less no stack is recorded and completion is reported
				// straight away.
				for (int stackIndex = 0 ;stackIndex < StackCount && string.IsNullOrEmpty(errorMessage); stackIndex++)
				{
					StackNumber = stackIndex;

					// The first stack starts at once; a stop during the gap before a later stack
					// breaks out with an empty message, so it is reported as a normal stop.
					if (stackIndex > 0 && !WaitForNextStack())
						break;

					errorMessage = RecordStack(stackIndex);
				}

                // notify outside world
                try
                {
                    RecordingCompleting = true;
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        OnRecordingStopped();
                    }
                    else
                    {
                        OnRecordingFailed(new VideoFileFailEventArgs() { ErrorMessage = errorMessage });
                    }
                    RecordingThread = null;
                }
                finally
                {
                    RecordingCompleting = false; 
                }
            }
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception ex)
            {
				MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 35447, "3d stack recording failed", ex);
                OnRecordingFailed(new VideoFileFailEventArgs() { Exception = ex });
            }
            finally
            {
                RecordingThread = null;
            }
        }

		/// <summary>
		/// Records one stack into its own file and returns the error message from the base
		/// StopRecording, which is empty on success. Each step turns recording off, moves the piezo
		/// and reads back its position, waits the settle delay, then turns recording on until
		/// AllFramesStored fires or a stop is requested. Example: initial 10, final 0, step 2.5
		/// gives sendAmount -2.5 and targets 10, 7.5, 5, 2.5 and 0.
		/// </summary>
		private string RecordStack(int stackIndex)
		{
			string errorMessage;
			double waitTime = InitialPiezoDelay;
			double targetPosition = InitialLocation;
			CreateRecordingFile(stackIndex);
	        InitializeRecordingValues();
	        StartTimeLeftDisplay();
			_piezoPositions = new List<double>();
			_frameCounts = new List<int>();
			// Example: 2 s per step at 25 fps gives 50 frames.
			ExpectedFrameCount = (int)(StepRecordingLength * Camera.FrameRate);
			RecordingAlreadyStopped = false;
			double sendAmount = InitialLocation < FinalLocation ? StepSize : -StepSize;
			// Index 0 is the stop event, so WaitAny returning 0 below means a stop and 1 means the
			// step's frames are stored.
			WaitHandle[] handles = new WaitHandle[] { StopRecordingRequested, AllFramesStored };
			bool requestedStop = false;
			do
			{
				int previousFrameCount = StoredFrameCount;
				// When the piezo position is set, any frames sent due to latency will not be recorded.
				Recording = false;
				double actualPosition;
				// The delay is waited once inside this call before the position is read back, and
				// again below before recording starts.
				ActualCommsError commsError = SetPiezoPositionAndWait(targetPosition, waitTime, out actualPosition);
				if (!commsError.IsNoError)
				{
					// A user abort is not logged, but it is still reported as a failure.
					if (!commsError.IsUserAborted)
					{
						MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 35447, string.Format("3d stack recording failed - set piezo {0} - fail {1}", targetPosition, commsError.DisplayText));
					}
                    OnRecordingFailed(new VideoFileFailEventArgs() { FailReason = new ActualCommsError(commsError.ErrorCode, string.Format(Resources.ThreeDStackFailedSetPiezoPosition, targetPosition.ToString("F2"), commsError.DisplayText), string.Empty) });
                    // requestedStop stays false here, so the file is closed below with the
                    // completed message.
                    break;
				}

				// Wait for piezo to settle
				if (StopRecordingRequested.WaitOne((int) waitTime))
				{
					// Requested stop
					requestedStop = true;
					// A stop seen inside SetPiezoPositionAndWait also ends up here because the
					// event stays set; the frame delta is normally zero since recording was off.
					_frameCounts.Add(StoredFrameCount - previousFrameCount);
					break; 
				}

				// Store data
				_piezoPositions.Add(actualPosition);

				// Reset event handle before starting
				AllFramesStored.Reset();

				// Get started
				FirstStoredFrame = LastStoredFrame = 0;
				// Recording is enabled only after settling and after the position has been stored,
				// so recorded frames match the stored position.
				Recording = true;

				// Wait for notempty frame buffer
				int handle = WaitHandle.WaitAny(handles);
				// Always switch off recording
				if (handle == 0)
				{
					requestedStop = true;
					_frameCounts.Add(StoredFrameCount - previousFrameCount);
					break;
				}
				
				// Turned off before the next move so that frames arriving in transit are not
				// recorded.
				Recording = false;
				_frameCounts.Add(StoredFrameCount - previousFrameCount);

				// Determine next target position for this stack
				targetPosition += sendAmount;
				// The loop continues until the next target passes the final location; the 0.00001
				// tolerance keeps the last position when repeated additions drift just past it,
				// and equal initial and final locations give exactly one step.
				waitTime = StepPiezoDelay;
			} while (InitialLocation < FinalLocation && targetPosition <= FinalLocation + 0.00001 || InitialLocation > FinalLocation && targetPosition >= FinalLocation - 0.00001);

            try
            {
                RecordingCompleting = true;
                // A user stop passes the caller's message and number; otherwise the completed
                // message and 35455 are used.
                errorMessage = StopRecording(requestedStop ? StopNotificationMessageFormat : Resources.VideoCaptureCompleted, requestedStop ? StopNotificationNumber : (ushort)35455, false);
            }
            finally
            {
                RecordingCompleting = false; 
            }
			return errorMessage;
		}

		/// <summary>
		/// Suspends background instrument work and the time-left display for the move, then waits
		/// waitTime and reads the actual position. actualPosition stays -1 when the set or read
		/// fails, or when a stop arrives during the wait; a stop still returns no error, so the
		/// caller detects it on its own wait. The finally block resumes both even if a call throws.
		/// </summary>
		private ActualCommsError SetPiezoPositionAndWait(double position, double waitTime, out double actualPosition)
		{
		    try
		    {
                Microscope.Instrument.SuspendBackground(false);
                TimeLeftDisplay.Suspend();
		        ActualCommsError commsError = Microscope.SetPiezoPosition(position, 35456,
		            string.Empty, ARScalarIds.ArMicroscopePiezoPosition, 5);
		        actualPosition = -1;

                if (commsError.IsNoError)
                {
                    if (!StopRecordingRequested.WaitOne(((int)waitTime)))
                    {
                        var getPositionReply = Microscope.ReadPiezoPosition();
                        if (getPositionReply.IsNoError)
                        {
                            actualPosition = getPositionReply.Value;
                        }
                        else
                        {
                            commsError = getPositionReply.CommsError;
                        }
                    }
                }
		        return commsError;
		    }
	        finally
	        {
	            TimeLeftDisplay.Resume();
	            Microscope.Instrument.ResumeBackground();
	        }
		}

		/// <summary>
		/// Returns false when a stop is requested. With a positive gap it shows the waiting status
		/// with a countdown rounded up to whole seconds (2.3 s shows 3) and waits gap*1000 ms;
		/// otherwise it only checks whether the stop is already set.
		/// </summary>
		private bool WaitForNextStack()
		{
			double timeBetweenStacks = TimeBetweenStacks;
			if (timeBetweenStacks > 0)
			{
				Status = MicroscopeVideoRecordingStatus.WaitingNextStack;
				StartTimeLeftDisplay((int) Math.Ceiling(timeBetweenStacks));
                try
                {
                    return !StopRecordingRequested.WaitOne((int)(timeBetweenStacks * 1000));
                }
                finally
                {
                    DisposeTimeLeftDisplay();
                }
			}
			return !StopRecordingRequested.WaitOne(0);
		}

		#endregion

		#region other

		/// <summary>
		/// Writes the current file's metadata with the zero-based stack number and the lists
		/// gathered by RecordStack; returns empty when there is no writer.
		/// </summary>
		protected override string StoreMetadata()
		{
			// Load metadata into meta data property (nothing complicated) - frame counts and piezo positions.
			if (MetadataWriter != null)
				return MetadataWriter.StoreMetadata(CurrentFileName, string.Empty, StackNumber, _piezoPositions, _frameCounts);
			return string.Empty;
		}

		/// <summary>
		/// Empty body; the step loop reacts to AllFramesStored itself.
		/// </summary>
		protected override void OnAllFramesStored()
		{
		}

		#endregion
	}
}
