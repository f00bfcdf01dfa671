/*
 * Status panels for instrument name and run state. InstrStatPanel writes "name: state" and picks
 * an image per run state: red for test, and white with the elapsed run time during a run. Other
 * states default to blue, with yellow for connect, green for setup and red for offline-like
 * states. A busy instrument in those other states shows "Cal". DMAInstrStatPanel checks DMA
 * readiness first and calls the base Tick only when that check does not apply.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using System;
    using InstrumentAresG2;
    using ResultsHandler.InstrumentGeneral;
    using Utils;

    public class InstrStatPanel : AresG2StatPanelBase
    {
        public InstrStatPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn, StatPanelImage.Invalid)
        {
        }

        public override void Tick()
        {
            var instrument = this.Instrument as ITartInstrument;
            var iName = instrument.TartUI.InstrumentName;

            // The run state sets both the default text and the image choice in the switch below.
            var stat = this.Instrument.RunState;

            this.TheLabel.Text = string.Format("{0}: {1}", iName, stat);

            switch (stat)
            {
                case RunState.Test:
                    ImageID = StatPanelImage.Red;
                    break;
                case RunState.Run:
                    ImageID = StatPanelImage.White;
                    if (instrument != null)
                    {
                        // Rounds to the nearest step: under 100 s to tenths, e.g. 12.34 s
                        // becomes 12.3; from 100 s to whole seconds.
                        var t = instrument.RunTime.TotalSeconds;
                        // The branch is chosen on the unrounded time, so 99.96 s gives
                        // 10*99.96+0.5 = 1000.1, truncated to 1000, shown as 100.0.
                        var dispT = (t < 100)
                                        ? ((int)(10 * t + 0.5)) / 10.0
                                        : Math.Floor(t + 0.5);
                        // The run-time text replaces the name/state text set above.
                        TheLabel.Text = string.Format(Properties.Resources.InstrStatPanel_Tick_RunTime___0_, dispT);
                    }
                    break;
                default:
                    // Busy changes only the text; the image is still chosen by state below.
                    if (this.Instrument.IsBusy)
                    {
                        this.TheLabel.Text = string.Format("{0}: Cal", iName);
                    }
                    ImageID = StatPanelImage.Blue;
                    if (stat == RunState.Connect)
                    {
                        ImageID = StatPanelImage.Yellow;
                    }
                    else if (stat == RunState.ReConnect)
                    {
                        // ReConnect stays blue, unlike Connect, which shows yellow.
                        ImageID = StatPanelImage.Blue;
                    }
                    else if (stat == RunState.Setup)
                    {
                        ImageID = StatPanelImage.Green;
                    }
                    else if (stat == RunState.Offline || stat == RunState.MaintenanceMode || stat == RunState.WorkOrder)
                    {
                        ImageID = StatPanelImage.Red;
                    }
                    break;
            }

            if (ImageID == StatPanelImage.Invalid)
            {
                ImageID = StatPanelImage.Instrument;
            }
        }
    }

    /// <summary>
    /// Shows yellow "name: NotReady" when the DMA instrument has a DMA control, is online, and that
    /// control reports not ready. Otherwise the full InstrStatPanel logic runs.
    /// </summary>
    public class DMAInstrStatPanel : InstrStatPanel
    {
        public DMAInstrStatPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn)
        {
        }

        public override void Tick()
        {
            var dmaInstrument = Instrument as AresG2Instrument;
            if (dmaInstrument.DMAControl != null && dmaInstrument.IsOnline && !dmaInstrument.DMAControl.IsDMAReady)
            {
                ImageID = StatPanelImage.Yellow;
                var instName = dmaInstrument.TartUI.InstrumentName;
                TheLabel.Text = string.Format("{0}: NotReady", instName);
            }
            else
            {
                base.Tick();
            }
        }
    }
}
