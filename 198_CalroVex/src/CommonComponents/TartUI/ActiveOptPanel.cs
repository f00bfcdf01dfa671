/*
 * Shows which accessory option is active by mapping the active-option scalar to a name in optList.
 * A nonzero id gives the green image; zero, or no Tart instrument, gives blue.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using InstrumentAres;
    using InstrumentAresG2;
    using TartScalarIds = CalroVex.CommonComponents.InstrumentAresG2.TartScalarIds;
    using ResultsHandler.InstrumentGeneral;
    using Utils;

    public class ActiveOptPanel : AresG2StatPanelBase
    {
        private readonly string[] optList = { Properties.Resources.GapCloseCmdGotoGap, "I/O", Properties.Resources.Dielectric, "ER", "UV" };

        public ActiveOptPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn, StatPanelImage.Invalid)
        {
        }

        public override void Tick()
        {
            var instrument = this.Instrument as ITartInstrument;

            var activeId = instrument != null
                               ? (int)instrument.GeneralScalars.Bucket[TartScalarIds.ActiveOptionID].GetInt()
                               : 0;
            ImageID = activeId != 0 ? StatPanelImage.Green : StatPanelImage.Blue;
            // An id at or past the list length falls back to entry 0. For example, id 7 shows the
            // first name while the image stays green.
            var idx = activeId < this.optList.Length ? activeId : 0;
            this.TheLabel.Text = "Accy: " + this.optList[idx];
        }
    }
}
