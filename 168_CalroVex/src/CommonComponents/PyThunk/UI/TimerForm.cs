/*
 * Shows a topmost window that counts down a given number of seconds and then closes itself. The
 * constructor builds one of two layouts, a fixed 500 by 500 window or a borderless form covering
 * the primary screen. Each layout is split into a top panel holding the large countdown label and
 * a bottom panel holding the prompt. When the form loads, a one-second Windows Forms timer starts,
 * updates the countdown on each tick, and is stopped and disposed when the form closes.
 */
using System;
using System.Windows.Forms;

namespace CalroVex.CommonComponents.PyThunk.UI
{
    class TimerForm : Form
    {

        private bool _dismissable;
        private Panel _topPanel;
        private Panel _bottomPanel;

        public TimerForm(int delay, bool windowed = true, bool dismissable = true,
                         string prompt = "hello cruel world 0123456789 0123456789 0123456789 0123456789")
        {
            _dismissable = dismissable;
            // A key press closes the form only when it was created as dismissable; in windowed
            // mode a non-dismissable form also hides its control box, so neither a key nor the
            // title-bar close button closes it.
            this.KeyPress += (s, a) =>
                             {
                                 if (_dismissable)
                                     Close();
                             };
            // Layout is suspended while the panels and labels are created and added, and resumed
            // once after all of them are in place.
            SuspendLayout();
            // fontLarge (64) sizes the countdown in the windowed layout and fontSmall (380) sizes
            // it in the full-screen layout.
            int fontLarge = 64;
            int fontSmall = 380;
            Label labelLarge = null;
            Label labelSmall = null;
            if (windowed)
            {
                WindowState = FormWindowState.Normal;
                FormBorderStyle = FormBorderStyle.FixedSingle;
                if (_dismissable)
                    ControlBox = true;
                else
                    ControlBox = false;
                ClientSize = new System.Drawing.Size(500, 500);
                TopMost = true;

                // Shows --.-- until the first tick, one second after the form loads.
                labelLarge = new Label
                             {
                                 AutoSize = false,
                                 TextAlign = System.Drawing.ContentAlignment.BottomCenter,
                                 Dock = System.Windows.Forms.DockStyle.Fill,
                                 Text = "--.--",
                                 Font = new System.Drawing.Font("Ariel", fontLarge)
                             };

                labelSmall = new Label
                             {
                                 AutoSize = false,
                                 TextAlign = System.Drawing.ContentAlignment.TopCenter,
                                 Dock = System.Windows.Forms.DockStyle.Fill,
                                 Text = prompt,
                                 Font = new System.Drawing.Font("Ariel", 24)
                             };

                // The two 250-pixel panels split the 500-pixel client height between them.
                _topPanel = new Panel
                            {
                                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                                Dock = DockStyle.Top,
                                Size = new System.Drawing.Size(500, 250)
                            };

                _bottomPanel = new Panel
                               {
                                   Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                                   Dock = DockStyle.Bottom,
                                   Size = new System.Drawing.Size(500, 250)
                               };
                Text = "Autopilot Timer";
            }
            else
            {
                WindowState = FormWindowState.Normal;
                FormBorderStyle = FormBorderStyle.None;
                // Covers the whole primary screen with no border, giving a full-screen display.
                this.Bounds = Screen.PrimaryScreen.Bounds;
                TopMost = true;
                labelLarge = new Label
                             {
                                 AutoSize = false,
                                 TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                                 Dock = System.Windows.Forms.DockStyle.Fill,
                                 Text = "--.--",
                                 Font = new System.Drawing.Font("Ariel", fontSmall)
                             };

                labelSmall = new Label
                             {
                                 AutoSize = false,
                                 TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
                                 Dock = System.Windows.Forms.DockStyle.Fill,
                                 Text = prompt,
                                 Font = new System.Drawing.Font("Ariel", 64)
                             };

                _topPanel = new Panel
                            {
                                Anchor = AnchorStyles.Top | AnchorStyles.Left,
                                Dock = DockStyle.Top,
                                Size = new System.Drawing.Size(this.Bounds.Width, this.Bounds.Height / 2)
                            };

                _bottomPanel = new Panel
                               {
                                   Anchor = AnchorStyles.Bottom | AnchorStyles.Left,
                                   Dock = DockStyle.Bottom,
                                   Size = new System.Drawing.Size(this.Bounds.Width, this.Bounds.Height / 2)
                               };
            }
            _topPanel.Controls.Add(labelLarge);
            _bottomPanel.Controls.Add(labelSmall);

            Controls.Add(_topPanel);
            Controls.Add(_bottomPanel);
            ResumeLayout();

            // The timer is created on Load, so the countdown is measured from when the form loads
            // rather than from construction.
            Load += (s, a) =>
                    {
                        // Captured by the tick handler, so the count persists across ticks for as
                        // long as the form is open.
                        int elapsedSeconds = 0;

                        // Resolves to the Windows Forms timer, whose Tick runs on the UI thread
                        // every 1000 ms.
                        var dtimer = new Timer();
                        dtimer.Interval = 1000;
                        dtimer.Tick += (sender, args) =>
                                       {
                                           // The marshalled path closes the form when
                                           // elapsedSeconds reaches delay - 1, and the direct path
                                           // closes it when elapsedSeconds reaches delay.
                                           if (labelLarge.InvokeRequired)
                                               labelLarge.Invoke((MethodInvoker) (() =>
                                                                                  {
                                                                                      var delayTime = new TimeSpan(0, 0, delay);
                                                                                      var elapsedTime = new TimeSpan(0, 0, ++elapsedSeconds);
                                                                                      if ((delay - elapsedSeconds)/60 >= 60)
                                                                                          labelLarge.Text = (delayTime - elapsedTime).ToString(@"hh\:mm\:ss");
                                                                                      else
                                                                                          labelLarge.Text = (delayTime - elapsedTime).ToString(@"mm\:ss");
                                                                                      if (elapsedSeconds == delay - 1)
                                                                                          Close();
                                                                                  }));
                                           else
                                           {
                                               var delayTime = new TimeSpan(0, 0, delay);
                                               var elapsedTime = new TimeSpan(0, 0, ++elapsedSeconds);
                                               // Integer division gives the whole minutes
                                               // remaining, and at 60 or more the hours are shown.
                                               // For delay 3700 the first tick leaves 3699 s, and
                                               // 3699/60 = 61, so the label reads 01:01:39. For
                                               // delay 90 it leaves 89 s, and 89/60 = 1, giving
                                               // 01:29.
                                               if ((delay - elapsedSeconds)/60 >= 60)
                                                   labelLarge.Text = (delayTime - elapsedTime).ToString(@"hh\:mm\:ss");
                                               else
                                                   labelLarge.Text = (delayTime - elapsedTime).ToString(@"mm\:ss");
                                               // With delay 90 the form closes on the 90th tick,
                                               // after showing 00:00. A delay of 0 or less never
                                               // equals elapsedSeconds, which starts at 1, so the
                                               // countdown does not close the form.
                                               if (elapsedSeconds == delay)
                                                   Close();
                                           }
                                       };
                        dtimer.Start();
                        // Stopping and disposing on close stops further ticks against the closed
                        // form.
                        FormClosed += (cs, ca) =>
                                      {
                                          dtimer.Stop();
                                          dtimer.Dispose();
                                      };
                    };

            FormClosed += (s, a) => { };
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(292, 253);
            this.Name = "TimerForm";
            this.ResumeLayout(false);
        }
    }
}
