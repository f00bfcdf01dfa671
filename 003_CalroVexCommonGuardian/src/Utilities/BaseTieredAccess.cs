using System;



using CalroVex.Common.PublicInterfaces.Guardian;

using CalroVex.CommonComponents.General;



namespace CalroVex.Common.Guardian.Utilities

{

    /// <summary>
    /// Abstract class that implements the existance of a Tiered access dependent on Guardian functional settings
    /// To be used with ITieredAccess
    /// </summary>
    public abstract class BaseTieredAccess : ITieredAccess

    {

        /// <summary>
        /// The user is read through the guardian at each check, so a login change or setting change
        /// applies without building a new instance.
        /// </summary>
        private readonly IGuardian _guardian;

        private readonly Guid _partialAccessGuid;
        private readonly Guid _fullAccessGuid;

        /// <summary>
        /// Constructor that gives a partial and full access level based on a guardian throuhg the
        /// protected function IsAuthorized. This uses an AND statement for the accesses.
        /// </summary>
        /// <param name="guardian">Guardian instance</param>
        /// <param name="partialAccessGuid">Guid of the setting that defines a partial access level</param>
        /// <param name="fullAccessGuid">Guid of the setting that, when combined with the partial access, defined a full access level</param>
        protected BaseTieredAccess(
                IGuardian guardian,
                Guid partialAccessGuid,
                Guid fullAccessGuid)
        {
            _guardian = guardian;
            _partialAccessGuid = partialAccessGuid;
            _fullAccessGuid = fullAccessGuid;
        }

        /// <summary>
        /// Returns true if the required access level is less than or equal to the available access level
        /// </summary>
        /// <param name="requiredAccessLevel">Access level required for a certain UI piece to be accessible</param>
        /// <returns>a boolean that defines if access is granted or not</returns>
        public bool IsAuthorized(AccessLevel requiredAccessLevel)
        {

            // Adds weights rather than testing each flag, so full access without partial access
            // still reaches level 2. This holds only while AccessLevel values sit in the range
            // 0..3.
            int providedAccessLevel = ((_guardian.CurrentUser.IsEnabled(_fullAccessGuid)) ? 2 : 0) +
                                     ((_guardian.CurrentUser.IsEnabled(_partialAccessGuid)) ? 1 : 0);

            // A required level of 0 always passes, even when neither setting is enabled.
            return providedAccessLevel >= (int)requiredAccessLevel;

        }
    }

}
