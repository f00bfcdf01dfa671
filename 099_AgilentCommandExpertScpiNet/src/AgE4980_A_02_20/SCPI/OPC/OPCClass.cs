using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.OPC
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class OPCClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *OPC node. If a NullReferenceException occurs, _behavior stays null.
        /// </summary>
        internal OPCClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*OPC"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Index 0 is the *OPC command and index 1 the *OPC? query. Command and Query rely on this
        /// order.
        /// </summary>
        public virtual int CommandTimeout
        {
            get
            {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout;
            }
            set
            {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[0])).Timeout = value;
            }
        }

        /// <summary>
        /// Timeout for the *OPC? query, which is syntax 1.
        /// </summary>
        public virtual int QueryTimeout
        {
            get
            {
                return ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout;
            }
            set
            {
                ((IScpiBehaviorDescription)(_behavior.Syntaxes[1])).Timeout = value;
            }
        }

        /// <summary>
        /// SCPI command: *OPC
        /// </summary>
        public virtual void Command()
        {
            object[] invokeArgs = new object[0];
            _behavior.Invoke(0, invokeArgs);
        }

        /// <summary>
        /// SCPI command: *OPC?
        /// </summary>
        public virtual void Query(out string opc)
        {
            object[] invokeArgs = new object[0];
            // The reply is read as a string, not a number, so callers have to parse it themselves.
            object[] queryResults = _behavior.Invoke(1, invokeArgs);
            opc = ((string)(queryResults[0]));
        }
    }
}
