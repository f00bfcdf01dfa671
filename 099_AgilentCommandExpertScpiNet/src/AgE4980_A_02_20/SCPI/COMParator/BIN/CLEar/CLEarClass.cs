namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BIN.CLEar {
    
    
    public class CLEarClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal CLEarClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // This node is command-only; a failed lookup is swallowed and leaves _behavior
                // null.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:BIN:CLEar")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        ///<summary>Timeout for Command, CommandArray, QueryInt, QueryNumeric, QueryNumericArray, QueryString,
        ///    QueryStringArray, Control, QueryBinaryBytes, QueryBinaryInts, QueryBinaryFloats.
        ///    Timeout is specified in milliseconds.
        ///    Timeout of -1 means an Infinite timeout. Unlimited amount of time to complete the operations.</summary>
        ///<value>Int</value>
        public virtual int CommandTimeout {
            get {
                // Slot 0 is the only syntax here, so there is no QueryTimeout.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        ///<summary> When this command is executed, all of the BIN counters are cleared to 0.</summary>
        public virtual void Command() {
            object[] _params = new object[0];
            // The command takes no arguments, so an empty array is passed; the BIN counters are
            // reset on the meter and nothing is returned.
            this._behavior.Invoke(0, _params);
        }
    }
}
