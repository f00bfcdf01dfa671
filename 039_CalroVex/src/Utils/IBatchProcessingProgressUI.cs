namespace CalroVex.Utils
{
    /// <summary>
    /// Interface for the Batch character class to pass back information to the overloaded form class.
    /// </summary>
    public interface IBatchProcessingProgressUI
    {
        /// <summary>
        /// User interface cancel flag.  
        /// </summary>
        bool Cancel { get; set; }
        /// <summary>
        /// Method to update the user interface with a formatted path and a percent
        /// </summary>
        /// <param name="path"></param>
        /// <param name="percent"></param>
        void UpdateUI(string path, int percent, double time);
        /// <summary>
        /// Sets the enabled or disabled state of the 'Stop' button.
        /// </summary>
        bool EnableStopButton { get; set; }

        /// <summary>
        /// FIle Description Label string - in which this used to be sent
        /// back a path and a percent, this will be moved to the path and 
        /// this string will now show the progress upon different files.
        /// </summary>
        string FileDescriptionLabel { get; set; }
    }
}
