/*
 * Defines two flag enums whose base members are distinct powers of two, so values combine bitwise;
 * each Default is a composite or an alias of other members.
 */
using System;

// JetBrains Annotations (http://www.jetbrains.com/resharper/features/code-analysis.html)

namespace CalroVex.InstrumentMercuryTma.Properties {

    [Flags]
    public enum ImplicitUseKindFlags {
        /// <summary>
        /// Evaluates to 1 | 2 | 4 = 7; InstantiatedNoFixedConstructorSignature (8) is not part of
        /// it.
        /// </summary>
        Default = Access | Assign | InstantiatedWithFixedConstructorSignature,
        Access = 1,
        Assign = 2,
        InstantiatedWithFixedConstructorSignature = 4,
        InstantiatedNoFixedConstructorSignature = 8,
    }

    [Flags]
    public enum ImplicitUseTargetFlags {
        Default = Itself,
        Itself = 1,
        Members = 2,
        /// <summary>
        /// Evaluates to 1 | 2 = 3.
        /// </summary>
        WithMembers = Itself | Members
    }
}
