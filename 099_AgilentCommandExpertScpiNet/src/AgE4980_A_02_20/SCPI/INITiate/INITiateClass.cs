/*
 * Groups the INITiate branch. The constructor creates the CONTinuous and IMMediate wrappers from
 * the same source, each resolving its own node, and the getters return those instances. Because
 * they are created here, both lookups run when this object is built rather than on first access.
 */
using Agilent.CommandExpert.InstrumentAbstraction;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate
{
    public class INITiateClass
    {
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.CONTinuous.CONTinuousClass _CONTinuousField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.IMMediate.IMMediateClass _IMMediateField;
        
        /// <summary>
        /// Both children receive rh unchanged, so they resolve their paths against one source.
        /// </summary>
        internal INITiateClass(ISource rh)
        {
            _CONTinuousField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.CONTinuous.CONTinuousClass(rh);
            _IMMediateField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.IMMediate.IMMediateClass(rh);
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.CONTinuous.CONTinuousClass CONTinuous
        {
            get
            {
                return _CONTinuousField;
            }
        }

        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.INITiate.IMMediate.IMMediateClass IMMediate
        {
            get
            {
                return _IMMediateField;
            }
        }
    }
}
