/*
 * Groups the two tolerance-mode nodes, the per-bin judgment limits and the nominal value, under
 * one level of the comparator tree. Both children are created in the constructor from the same
 * instrument source and cached, so BIN and NOMinal return the same objects each time.
 */
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.BIN;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance.NOMinal;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.TOLerance {
    public class TOLeranceClass {
        
        private BINClass _BINField;
        
        private NOMinalClass _NOMinalField;
        
        internal TOLeranceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Each child resolves its own path from rh, COMParator:TOLerance:BIN here and
            // COMParator:TOLerance:NOMinal next.
            this._BINField = new BINClass(rh);
            this._NOMinalField = new NOMinalClass(rh);
        }
        
        public virtual BINClass BIN {
            get {
                return this._BINField;
            }
        }
        
        public virtual NOMinalClass NOMinal {
            get {
                return this._NOMinalField;
            }
        }
    }
}
