using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.TST
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class TSTClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *TST node. A NullReferenceException leaves _behavior null.
        /// </summary>
        internal TSTClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*TST"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// *TST has only a query form, so its timeout lives at syntax 0.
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
        /// SCPI command: *TST?
        /// </summary>
        public virtual void Query(out int tst)
        {
            object[] invokeArgs = new object[0];
            // The query is syntax 0, and its first result must box an int.
            object[] queryResults = _behavior.Invoke(0, invokeArgs);
            tst = ((int)(queryResults[0]));
        }
    }
}
