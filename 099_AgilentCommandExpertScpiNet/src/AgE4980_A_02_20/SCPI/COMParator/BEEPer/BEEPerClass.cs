using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.BEEPer {

    
    public class BEEPerClass {
        
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal BEEPerClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh) {
            try {
                // A failed lookup is swallowed here too, leaving _behavior null until first use.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:BEEPer")).Resource));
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
                // Slot 0 is the command syntax.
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
                // Slot 1 is the query syntax.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(this._behavior.Syntaxes[1])).Timeout = value;
            }
        }
        
        ///<summary>This command sets the comparator built-in beeper status.</summary>
        public virtual void Command(string beeper) {
            object[] _params;
            object[] _paramsLocal_0 = new object[1];
            _paramsLocal_0[0] = beeper;
            _params = _paramsLocal_0;
            // The beeper setting is passed only as a string; no typed overload exists, so the text
            // goes to the meter unchecked here.
            this._behavior.Invoke(0, _params);
        }
        
        ///<summary>This query gets the comparator built-in beeper status.</summary>
        public virtual void Query(out string beeper) {
            object[] _params = new object[0];
            object[] invokeResult;
            invokeResult = this._behavior.Invoke(1, _params);
            // The reply is cast to string; a result of any other type throws InvalidCastException.
            beeper = ((string)(invokeResult[0]));
        }
    }
}
