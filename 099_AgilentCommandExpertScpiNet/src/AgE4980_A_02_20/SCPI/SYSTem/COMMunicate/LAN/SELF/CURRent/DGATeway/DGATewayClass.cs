namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.COMMunicate.LAN.SELF.CURRent.DGATeway {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Queries the currently allocated LAN default gateway address.
    /// </summary>
    public class DGATewayClass {
        /// <summary>
        /// Null if the lookup threw; members then throw NullReferenceException.
        /// </summary>
        private IBehavior _behavior;
        
        internal DGATewayClass(ISource rh) {
            try {
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:COMMunicate:LAN:SELF:CURRent:DGATeway")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                // Only a query syntax exists, so its timeout is at index 0.
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Queries the currently allocated LAN default gateway address.
        /// </summary>
        /// <param name="address">&lt;address&gt; = n.n.n.n where (0&lt;=n&lt;=255)</param>
        public virtual void Query(out string address) {
            object[] pNoArguments = new object[0];
            // Index 0 is the query on this query-only node.
            object[] pResult = _behavior.Invoke(0, pNoArguments);
            // The current gateway must come back as a string.
            address = ((string)(pResult[0]));
        }
    }
}
