/*
 * Defines a memberless wrapper; its constructor receives the source and discards it without any
 * node lookup.
 */
using Agilent.CommandExpert.InstrumentAbstraction;
using System;

namespace Agilent.CommandExpert.ScpiNet.AgE4980_A_02_20.Transport.Query
{
    /// <summary>
    /// The Query method.
    /// </summary>
    public class QueryClass
    {
        internal QueryClass(Agilent.CommandExpert.InstrumentAbstraction.ISource rh)
        {
        }
    }
}
