using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.GALNENIX
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class GALNENIXClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *GALNENIX node. If the lookup hits a NullReferenceException, _behavior stays
        /// null.
        /// </summary>
        internal GALNENIXClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*GALNENIX"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Index 0 is the set form and index 1 the query form. Command and Query rely on the same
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
        /// Timeout for the *GALNENIX? query, which is syntax 1.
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
        /// SCPI command: *GALNENIX
        /// </summary>
        public virtual void Command(int numeric)
        {
            // The enable mask is passed as one int argument.
            object[] invokeArgs = new object[1];
            invokeArgs[0] = numeric;
            _behavior.Invoke(0, invokeArgs);
        }

        /// <summary>
        /// SCPI command: *GALNENIX?
        /// </summary>
        public virtual void Query(out int numeric)
        {
            object[] invokeArgs = new object[0];
            // The first result must box an int for the cast to succeed.
            object[] queryResults = _behavior.Invoke(1, invokeArgs);
            numeric = ((int)(queryResults[0]));
        }
    }
}
