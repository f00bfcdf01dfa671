using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the DMA thermocouple, shown in a calibration document tab.
    /// </summary>
    public class DMAThermocoupleCalPanel : TartPanel
    {
        public const string KeyStr = "DMAThermocoupleCalPanel";

        public DMAThermocoupleCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
