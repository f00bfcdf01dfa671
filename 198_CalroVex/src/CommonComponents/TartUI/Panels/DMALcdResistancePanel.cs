using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the DMA touch screen (LCD resistance), shown in a calibration document tab.
    /// </summary>
    public class DMALcdResistancePanel : TartPanel
    {
        public const string KeyStr = "DMALcdResistancePanel";

        public DMALcdResistancePanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
