/*
 * Groups the SYSTem:ERRor subtree and exposes one child, NEXT. The child is built from the same
 * source in the constructor and returned as the same instance on every read.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor
{
    public class ERRorClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.NEXT.NEXTClass _NEXTField;
        
        internal ERRorClass(ISource rh)
        {
            // The NEXT node lookup runs here, during construction.
            _NEXTField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.NEXT.NEXTClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.ERRor.NEXT.NEXTClass NEXT
        {
            get
            {
                return _NEXTField;
            }
        }
    }
}
