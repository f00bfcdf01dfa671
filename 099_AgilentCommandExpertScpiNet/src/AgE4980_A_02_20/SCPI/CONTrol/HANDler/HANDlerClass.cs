/*
 * Wraps the HANDler branch's only child, a STATe object that resolves CONTrol:HANDler:STATe from
 * the shared instrument source; it is built once in the constructor and returned by the STATe
 * property each time.
 */
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.HANDler.STATe;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.HANDler {
    public class HANDlerClass {
        
        private STATeClass _STATeField;
        
        internal HANDlerClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._STATeField = new STATeClass(rh);
        }
        
        public virtual STATeClass STATe {
            get {
                return this._STATeField;
            }
        }
    }
}
