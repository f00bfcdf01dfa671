namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.STATe {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Enables or disables the beeper.
    /// </summary>
    public class STATeClass {
        /// <summary>
        /// Holds the behavior resolved at the SYSTem:BEEPer:STATe node; stays null if the lookup
        /// threw, and then every member below throws NullReferenceException.
        /// </summary>
        private IBehavior _behavior;
        
        internal STATeClass(ISource rh) {
            try {
                // A NullReferenceException from the lookup or its Resource is swallowed so
                // construction of the whole command tree never fails on one missing node.
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:BEEPer:STATe")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Syntax index 0 is the command form and index 1 the query form; the timeout lives
                // on each syntax, so command and query timeouts are set independently.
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
        /// Enables or disables the beeper.
        /// </summary>
        public virtual void Command(bool state) {
            object[] pTmp;
            // The behavior takes its arguments as an object array, so the value is boxed in a
            // one-element array in the order the syntax expects.
            object[] pArguments = new object[1];
            pArguments[0] = state;
            pTmp = pArguments;
            // Index 0 selects the command syntax, matching CommandTimeout.
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Enables or disables the beeper.
        /// </summary>
        public virtual void Command(int state) {
            // The int overload passes the value unchanged, leaving interpretation of numeric
            // states to the behavior.
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = state;
            pTmp = pArguments;
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Enables or disables the beeper.
        /// </summary>
        public virtual void Command(string state) {
            // The string overload lets callers send textual states such as ON or OFF as given.
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = state;
            pTmp = pArguments;
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Enables or disables the beeper.
        /// </summary>
        /// <param name="state">BEEPer_ when ON is specified, the beeper is enabled.</param>
        public virtual void Query(out bool state) {
            object[] pNoArguments = new object[0];
            // Index 1 selects the query syntax, matching QueryTimeout.
            object[] pResult = _behavior.Invoke(1, pNoArguments);
            // The first result element must be a boxed bool; any other type throws
            // InvalidCastException.
            state = ((bool)(pResult[0]));
        }
    }
}
