namespace CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy
{
    /// <summary>
    /// Legacy guardian user level enums.
    /// </summary>
    public enum LegacyGuardianUserLevelEnum
    {
        /// <summary>
        /// Basic level.
        /// </summary>
        Basic,

        /// <summary>
        /// Standard level.
        /// </summary>
        Standard,

        /// <summary>
        /// Advanced level.
        /// </summary>
        Advanced,

        /// <summary>
        /// Administrator level.
        /// </summary>
        Administrator,

        /// <summary>
        /// Service level.
        /// </summary>
        Service,

        /// <summary>
        /// Engineer level.
        /// </summary>
        Engineer,

        /// <summary>
        /// Unknown, invalid level.
        /// </summary>
        Unknown,

        /// <summary>
        /// No level: the user is not in the legacy user level file.
        /// </summary>
        None,

        /// <summary>
        /// Operator level, as named in the legacy Guardian user level file.
        /// </summary>
        Operator,

        /// <summary>
        /// Technical specialist level, as named in the legacy Guardian user level file.
        /// </summary>
        TechnicalSpecialist
    }
}
