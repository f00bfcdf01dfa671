using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the motor commutation, shown as a tool window or in a calibration document tab.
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
