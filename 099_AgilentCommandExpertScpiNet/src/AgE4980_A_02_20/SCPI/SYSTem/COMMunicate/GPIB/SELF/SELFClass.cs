namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.GPIB.SELF {
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.GPIB.SELF.ADDRess;
    
    
    /// <summary>
    /// Provides commands for accessing the GPIB address and card specifications.
    /// </summary>
    public class SELFClass {
        /// <summary>
        /// Built once; repeated reads of ADDRess return the same instance.
        /// </summary>
        private ADDRessClass _ADDRessField;
        
        internal SELFClass(ISource rh) {
            // The child resolves SYSTem:COMMunicate:GPIB:SELF:ADDRess itself from the shared
            // source.
            this._ADDRessField = new ADDRessClass(rh);
        }
        
        /// <summary>
        /// This command sets/queries the GPIB address. Changing the current setting cycles the power of the analyzer.
        /// </summary>
        public virtual ADDRessClass ADDRess {
            get {
                return this._ADDRessField;
            }
        }
    }
}
