using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Script panel of the magnet temperature calibration, which first clears the magnet
    /// temperature form before its script runs.
    /// </summary>
    public class MagTempScriptPanel : DoScriptPanel
    {
        public new const string KeyStr = "MagTempScriptPanel";

        public MagTempScriptPanel(ITartInstrument instr, AresCalDocType docType, TartCalBaseDoc doc)
            : base(KeyStr, instr, docType, doc)
        {
        }
    }
}
