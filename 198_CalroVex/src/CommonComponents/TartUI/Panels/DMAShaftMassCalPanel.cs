using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the DMA shaft mass, shown in a calibration document tab.
    /// </summary>
    public class DMAShaftMassCalPanel : TartPanel
    {
        public const string KeyStr = "DMAShaftMassCalPanel";

        public DMAShaftMassCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
