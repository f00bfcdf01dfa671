namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.GPIB.SELF.ADDRess {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// This command sets/queries the GPIB address. Changing the current setting cycles the power of the analyzer.
    /// </summary>
    public class ADDRessClass {
        /// <summary>
        /// Null if the lookup threw; then timeouts, Command and Query all throw
        /// NullReferenceException.
        /// </summary>
        private IBehavior _behavior;
        
        internal ADDRessClass(ISource rh) {
            try {
                // The path must match the node name in the instrument definition exactly, or the
                // behavior is not found.
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:GPIB:SELF:ADDRess")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the command syntax; index 1 below is the query syntax.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        /// <summary>
        /// This command sets/queries the GPIB address. Changing the current setting cycles the power of the analyzer.
        /// </summary>
        public virtual void Command(int address) {
            // No range check is made here; the address goes to the behavior as is.
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = address;
            pTmp = pArguments;
            // Sending a new address is documented to power-cycle the analyzer, so later calls may
            // need to wait for it to return.
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// This command sets/queries the GPIB address. Changing the current setting cycles the power of the analyzer.
        /// </summary>
        /// <param name="address">&lt;numeric value&gt; &lt;integer&gt; (can be omitted) Default unit is &quot;NONE&quot; and 
        /// user setting is invalid. Changeable from 1 to 30.</param>
        public virtual void Query(out int address) {
            object[] pNoArguments = new object[0];
            // Query syntax is index 1 here because this node also has a command syntax.
            object[] pResult = _behavior.Invoke(1, pNoArguments);
            // The first result must be a boxed int.
            address = ((int)(pResult[0]));
        }
    }
}
