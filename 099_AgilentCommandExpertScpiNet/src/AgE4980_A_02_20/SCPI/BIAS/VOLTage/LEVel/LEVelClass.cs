namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.VOLTage.LEVel {
    
    
    public class LEVelClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LEVelClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // The node lookup happens once here; a swallowed NullReferenceException leaves
                // _behavior null for every later call.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:VOLTage:LEVel")).Resource));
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
                // Slot 0 is the command syntax, used by every Command overload.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        ///<summary>Timeout for Command, CommandArray, QueryInt, QueryNumeric, QueryNumericArray, QueryString,
        ///    QueryStringArray, Control, QueryBinaryBytes, QueryBinaryInts, QueryBinaryFloats.
        ///    Timeout is specified in milliseconds.
        ///    Timeout of -1 means an Infinite timeout. Unlimited amount of time to complete the operations.</summary>
        ///<value>Int</value>
        public virtual int QueryTimeout {
            get {
                // Slot 1 is the query syntax, used by Query.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        ///<summary>Command syntax. This command set the BIAS voltage level.</summary>
        public virtual void Command(double numeric) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = numeric;
            _params = _paramsLocal_0;
            // The double is sent without a unit.
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command set the BIAS voltage level.</summary>
        public virtual void Command(double numeric, string numericUnits) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            // The value and its unit travel together as one ResourceValue argument, so the unit
            // string is not a separate parameter.
            _paramsLocal_0[0] = new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits);
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command set the BIAS voltage level.</summary>
        public virtual void Command(string numeric) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = numeric;
            // The text is forwarded as is, so the meter receives whatever the caller writes.
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Query syntax. This command gets the BIAS voltage level.</summary>
        public virtual void Query(out double numeric) {
            object[] _params = new object[0];
            object[] invokeResult;
            invokeResult = this._behavior.Invoke(1, _params);
            // The first result is unboxed to double; a result of another type throws.
            numeric = ((double)(invokeResult[0]));
        }
    }
}
