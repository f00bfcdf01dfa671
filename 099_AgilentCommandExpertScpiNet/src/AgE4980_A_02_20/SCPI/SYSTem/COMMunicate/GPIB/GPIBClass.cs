namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.GPIB {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.GPIB.SELF;
    
    
    /// <summary>
    /// Provides commands for accessing GPIB specifications.
    /// </summary>
    public class GPIBClass {
        /// <summary>
        /// Created eagerly; the getter never creates a new instance.
        /// </summary>
        private SELFClass _SELFField;
        
        internal GPIBClass(ISource rh) {
            // Passes the source down so the address node can resolve its own behavior.
            this._SELFField = new SELFClass(rh);
        }
        
        /// <summary>
        /// Provides commands for accessing GPIB address and card specifications.
        /// </summary>
        public virtual SELFClass SELF {
            get {
                return this._SELFField;
            }
        }
    }
}
