/*
 * Binds the Transport node SendBatchedCommands as a behavior at construction and runs it, with no
 * arguments, when Invoke is called.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.SendBatchedCommands
{
    /// <summary>
    /// The SendBatchedCommands method.
    /// </summary>
    public class SendBatchedCommandsClass
    {
        private Agilent.CommandExpert.InstrumentAbstraction.IBehavior _behavior;

        internal SendBatchedCommandsClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
            try
            {
                // A NullReferenceException during lookup is swallowed, leaving _behavior null so
                // that Invoke then throws.
                this._behavior = ((Agilent.CommandExpert.InstrumentAbstraction.IBehavior)(rh.GetNode("Transport", new Agilent.CommandExpert.InstrumentAbstraction.HierarchyPath(@"SendBatchedCommands"))).Resource);
            }
            catch (System.NullReferenceException)
            {
            }
        }

        /// <summary>
        /// Sends the commands held back while CommandBatching is on.
        /// </summary>
        public virtual void Invoke()
        {
            // Index 0 selects the first syntax; the empty array supplies its zero arguments.
            this._behavior.Invoke(0, new object[0]);
        }
    }
}
