using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the ARES transducer, shown as a tool window or in a calibration document tab.
    /// </summary>
    public class XducerCalPanel : TartPanel
    {
        public const string KeyStr = "XducerCalPanel";

        public XducerCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
