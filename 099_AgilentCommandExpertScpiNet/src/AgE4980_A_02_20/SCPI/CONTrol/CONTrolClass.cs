/*
 * Forms the CONTrol level of the instrument command tree, holding three child branches for CBIas,
 * HANDler and SCANner. The constructor passes the same instrument source to each child so they
 * resolve their nodes from one hierarchy, and the properties only return the cached children
 * without creating new ones.
 */
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.CBIas;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.HANDler;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol.SCANner;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CONTrol {
    public class CONTrolClass {
        
        private CBIasClass _CBIasField;
        
        private HANDlerClass _HANDlerField;
        
        private SCANnerClass _SCANnerField;
        
        internal CONTrolClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            // Children are built eagerly in this constructor rather than on first property access.
            this._CBIasField = new CBIasClass(rh);
            this._HANDlerField = new HANDlerClass(rh);
            this._SCANnerField = new SCANnerClass(rh);
        }
        
        public virtual CBIasClass CBIas {
            get {
                return this._CBIasField;
            }
        }
        
        public virtual HANDlerClass HANDler {
            get {
                return this._HANDlerField;
            }
        }
        
        public virtual SCANnerClass SCANner {
            get {
                return this._SCANnerField;
            }
        }
    }
}
