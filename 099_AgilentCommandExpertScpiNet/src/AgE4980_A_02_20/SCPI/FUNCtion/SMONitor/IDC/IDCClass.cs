/*
 * Gives access to the FUNCtion:SMONitor:IDC:STATe wrapper. The constructor builds it once from the
 * same source, and the STATe getter returns that one instance.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC
{
    public class IDCClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC.STATe.STATeClass _STATeField;
        
        internal IDCClass(ISource rh)
        {
            _STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC.STATe.STATeClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IDC.STATe.STATeClass STATe
        {
            get
            {
                return _STATeField;
            }
        }
    }
}
