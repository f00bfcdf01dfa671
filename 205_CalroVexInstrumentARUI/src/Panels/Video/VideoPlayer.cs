using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.InstrumentARUI.Panels.Microscope;
using CalroVex.Utils;
using Timer = System.Windows.Forms.Timer;

namespace CalroVex.InstrumentARUI.Panels.Video
{
	#region VideoPlayer
	/// <summary>
	/// Base player that streams frames through a 20-slot ring buffer. A background thread fills the
	/// buffer and the UI timer empties it one frame per tick. Subclasses supply the file access and
	/// frame decoding.
	/// </summary>
	internal abstract class VideoPlayer : IDisposable
	{
		private readonly IPlaybackImageControl _picDisplay;
		private readonly Control _ctlFrameIndexFeedback;
		private readonly Control _ctlTimeFeedback;
		private readonly ProgressBar _progress;
		private FalseColorPalette _colorPalette;

		/// <summary>
		/// This is how many frames can be decoded ahead of display. At 25 fps, 20 slots hold 0.8 s
		/// of video.
		/// </summary>
		private const int BufferedBitmapsCount = 20;
		private readonly object _bufferKey = new object();
		private readonly Bitmap[] _bufferedBitmaps = new Bitmap[BufferedBitmapsCount];
		private readonly byte[][] _bufferedBitmapData = new byte[BufferedBitmapsCount][];

		private Bitmap _currentBitmap;
		private volatile int _bufferedFrameCount;

		private readonly object _currentBitmapKey = new object();
		private readonly ManualResetEvent _stopThreadEvent = new ManualResetEvent(false);
		private readonly ManualResetEvent _pauseThreadEvent = new ManualResetEvent(false);
		private readonly ManualResetEvent _dataReadThreadEvent = new ManualResetEvent(false);

		private DateTime _timelastTick;
		private int _tickCount = 0;
		private double _totalTickTime = 0;
		private double _totalDisplayTime = 0;
		private double _maxTimeBetweenTicks = 0;
		private double _minTimeBetweenTicks = 0;

		#region Constructor/life cycle

		protected VideoPlayer(string fileName, IPlaybackImageControl picDisplay, Control ctlFrameIndexFeedback, Control ctlTimeFeedback, ProgressBar progress, Timer playbackTimer)
		{
			FileName = fileName;

			_picDisplay = picDisplay;
			_ctlFrameIndexFeedback = ctlFrameIndexFeedback;
			_ctlTimeFeedback = ctlTimeFeedback;
			_progress = progress;
			if (_progress != null)
			{
				_progress.Minimum = 0;
				_progress.Value = 0;
				_progress.Maximum = 0;
			}

			PlaybackTimer = playbackTimer;
			PlaybackTimer.Tick += PlaybackTimer_Tick;
			IsRunning = false;
		}

		public virtual void Dispose()
		{
			PlaybackTimer.Stop();
			PlaybackTimer.Tick -= PlaybackTimer_Tick;

			StopAndWait();
			DisposeBufferedBitmaps();
			SetCurrentBitmap(null, 0);
			DisplayBitmap?.Dispose();
			DisplayBitmap = null;
			_stopThreadEvent.Close();
			_pauseThreadEvent.Close();
			_dataReadThreadEvent.Close();
			ColorPalette = null;
		}
		#endregion

		#region Public properties/methods

		public string FileName { get; private set; }

		public event EventHandler Stopped;

		public FalseColorPalette ColorPalette
		{
			get
			{
				return _colorPalette;
			}
			set
			{
				if (_colorPalette != null)
				{
					// Remove our event handler
					_colorPalette.PaletteChanged -= _colorPalette_PaletteChanged;
				}
				_colorPalette = value;
				if (_colorPalette != null)
				{
					// subscribe to change notifications
					_colorPalette.PaletteChanged += _colorPalette_PaletteChanged;
				}
			}
		}

		public int CurrentFrameIndex { get; protected set; }

		/// <summary>
		/// The total number of frames
		/// </summary>
		public abstract int FrameCount { get; }

		public bool IsPaused
		{
			// A zero timeout samples the pause event without blocking, so the event being set
			// means paused.
			get { return _pauseThreadEvent.WaitOne(0, false); }
		}

		/// <summary>
		/// A flag indicating whether or not the player is waiting for a command or is playing a video
		/// </summary>
		public bool IsRunning { get; protected set; }

