namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.CURRent.LEVel {
    
    
    public class LEVelClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LEVelClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // This node offers a query only, so syntax slot 0 is the query and the class has
                // no CommandTimeout.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:POLarity:CURRent:LEVel")).Resource));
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
                // Index 0 is the query here, unlike the settable nodes where the query sits at 1.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        ///<summary>Query syntax. When the :BIAS:POLarity AUTO mode is enabled, this subsystem gets the
        ///automatically controlled output current level setting value.</summary>
        ///<returns> 
        ///Type: Numeric
        ///Format: NR3
        ///</returns>
        public virtual void Query(out double level) {
            object[] _params = new object[0];
            object[] invokeResult;
            // Invoke index 0 runs the query because it is the only syntax on this node.
            invokeResult = this._behavior.Invoke(0, _params);
            // The reply is returned as a double, the result the summary documents as NR3 numeric.
            level = ((double)(invokeResult[0]));
        }
    }
}
