/*
 * Defines a wrapper that takes the source yet keeps no field and offers no member to call.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Command
{
    /// <summary>
    /// The Command method.
    /// </summary>
    public class CommandClass
    {
        internal CommandClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
        }
    }
}
