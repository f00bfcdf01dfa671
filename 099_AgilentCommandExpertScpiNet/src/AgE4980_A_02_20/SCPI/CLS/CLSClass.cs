using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.CLS
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class CLSClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// Resolves the *CLS node. A NullReferenceException is swallowed and leaves _behavior null.
        /// </summary>
        internal CLSClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"*CLS"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// *CLS has only a command form, so syntax 0 is the only timeout there is.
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
        /// SCPI command: *CLS
        /// </summary>
        public virtual void Command()
        {
            // The command takes no parameters, so an empty argument array is passed.
            object[] invokeArgs = new object[0];
            _behavior.Invoke(0, invokeArgs);
        }
    }
}
