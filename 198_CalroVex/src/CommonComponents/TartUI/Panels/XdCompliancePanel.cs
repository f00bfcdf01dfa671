using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the transducer compliance, shown in a calibration document tab.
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
