using CalroVex.CommonComponents.InstrumentAresG2;
using CalroVex.CommonComponents.TartUI.Calibration;

namespace CalroVex.CommonComponents.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the ARES motor torque, shown in a calibration document tab.
    /// </summary>
    public class AresMotorTorquePanel : TartPanel
    {
        public const string KeyStr = "AresMotorTorquePanel";

        public AresMotorTorquePanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr.SuperTart, instr.TartUI, doc)
        {
            Name = KeyStr;
        }
    }
}
