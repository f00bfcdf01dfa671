using System;

namespace CalroVex.MercuryCommonViewModels.Annotations
{
    /// <summary>
    /// Specify the details of implicitly used entities.
    /// </summary>
    [Flags]
    public enum ImplicitUseKindFlags
    {
        /// <summary><see cref="Access"/> | <see cref="Assign"/> | <see cref="InstantiatedWithFixedConstructorSignature"/>.</summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,

        /// <summary>Only entity marked with attribute is considered used.</summary>
        Access = 1,

        /// <summary>Only entity marked with attribute is assigned through an `=` operator.</summary>
        Assign = 2,

        /// <summary>Entity marked with attribute is instantiated by any expression with any constructor signature.</summary>
        InstantiatedNoFixedConstructorSignature = 8,

        /// <summary>Entity marked with attribute is instantiated by an object creation expression with a constructor signature
        ///  that the compiler can resolve using an overload resolution without ambiguity.</summary>
        InstantiatedWithFixedConstructorSignature = 4,
    }
}
