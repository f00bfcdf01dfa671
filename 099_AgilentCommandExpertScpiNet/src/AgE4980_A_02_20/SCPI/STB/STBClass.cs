using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.STB
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class STBClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *STB node. A NullReferenceException leaves _behavior null.
        /// </summary>
        internal STBClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*STB"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// *STB has only a query form, so its timeout lives at syntax 0.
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
        /// SCPI command: *STB?
        /// </summary>
        public virtual void Query(out int statusByteRegister)
        {
            object[] invokeArgs = new object[0];
            // The query is syntax 0, and its first result must box an int.
            object[] queryResults = _behavior.Invoke(0, invokeArgs);
            statusByteRegister = ((int)(queryResults[0]));
        }
    }
}
