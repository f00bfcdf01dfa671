/*
 * Defines an empty wrapper: its constructor accepts the source but stores nothing and resolves no
 * node.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.AddToIgnoredErrors
{
    /// <summary>
    /// The AddToIgnoredErrors method.
    /// </summary>
    public class AddToIgnoredErrorsClass
    {
        internal AddToIgnoredErrorsClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
        }
    }
}
