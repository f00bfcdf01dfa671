using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.IMPedance.CORRected;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.IMPedance.FORMatted;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.IMPedance {
    /// <summary>
    ///Allows access to the 'IMPedance' subsystem.
    ///</summary>
    public class IMPedanceClass {
        
        private CORRectedClass _CORRectedField;
        
        private FORMattedClass _FORMattedField;
        
        internal IMPedanceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Built eagerly; node lookup failures inside these constructors are swallowed, not
            // thrown here.
            _CORRectedField = new CORRectedClass(rh);
            _FORMattedField = new FORMattedClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'CORRected' subsystem.
        ///</summary>
        public virtual CORRectedClass CORRected {
            get {
                // Returns the shared instance.
                return _CORRectedField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'FORMatted' subsystem.
        ///</summary>
        public virtual FORMattedClass FORMatted {
            get {
                // Returns the shared instance.
                return _FORMattedField;
            }
        }
    }
}
