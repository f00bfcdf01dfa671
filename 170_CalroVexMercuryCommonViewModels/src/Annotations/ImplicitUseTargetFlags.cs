using System;

namespace CalroVex.MercuryCommonViewModels.Annotations
{
    /// <summary>
    /// Specify what is considered to be used implicitly when marked
    /// with <see cref="ImplicitUse"/> or <see cref="ImplicitUse{TKeyFlags, TTargetFlags}"/>.
    /// </summary>
    [Flags]
    public enum ImplicitUseTargetFlags
    {
        /// <summary><see cref="Itself" />.</summary>
        Default = Itself,

        /// <summary>Members of entity marked with attribute are considered used.</summary>
        Members = 2,

        /// <summary>Entity marked with attribute and all its members are considered used.</summary>
        WithMembers = Itself | Members,

        /// <summary>Entity marked with attribute is considered used.</summary>
        Itself = 1,
    }
}
