namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.ADDRess {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Sets/queries the IP address. Changing the current setting may cause the analyzer to change its configuration mode.
    /// </summary>
    public class ADDRessClass {
        /// <summary>
        /// Null if the lookup threw; every member then throws NullReferenceException.
        /// </summary>
        private IBehavior _behavior;
        
        internal ADDRessClass(ISource rh) {
            try {
                // The path names the configured address, distinct from the CURRent address node.
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:ADDRess")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the command syntax and index 1 the query syntax.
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
        /// Sets/queries the IP address. Changing the current setting may cause the analyzer to change its configuration mode.
        /// </summary>
        public virtual void Command(string address) {
            // The address string is forwarded without parsing or format check.
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = address;
            pTmp = pArguments;
            // Changing the address may change the configuration mode as a side effect.
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Sets/queries the IP address. Changing the current setting may cause the analyzer to change its configuration mode.
        /// </summary>
        /// <param name="address">&lt;address&gt; = n.n.n.n where (0&lt;=n&lt;=255)</param>
        public virtual void Query(out string address) {
            object[] pNoArguments = new object[0];
            // Index 1 selects the query syntax on this two-syntax node.
            object[] pResult = _behavior.Invoke(1, pNoArguments);
            // The result must be a string, or the cast throws InvalidCastException.
            address = ((string)(pResult[0]));
        }
    }
}
