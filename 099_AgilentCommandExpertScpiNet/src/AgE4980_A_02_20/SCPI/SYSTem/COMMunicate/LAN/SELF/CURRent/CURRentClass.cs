namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CURRent {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CURRent.ADDRess;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CURRent.DGATeway;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CURRent.SMASk;
    
    
    /// <summary>
    /// Provides commands for accessing the currently allocated IP address, subnet mask, and default gateway.
    /// </summary>
    public class CURRentClass {
        /// <summary>
        /// All three children are query-only nodes for the values currently in use.
        /// </summary>
        private ADDRessClass _ADDRessField;
        
        private DGATewayClass _DGATewayField;
        
        private SMASkClass _SMASkField;
        
        /// <summary>
        /// Built once with the shared source; the getters return the same instances.
        /// </summary>
        internal CURRentClass(ISource rh) {
            // Each child resolves its own CURRent path, separate from the configurable nodes of
            // the same name.
            this._ADDRessField = new ADDRessClass(rh);
            this._DGATewayField = new DGATewayClass(rh);
            this._SMASkField = new SMASkClass(rh);
        }
        
        /// <summary>
        /// Queries the currently allocated LAN IP address.
        /// </summary>
        public virtual ADDRessClass ADDRess {
            get {
                return this._ADDRessField;
            }
        }
        
        /// <summary>
        /// Queries the currently allocated LAN default gateway address.
        /// </summary>
        public virtual DGATewayClass DGATeway {
            get {
                return this._DGATewayField;
            }
        }
        
        /// <summary>
        /// Queries the currently allocated LAN subnet mask.
        /// </summary>
        public virtual SMASkClass SMASk {
            get {
                return this._SMASkField;
            }
        }
    }
}
