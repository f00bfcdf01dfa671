namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.ADDRess;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.AIP;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CONFigure;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CONTrol;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CURRent;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DGATeway;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.DHCP;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.MAC;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.PRESet;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.RESTart;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.SMASk;
    
    
    /// <summary>
    /// Provides commands for accessing the LAN parameters.
    /// </summary>
    public class SELFClass {
        /// <summary>
        /// Each child resolves its own node from the shared source; a failed lookup leaves only
        /// that child's behavior null.
        /// </summary>
        private ADDRessClass _ADDRessField;
        
        private AIPClass _AIPField;
        
        private CONFigureClass _CONFigureField;
        
        private CONTrolClass _CONTrolField;
        
        private CURRentClass _CURRentField;
        
        private DGATewayClass _DGATewayField;
        
        private DHCPClass _DHCPField;
        
        private MACClass _MACField;
        
        private PRESetClass _PRESetField;
        
        private RESTartClass _RESTartField;
        
        private SMASkClass _SMASkField;
        
        internal SELFClass(ISource rh) {
            // Construction order has no effect on behavior; each child is independent of the
            // others.
            this._ADDRessField = new ADDRessClass(rh);
            this._AIPField = new AIPClass(rh);
            this._CONFigureField = new CONFigureClass(rh);
            this._CONTrolField = new CONTrolClass(rh);
            // CURRent is a grouping node that builds further query-only children.
            this._CURRentField = new CURRentClass(rh);
            this._DGATewayField = new DGATewayClass(rh);
            this._DHCPField = new DHCPClass(rh);
            this._MACField = new MACClass(rh);
            this._PRESetField = new PRESetClass(rh);
            this._RESTartField = new RESTartClass(rh);
            this._SMASkField = new SMASkClass(rh);
        }
        
        /// <summary>
        /// Sets/queries the IP address. Changing the current setting may cause the analyzer to change its configuration mode.
        /// </summary>
        public virtual ADDRessClass ADDRess {
            // Writing a new address may switch the configuration mode, so read CONFigure again
            // afterwards if it matters.
            get {
                return this._ADDRessField;
            }
        }
        
        /// <summary>
        /// Disables/enables the Auto IP.
        /// </summary>
        public virtual AIPClass AIP {
            get {
                return this._AIPField;
            }
        }
        
        /// <summary>
        /// Sets/queries the LAN configuration mode. The setting remains effective even after power cycling.
        /// </summary>
        public virtual CONFigureClass CONFigure {
            // The mode persists across power cycles, so a change outlives the current session.
            get {
                return this._CONFigureField;
            }
        }
        
        /// <summary>
        /// Queries the socket port number.
        /// </summary>
        public virtual CONTrolClass CONTrol {
            // Query only; its syntax list has a single entry at index 0.
            get {
                return this._CONTrolField;
            }
        }
        
        /// <summary>
        /// Provides commands for accessing the currently allocated IP address, subnet mask, and default gateway.
        /// </summary>
        public virtual CURRentClass CURRent {
            get {
                return this._CURRentField;
            }
        }
        
        /// <summary>
        /// Sets/queries the default gateway.
        /// </summary>
        public virtual DGATewayClass DGATeway {
            get {
                return this._DGATewayField;
            }
        }
        
        /// <summary>
        /// Switches on/off the DHCP.
        /// </summary>
        public virtual DHCPClass DHCP {
            get {
                return this._DHCPField;
            }
        }
        
        /// <summary>
        /// Queries the MAC address.
        /// </summary>
        public virtual MACClass MAC {
            get {
                return this._MACField;
            }
        }
        
        /// <summary>
        /// Sets the local computer address to the address that has been assigned to the analyzer.
        /// </summary>
        public virtual PRESetClass PRESet {
            // Grouping of the LAN settings that apply after RESTart is issued.
            get {
                return this._PRESetField;
            }
        }
        
        /// <summary>
        /// Restarts LAN after changing LAN settings.
        /// </summary>
        public virtual RESTartClass RESTart {
            // LAN setting changes take effect through this node.
            get {
                return this._RESTartField;
            }
        }
        
        /// <summary>
        /// Sets/queries the subnet mask.
        /// </summary>
        public virtual SMASkClass SMASk {
            get {
                return this._SMASkField;
            }
        }
    }
}
