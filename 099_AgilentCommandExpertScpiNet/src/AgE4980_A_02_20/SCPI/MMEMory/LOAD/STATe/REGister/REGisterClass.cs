namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.LOAD.STATe.REGister {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Wraps MMEMory:LOAD:STATe:REGister; command-only, index 0.
    /// </summary>
    public class REGisterClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal REGisterClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MMEMory:LOAD:STATe:REGister"));
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(resroot.Resource));
            }
            catch (System.NullReferenceException) {
            }
        }
        
        /// <summary>
        ///Sets the command timeout property for all SCPI commands that 
        ///exist in this class, and for all command classes in this class
        ///(if any exist).
        ///</summary>
        public virtual int CommandTimeout {
            get {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        ///With MMEMory:LOAD:STATe:REGister command. Loads stored state 
        ///from a register. To load multiple register must be issued 
        ///separately. Colon ranges not supported.
        ///</summary>
        public virtual void Command(int numeric) {
            object[] argValues;
            object[] argValues0 = new object[1];
            // One register per call; loading several needs separate calls since ranges are not
            // supported.
            argValues0[0] = numeric;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
    }
}
