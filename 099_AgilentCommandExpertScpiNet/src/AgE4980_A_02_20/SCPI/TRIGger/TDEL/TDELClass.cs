using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TRIGger.TDEL
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class TDELClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Looks up the behavior for the TRIGger:TDEL node under the "SCPI" source. If the lookup
        /// throws a NullReferenceException, it is swallowed and _behavior stays null, so every
        /// later member throws instead.
        /// </summary>
        internal TDELClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"TRIGger:TDEL"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Reads and writes the timeout of syntax 0, which is the command form. The index order has
        /// to match the order Invoke uses, with 0 for the command and 1 for the query.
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
        /// Reads and writes the timeout of syntax 1, which is the query form used by Query.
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
        /// SCPI command: :TRIGger:TDEL
        /// </summary>
        public virtual void Command(double triggerDelay)
        {
            // Syntax 0 takes exactly one argument, the delay as a double.
            object[] invokeArgs = new object[1];
            invokeArgs[0] = triggerDelay;
            _behavior.Invoke(0, invokeArgs);
        }

        public virtual void Query(out double triggerDelay)
        {
            object[] invokeArgs = new object[0];
            // Invoke with syntax 1 takes no arguments and returns the parsed reply. The first
            // element is unboxed as a double, so any other runtime type throws
            // InvalidCastException.
            object[] queryResults = _behavior.Invoke(1, invokeArgs);
            triggerDelay = ((double)(queryResults[0]));
        }
    }
}
