using System;
using Agilent.CommandExpert.ScpiNet;
using Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20;
namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.COMParator.MODE {
    /// <summary>
    /// Sets or queries the comparator measurement mode.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Syntax: :COMParator:MODE
    /// </para></remarks>
    public class MODEClass {
        
        private  Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;
        
        internal MODEClass(Agilent.CommandExpert.InstrumentAbstraction.ISource  rh) {
            try {
                // On a NullReferenceException during lookup, _behavior stays null and the
                // timeouts, Command and Query all throw when used.
                _behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("SCPI", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath("COMParator:MODE")).Resource));
            } catch (NullReferenceException ) {
            }
        }
        
        /// <summary>
        /// Command timeout specifies the value of read timeout in milliseconds on communication
        /// through Message Based Session.
        /// </summary>
        public virtual int CommandTimeout {
            get {
                // Syntax 0 carries the set timeout and syntax 1 the query timeout; each is stored
                // on the shared syntax description, not on this wrapper.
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
        /// Range: {OFF|GRADing|BIN|SORT|TOLerance}
        /// Command Syntax: <String>
        /// :COMParator:MODE {OFF|GRADing|BIN|SORT|TOLerance}
        /// </remarks>
        public virtual void Command(string mode) {
            // The mode string is sent without validation, so only the tokens listed in the range,
            // OFF, GRADing, BIN, SORT or TOLerance, are meaningful.
            object[] _parameters;
            object[] _tempParameters = new object[1];
            _tempParameters[0] = mode;
            _parameters = _tempParameters;
            this._behavior.Invoke(0, _parameters);
        }
        /// <remarks>
        /// Syntax: :COMParator:MODE?
        /// </remarks>
        public virtual void Query(out string mode) {
            object[] _parameters = new object[0];
            // The reply comes back as the instrument reports it, which may be an abbreviated or
            // upper-case form rather than the string that was sent.
            object[] _response = this._behavior.Invoke(1, _parameters);
            mode = ((string)(_response[0]));
        }
    }
}
