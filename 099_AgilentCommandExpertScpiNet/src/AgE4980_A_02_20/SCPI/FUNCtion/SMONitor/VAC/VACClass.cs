/*
 * Holds one child, the wrapper for FUNCtion:SMONitor:VAC:STATe, which the constructor creates from
 * the source passed in. The STATe getter returns that same object on every call.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC
{
    public class VACClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC.STATe.STATeClass _STATeField;
        
        internal VACClass(ISource rh)
        {
            _STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC.STATe.STATeClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VAC.STATe.STATeClass STATe
        {
            get
            {
                return _STATeField;
            }
        }
    }
}
