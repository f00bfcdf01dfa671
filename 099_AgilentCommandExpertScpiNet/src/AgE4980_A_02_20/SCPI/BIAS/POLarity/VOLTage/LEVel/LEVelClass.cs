namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.VOLTage.LEVel {
    
    
    public class LEVelClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LEVelClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // This node is query-only as well, so its single syntax is slot 0 and a failed
                // lookup leaves _behavior null.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:POLarity:VOLTage:LEVel")).Resource));
            }
            catch (System.NullReferenceException ) {
            }
        }
        
        ///<summary>Timeout for Command, CommandArray, QueryInt, QueryNumeric, QueryNumericArray, QueryString,
        ///    QueryStringArray, Control, QueryBinaryBytes, QueryBinaryInts, QueryBinaryFloats.
        ///    Timeout is specified in milliseconds.
        ///    Timeout of -1 means an Infinite timeout. Unlimited amount of time to complete the operations.</summary>
        ///<value>Int</value>
        public virtual int QueryTimeout {
            get {
                // Slot 0 is the only syntax on this node, and it is the query.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        ///<summary>Query syntax. When the :BIAS:POLarity AUTO mode is enabled, this subsystem gets the
        ///automatically controlled output voltage level setting value.</summary>
        ///<returns> 
        ///Type: Numeric
        ///Format: NR3
        ///</returns>
        public virtual void Query(out double level) {
            object[] _params = new object[0];
            object[] invokeResult;
            // Index 0 is the query, since no command syntax exists on this node.
            invokeResult = this._behavior.Invoke(0, _params);
            level = ((double)(invokeResult[0]));
        }
    }
}
