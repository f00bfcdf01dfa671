namespace CalroVex.Utils
{
    /// <summary>
    /// Defines the methods for a type to have adjustment functionality
    /// </summary>
    public interface IAppViewAdjust
    {
        /// <summary>
        /// Gets and sets whether the view is in an adjusting state.
        /// </summary>
        bool Adjusting { get; set; }
    }
}
