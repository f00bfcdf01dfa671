using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.ESR
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class ESRClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *ESR node. A NullReferenceException is swallowed and leaves _behavior null.
        /// </summary>
        internal ESRClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*ESR"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// *ESR has only a query form, so the query sits at syntax 0 here, not at 1.
        /// </summary>
        public virtual int QueryTimeout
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
        /// SCPI command: *ESR?
        /// </summary>
        public virtual void Query(out int eventStatusRegister)
        {
            object[] invokeArgs = new object[0];
            // Uses index 0 because the query is the only syntax. The first result must box an int.
            object[] queryResults = _behavior.Invoke(0, invokeArgs);
            eventStatusRegister = ((int)(queryResults[0]));
        }
    }
}
