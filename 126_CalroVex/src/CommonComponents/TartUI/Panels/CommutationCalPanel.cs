using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.TartUI.G3.Calibration;

namespace CalroVex.CommonComponents.TartUI.G3.Panels
{
    /// <summary>
    /// Calibration panel of the ARES-G3 motor commutation, shown as a tool window or in a calibration document tab.
    /// </summary>
    public class CommutationCalPanel : TartPanel
    {
        public const string KeyStr = "CommutationCalPanel";

        public CommutationCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
