using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.STATe {

    
    /// <summary>
    /// Wraps the BIAS:STATe node, which switches bias output on or off.
    /// </summary>
    public class STATeClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal STATeClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // If the lookup throws a NullReferenceException it is swallowed, so the failure
                // shows only on first use of a timeout, Command or Query.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:STATe")).Resource));
            }
            catch (NullReferenceException ) {
            }
        }
        
        ///<summary>Timeout for Command, CommandArray, QueryInt, QueryNumeric, QueryNumericArray, QueryString,
        ///    QueryStringArray, Control, QueryBinaryBytes, QueryBinaryInts, QueryBinaryFloats.
        ///    Timeout is specified in milliseconds.
        ///    Timeout of -1 means an Infinite timeout. Unlimited amount of time to complete the operations.</summary>
        ///<value>Int</value>
        public virtual int CommandTimeout {
            get {
                // Slot 0 is the command syntax; the set and query timeouts are kept separately.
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
                // Slot 1 is the query syntax, matching the index that Query passes to Invoke.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        ///<summary>Command syntax. This command sets the BIAS current or voltage output ON/OFF.</summary>
        public virtual void Command(bool state) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = state;
            _params = _paramsLocal_0;
            // Index 0 is the set command; the bool, int and string forms all reach the same
            // syntax.
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command sets the BIAS current or voltage output ON/OFF.</summary>
        public virtual void Command(int state) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = state;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command sets the BIAS current or voltage output ON/OFF.</summary>
        public virtual void Command(string state) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = state;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Query syntax. This command queries the BIAS current or voltage output ON/OFF.</summary>
        public virtual void Query(out bool state) {
            object[] _params = new object[0];
            object[] invokeResult;
            invokeResult = this._behavior.Invoke(1, _params);
            // The reply must arrive as a boxed bool or this cast throws.
            state = ((bool)(invokeResult[0]));
        }
    }
}
