/*
 * Defines a wrapper whose constructor ignores the given source, so instances hold no state and
 * expose nothing.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.IgnoredErrors
{
    /// <summary>
    /// The IgnoredErrors property.
    /// </summary>
    public class IgnoredErrorsClass
    {
        internal IgnoredErrorsClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
        }
    }
}
