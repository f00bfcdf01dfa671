/*
 * Marks properties with no data; InstrumentItemBase tags its identity properties with it.
 */
using System;

namespace CalroVex.MercuryDeviceSupport
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
    public class TestToolNoDisplay : System.Attribute
    {
    }
}
