namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.DELete.REGister {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Wraps MMEMory:DELete:REGister; command-only, syntax index 0.
    /// </summary>
    public class REGisterClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal REGisterClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MMEMory:DELete:REGister"));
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
        ///With MMEMory:DELete:REGister command. Delete settings of registerTo 
        ///Delete a range of registers, specify the lower bound of the 
        ///range of registers, a colon, and the upper bound of the range 
        ///of registers (example: MMEMory:DELete:REGister 10:20). If you 
        ///want to Delete a single register, do not use a colon. If security 
        ///is on, this command cannot be used.
        ///</summary>
        public virtual void Command(int numeric) {
            object[] argValues;
            object[] argValues0 = new object[1];
            // A single int selects one register only; the instrument's lower:upper range form
            // cannot be expressed through this signature.
            argValues0[0] = numeric;
            argValues = argValues0;
            // Refused by the instrument while security is on.
            _behavior.Invoke(0, argValues);
        }
    }
}
