using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.RST
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class RSTClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *RST node. A NullReferenceException leaves _behavior null.
        /// </summary>
        internal RSTClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*RST"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// *RST has only a command form, so syntax 0 is the only timeout.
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
        /// SCPI command: *RST
        /// </summary>
        public virtual void Command()
        {
            // The command takes no parameters, so an empty argument array is passed.
            object[] invokeArgs = new object[0];
            _behavior.Invoke(0, invokeArgs);
        }
    }
}
