using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.RANGe.AUTO {

    
    public class AUTOClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal AUTOClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A NullReferenceException during lookup is swallowed and leaves _behavior null;
                // every member below then throws on use.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:RANGe:AUTO")).Resource));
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
                // Slot 0 is the command syntax, and its timeout applies only to the Command
                // overloads.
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
                // Slot 1 is the query syntax, and its timeout applies only to Query.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        ///<summary>The command sets the BIAS output range automatic control mode.</summary>
        public virtual void Command(bool boolean) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = boolean;
            _params = _paramsLocal_0;
            // Index 0 sends the set command; the int and string overloads send the same command
            // with a different argument type.
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>The command sets the BIAS output range automatic control mode.</summary>
        public virtual void Command(int boolean) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = boolean;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>The command sets the BIAS output range automatic control mode.</summary>
        public virtual void Command(string boolean) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = boolean;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>The query gets the BIAS output range automatic control mode.</summary>
        public virtual void Query(out bool boolean) {
            object[] _params = new object[0];
            object[] invokeResult;
            invokeResult = this._behavior.Invoke(1, _params);
            // The first result is cast directly to bool; a result of any other type throws
            // InvalidCastException.
            boolean = ((bool)(invokeResult[0]));
        }
    }
}
