/*
 * Plays a video file in a small, always-on-top Windows Media Player dialog centered on the main
 * application window, run through a modal dialog wrapper. The player's PlayStateChange handler,
 * chosen by playback mode, closes the dialog or restarts playback when the video stops, and enters
 * full screen once playing if asked. Ctrl+C in the player sets exitFlag and stops playback, which
 * makes that handler close the dialog.
 */
using AxWMPLib;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using CalroVex.CommonComponents.UI;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.General;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.RenmeDor.PyThunk;

namespace Trios.PyThunkHelpers.UI
{
    public class ShowVideoForm : Form
    {
        public AxWindowsMediaPlayer axWindowsMediaPlayer;
        private Panel panel1;
        private Label titleHeader;
        private PictureBox pictureBox1;
        /// <summary>
        /// Set only by Ctrl+C; the stop handler and the wrapper's exit check both read it.
        /// </summary>
        bool exitFlag = false;
        private IContainer components = null;

        //videoFile is the full path. playback is either "Close after End of Video" or "Auto Play"
        public static void ShowVideo(string videoFile, VideoPlaybackMode playback, bool bFullScreen = false)
        {
            // initialize dialog construction supplements; see its usage below
            using (DialogWrapper<ShowVideoForm> wrapper = DialogWrapper.CreateFromForm(new ShowVideoForm()))
            {
                // The three local functions are handed to the wrapper: one wires up the form, one
                // reports the form's exitFlag for a given result, and one asks the registered
                // default result provider for a result for the same arguments.
                void initFunc(ShowVideoForm f) { InitializeVideoDialog(f, videoFile, playback, bFullScreen); }

                bool exitFlagFunc(DialogResult res, ShowVideoForm f) { return f.exitFlag; }

                (DialogResult, bool) defaultResultFunc()
                {
                    return ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().UI_ShowVideoForm_PromptShowVideo(videoFile, playback, bFullScreen);
                }

                var (showDialogUsageResult, isScriptKillerTriggered) = wrapper.ShowDialog<bool>(initFunc, exitFlagFunc, defaultResultFunc);

                // When the wrapper reports that the script killer was triggered, a stop is sent to
                // the running script.
                if (isScriptKillerTriggered) { ScriptKiller.SendStop(); }
            }
        }

