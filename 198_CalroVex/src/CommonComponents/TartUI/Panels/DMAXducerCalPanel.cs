using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the DMA transducer, shown in a calibration document tab.
    /// </summary>
    public class DMAXducerCalPanel : TartPanel
    {
        public const string KeyStr = "DMAXducerCalPanel";

        public DMAXducerCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
