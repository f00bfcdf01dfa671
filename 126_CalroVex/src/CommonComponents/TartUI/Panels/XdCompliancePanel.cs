using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration panel of the ARES-G3 transducer compliance, shown in a calibration document tab.
    /// </summary>
    public class XdCompliancePanel : TartPanel
    {
        public const string KeyStr = "XdCompliancePanel";

        public XdCompliancePanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
