/*
 * Groups the three wrappers under LIST:STIMulus so callers reach them as DATA, MDATa and TYPE. The
 * constructor builds each child once from the same source handle, and the properties return those
 * same instances, so a timeout set through one access is still in place on the next.
 */
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus {
    public class STIMulusClass {
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.DATA.DATAClass _DATAField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.MDATa.MDATaClass _MDATaField;
        
        private Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.TYPE.TYPEClass _TYPEField;
        
        /// <summary>
        /// Each child looks up its own node on rh while it is built here, so the lookups happen
        /// once, when this object is created.
        /// </summary>
        internal STIMulusClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            this._DATAField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.DATA.DATAClass(rh);
            this._MDATaField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.MDATa.MDATaClass(rh);
            this._TYPEField = new Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.TYPE.TYPEClass(rh);
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.DATA.DATAClass DATA {
            get {
                return this._DATAField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.MDATa.MDATaClass MDATa {
            get {
                return this._MDATaField;
            }
        }
        
        public virtual Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.LIST.STIMulus.TYPE.TYPEClass TYPE {
            get {
                return this._TYPEField;
            }
        }
    }
}
