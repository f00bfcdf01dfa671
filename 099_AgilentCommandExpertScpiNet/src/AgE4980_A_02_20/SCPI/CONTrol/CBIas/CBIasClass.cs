/*
 * Wraps the CBIas branch's only child, a STATe object that resolves CONTrol:CBIas:STATe from the
 * shared instrument source; it is built once here and the STATe property returns that instance
 * each time.
 */
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.CBIas.STATe;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.CBIas {
    public class CBIasClass {
        
        private STATeClass _STATeField;
        
        internal CBIasClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new STATeClass(rh);
        }
        
        public virtual STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
