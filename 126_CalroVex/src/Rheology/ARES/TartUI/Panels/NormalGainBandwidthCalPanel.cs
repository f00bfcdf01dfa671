using CalroVex.CommonComponents.InstrumentAresG3;
using CalroVex.CommonComponents.InstrumentAresG3.CalDaemon;
using CalroVex.CommonComponents.TartUI.G3.Calibration;
using CalroVex.CommonComponents.TartUI.G3.Panels;

namespace CalroVex.Rheology.ARES.TartUI.Panels
{
    /// <summary>
    /// Calibration panel of the normal transducer gain and bandwidth: the same 4 Hz and 400 Hz
    /// steps as the torque panel, run on the normal transducer (FRT or spring).
    /// </summary>
    public class NormalGainBandwidthCalPanel : TorqueGainBandwithCalPanel
    {
        public new const string KeyStr = "NormalGainBandwidthCalPanel";

        public NormalGainBandwidthCalPanel(ITartInstrument instr, TartCalBaseDoc doc)
            : base(KeyStr, instr, doc, CalMode.NORMAL_FRT, CalMode.NORMAL_SPRING)
        {
        }
    }
}
