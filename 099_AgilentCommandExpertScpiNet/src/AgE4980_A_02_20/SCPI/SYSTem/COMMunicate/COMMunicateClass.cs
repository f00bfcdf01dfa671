namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.GPIB;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN;
    
    
    /// <summary>
    /// Provides commands for accessing information about the I/O interfaces.
    /// </summary>
    public class COMMunicateClass {
        /// <summary>
        /// Children are built once in the constructor and shared for the life of this object.
        /// </summary>
        private GPIBClass _GPIBField;
        
        private LANClass _LANField;
        
        internal COMMunicateClass(ISource rh) {
            // Both branches receive the same source, so every node resolves against one
            // instrument.
            this._GPIBField = new GPIBClass(rh);
            this._LANField = new LANClass(rh);
        }
        
        /// <summary>
        /// Provides GPIB commands.
        /// </summary>
        public virtual GPIBClass GPIB {
            get {
                return this._GPIBField;
            }
        }
        
        /// <summary>
        /// Provides LAN commands.
        /// </summary>
        public virtual LANClass LAN {
            get {
                return this._LANField;
            }
        }
    }
}
