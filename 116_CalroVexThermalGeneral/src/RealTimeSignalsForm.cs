using System;
using System.Windows.Forms;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Lists the instrument's real-time signals with their current values. While timer1 runs, the
    /// values are read from the instrument each second into the accessor's real-time block and
    /// shown. With a parent control the form is shown inside it, filling it.
    /// </summary>
    public class RealTimeSignalsForm : Form
    {
        private readonly iiAccessor _accessor;
        private readonly ListView _signalList;

        /// <summary>
        /// Polls the instrument; callers stop it while the instrument cannot answer (for example
        /// during a firmware upgrade).
        /// </summary>
        public Timer timer1;

        public RealTimeSignalsForm(Control parent, iiAccessor accessor)
        {
            _accessor = accessor;
            Name = "RealTimeSignalsForm";
            Text = "Real Time Signals";

            _signalList = new ListView
            {
                Dock = DockStyle.Fill,
                View = View.Details,
                FullRowSelect = true,
            };
            _signalList.Columns.Add("Signal", 200);
            _signalList.Columns.Add("Value", 120);
            Controls.Add(_signalList);

            timer1 = new Timer { Interval = 1000 };
            timer1.Tick += OnTimerTick;

            if (parent != null)
            {
                TopLevel = false;
                FormBorderStyle = FormBorderStyle.None;
                Dock = DockStyle.Fill;
                parent.Controls.Add(this);
            }

            timer1.Enabled = true;
        }

        private void OnTimerTick(object sender, EventArgs e)
        {
            if (_accessor == null || _accessor.Startup == null || _accessor.Startup.InstOffline || _accessor.RealTimeBlock == null)
            {
                return;
            }

            _accessor.SetRealtimeData(iiAccessor.GetRealTimeValues(_accessor.Startup));

            var signals = _accessor.RealTimeBlock.SignalList;
            _signalList.BeginUpdate();
            try
            {
                if (_signalList.Items.Count != signals.Count)
                {
                    _signalList.Items.Clear();
                    for (int i = 0; i < signals.Count; i++)
                    {
                        _signalList.Items.Add(new ListViewItem(new[] { signals[i].signalName, string.Empty }));
                    }
                }
                for (int i = 0; i < signals.Count; i++)
                {
                    _signalList.Items[i].SubItems[1].Text = signals[i].Data.value.ToString("G6");
                }
            }
            finally
            {
                _signalList.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer1.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
