using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.IDN
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class IDNClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *IDN node. A NullReferenceException leaves _behavior null.
        /// </summary>
        internal IDNClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*IDN"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// *IDN has only a query form, so its timeout lives at syntax 0.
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
        /// SCPI command: *IDN?
        /// </summary>
        public virtual void Query(out string str)
        {
            object[] invokeArgs = new object[0];
            // The query is syntax 0, and its first result is cast to string.
            object[] queryResults = _behavior.Invoke(0, invokeArgs);
            str = ((string)(queryResults[0]));
        }
    }
}
