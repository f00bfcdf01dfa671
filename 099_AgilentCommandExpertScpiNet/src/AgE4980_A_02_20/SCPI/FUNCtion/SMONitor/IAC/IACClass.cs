/*
 * Holds the child for FUNCtion:SMONitor:IAC:STATe, which the constructor creates once from the
 * same source. Every read of STATe returns that same instance, and this class does no node lookup
 * of its own.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC
{
    public class IACClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC.STATe.STATeClass _STATeField;
        
        internal IACClass(ISource rh)
        {
            _STATeField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC.STATe.STATeClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FUNCtion.SMONitor.IAC.STATe.STATeClass STATe
        {
            get
            {
                return _STATeField;
            }
        }
    }
}
