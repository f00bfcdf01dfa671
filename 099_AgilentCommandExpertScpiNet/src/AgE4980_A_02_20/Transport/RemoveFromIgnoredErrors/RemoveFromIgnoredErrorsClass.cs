/*
 * Defines a wrapper with no fields or methods; constructing it only takes the source and performs
 * no lookup.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.RemoveFromIgnoredErrors
{
    /// <summary>
    /// The RemoveFromIgnoredErrors method.
    /// </summary>
    public class RemoveFromIgnoredErrorsClass
    {
        internal RemoveFromIgnoredErrorsClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
        }
    }
}
