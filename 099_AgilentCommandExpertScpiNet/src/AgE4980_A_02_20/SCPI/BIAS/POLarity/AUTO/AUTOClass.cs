using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.BIAS.POLarity.AUTO {

    
    public class AUTOClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal AUTOClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A failed lookup is swallowed here as well, so a missing BIAS:POLarity:AUTO node
                // surfaces only when a member is first used.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("BIAS:POLarity:AUTO")).Resource));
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
                // Slot 0 holds the command syntax and slot 1 the query syntax; Invoke below uses
                // the same indices.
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
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        ///<summary>Command syntax. This command sets the BIAS output polarity automatic control mode.
        ///<para>When this command is ON, the voltage or current level, which is specified by the present
        ///:LEVel  command, is output with the polarity that is automatically controlled.</para></summary>
        public virtual void Command(bool boolean) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = boolean;
            _params = _paramsLocal_0;
            // The bool, int and string overloads all reach the same command syntax and differ only
            // in the boxed argument type.
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command sets the BIAS output polarity automatic control mode.
        ///<para>When this command is ON, the voltage or current level, which is specified by the present
        ///:LEVel  command, is output with the polarity that is automatically controlled.</para></summary>
        public virtual void Command(int boolean) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = boolean;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Command syntax. This command sets the BIAS output polarity automatic control mode.
        ///<para>When this command is ON, the voltage or current level, which is specified by the present
        ///:LEVel  command, is output with the polarity that is automatically controlled.</para></summary>
        public virtual void Command(string boolean) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = boolean;
            _params = _paramsLocal_0;
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>Query syntax. This command gets the BIAS output polarity control mode.</summary>
        public virtual void Query(out bool boolean) {
            object[] _params = new object[0];
            object[] invokeResult;
            invokeResult = this._behavior.Invoke(1, _params);
            // The reply is expected to arrive already converted to a boxed bool; any other type
            // throws on this cast.
            boolean = ((bool)(invokeResult[0]));
        }
    }
}
