namespace CalroVex.Common.PublicInterfaces.Guardian
{
    /// <summary>
    /// Lets the application check Guardian settings that are about to be imported.
    /// </summary>
    public interface IGuardianImportSupport
    {
        /// <summary>
        /// Returns whether the current user may import the given settings (for example, without
        /// losing their own access); the application tells the user why not.
        /// </summary>
        bool CanCurrentUserImportSettings(IGuardian guardianToImport);
    }
}
