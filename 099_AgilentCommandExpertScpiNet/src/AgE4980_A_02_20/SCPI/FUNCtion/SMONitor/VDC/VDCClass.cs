/*
 * Exposes the FUNCtion:SMONitor:VDC:STATe wrapper, which the constructor builds once from the
 * given source. Repeated reads of STATe return the same instance, and this class does no lookup
 * itself.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC
{
    public class VDCClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC.STATe.STATeClass _STATeField;
        
        internal VDCClass(ISource rh)
        {
            _STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC.STATe.STATeClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.VDC.STATe.STATeClass STATe
        {
            get
            {
                return _STATeField;
            }
        }
    }
}
