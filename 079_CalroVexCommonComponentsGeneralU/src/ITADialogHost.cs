namespace CalroVex.CommonComponents.GeneralUI
{
    /// <summary>
    /// An interface to control the host of a dialogue.
    /// </summary>
    public interface ITADialogHost
    {
        /// <summary>
        /// In TADialogTemplate this does nothing once cancel has been disallowed.
        /// </summary>
        void EnableCancel(bool state, string label = null);
        void ShowCancel(bool state);

        void EnableOk(bool state);
        void ShowOk(bool state);
    }
}