		/// <summary>
		/// Opens the currently specified video file and displays the first frame.
		/// </summary>
		/// <returns>The number of frames in the video</returns>
		public int ShowFirstFrame()
		{
			// Make sure we're not busy and ready to go
			StopAndWait();

			try
			{
				if (OpenFile())
				{
					if (!ImageSize.IsEmpty)
					{
						_picDisplay.ImageSize = ImageSize;
					}

					try
					{
						BeforeRead();

						lock (CurrentBitmapKey)
						{
							SetCurrentBitmap(GetBitmap(0), 0);
						}
						ShowSingleFrame();
					}
					finally
					{
						AfterRead();
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, 37106, 
					string.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.FailedShowVideoFrame, (1), FileName), ex);
			}
			finally
			{
				// The file stays open only for this one frame and is closed even when reading
				// fails.
				CloseFile();
			}
			return FrameCount;
		}

		public void ShowCurrentFrame()
		{
			if (CurrentFrameIndex < FrameCount)
			{
				StopAndWait();

				try
				{
					if (OpenFile())
					{
						if (!ImageSize.IsEmpty)
						{
							_picDisplay.ImageSize = ImageSize;
						}

						try
						{
							BeforeRead();

							lock (CurrentBitmapKey)
							{
								SetCurrentBitmap(GetBitmap(CurrentFrameIndex), CurrentFrameIndex);
							}
							ShowSingleFrame();
						}
						finally
						{
							AfterRead();
						}
					}
				}
				catch (Exception ex)
				{
					MainAppNotify.NotifyDialog(NotificationLevel.Warning, 37106,
						string.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.FailedShowVideoFrame,CurrentFrameIndex, FileName), ex);
				}
				finally
				{
					CloseFile();
				}
			}
		}

		/// <summary>
		/// Resets the frametate and imagesize members to default speed and starts the video
		/// </summary>
		public virtual void Start(int startFrameIndex = 0)
		{
			try
			{
				// A paused player still has its buffering thread, so it resumes in place instead
				// of reopening the file.
				if (BufferImagesThread != null && IsPaused)
				{
					Resume();
				}
				else
				{
					StopAndWait();
					_pauseThreadEvent.Reset();
					if (OpenFile())
					{
						if (!ImageSize.IsEmpty)
						{
							_picDisplay.ImageSize = ImageSize;
						}
						try
						{
							// A start index beyond the end is clamped to FrameCount, which makes
							// GetBitmap return no valid frame.
							StartFrameIndex = startFrameIndex > FrameCount ? FrameCount : startFrameIndex;
							SetCurrentBitmap(GetBitmap(StartFrameIndex), StartFrameIndex);// load the first frame
							IsRunning = true;

							// (Re)start timer
							MillisecondsPerFrame = FrameRate.IsZeroish() ? 500 : (int)(1000 / FrameRate);

							// The stop event must be cleared before the thread starts, or the
							// thread sees the previous stop and exits at once.
							StopThreadEvent.Reset();
							BufferImagesThread = new Thread(BufferImages)
							{
								Name = "Video Player"
							};

							BufferImagesThread.Start();

							StartDisplayTimer();
						}
						catch (Exception)
						{
							// The buffering thread closes the file on its own exit. If setup fails
							// before that, the file has to be closed here.
							CloseFile();
							throw;
						}
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, 37104, 
					string.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.FailedStartPlayVideo, FileName), ex);
			}
		}

		public void Stop()
		{
			IsRunning = false;
			_stopThreadEvent.Set();
		}


		public void Pause()
		{
			if (IsRunning && CurrentFrameIndex < FrameCount)
			{
				PlaybackTimer.Stop();
				_pauseThreadEvent.Set();
			}
		}

		public void Resume()
		{
			if (IsRunning && CurrentFrameIndex < FrameCount)
			{
				PlaybackTimer.Start();
			}
			_pauseThreadEvent.Reset();
		}

