namespace CalroVex.Common.Guardian.Legacy
{
    using System.Collections.Generic;
    using CalroVex.Common.PublicInterfaces.Utils.Guardian.Legacy;

    /// <summary>
    /// Store that maps user names to legacy user levels, along with the active and results log
    /// flags and an options value.
    /// </summary>
    internal interface ILegacyUserToUserLevelStore
    {
        /// <summary>
        /// The activity for GUARDIAN
        /// </summary>
        /// <value><c>true</c> if Guardian is on and has custom groups and settings; otherwise, <c>false</c>.</value>
        bool Active { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [result log].
        /// </summary>
        /// <value><c>true</c> if [result log]; otherwise, <c>false</c>.</value>
        bool ResultsLog { get; set; }

        /// <summary>
        /// Gets the user dictionary.
        /// </summary>
        /// <value>The user dictionary.</value>
        Dictionary<string, LegacyGuardianUserLevelEnum> UserDictionary { get; }

        /// <summary>
        /// Sets the specified user level.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <param name="level">The level.</param>
        void SetUser(string userName, LegacyGuardianUserLevelEnum level);

        /// <summary>
        /// Sets the user dictionary.
        /// </summary>
        /// <param name="userDictionaryIn">The user dictionary in.</param>
        void SetUserDictionary(Dictionary<string, LegacyGuardianUserLevelEnum> userDictionaryIn);

        /// <summary>
        /// Users the level from user.
        /// </summary>
        /// <param name="userName">Name of the user.</param>
        /// <returns>LegacyGuardianUserLevelEnum.</returns>
        LegacyGuardianUserLevelEnum UserLevelFromUser(string userName);

        /// <summary>
        /// Gets or sets the options.
        /// </summary>
        /// <value>The options.</value>
        int Options { get; set; }          
    }
}
