using System;
using System.Windows.Forms;
using System.ComponentModel;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.InstrumentARUI.Panels.Video;
using System.Globalization;
using CalroVex.CommonComponents.InstrumentAR;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
	/// <summary>
	/// Implements a control that plays back microscope videos and image sequences.
	/// </summary>
	public class MicroscopePlaybackControl : UserControl
	{
		private bool _showPlayback;
		private ProgressBar progressPlay;
		private FlowLayoutPanel informationPanel;
		private Label labelTimeFeedback;
		private Label label15;
		private Label labelFrameIndexFeedback;
		private Label label16;
		private Label labelFrameCount;
		private FlowLayoutPanel buttonsPanel;
		private Button buttonPlay;
		private Timer playbackTimer;
		private MicroscopeImageFeedbackControl imageControl;
		private TableLayoutPanel tableLayoutPanel1;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="MicroscopePlaybackControl"/> class.
		/// </summary>
		public MicroscopePlaybackControl()
		{
			InitializeComponent();
			// Matches the false default of ShowPlayback, so a new control starts with the playback
			// controls hidden.
			this.ShowPlaybackControls(false);
		}

		/// <summary>
		/// Event for when the instrument indicates that a play has started.
		/// </summary>
		public event EventHandler PlaybackStarted;

		/// <summary>
		/// Event for when the instrument indicates that a play has stopped.
		/// </summary>
		public event EventHandler PlaybackStopped;

		/// <summary>
		/// Gets or sets the size of the image.
		/// </summary>
		[Browsable(false)]
		public System.Drawing.Size ImageSize
		{
			get { return this.imageControl.ImageSize; }
			set
			{
				// The layout is recalculated only when the size actually changes. Example with the
				// designer values: 640 - 23 (button) - 3 - 0 (button margins) - 3 - 0 (bar
				// margins) - 0 - 0 (panel margins) - 10 = 601 pixels for the progress bar.
				if (this.ImageSize != value)
				{
					this.imageControl.ImageSize = value;
					this.progressPlay.Width = value.Width - this.buttonPlay.Width -
						this.buttonPlay.Margin.Left - this.buttonPlay.Margin.Right -
						this.progressPlay.Margin.Left - this.progressPlay.Margin.Right -
						this.buttonsPanel.Margin.Left - this.buttonsPanel.Margin.Right - 10;   // There is a tweek in measurements that require this 10.
				}
			}
		}

		/// <summary>
		/// Gets or sets the label control used to display position information.
		/// </summary>
		[Browsable(false)]
		public Label PositionInformationLabel
		{
			get { return this.imageControl.PositionInformationLabel; }
			set { this.imageControl.PositionInformationLabel = value; }
		}

		/// <summary>
		/// Gets or sets the instance of the player currently handling playback.
		/// </summary>
		[Browsable(false)]
		internal VideoPlayer Player { get; set; }

		/// <summary>
		/// Gets the instance of the IMicroscopeImageControl that the user can utilize to specifically control the microscope.
		/// </summary>
		[Browsable(false)]
		public IMicroscopeImageControl ImageControl
		{
			get { return this.imageControl; }
		}

		/// <summary>
		/// Gets whether the control is in a playback mode.
		/// </summary>
		[Browsable(false)]
		public bool IsPlayingBack
		{
			get { return (this.Player != null) && this.Player.IsRunning; }
		}

		/// <summary>
		/// Gets or sets whether to show the playback controls or not.
		/// </summary>
		/// <remarks>
		/// The default is false.
		/// </remarks>
		public bool ShowPlayback
		{
			get { return this._showPlayback; }

			set
			{
				// The controls are shown or hidden on every set, even when the value is unchanged.
				this.ShowPlaybackControls(value);
				this._showPlayback = value;
			}
		}

		/// <summary>
		/// Gets or sets a flag indicating whether the control is associated with a video or not.
		/// </summary>
		[Browsable(false)]
		public bool IsVideo { get; set; }

		/// <summary>
		/// Gets or sets the instrument that is associated with this microscope by the connection to the UI.
		/// </summary>
		[Browsable(false)]
		public IInstrumentAr Instrument { get; set; }

		#region Instance methods

		/// <summary>
		/// Ensures that we should have only a couple of the buttons enabled based on our current state.
		/// </summary>
		public void EnableButtons()
		{
			// If we aren't in the UI thread, get there.
			if (CalroVex.Utils.MainApp.App.InvokeRequiredForUI)
			{
				// This re-posts itself to the UI thread and returns without waiting, so the
				// controls are only touched from the UI thread.
				CalroVex.Utils.MainApp.App.BeginInvokeForUI((NoParametersDelegate)this.EnableButtons, new object[0]);
				return;
			}

			// If we aren't playing back, we shouldn't be pausing
			//   If an instrument exists, we have to consider whether the instrument is running or is busy.
			bool canPause = true;
			if (this.Instrument != null)
			{
				// With no instrument the play button follows IsVideo alone. With an instrument it is
				// enabled only when the instrument is neither busy nor running.
				canPause = !this.Instrument.IsBusy && !this.Instrument.IsRunning;
			}

			bool enabled = this.IsVideo && canPause;

			this.buttonPlay.Enabled = enabled;
			// IsPlayingBack is false when Player is null, so Player.IsPaused is only read for an
			// existing player. Play shows when idle or paused, and pause shows while running.
			this.buttonPlay.Image = !this.IsPlayingBack || this.Player.IsPaused ? global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.media_play_16 : global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.media_pause_16;
		}

		/// <summary>
		/// Starts the appropriate player for the supplied item.
		/// </summary>
		/// <param name="selectedItem">If the item is the same as the current player, the player will not be restarted.</param>
		/// <param name="colorPalette"></param>
		/// <returns>Returns whether a player was started or not.</returns>
		internal bool StartPlayer(ImageFileInformation selectedItem, FalseColorPalette colorPalette)
		{
			bool shouldStart = true;

			// If a player already exists, there are two possibilities.
			//   1.) The same file info was passed in. -->Take no action unless the visibility of the control changed.
			//   2.) A different file info was passed in. --> Stop and close the existing player.
			if (this.Player != null)
			{
				// A null file name never counts as a match, so a player without a file is always
				// replaced.
				if ((this.Player.FileName != null) && (this.Player.FileName == selectedItem.FileName))
				{
					// Nothing to do...
					shouldStart = false;
				}

				else
				{
					// Unhooking before disposing stops the old player's Stopped event from
					// reaching this control. The field is overwritten right after, in the
					// shouldStart branch.
					this.Player.Stopped -= this.Player_Stopped;
					// The old player disposes its display bitmap, so the image is cleared first.
					this.ImageControl.ShowImage(null, false);
					this.Player.Dispose();
				}
			}

			// If we need to start a new player, do it now with the selected file.
			if (shouldStart)
			{
				// Every format other than AVI is played as a multi-page TIFF at the item's own
				// frame rate.
				if (selectedItem.VideoFormat == MicroscopeVideoFormat.AVI)
				{
					this.Player = new AviPlayer(selectedItem.FileName, this.ImageControl, this.labelFrameIndexFeedback, this.labelTimeFeedback, this.progressPlay, this.playbackTimer);
				}
				else
				{
					this.Player = new MultiPageTiffPlayer(selectedItem.FileName, this.ImageControl, this.labelFrameIndexFeedback, this.labelTimeFeedback, this.progressPlay, this.playbackTimer, selectedItem.FrameRate);
				}

				this.Player.ColorPalette = colorPalette;
				this.Player.Stopped += this.Player_Stopped;

				// The frame count label is only refreshed when a new player is created, and a
				// reused player keeps its earlier count.
				int frameCount = this.Player.ShowFirstFrame();
				this.labelFrameCount.Text = frameCount.ToString(CultureInfo.CurrentCulture);
			}

			else
			{
				if (this.Player != null)
				{
					// Show the current frame...in case the control was hidden and is being restored.
					this.Player.ShowCurrentFrame();
				}
			}

			// Runs on both the new-player and reused-player paths so the button state follows the
			// current player.
			this.EnableButtons();
			return shouldStart;
		}

		/// <summary>
		/// Closes and disposes of any existing player.
		/// </summary>
		public void ClosePlayer()
		{
			if (this.Player != null)
			{
				// Clear the image for good measure...
				this.ImageControl.ShowImage(null, false);

				this.DisposePlayer();
			}
		}

		#endregion Instance methods


		#region Event handlers
		private void buttonPlay_Click(object sender, EventArgs e)
		{
			if (this.Player != null)
			{
				// If the player is not running, start it.
				if (!this.Player.IsRunning)
				{
					// A player that is not running always starts over from position 0. Only a
					// paused player continues from where it was.
					this.Player.Start(0);
				}

				else
				{
					// If the player is paused continue.
					if (this.Player.IsPaused)
					{
						this.Player.Resume();
					}

					// If the player is not paused, pause it.
					else
					{
						this.Player.Pause();
					}
				}

				this.EnableButtons();
			}

			// Raise the play started event...
			if (this.PlaybackStarted != null)
			{
				// This is raised on every click, including pause, resume and clicks with no
				// player.
				this.PlaybackStarted(this, EventArgs.Empty);
			}
		}

		private void Player_Stopped(object sender, EventArgs e)
		{
			// The player may raise this event from any thread; EnableButtons marshals itself onto
			// the UI thread.
			this.EnableButtons();

			// Raise the PlaybackStopped event...
			if (this.PlaybackStopped != null)
			{
				this.PlaybackStopped(this, EventArgs.Empty);
			}
		}
		#endregion Event handlers

		private void ShowPlaybackControls(bool doShow)
		{
			this.buttonPlay.Visible = doShow;
			this.progressPlay.Visible = doShow;
			this.labelTimeFeedback.Visible = doShow;
			this.labelFrameIndexFeedback.Visible = doShow;
			this.label15.Visible = doShow;
			this.label16.Visible = doShow;
			this.labelFrameCount.Visible = doShow;
		}

		/// <summary>
		/// Disposes of any managed resources.
		/// </summary>
		private void DisposeMain()
		{
			if (this.Player != null)
			{
				// Unregister from the video player events.
				this.Player.Stopped -= this.Player_Stopped;

				// Dispose of the video player.
				this.Player.Dispose();
			}
		}

		/// <summary>
		/// Requires a non-null Player. Clearing the field afterwards makes IsPlayingBack false and
		/// forces the next StartPlayer to create a new player.
		/// </summary>
		private void DisposePlayer()
		{
			// Be sure to clear any associated controls so that when re-opened,
			//   we don't have problems with "controls being out of step".
			this.Player.ClearAssociatedControls();

			this.Player.Stopped -= this.Player_Stopped;
			this.Player.Dispose();
			this.Player = null;
		}

		/// <summary>
		/// Disposes of managed resources. Overridden.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}

			// This detaches and disposes the current player, whatever the value of disposing.
			this.DisposeMain();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.buttonsPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.buttonPlay = new System.Windows.Forms.Button();
			this.progressPlay = new System.Windows.Forms.ProgressBar();
			this.informationPanel = new System.Windows.Forms.FlowLayoutPanel();
			this.labelTimeFeedback = new System.Windows.Forms.Label();
			this.label15 = new System.Windows.Forms.Label();
			this.labelFrameIndexFeedback = new System.Windows.Forms.Label();
			this.label16 = new System.Windows.Forms.Label();
			this.labelFrameCount = new System.Windows.Forms.Label();
			this.playbackTimer = new System.Windows.Forms.Timer(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.imageControl = new CalroVex.InstrumentARUI.Panels.Microscope.MicroscopeImageFeedbackControl();
			this.buttonsPanel.SuspendLayout();
			this.informationPanel.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.AutoSize = true;
			this.buttonsPanel.Controls.Add(this.buttonPlay);
			this.buttonsPanel.Controls.Add(this.progressPlay);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.buttonsPanel.Location = new System.Drawing.Point(0, 501);
			this.buttonsPanel.Margin = new System.Windows.Forms.Padding(0);
			this.buttonsPanel.MinimumSize = new System.Drawing.Size(129, 29);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new System.Drawing.Size(643, 29);
			this.buttonsPanel.TabIndex = 0;
			// 
			// buttonPlay
			// 
			this.buttonPlay.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.buttonPlay.Image = global::CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.media_play_16;
			this.buttonPlay.Location = new System.Drawing.Point(3, 3);
			this.buttonPlay.Margin = new System.Windows.Forms.Padding(3, 3, 0, 3);
			this.buttonPlay.Name = "buttonPlay";
			this.buttonPlay.Size = new System.Drawing.Size(23, 23);
			this.buttonPlay.TabIndex = 0;
			this.buttonPlay.UseVisualStyleBackColor = true;
			this.buttonPlay.Click += new System.EventHandler(this.buttonPlay_Click);
			// 
			// progressPlay
			// 
			this.progressPlay.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.progressPlay.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.progressPlay.Location = new System.Drawing.Point(29, 9);
			this.progressPlay.Margin = new System.Windows.Forms.Padding(3, 9, 0, 0);
			this.progressPlay.Name = "progressPlay";
			this.progressPlay.Size = new System.Drawing.Size(317, 10);
			this.progressPlay.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.progressPlay.TabIndex = 3;
			// 
			// informationPanel
			// 
			this.informationPanel.AutoSize = true;
			this.informationPanel.Controls.Add(this.labelTimeFeedback);
			this.informationPanel.Controls.Add(this.label15);
			this.informationPanel.Controls.Add(this.labelFrameIndexFeedback);
			this.informationPanel.Controls.Add(this.label16);
			this.informationPanel.Controls.Add(this.labelFrameCount);
			this.informationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.informationPanel.Location = new System.Drawing.Point(0, 530);
			this.informationPanel.Margin = new System.Windows.Forms.Padding(0);
			this.informationPanel.MinimumSize = new System.Drawing.Size(217, 19);
			this.informationPanel.Name = "informationPanel";
			this.informationPanel.Size = new System.Drawing.Size(643, 19);
			this.informationPanel.TabIndex = 1;
			// 
			// labelTimeFeedback
			// 
			this.labelTimeFeedback.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelTimeFeedback.Location = new System.Drawing.Point(3, 3);
			this.labelTimeFeedback.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
			this.labelTimeFeedback.Name = "labelTimeFeedback";
			this.labelTimeFeedback.Size = new System.Drawing.Size(35, 13);
			this.labelTimeFeedback.TabIndex = 0;
			this.labelTimeFeedback.Text = "[[V]]";
			// 
			// label15
			// 
			this.label15.AutoSize = true;
			this.label15.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label15.Location = new System.Drawing.Point(41, 3);
			this.label15.Margin = new System.Windows.Forms.Padding(3, 3, 0, 0);
			this.label15.Name = "label15";
			this.label15.Size = new System.Drawing.Size(39, 13);
			this.label15.TabIndex = 1;
			this.label15.Text = "Frame:";
			// 
			// labelFrameIndexFeedback
			// 
			this.labelFrameIndexFeedback.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelFrameIndexFeedback.Location = new System.Drawing.Point(80, 3);
			this.labelFrameIndexFeedback.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.labelFrameIndexFeedback.Name = "labelFrameIndexFeedback";
			this.labelFrameIndexFeedback.Size = new System.Drawing.Size(35, 13);
			this.labelFrameIndexFeedback.TabIndex = 2;
			this.labelFrameIndexFeedback.Text = "[[V]]";
			// 
			// label16
			// 
			this.label16.AutoSize = true;
			this.label16.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.label16.Location = new System.Drawing.Point(115, 3);
			this.label16.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.label16.Name = "label16";
			this.label16.Size = new System.Drawing.Size(16, 13);
			this.label16.TabIndex = 3;
			this.label16.Text = "of";
			// 
			// labelFrameCount
			// 
			this.labelFrameCount.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelFrameCount.Location = new System.Drawing.Point(131, 3);
			this.labelFrameCount.Margin = new System.Windows.Forms.Padding(0, 3, 3, 0);
			this.labelFrameCount.Name = "labelFrameCount";
			this.labelFrameCount.Size = new System.Drawing.Size(35, 13);
			this.labelFrameCount.TabIndex = 4;
			this.labelFrameCount.Text = "[[V]]";
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.AutoSize = true;
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.informationPanel, 0, 2);
			this.tableLayoutPanel1.Controls.Add(this.imageControl, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.buttonsPanel, 0, 1);
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.Size = new System.Drawing.Size(643, 549);
			this.tableLayoutPanel1.TabIndex = 6;
			// 
			// imageControl
			// 
			this.imageControl.AutoSize = true;
			this.imageControl.BackColor = System.Drawing.SystemColors.Window;
			this.imageControl.ImageSize = new System.Drawing.Size(640, 480);
			this.imageControl.IsInError = false;
			this.imageControl.LineColor = System.Drawing.Color.Gold;
			this.imageControl.LineWidth = 1;
			this.imageControl.Location = new System.Drawing.Point(0, 0);
			this.imageControl.Margin = new System.Windows.Forms.Padding(0);
			this.imageControl.Name = "imageControl";
			this.imageControl.ObjectiveCalibration = 0D;
			this.imageControl.Overlay = CalroVex.InstrumentARUI.Panels.Microscope.MicroscopeDrawOverlay.None;
			this.imageControl.Size = new System.Drawing.Size(643, 501);
			this.imageControl.TabIndex = 5;
			// 
			// MicroscopePlaybackControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoSize = true;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Name = "MicroscopePlaybackControl";
			this.Size = new System.Drawing.Size(643, 549);
			this.buttonsPanel.ResumeLayout(false);
			this.informationPanel.ResumeLayout(false);
			this.informationPanel.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#region NoParametersDelegate

		private delegate void NoParametersDelegate();

		#endregion NoParametersDelegate
	}
}