		public void ClearAssociatedControls()
		{
			if (_ctlFrameIndexFeedback != null && !_ctlFrameIndexFeedback.IsDisposed)
			{
				_ctlFrameIndexFeedback.Text = 0.ToString(CultureInfo.CurrentCulture);
			}
			if (_ctlTimeFeedback != null && !_ctlTimeFeedback.IsDisposed)
			{
				TimeSpan ts = new TimeSpan(0, 0, 0);
				_ctlTimeFeedback.Text = ts.ToString("mm\\:ss", CultureInfo.CurrentCulture);
			}
			if (_progress != null && !_progress.IsDisposed)
			{
				_progress.Maximum = 0;
				_progress.Value = 0;
			}
		}
		#endregion

		#region Abstract methods
		/// <summary>
		/// Flag to indicate this implementation casn return bitmap data buffers
		/// </summary>
		protected abstract bool SupportsBitmapData { get; }

		/// <summary>
		/// Subclass provides implementation depending on source of video data
		/// </summary>
		/// <returns></returns>
		protected abstract bool OpenFile();

		/// <summary>
		/// Gets the specified video frame bitmap from the underlying media
		/// </summary>
		/// <param name="frameIndex">Zero based frame index</param>
		/// <returns>Video frame bitmap</returns>
		protected abstract Bitmap GetBitmap(int frameIndex);

		/// <summary>
		/// Gets the specified video frame 8BPP grayscale bitmap data from the underlying media file, if supported
		/// </summary>
		/// <param name="frameIndex">Zero based frame index</param>
		/// <returns>Video frame bitmap data buffer</returns>
		protected abstract byte[] GetBitmapData(int frameIndex);
		#endregion

		#region Protect properties and methods
		/// <summary>
		/// The amount of time to display each frame
		/// </summary>
		protected int MillisecondsPerFrame { get; set;}

		/// <summary>
		/// The video frame rate
		/// </summary>
		protected double FrameRate { get; set; }

		/// <summary>
		/// Frame to start playing at in case user changes playback speed
		/// </summary>
		protected int StartFrameIndex { get; set; }

		/// <summary>
		/// Lock for sharing current frame bitmap (i.e. to display)
		/// </summary>
		protected object BufferKey { get { return _bufferKey; } }

		/// <summary>
		/// The array index to store the next captured image, -1 means reading from first index
		/// </summary>
		private int FillNextIndex { get; set; }

		/// <summary>
		/// The array index to the next image to display, -1 means reading nothing available
		/// </summary>
		private int ReadNextIndex { get; set; }
        
		/// <summary>
		/// The frame index to the image being read
		/// </summary>
		private int ReadNextImageNumber { get; set; }

		/// <summary>
		/// Lock for sharing current frame bitmap (i.e. to display)
		/// </summary>
		protected object CurrentBitmapKey { get { return _currentBitmapKey; } }

		private Bitmap DisplayBitmap { get; set; }

		/// <summary>
		/// The current bitmap to display
		/// </summary>
		private Bitmap CurrentBitmap
		{
			get { return _currentBitmap; }
			set
			{
				var oldBitmap = _currentBitmap;
				_currentBitmap = value;
				oldBitmap?.Dispose();
			}
		}
		private byte[] CurrentBitmapData { get; set; }
		private bool BitmapDataSet { get; set; }
		private int CurrentBitmapFrameIndex { get; set; }

		/// <summary>
		/// The timer that controls playback speed
		/// </summary>
		private Timer PlaybackTimer { get; set; }

		protected Size ImageSize { get; set; }

		/// <summary>
		/// Separate thread used to pre-buffer video frame bitmaps
		/// </summary>
		private Thread BufferImagesThread { get; set; }

		/// <summary>
		/// Wait handle for a sub class's reading to use when stopping
		/// </summary>
		protected ManualResetEvent StopThreadEvent { get { return _stopThreadEvent; } }

		/// <summary>
		/// Event handle set by reader thread when a buffer iteration is released (read) with space available for more data
		/// </summary>
		protected ManualResetEvent DataReadThreadEvent { get { return _dataReadThreadEvent; } }
		#endregion

