/*
 * Adds TartInstrument, the current instrument cast to ITartInstrument. It is null when the
 * instrument is of another type.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using InstrumentAresG2;
    using Utils;

    public class TriosStatBarPanel : AresG2StatPanelBase
    {
        public TriosStatBarPanel(IStatusBarLabel theLabelIn)
            : base(theLabelIn, StatPanelImage.Invalid)
        {
        }

        public ITartInstrument TartInstrument
        {
            get { return this.Instrument as ITartInstrument; }
        }
    }
}
