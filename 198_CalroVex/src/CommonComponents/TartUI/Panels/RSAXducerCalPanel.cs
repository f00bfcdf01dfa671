using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the RSA transducer, shown as a tool window or in a calibration document tab.
    /// </summary>
    public class RSAXducerCalPanel : TartPanel
    {
        public const string KeyStr = "RSAXducerCalPanel";

        public RSAXducerCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
