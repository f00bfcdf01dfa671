namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF;
    
    
    /// <summary>
    /// Provides commands for accesssing LAN specifications.
    /// </summary>
    public class LANClass {
        /// <summary>
        /// Built once in the constructor; the getter returns this instance.
        /// </summary>
        private SELFClass _SELFField;
        
        internal LANClass(ISource rh) {
            // The same source is handed down so all LAN nodes resolve against one instrument.
            this._SELFField = new SELFClass(rh);
        }
        
        /// <summary>
        /// Provides commands for accessing information about the current or received network configuration parameters.
        /// </summary>
        public virtual SELFClass SELF {
            get {
                return this._SELFField;
            }
        }
    }
}
