/*
 * Wraps the VOLTage:LEVel node of the SCPI tree. The constructor resolves its behavior once, every
 * Command overload sends syntax 0 with exactly one argument, and Query sends syntax 1 and reads
 * the reply back as a double. The two timeout properties read and write the Timeout on those same
 * syntax descriptions, so their indices must stay matched to the ones passed to Invoke.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using Agilent.CommandExpert.InstrumentAbstraction.Scpi;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.SCPI.VOLTage.LEVel
{
    /// <summary>
    /// SCPI command group definition.
    /// </summary>
    public class LEVelClass
    {
        /// <summary>
        /// An object that can be used to interact with the resource being accessed. May be null, if the resource does not support this property.
        /// </summary>
        private IBehavior _behavior;

        /// <summary>
        /// If the lookup throws NullReferenceException, _behavior stays null and each later member
        /// throws when it first dereferences it, not here.
        /// </summary>
        internal LEVelClass(ISource rh)
        {
            try
            {
                _behavior = ((IBehavior)(rh.GetNode("SCPI", new HierarchyPath(@"VOLTage:LEVel"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Syntax 0 is the set form that all three Command overloads invoke.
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
        /// Syntax 1 is the query form that Query invokes.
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
        /// SCPI command: :VOLTage:LEVel
        /// </summary>
        public virtual void Command(double level)
        {
            object[] invokeArgs = new object[1];
            invokeArgs[0] = level;
            _behavior.Invoke(0, invokeArgs);
        }

        /// <summary>
        /// SCPI command: :VOLTage:LEVel
        /// </summary>
        public virtual void Command(double level, string levelUnits)
        {
            object[] invokeArgs = new object[1];
            // Number and unit are packed into one ResourceValue, so the argument array still holds
            // a single element.
            invokeArgs[0] = new ResourceValue(level, levelUnits);
            _behavior.Invoke(0, invokeArgs);
        }

        /// <summary>
        /// The text is handed to Invoke as-is; no parsing or unit handling happens in this method.
        /// </summary>
        public virtual void Command(string level)
        {
            object[] invokeArgs = new object[1];
            invokeArgs[0] = level;
            _behavior.Invoke(0, invokeArgs);
        }

        /// <summary>
        /// SCPI command: :VOLTage:LEVel?
        /// </summary>
        public virtual void Query(out double level)
        {
            object[] invokeArgs = new object[0];
            object[] queryResults = _behavior.Invoke(1, invokeArgs);
            // Only the first result element is read, and this cast unboxes, so it throws
            // InvalidCastException unless the behavior returned a boxed double.
            level = ((double)(queryResults[0]));
        }
    }
}
