using System;

// ReSharper disable once CheckNamespace
namespace CalroVex.InstrumentMercuryTga.Properties
{
    /// <summary>
    /// Bit flags where WithMembers is 1 | 2 = 3.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        // ReSharper disable once UnusedMember.Global
        Default = Itself,
        Itself = 1,
        Members = 2,
        WithMembers = Itself | Members
    }
}
