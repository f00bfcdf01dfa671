namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.MMEMory.STORe.STATe.REGister {
    using System;
    using Agilent.CommandExpert.InstrumentAbstraction;
    using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
    
    
    /// <summary>
    /// Wraps MMEMory:STORe:STATe:REGister; command-only, index 0.
    /// </summary>
    public class REGisterClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal REGisterClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                IResourceNode resroot = rh.GetNode("SCPI", new HierarchyPath("MMEMory:STORe:STATe:REGister"));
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
        ///With MMEMory:STORe:STATe:REGister command. Stores state to 
        ///single register Example: MMEMory:STORe:STATe 11 All save/recall 
        ///files (*.sta, *.sts, *.trc, *.csv) are placed in my documents\E4980A 
        ///Data Path.
        ///</summary>
        public virtual void Command(int numeric) {
            object[] argValues;
            object[] argValues0 = new object[1];
            // Stores the current state into the single register number given.
            argValues0[0] = numeric;
            argValues = argValues0;
            _behavior.Invoke(0, argValues);
        }
    }
}
