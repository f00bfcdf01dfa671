/*
 * Groups the TRIGger subtree. Its constructor builds the DELay, IMMediate, SOURce and TDEL
 * wrappers once from the same source, and read-only properties hand out those instances.
 * Constructing this object also constructs all four children, and DELay, IMMediate and SOURce each
 * look up their own node in their constructors.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;


namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger
{
    public class TRIGgerClass
    {
        /// <summary>
        /// These fields are assigned only in the constructor and are not replaced afterwards.
        /// </summary>
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.DELay.DELayClass _DELayField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.IMMediate.IMMediateClass _IMMediateField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.SOURce.SOURceClass _SOURceField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.TDEL.TDELClass _TDELField;
        
        internal TRIGgerClass(ISource rh)
        {
            // The order here only fixes the construction order; each child receives the same
            // source, and none takes another child as input.
            _DELayField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.DELay.DELayClass(rh);
            _IMMediateField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.IMMediate.IMMediateClass(rh);
            _SOURceField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.SOURce.SOURceClass(rh);
            _TDELField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.TDEL.TDELClass(rh);
        }
        
        /// <summary>
        /// Returns the same instance on every read; nothing is rebuilt.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.DELay.DELayClass DELay
        {
            get
            {
                return _DELayField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.IMMediate.IMMediateClass IMMediate
        {
            get
            {
                return _IMMediateField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.SOURce.SOURceClass SOURce
        {
            get
            {
                return _SOURceField;
            }
        }
        
        /// <summary>
        /// TDEL is exposed the same way as the other three children.
        /// </summary>
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.TDEL.TDELClass TDEL
        {
            get
            {
                return _TDELField;
            }
        }
    }
}
