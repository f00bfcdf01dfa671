/*
 * Modal wait dialog shown while the instrument restarts during an embedded upgrade. It shows the
 * upgrade singleton's status text and cycles an image list as an animation. Timers start on the
 * first time the form becomes visible. The status timer checks the singleton's completion and
 * error flags, first after 4 s and then every 1 s, and closes the form with OK when either is set.
 * Stay Offline and Close end it with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.ThermalGeneral.ThermalControls;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.ThermalResources.Properties;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public partial class WaitForInstrumentRestart : Form
    {
        private readonly InstStartupInfo startup;
        private readonly Timer updateCheckTimer = new Timer();
        private readonly Timer updateUITimer = new Timer();
        private int currentUIIcon;
        /// <summary>
        /// VisibleChanged fires on both show and hide; this flag makes the timer setup run once, so
        /// Tick handlers are never attached twice.
        /// </summary>
        private bool firstVisible = true;

        public WaitForInstrumentRestart(InstStartupInfo startupIn, bool enableStayOffline = true)
        {
            startup = startupIn;
            InitializeComponent();
            // The handler stays subscribed to the singleton until the form closes.
            EmbeddedUpgrade.Instance.StatusUpdated += UpdateStatusChanged;
            FormClosed += (s, args) =>
            {
                EmbeddedUpgrade.Instance.StatusUpdated -= UpdateStatusChanged;
                updateUITimer.Stop();
                updateUITimer.Dispose();
                updateCheckTimer.Stop();
                updateCheckTimer.Dispose();
            };

            if (!enableStayOffline)
            {
                buttonStayOffline.Enabled = false;
            }
        }

        /// <summary>
        /// Queues UpdateStatus onto the form's thread with BeginInvoke when MainApp reports that UI
        /// access needs marshalling.
        /// </summary>
        public void UpdateStatusChanged(object source, EventArgs e)
        {
            if (MainApp.App.InvokeRequiredForUI)
                BeginInvoke(new UpdateStatusChangedDelegate(UpdateStatus), new[] { source, e });
        }

        private delegate void UpdateStatusChangedDelegate(object source, EventArgs e);

        public void UpdateStatus(object source, EventArgs e)
        {
            labelStatus.Text = EmbeddedUpgrade.Instance.status;
            labelStatus.Refresh();
        }

        private void OnUpdateUITimerTick(object sender, EventArgs e)
        {
            // Stopping the timer while the handler runs prevents overlapping ticks; it is
            // restarted at the end.
            updateUITimer.Enabled = false;

            if (imageList1 != null && imageList1.Images.Count > 0)
            {
                if (imageList1.Images.Count > currentUIIcon)
                    pictureBox1.Image = imageList1.Images[currentUIIcon];
                // With the ten designer images at 100 ms each, the index runs 0 to 9 and wraps to
                // 0, so one full cycle takes about a second.
                if (++currentUIIcon >= imageList1.Images.Count)
                    currentUIIcon = 0;
            }

            updateUITimer.Enabled = true;
        }

        private void OnUpdateStatusTick(object sender, EventArgs e)
        {
            updateCheckTimer.Enabled = false;

            // The first check fires after the 4000 ms set when the form first became visible; from
            // here on checks run every second.
            updateCheckTimer.Interval = 1000;

            if (EmbeddedUpgrade.installComplete || EmbeddedUpgrade.dllException)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
            else
                updateCheckTimer.Enabled = true;
        }

        /// <summary>
        /// Stay Offline's DialogResult is Cancel in the designer, so closing here returns Cancel to
        /// the caller.
        /// </summary>
        private void OnCloseClick(object sender, EventArgs e)
        {
            EmbeddedUpgrade.Instance.StatusUpdated -= UpdateStatusChanged;
            Close();
        }

        private void OnDialogVisible(object sender, EventArgs e)
        {
            if (Visible && firstVisible)
            {
                firstVisible = false;
                updateCheckTimer.Interval = 4000;
                updateCheckTimer.Tick += OnUpdateStatusTick;

                updateUITimer.Interval = 100;
                updateUITimer.Tick += OnUpdateUITimerTick;
                updateUITimer.Enabled = true;

                updateCheckTimer.Enabled = true;
                CenterToParent();
            }
        }
    }
}
