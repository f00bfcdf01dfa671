/*
 * Base for panels that read the DMA instrument. Dma casts the current instrument to
 * AresG2Instrument, DmaControl casts its DMA control to IDMAControl, and getTocDefInt reads an
 * integer from the SuperTart value table. Derived panels call these on every tick, so values are
 * read fresh each time.
 */
namespace CalroVex.CommonComponents.TartUI
{
    using AresLink;
    using ISLCode;
    using ResultsHandler.InstrumentGeneral;
    using AresLink.TartDBWrapper;
    using AresLink.Toc09Def;
    using InstrumentAresG2;
    using InstrumentAresG2.DMACommand;
    using Utils;

    public class StatBarDMA : AresG2StatPanelBase
    {
        public StatBarDMA(IStatusBarLabel theLabelIn)
            : base(theLabelIn, StatPanelImage.Invalid)
        {
        }
        /// <summary>
        /// Looks the value up through GetTV on every call; nothing is cached.
        /// </summary>
        protected int getTocDefInt(TocDef td)
        {
            int value = Dma.SuperTart.TartDic.GetTV(td).GetInt();
            return value;
        }
        protected AresG2Instrument Dma
        {
            get { return this.Instrument as AresG2Instrument; }
        }

        protected IDMAControl DmaControl
        {
            get
            {
                IDMAControl control = Dma.DMAControl as IDMAControl;
                return control;
            }
        }
    }
}
