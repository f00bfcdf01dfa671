namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.CURRent.LEVel {
    
    
    public class LEVelClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal LEVelClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // Resolves the SCPI node for this path once; all later calls go through the
                // behavior fetched here. If the lookup throws a NullReferenceException, it is
                // swallowed and _behavior stays null, so the first timeout access or Invoke then
                // fails instead of the constructor.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:CURRent:LEVel")).Resource));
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
                // Syntax slot 0 is the set-command syntax; its timeout applies only to the Command
                // overloads, which invoke index 0.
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
                // Syntax slot 1 is the query syntax, matching the index passed to Invoke by Query;
                // changing one timeout never alters the other.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        ///<summary>Command syntax. This command sets the BIAS current level.
        ///<para>The value specified by the :LEVel command becomes the amplitude when using the :BIAS:POLarity AUTO mode.</para></summary>
        public virtual void Command(double numeric) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = numeric;
            _params = _paramsLocal_0;
            // Index 0 selects the command syntax; the single parameter is passed as a raw double
            // with no unit attached.
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command sets the BIAS current level.
        ///<para>The value specified by the :LEVel command becomes the amplitude when using the :BIAS:POLarity AUTO mode.</para></summary>
        public virtual void Command(double numeric, string numericUnits) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            // Wrapping the value with its unit lets the abstraction send a level with a unit, such
            // as 10 with "mA", instead of a bare number.
            _paramsLocal_0[0] = new Agilent.CommandExpert.InstrumentAbstraction.ResourceValue(numeric, numericUnits);
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command sets the BIAS current level.
        ///<para>The value specified by the :LEVel command becomes the amplitude when using the :BIAS:POLarity AUTO mode.</para></summary>
        public virtual void Command(string numeric) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            // The string is passed through unchanged, so text the meter accepts as a level can be
            // sent without conversion to double.
            _paramsLocal_0[0] = numeric;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Query syntax. This command gets the bias current level.</summary>
        public virtual void Query(out double numeric) {
            object[] _params = new object[0];
            object[] invokeResult;
            invokeResult = this._behavior.Invoke(1, _params);
            // The first result element is unboxed straight to double; a result of any other
            // runtime type raises InvalidCastException.
            numeric = ((double)(invokeResult[0]));
        }
    }
}
