namespace CalroVex.CommonComponents.ApplicationSupport
{
    /// <summary>
    /// Interop between host REST listener and the registered application settings provider.
    /// </summary>
    public static class RestApiApplicationSettingsInterop
    {
        /// <summary>
        /// Null until the application registers a provider; callers must check before use.
        /// </summary>
        public static IRestApiApplicationSettingsProvider Provider { get; set; }
    }
}