		#region Private methods
		/// <summary>
		/// Calls to set the bitmap to display in the main thread
		/// </summary>
		/// <remarks>
		/// Declaring a delegate since we want to support anonymous methods which can't be done with the built-in action.  Also we don't
		/// need to support parameters ot pass back return values.</remarks>
		protected void ShowSingleFrame()
		{
			// Update UI in main thread
			if (MainApp.App.InvokeRequiredForUI)
			{
				MainApp.App.InvokeForUI(new SimpleDelegate(SetDisplayPicture));
			}
			else
			{
				SetDisplayPicture();
			}
		}

#pragma warning disable 0219
		private void BufferImages()
		{
			try
			{
				bool threadStopping = false;

				// Make sure everything is ready to go
				BeforeRead();
				try
				{
					// Wait for something to happen
					var stopAndDataHandles = new WaitHandle[]{StopThreadEvent, DataReadThreadEvent};

					// NOTE: It's important to keep these variables separate as read might be happening while we're filling

					// This index goes forward through the buffer aaray as we load data.
					// -1 means reading from first index
					FillNextIndex = 0;

					// This index goes forward through the buffer aaray as frame images are loaded.
					// Wraps back to zero when it reaches the end of the buffer block.
					// -1 means reading nothing is available
					ReadNextIndex = -1;

					ReadNextImageNumber = StartFrameIndex;
					_bufferedFrameCount = 0;
					DataReadThreadEvent.Reset();

					for (int frameIndex = StartFrameIndex; (frameIndex < FrameCount) && IsRunning;)
					{
						// When all 20 slots hold unread frames the buffer is full. For example,
						// after 20 fills with nothing read, FillNextIndex wraps to 0, which equals
						// ReadNextIndex 0.
						if (_bufferedFrameCount >= BufferedBitmapsCount)
						{
							// Buffer is full - waiting for user to catch up
							var waitResult = WaitHandle.WaitAny(stopAndDataHandles);
							if (waitResult == 0)
							{
								// Stop event - get out of here
								threadStopping = true;
								break;
							}
							else if (waitResult == 1)
							{
								// Data handle - there must be new free space
								DataReadThreadEvent.Reset();
							}
						}
						else
						{
							if (SupportsBitmapData)
							{
								// Lock so nothing interferes during update
								lock (BufferKey)
								{
									// Fill the data array in the next blank slot
									_bufferedBitmapData[FillNextIndex] = GetBitmapData(frameIndex);

									// Move index forwards in circular manner
									UpdateStoredBufferIndexes();
								}
							}
							else
							{
								// Fill the next blank slot
								var oldBitmap = _bufferedBitmaps[FillNextIndex];
								// Lock so nothing interferes during update
								lock (BufferKey)
								{
									_bufferedBitmaps[FillNextIndex] = GetBitmap(frameIndex);

									// Move index forwards in circular manner
									UpdateStoredBufferIndexes();
								}
								// Make sure to dispose any bitmaps we overwrite regardless of read state etc.
								if (oldBitmap != null)
								{
									oldBitmap?.Dispose();
								}
							}
							frameIndex++;
						}
					} // End of video frame processing for loop
					threadStopping |= !IsRunning;
				}
				finally
				{
					AfterRead();
					// Clearing IsRunning on every exit path keeps Pause and Resume from acting on
					// a finished thread.
					IsRunning = false;
				}

				// After a stop request the UI is left alone. After a natural end it is refreshed
				// with the last frame that was set.
				if (!threadStopping)
				{
					// Make sure the UI is updated for the current frame
					MainApp.App.InvokeForUI(new SimpleDelegate(SetDisplayPicture));
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.Warning, 37105,
					string.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.FailedBufferVideoImages, FileName), ex);
			}
			finally
			{
				CloseFile();
				// StopAndWait polls this property. Clearing it last, after the file is closed,
				// signals that the thread has fully finished.
				BufferImagesThread = null;
			}
		}
