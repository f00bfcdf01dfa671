namespace CalroVex.Common.Guardian.Groups
{
    using System.Collections.Generic;
    using CalroVex.Common.PublicInterfaces.Guardian;

    /// <summary>
    /// Provides the default groups.
    /// </summary>
    public interface IGuardianGroupsDefaults
    {
        /// <summary>
        /// Gets the default groups.
        /// </summary>
        List<IGuardianGroup> DefaultGroups { get; }
    }
}
