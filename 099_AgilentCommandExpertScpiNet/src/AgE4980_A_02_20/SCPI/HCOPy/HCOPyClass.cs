/*
 * Entry point to the HCOPy branch. The constructor builds its SDUMp child once from the source,
 * and the SDUMp getter returns that instance on every read.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy
{
    public class HCOPyClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.SDUMpClass _SDUMpField;
        
        internal HCOPyClass(ISource rh)
        {
            _SDUMpField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.SDUMpClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.HCOPy.SDUMp.SDUMpClass SDUMp
        {
            get
            {
                return _SDUMpField;
            }
        }
    }
}
