// ReSharper disable CheckNamespace
// ReSharper disable InconsistentNaming

namespace CalroVex.InstrumentMercurySdt.Properties;

using System;

[Flags]
public enum ImplicitUseKindFlags
{
    /// <summary>
    /// Default is 7, the bitwise OR of Access, Assign and
    /// InstantiatedWithFixedConstructorSignature; InstantiatedNoFixedConstructorSignature (8) is
    /// not included.
    /// </summary>
    Default = 7,
    Access = 1,
    Assign = 2,
    InstantiatedWithFixedConstructorSignature = 4,
    InstantiatedNoFixedConstructorSignature = 8,
}

[Flags]
public enum ImplicitUseTargetFlags
{
    /// <summary>
    /// Default value for the enum: Itself
    /// </summary>
    Default = 1,

    /// <summary>
    /// Itself shares the value 1 with Default, so the two names are interchangeable.
    /// </summary>
    Itself = 1,

    /// <summary>
    /// Members of entity marked with attribute are considered used
    /// </summary>
    Members = 2,

    /// <summary>
    /// Entity marked with attribute and all its members are considered used
    /// </summary>
    WithMembers = Itself | Members
}
