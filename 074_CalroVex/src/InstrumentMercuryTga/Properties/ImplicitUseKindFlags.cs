/*
 * Declares a bit-flag enum whose members combine with bitwise OR; Default is the union of the
 * first three flags, value 7.
 */
using System;

// ReSharper disable once CheckNamespace
namespace CalroVex.InstrumentMercuryTga.Properties
{
    [Flags]
    public enum ImplicitUseKindFlags
    {
        // ReSharper disable once UnusedMember.Global
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }
}