#pragma warning restore 0219

		/// <summary>
		/// Update the indicies for the filling and reading areas
		/// </summary>
		private void UpdateStoredBufferIndexes()
		{
			// If the index is less than 0, then reset it to the next item
			if (ReadNextIndex < 0)
				ReadNextIndex = FillNextIndex;
			// Cycle forwards around circular buffer
			_bufferedFrameCount++;
			FillNextIndex++;
			// Wraps after slot 19 back to 0.
			if (FillNextIndex >= BufferedBitmapsCount)
				FillNextIndex = 0;
		}

		// The index to the next image to display, < 0 means no images to display yet
		private bool HasNextImage(out bool allFramesProcessed)
		{
			lock (BufferKey)
			{
				// Once frames are available, the end is reached when the read frame number hits
				// FrameCount. Before any frame is buffered both results are false.
				allFramesProcessed = ReadNextIndex >= 0
					&& ReadNextImageNumber >= FrameCount;
				return ReadNextIndex >= 0
					&& ReadNextImageNumber < FrameCount
					&& _bufferedFrameCount > 0;
			}
		}

		private Bitmap PopNextImage(out int imageIndex)
		{
			Bitmap bitmap = null;
			imageIndex = -1;
			lock (BufferKey)
			{
				if (ReadNextIndex >= 0)
				{
					bitmap = _bufferedBitmaps[ReadNextIndex];
					// The slot is nulled so the bitmap now belongs to the caller, and the filler
					// will not dispose it.
					_bufferedBitmaps[ReadNextIndex] = null;
					imageIndex = ReadNextImageNumber;
					UpdateReadIndex();
					// Wakes a filler that is waiting on a full buffer, because a slot has just
					// been freed.
					DataReadThreadEvent.Set();
				}
			}
			return bitmap;
		}

		private void UpdateReadIndex()
		{
			// The frame number grows without bound, while the slot index wraps at 20.
			ReadNextImageNumber++;
			_bufferedFrameCount--;
			ReadNextIndex++;
			if (ReadNextIndex >= BufferedBitmapsCount)
			{
				ReadNextIndex = 0;
			}
		}

		private byte[] PopNextBitmapData(out int imageIndex)
		{
			byte[] data = null;
			imageIndex = -1;
			lock (BufferKey)
			{
				if (ReadNextIndex >= 0)
				{
					data = _bufferedBitmapData[ReadNextIndex];
					_bufferedBitmapData[ReadNextIndex] = null;
					imageIndex = ReadNextImageNumber;
					UpdateReadIndex();
					DataReadThreadEvent.Set();
				}
			}
			return data;
		}

		#region ReadBuffer
		protected virtual void BeforeRead()
		{
			// Don't sub classes are overriding this
		}

		protected virtual void AfterRead()
		{
			// Don't sub classes are overriding this
		}
		#endregion

		#region CloseImage
		protected virtual void CloseFile()
		{
			// Don't sub classes are overriding this
		}
		#endregion

		/// <summary>
		/// Set the image in a thread-safe manner, and save the associated frame number
		/// </summary>
		/// <param name="bitmap">The image to display, pass null if there will be a async call to make it not null</param>
		/// <param name="imageIndex">The frame number for the display feedback, pass -1 if there will be an async call to set it after</param>
		protected void SetCurrentBitmap(Bitmap bitmap, int imageIndex)
		{
			lock (CurrentBitmapKey)
			{
				// The CurrentBitmap setter disposes the previous bitmap, so this player owns any
				// bitmap passed in.
				CurrentBitmap = bitmap;
				CurrentBitmapFrameIndex = imageIndex;
				// This flag decides whether SetDisplayPicture reads the bitmap or the raw byte
				// data.
				BitmapDataSet = false;
			}
		}

		/// <summary>
		/// Set the image in a thread-safe manner, and save the associated frame number
		/// </summary>
		/// <param name="bitmapData">The 8BPP grayscale image data to display, pass null if there will be a async call to make it not null</param>
		/// <param name="imageIndex">The frame number for the display feedback, pass -1 if there will be an async call to set it after</param>
		protected void SetCurrentBitmapData(byte[] bitmapData, int imageIndex)
		{
			lock (CurrentBitmapKey)
			{
				CurrentBitmapData = bitmapData;
				CurrentBitmapFrameIndex = imageIndex;
				BitmapDataSet = true;
			}
		}

		/// <summary>
		/// Updates the picture box to show whatever's stored as the current frame
		/// </summary>
		protected void SetDisplayPicture()
		{
			CreateDisplayBitmap();
			int currentFrameIndex;
			bool frameIsNull = false;
			lock (CurrentBitmapKey)
			{
				// Both sources are copied into the one display bitmap under the lock, so the
				// buffer thread cannot swap the frame mid-copy.
				if (SupportsBitmapData && BitmapDataSet)
				{
					byte[] currBmpData = CurrentBitmapData;
					currentFrameIndex = CurrentBitmapFrameIndex;
					if (currBmpData == null)
					{
						frameIsNull = true;
					}
					else
					{
						ImageHelper.Clone8BppGrayScaleImage(currBmpData, DisplayBitmap);
					}
				}
				else
				{
					Bitmap currBmp = CurrentBitmap;
					currentFrameIndex = CurrentBitmapFrameIndex;
					if (currBmp == null)
					{
						frameIsNull = true;
					}
					else
					{
						ImageHelper.Clone8BppGrayScaleImage(currBmp, DisplayBitmap, false);
					}
				}
			}
			if (frameIsNull)
			{
				// The frame number is shown one-based, so index 4 reads as frame 5.
				_picDisplay.ShowError(string.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.VideoPlaybackFailedFrame, currentFrameIndex + 1));
			}
			else
			{
				_picDisplay.ShowImage(DisplayBitmap);
			}

			if (_ctlFrameIndexFeedback != null && !_ctlFrameIndexFeedback.IsDisposed)
			{
				_ctlFrameIndexFeedback.Text = (currentFrameIndex + 1).ToString(CultureInfo.CurrentCulture);
			}
			if (_ctlTimeFeedback != null && !_ctlTimeFeedback.IsDisposed)
			{
				// For example, frame 75 at 25 fps is 3 s and shows "00:03". A rate of zero or less
				// shows 00:00.
				double totalSeconds = FrameRate > 0 ? (currentFrameIndex / (double)FrameRate) : 0.0;
				TimeSpan ts = new TimeSpan(0, 0, (int)Math.Round(totalSeconds));
				_ctlTimeFeedback.Text = ts.ToString("mm\\:ss", CultureInfo.CurrentCulture);
			}
			if (_progress != null && !_progress.IsDisposed)
			{
				// The maximum is only set when frame 0 is shown, and ClearAssociatedControls
				// resets it to 0.
				if (currentFrameIndex == 0)
				{
					if (_progress != null)
					{
						_progress.Maximum = FrameCount;
					}
				}
				_progress.Value = currentFrameIndex;
			}
		}

		private void CreateDisplayBitmap()
		{
			// Create display bitmap if first time or image size has changed since last (can happen on Scan)
			// We can get away with converting it to 8bppIndexed graphics bce this is only used on the CCD and once we have grayscale the 
			// display drops from 30 FPS to something like 10 < FPS < 15
			if (DisplayBitmap != null && DisplayBitmap.Size != _picDisplay.ImageSize)
			{
				DisplayBitmap.Dispose();
				DisplayBitmap = null;
			}

			if (DisplayBitmap == null)
			{
				// A new bitmap needs the palette reapplied, because palette changes only reach the
				// existing bitmap.
				DisplayBitmap = new Bitmap(_picDisplay.ImageSize.Width, _picDisplay.ImageSize.Height, PixelFormat.Format8bppIndexed);
				if (ColorPalette != null)
				{
					ColorPalette.ReplaceColorPalette(DisplayBitmap);
				}
			}
		}

		protected void StopAndWait()
		{
			Stop();
			// Polls every 100 ms until the buffering thread clears its own reference on exit.
			while (BufferImagesThread != null)
			{
				Thread.Sleep(100);
			}
		}

		/// <summary>
		/// Starts the playback timers.
		/// </summary>
		private void StartDisplayTimer()
		{
			PlaybackTimer.Interval = MillisecondsPerFrame;
			// Stopping first restarts the interval from now, and the statistics below reset
			// together with it.
			PlaybackTimer.Stop();
			_timelastTick = DateTime.UtcNow;
			_tickCount = 0;
			_totalTickTime = 0;
			_totalDisplayTime = 0;
			_maxTimeBetweenTicks = 0;
			_minTimeBetweenTicks = 0;
			PlaybackTimer.Start();
		}

		private void PlaybackTimer_Tick(object sender, EventArgs e)
		{
			double timeSinceLastTick = (DateTime.UtcNow - _timelastTick).TotalMilliseconds;
			_tickCount++;
			_maxTimeBetweenTicks = Math.Max(_maxTimeBetweenTicks, timeSinceLastTick);
			// The first tick seeds the minimum. Otherwise the starting value of 0 would always
			// win.
			_minTimeBetweenTicks = (_tickCount == 1) ? timeSinceLastTick : Math.Min(_minTimeBetweenTicks, timeSinceLastTick);
			_totalTickTime += timeSinceLastTick;
			_timelastTick = DateTime.UtcNow;

			bool reachingEnd;
			if (HasNextImage(out reachingEnd))
			{
				int frameIndex;
				if (SupportsBitmapData)
				{
					var newData = PopNextBitmapData(out frameIndex);
					SetCurrentBitmapData(newData, frameIndex);
				}
				else
				{
					Bitmap newBitmap = PopNextImage(out frameIndex);
					SetCurrentBitmap(newBitmap, frameIndex);
				}

				// Do not allow this to be async or will introduce race conditions...
				var sw = new Stopwatch();
				sw.Start();
				// Runs on the timer's UI thread, so the popped frame is drawn before the next tick
				// can replace it.
				SetDisplayPicture();
				var elapsedTime = sw.ElapsedMilliseconds;
				_totalDisplayTime += elapsedTime;
			}
			else
			{
				if (reachingEnd)
				{
					// The end is only reported once the reader has consumed all frames. Until then
					// an empty tick just waits for the filler.
					PlaybackTimer.Stop();
					OnStopped();
				}
			}
		}

		protected void OnStopped()
		{
			Stopped?.Invoke(this, EventArgs.Empty);
		}

		private void _colorPalette_PaletteChanged(object sender, EventArgs e)
		{
			if (ColorPalette != null)
			{
				ColorPalette.ReplaceColorPalette(DisplayBitmap);
			}
		}

		private void DisposeBufferedBitmaps()
		{
			for (int i = 0; i < _bufferedBitmaps.Length; ++i)
			{
				Bitmap bitmap = _bufferedBitmaps[i];
				_bufferedBitmaps[i] = null;
				if (bitmap != null)
				{
					bitmap.Dispose();
				}
			}
		}

		private delegate void SimpleDelegate();
		#endregion
	}
	#endregion

	#region MultiPageTiffPlayer
	/// <summary>
	/// Plays a multi-page TIFF where each page is one frame, at a frame rate supplied by the caller
	/// because the file does not provide one.
	/// </summary>
	internal class MultiPageTiffPlayer : VideoPlayer
	{
		#region Constructor/life cycle
		public MultiPageTiffPlayer(string fileName, IPlaybackImageControl picDisplay, Control ctlFrameIndexFeedback,
			Control ctlTimeFeedback, ProgressBar progress, Timer playbackTimer, double frameRate)
			: base(fileName, picDisplay, ctlFrameIndexFeedback, ctlTimeFeedback, progress, playbackTimer)
		{
			FrameRate = frameRate;
		}

		public override void Dispose()
		{
			base.Dispose();
			CloseFileAndBitmap();
		}
		#endregion

		#region Info
		/// <summary>
		/// Number of frames in this tiff file
		/// </summary>
		public override int FrameCount
		{
			get
			{
				return ActualFrameCount;
			}
		}
		#endregion

		#region File operations

		protected override bool OpenFile()
		{
			// The stream must stay open while the image is in use, because GDI+ reads pages from
			// it lazily.
			if (MultiPageBitmap == null)
			{
				if (File.Exists(FileName))
				{
					FileStream = File.Open(FileName, FileMode.Open, FileAccess.Read);
					try
					{
						MultiPageBitmap = (Bitmap)Image.FromStream(FileStream);
					}
					catch (Exception)
					{
						CloseFileAndBitmap();
						throw;
					}
					ImageSize = MultiPageBitmap.Size;
					// Page count of the TIFF. It stays 0 until the file is first opened.
					ActualFrameCount = MultiPageBitmap.GetFrameCount(FrameDimension.Page);
				}
				else
				{
					return false;
				}
			}
			return true;
		}

		protected override void CloseFile()
		{
			CloseFileAndBitmap();
		}

		private void CloseFileAndBitmap()
		{
			if (FileStream != null)
			{
				FileStream.Close();
				FileStream = null;
			}
			if (MultiPageBitmap != null)
			{
				MultiPageBitmap.Dispose();
				MultiPageBitmap = null;
			}
		}
		#endregion

		#region Frame functions

		protected override Bitmap GetBitmap(int frameIndex)
		{
			Bitmap bitmap = null;
			if (MultiPageBitmap != null)
			{
				// An out-of-range index, or no open file, returns null. The display shows that as
				// a failed frame.
				if (frameIndex >= 0 && frameIndex < ActualFrameCount)
				{
					// Selecting a page is skipped for single-page files.
					if (ActualFrameCount > 1)
					{
						MultiPageBitmap.SelectActiveFrame(FrameDimension.Page, frameIndex);
					}
					if (MultiPageBitmap.PixelFormat == PixelFormat.Format8bppIndexed)
					{
						// Each frame is copied so that the buffered bitmap does not depend on
						// which page is active.
						bitmap = ImageHelper.Clone8BppGrayScaleImage(MultiPageBitmap, null, true);
					}
					else
					{
						// Other formats are copied by drawing at 1:1 into a new bitmap of the same
						// pixel format.
						bitmap = new Bitmap(MultiPageBitmap.Width, MultiPageBitmap.Height, MultiPageBitmap.PixelFormat);
						using (Graphics g = Graphics.FromImage(bitmap))
						{
							// Just in case data is misconfigured do simple nearest neighbor
							g.InterpolationMode = InterpolationMode.NearestNeighbor;
							g.DrawImageUnscaled(MultiPageBitmap, 0, 0);
						}
					}
				}
			}
			return bitmap;
		}

		protected override byte[] GetBitmapData(int frameIndex)
		{
			// This player reports no byte-data support, so the base class never calls this.
			return null;
		}
		#endregion

		#region Fields and properties

		#region TiffImage
		private Bitmap MultiPageBitmap { get; set; }
		#endregion

		#region FileStream
		private FileStream FileStream { get; set; }
		#endregion

		#region MultiPageFrameMethods
		protected override bool SupportsBitmapData
		{
			get { return false; }
		}
		#endregion

		#region ActualFrameCount
		private int ActualFrameCount { get; set; }
		#endregion
		#endregion
	}
	#endregion

	#region AviPlayer
	/// <summary>
	/// Plays AVI files through raw 8 bpp frame data. The frame rate and size come from the video
	/// stream.
	/// </summary>
	internal class AviPlayer : VideoPlayer
	{
		#region Fields and properties

		#region AviManager
		private AviManager _aviManager;
		#endregion

		#region AviStream
		private VideoStream _videoStream;
		#endregion

		#region MultiPageFrameMethods
		protected override bool SupportsBitmapData
		{
			get { return true; }
		}
		#endregion
		#endregion

		#region Constructor/life cycle

		public AviPlayer(string fileName, IPlaybackImageControl picDisplay, Control ctlFrameIndexFeedback,
			Control ctlTimeFeedback, ProgressBar progress, Timer playbackTimer)
			: base(fileName, picDisplay, ctlFrameIndexFeedback, ctlTimeFeedback, progress, playbackTimer)
		{
		}


		public override void Dispose()
		{
			base.Dispose();
			_aviManager?.Dispose();
		}
		#endregion

		#region Info

		public override int FrameCount
		{
			get
			{
				// Reads 0 until a file has been opened.
				return _videoStream != null ? _videoStream.CountFrames : 0;
			}
		}
		#endregion

		#region File operations

		protected override bool OpenFile()
		{
			if (_aviManager == null)
			{
				if (File.Exists(FileName))
				{
					try
					{
						_aviManager = new AviManager(FileName, true);
						_videoStream = _aviManager.GetVideoStream();
						FrameRate = _videoStream.FrameRate;
						ImageSize = new Size(_videoStream.Width, _videoStream.Height);
					}
					catch (Exception)
					{
						// A partly opened manager is released before rethrowing, so a later
						// OpenFile starts from scratch.
						CloseFile();
						throw;
					}
				}
				else
				{
					return false;
				}
			}
			return true;
		}
		#endregion

		#region Frame functions

		protected override Bitmap GetBitmap(int frameIndex)
		{
			return _videoStream.GetBitmap(frameIndex);
		}

		protected override byte[] GetBitmapData(int frameIndex)
		{
			return _videoStream.GetBitmapData(frameIndex);
		}
		#endregion

		#region ReadBuffer
		protected override void BeforeRead()
		{
			// Frame reads in this class are bracketed by these calls in the base class, both for
			// single frames and around the buffering loop.
			_videoStream.GetFrameOpen();
		}

		protected override void AfterRead()
		{
			_videoStream.GetFrameClose();
		}
		#endregion

		#region CloseImage
		protected override void CloseFile()
		{
			if (_aviManager != null)
			{
				_aviManager.Dispose();
				_aviManager = null;
			}
		}
		#endregion
	}
	#endregion

}
