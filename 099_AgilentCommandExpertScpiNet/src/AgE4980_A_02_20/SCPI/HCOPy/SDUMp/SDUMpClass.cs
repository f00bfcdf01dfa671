/*
 * Links HCOPy to its DATA child. The constructor builds the DATA wrapper once from the source, and
 * the DATA getter returns that instance on each read.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp
{
    public class SDUMpClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.DATA.DATAClass _DATAField;
        
        internal SDUMpClass(ISource rh)
        {
            _DATAField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.DATA.DATAClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.DATA.DATAClass DATA
        {
            get
            {
                return _DATAField;
            }
        }
    }
}
