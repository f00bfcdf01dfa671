namespace CalroVex.Common.PublicInterfaces.Utils
{
    /// <summary>
    /// Provides an option tab/panel.
    /// </summary>
    public interface IOptionsPanel
    {
        /// <summary>
        /// Gets the name of the control panel displayed in the UI.
        /// </summary>
        string PanelName { get; }

        /// <summary>
        /// Validates all contents of the panel.
        /// </summary>
        /// <returns><c>True</c> if able to get data from panel, or false.</returns>
        bool Validate();

        /// <summary>
        /// Saves all data changes after user confirmed the change - this is writing the data "committing" 
        /// persist changes to the backing store.
        /// </summary>
        /// <param name="allPanelsBeforeSucceeded">if set to <c>true</c> all panels loaded and/or saved
        /// before this panel succeeded.</param>
        /// <returns><c>true</c> if the changed options where succesfully persisted, <c>false</c> if
        /// the operation failed.</returns>
        bool SaveDataChanges(bool allPanelsBeforeSucceeded);
    }
}
