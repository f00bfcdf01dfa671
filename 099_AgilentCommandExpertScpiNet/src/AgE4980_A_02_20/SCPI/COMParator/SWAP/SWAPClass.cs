using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.SWAP {
    /// <summary>
    /// Sets or reads the chacge state of the US judgment result display position.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:SWAP
    /// </para></remarks>
    public class SWAPClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal SWAPClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // A failed lookup that throws NullReferenceException leaves _behavior null.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:SWAP")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Set and query timeouts live in separate syntax slots, at 0 and 1.
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }
        
        /// <summary>
        /// Query timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int QueryTimeout {
            get {
                return ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set {
                ((Agilent.CommandExpert.InstrumentAbstraction.Scpi.IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {NORMal|INVerse}
        /// Command Syntax: <Boolean>
        /// :COMParator:SWAP {NORMal|INVerse}
        /// </remarks>
        public virtual void Command(bool boolean) {
            // The documented range is {NORMal|INVerse}, but this overload sends a bool. How true
            // and false map to those tokens is left to the behaviour layer.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {NORMal|INVerse}
        /// Command Syntax: <Boolean>
        /// :COMParator:SWAP {NORMal|INVerse}
        /// </remarks>
        public virtual void Command(int boolean) {
            // The int value is boxed and forwarded unchanged to syntax 0.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// The syntax definition of the message
        /// 
        /// Range: {NORMal|INVerse}
        /// Command Syntax: <Boolean>
        /// :COMParator:SWAP {NORMal|INVerse}
        /// </remarks>
        public virtual void Command(string boolean) {
            // The string overload can carry NORMal or INVerse directly; it is sent without
            // checking.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = boolean;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:SWAP?
        /// </remarks>
        public virtual void Query(out bool boolean) {
            object[] _parameters = new object[0];
            // The reply is read as a boxed bool, not as the NORMal or INVerse token, so the first
            // element must already be converted to bool.
            object[] _response = this._behavior.Invoke(1, _parameters);
            boolean = ((bool)(_response[0]));
        }
    }
}
