using System;
using CalroVex.Utils;
using CalroVex.Rheology.ARES.InstrumentAresG3;
using CalroVex.Rheology.ARES.InstrumentAresG3.DataPump;
using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.TartUI.G3
{
  internal class InstrStatPanel : AresG3StatPanelBase
  {
    internal InstrStatPanel(IStatusBarLabel theLabelIn)
      : base(theLabelIn, StatPanelImage.Invalid)
    {
    }

    /// <summary>
    /// Polls the run state on every tick, so the panel catches up even if a run state event was
    /// missed.
    /// </summary>
    internal override void Tick()
    { // just a check of the run state - will update if events are missed!!!
      ITartInstrument ti = Instrument as ITartInstrument;
      // Reads ti before checking for null, so a non-Tart instrument throws here.
      string label = ti.TartUI.InstrumentName;

      RunState rs = Instrument.RunState;
      TheLabel.Text = String.Format("{0}: {1}", label, rs);
      // this sets the values when the .Text is changed.  It does not seem to be event based on anything in the p-bar

      switch (rs)
      { // there is no state for Initialized, that state is treated as ready
        case RunState.Stopping:
          ImageID = StatPanelImage.Red;
          break;
        case RunState.Running:
          ImageID = StatPanelImage.White;
          if (Instrument != null)
          {
            // Rounds to the nearest step; below 100 s one decimal is kept, e.g. 12.34 s gives 12.3,
            // above it whole seconds, e.g. 150.7 s gives 151.
            double d = (double)ti.RunTime.TotalSeconds;
            double runSec = d < 100 ? (int)(d * 10 + 0.5) / 10.0 : Math.Floor(d + 0.5);
            TheLabel.Text = String.Format(Properties.Resources.InstrStatPanel_Tick_RunTime___0_, runSec);
          }
          break;
        default:
          // A busy instrument in any other state is shown as calibrating.
          if (Instrument.IsBusy)
            TheLabel.Text = String.Format("{0}: {1}", label, Properties.Resources.Cal);
          ImageID = StatPanelImage.Blue;

          // The blue set above stays unless one of these states overrides it.
          if (rs == RunState.CalibratingPhase3)
            ImageID = StatPanelImage.Yellow;
          else if (rs == RunState.Post_Test_Data_Processing)
          {
            ImageID = StatPanelImage.Blue;
            if (StatBarHelpers.DataCounters.State == DataStreamRecordProcessorState.Processing)
            {
              ImageID = StatPanelImage.Yellow;
              Double per = StatBarHelpers.DataCounters.ProcessingPercent;
              TheLabel.Text = Properties.Resources.Processing + per.ToString("F1") + Properties.Resources.PerentageSymbol;
            }
            else
              TheLabel.Text = Properties.Resources.Processing;
          }
          else if (rs == RunState.Paused)
            ImageID = StatPanelImage.Green;
          else if (rs == RunState.Idle ||
                        rs == RunState.NotInitialized ||
                        rs == RunState.Failed )
            ImageID = StatPanelImage.Red;
          break;
      }
      // should set the ImageID, if still unset , default to instrument
      if (ImageID == StatPanelImage.Invalid)
        ImageID = StatPanelImage.Instrument;
    }
  }
}