        private static void InitializeVideoDialog(ShowVideoForm dlg, string videoFile, VideoPlaybackMode playback, bool bFullScreen)
        {
            dlg.FullScreen = bFullScreen;
            dlg.axWindowsMediaPlayer.URL = videoFile;
            dlg.axWindowsMediaPlayer.PlayStateChange += (sender, @event) =>
            {
                if (dlg.axWindowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsStopped)
                {
                    // exitFlag is tested along with the mode, so a stop after Ctrl+C closes the
                    // dialog even in AutoPlay; a stop in any other mode neither closes nor
                    // restarts.
                    if (playback == VideoPlaybackMode.CloseAfterEndOfVideo || dlg.exitFlag)
                        dlg.Close();
                    else if (playback == VideoPlaybackMode.AutoPlay)
                        dlg.axWindowsMediaPlayer.Ctlcontrols.play();
                }
                // Full screen is set on each transition to Playing, so an AutoPlay restart enters
                // it again.
                if (dlg.axWindowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying)
                    if (dlg.FullScreen) dlg.axWindowsMediaPlayer.fullScreen = true;
            };
            dlg.centerTrios();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ShowVideoForm"/> class.
        /// </summary>
        public ShowVideoForm()
        {
            exitFlag = false;
            InitializeComponent();
        }

        private bool FullScreen { get; set; }

        /// <summary>
        /// Centers this form on App.MainForm using integer halves: a main form at Left 100 with
        /// Width 1000 gives a center X of 600, and a form 829 pixels wide then goes to X 186 (600
        /// minus 414).
        /// </summary>
        private void centerTrios()
        {
            Form mainForm = App.MainForm;
            Point center = new Point(mainForm.Left + mainForm.Width / 2, mainForm.Top + mainForm.Height / 2);
            Point centerWindow = new Point(center.X - this.Width / 2, center.Y - this.Height / 2);
            SetDesktopLocation(centerWindow.X, centerWindow.Y);
        }
        private void onKeyPress(object sender, _WMPOCXEvents_KeyPressEvent e)
        {
            // Ctrl+C
            if (e.nKeyAscii == 3)
            {
                this.exitFlag = true;
                // The flag is set before stopping, so the Stopped handling raised by PlayStateChange
                // closes the dialog instead of restarting playback.
                axWindowsMediaPlayer.Ctlcontrols.stop();
            }
        }

        private void onFormClosing(object sender, FormClosingEventArgs e)
        {
            // Closes the player's media before the form goes away.
            axWindowsMediaPlayer.close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Docks the player to fill the form under a fixed header strip, keeps the form on top, and
        /// uses manual start position so centerTrios decides where it appears.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ShowVideoForm));
            this.axWindowsMediaPlayer = new AxWindowsMediaPlayer();
            this.panel1 = new Panel();
            this.titleHeader = new Label();
            this.pictureBox1 = new PictureBox();
            ((ISupportInitialize)(this.axWindowsMediaPlayer)).BeginInit();
            this.panel1.SuspendLayout();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // axWindowsMediaPlayer
            // 
            this.axWindowsMediaPlayer.Dock = DockStyle.Fill;
            this.axWindowsMediaPlayer.Enabled = true;
            this.axWindowsMediaPlayer.Location = new Point(0, 0);
            this.axWindowsMediaPlayer.Margin = new Padding(27, 25, 27, 25);
            this.axWindowsMediaPlayer.MinimumSize = new Size(427, 345);
            this.axWindowsMediaPlayer.Name = "axWindowsMediaPlayer";
            this.axWindowsMediaPlayer.OcxState = ((AxHost.State)(resources.GetObject("axWindowsMediaPlayer.OcxState")));
            this.axWindowsMediaPlayer.Size = new Size(829, 533);
            this.axWindowsMediaPlayer.TabIndex = 0;
            this.axWindowsMediaPlayer.KeyPressEvent += new _WMPOCXEvents_KeyPressEventHandler(this.onKeyPress);
            // 
            // panel1
            // 
            this.panel1.AutoSize = true;
            this.panel1.BackgroundImage = Trios.Properties.Resources.Header;
            this.panel1.BackgroundImageLayout = ImageLayout.Stretch;
            this.panel1.Controls.Add(this.titleHeader);
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Margin = new Padding(0);
            this.panel1.MinimumSize = new Size(427, 62);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(829, 62);
            this.panel1.TabIndex = 1;
            // 
            // titleHeader
            // 
            this.titleHeader.AutoSize = true;
            this.titleHeader.BackColor = Color.Transparent;
            this.titleHeader.Font = new Font("Microsoft Sans Serif", 14F);
            this.titleHeader.ForeColor = SystemColors.HotTrack;
            this.titleHeader.ImeMode = ImeMode.NoControl;
            this.titleHeader.Location = new Point(93, 21);
            this.titleHeader.Margin = new Padding(4, 0, 4, 0);
            this.titleHeader.Name = "titleHeader";
            this.titleHeader.Size = new Size(160, 36);
            this.titleHeader.TabIndex = 4;
            this.titleHeader.Text = "Play Video";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox1.BackColor = Color.Transparent;
            this.pictureBox1.Image = Trios.Properties.Resources.autopilot_32x32;
            this.pictureBox1.ImeMode = ImeMode.NoControl;
            this.pictureBox1.Location = new Point(15, 12);
            this.pictureBox1.Margin = new Padding(3, 2, 3, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(45, 42);
            this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // ShowVideoForm
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.ClientSize = new Size(829, 533);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.axWindowsMediaPlayer);
            this.Margin = new Padding(4, 4, 4, 4);
            this.MaximizeBox = false;
            this.MaximumSize = new Size(847, 580);
            this.MinimizeBox = false;
            this.Name = "ShowVideoForm";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "CalroVex TRIOS";
            this.TopMost = true;
            this.FormClosing += new FormClosingEventHandler(this.onFormClosing);
            ((ISupportInitialize)(this.axWindowsMediaPlayer)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
