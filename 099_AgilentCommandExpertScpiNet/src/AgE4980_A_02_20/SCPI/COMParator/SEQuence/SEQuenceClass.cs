/*
 * Exposes the comparator's sequence bin node as a child of this level, built once from the shared
 * instrument source and returned unchanged on every access.
 */
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence.BIN;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SEQuence {
    public class SEQuenceClass {
        
        private BINClass _BINField;
        
        internal SEQuenceClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // The child looks up its own COMParator:SEQuence:BIN node from rh.
            this._BINField = new BINClass(rh);
        }
        
        public virtual BINClass BIN {
            get {
                return this._BINField;
            }
        }
    }
}
