using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.IMPedance;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh.SMONitor;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.FETCh {
    /// <summary>
    ///Allows access to the 'FETCh' subsystem.
    ///</summary>
    public class FETChClass {
        
        private IMPedanceClass _IMPedanceField;
        
        private SMONitorClass _SMONitorField;
        
        internal FETChClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Both children are created eagerly; a failed node lookup in either does not stop
            // construction but makes that child fail later.
            _IMPedanceField = new IMPedanceClass(rh);
            _SMONitorField = new SMONitorClass(rh);
        }
        
        /// <summary>
        ///Provides access to the 'IMPedance' subsystem.
        ///</summary>
        public virtual IMPedanceClass IMPedance {
            get {
                // Always the instance built in the constructor.
                return _IMPedanceField;
            }
        }
        
        /// <summary>
        ///Provides access to the 'SMONitor' subsystem.
        ///</summary>
        public virtual SMONitorClass SMONitor {
            get {
                // Always the instance built in the constructor.
                return _SMONitorField;
            }
        }
    }
}
