/*
 * Defines a wrapper with no members; its constructor takes the source and resolves nothing from
 * it.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Visa
{
    /// <summary>
    /// The Visa settings.
    /// </summary>
    public class VisaClass
    {
        internal VisaClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
        }
    }
}
