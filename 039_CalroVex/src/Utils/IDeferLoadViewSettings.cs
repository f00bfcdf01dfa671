namespace CalroVex.Utils
{
    /// <summary>
    /// Provides access to deferred loading for a view setting.
    /// </summary>
    public interface IDeferLoadViewSettings
    {
        /// <summary>
        /// Gets or sets whether to defer loading.
        /// </summary>
        bool DeferLoad { get; set; }
    }
}
