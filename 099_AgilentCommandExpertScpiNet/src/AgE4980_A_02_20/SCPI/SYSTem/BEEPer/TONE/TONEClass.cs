namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.SYSTem.BEEPer.TONE {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Selects beeper tone.
    /// </summary>
    public class TONEClass {
        /// <summary>
        /// Null when the SYSTem:BEEPer:TONE node lookup threw; members then throw on access.
        /// </summary>
        private IBehavior _behavior;
        
        internal TONEClass(ISource rh) {
            try {
                // Lookup failures surface only later, when a member first touches the behavior.
                _behavior = (IBehavior)(rh.GetNode("SCPI", new HierarchyPath("SYSTem:BEEPer:TONE")).Resource);
            }
            catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Parameter for scpi instrument.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Index 0 is the command syntax and index 1 the query syntax, as in the Invoke
                // calls below.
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
        /// Selects beeper tone.
        /// </summary>
        public virtual void Command(int numeric) {
            object[] pTmp;
            object[] pArguments = new object[1];
            pArguments[0] = numeric;
            pTmp = pArguments;
            // Invokes the command syntax with the tone as its single argument.
            _behavior.Invoke(0, pTmp);
        }
        
        /// <summary>
        /// Selects beeper tone.
        /// </summary>
        /// <param name="numeric">Numeric. for numeric value type; valid values. for character value_type; valid values</param>
        public virtual void Query(out int numeric) {
            object[] pNoArguments = new object[0];
            // Invokes the query syntax with no arguments.
            object[] pResult = _behavior.Invoke(1, pNoArguments);
            // The result must be a boxed int; an unboxing cast to int fails on any other numeric
            // type.
            numeric = ((int)(pResult[0]));
        }
    }
}
