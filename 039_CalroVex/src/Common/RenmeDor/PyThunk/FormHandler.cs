#region Using Directives

using System;
using System.Windows.Forms;

#endregion  //using Directives

namespace CalroVex.Common.RenmeDor.PyThunk
{
    #region Public Types

    /// <summary>
    /// Below are custom simple input dialog forms.  See CalroVex.Common.General.MessageDlg for an alternative dialog that can be used and is more difficult to maintain.
    /// 
    /// </summary>
    public interface IFormHandler
    {

    #region Public Methods

    /// <summary>
    /// Returns a string for the input form
    /// </summary>
    /// <param name="formTitle">
    /// Title of the input form
    /// </param>
    /// <param name="formPrompt">
    /// Prompt of the input form
    /// </param>
    /// <param name="formDefault">
    /// Default string for the input form
    /// </param>
    /// <returns>Input form string </returns>
    string GetInputFormString(string formTitle, string formPrompt, string formDefault);

    /// <summary>
    /// Returns a integer for the input form
    /// </summary>
    /// <param name="formTitle">
    /// Title of the input form
    /// </param>
    /// <param name="formPrompt">
    /// Prompt of the input form
    /// </param>
    /// <param name="formDefault">
    /// Default integer for the input form
    /// </param>
    /// <returns>Input form integer </returns>
    int GetInputFormInt(string formTitle, string formPrompt, int formDefault);

    /// <summary>
    /// Returns a double for the input form
    /// </summary>
    /// <param name="formTitle">
    /// Title of the input form
    /// </param>
    /// <param name="formPrompt">
    /// Prompt of the input form
    /// </param>
    /// <param name="formDefault">
    /// Default double for the input form
    /// </param>
    /// <returns>Input form double </returns>
    double GetInputFormDouble(string formTitle, string formPrompt, double formDefault);

    /// <summary>
    /// Returns a string for the input form with on or more user selectable buttons
    /// </summary>
    /// <param name="formTitle">
    /// Title of the input form
    /// </param>
    /// <param name="formPrompt">
    /// Prompt of the input form
    /// </param>
    /// <param name="buttonStrings">
    /// Button strings array
    /// </param>
    /// <returns>Input form string </returns>
    string GetInputFormButton(string formTitle, string formPrompt, string[] buttonStrings);

    /// <summary>
    /// Play a video file in a form.
    /// </summary>
    /// <param name="videoFileName">
    /// Video file name
    /// </param>
    /// <param name="playMode">
    /// whether to close the form, loop video playback or play video once when video file ends
    /// </param>
    void PlayVideo(string videoFileName, VideoPlaybackMode playMode, bool bFullScreen = false);

    /// <summary>
    /// Play a audio file and throw up a cancel button to cancel the audio.
    /// </summary>
    /// <param name="audioFileName">
    /// Audio file name
    /// </param>
    void PlayAudio(string audioFileName);

    /// <summary>
    /// Play a System sound.
    /// </summary>
    /// <param name="soundType">
    /// System sound type
    /// </param>
    void PlaySystemSound(SystemSoundType soundType);

    /// <summary>
    /// Display a picture file in a simple stand alone form window.
    /// </summary>
    /// <param name="imageFileName">
    /// Image file name
    /// </param>
    void ShowImage(string imageFileName);

    /// <summary>
    /// Open an appropriate form to calibrate the instrument
    /// </summary>
    /// <param name="calFormObject">
    /// Instrument calibration form.
    /// </param>
    /// <returns> true for success, false on error or cancel</returns>
    bool RunInstrumentCalibration(object calFormObject);
    /// <summary>
    /// Queries a sample name, operator, notes, and project with modal dialog that can be cancelled
    /// </summary>
    /// <param name="sampleName">
    /// Sample name
    /// </param>
    /// <param name="operatorName">
    /// Name of the operator
    /// </param>
    /// <param name="notes">
    /// Sample notes
    /// </param>
    /// <param name="project">
    /// Current project
    /// </param>
    /// <returns> true if sample info accepted, false if it was cancelled</returns>
    bool QuerySampleName(ref string sampleName, ref string operatorName, ref string notes,ref string project);
    
    /// <summary>
    /// Display a notification form
    /// </summary>
    /// <param name="notificationObj">
    /// Notification object.
    /// </param>
    void DisplayNotification(object notificationObj);

    /// <summary>
    /// Display an exception form with editable text
    /// </summary>
    /// <param name="exType">
    /// Exception type.
    /// </param>
    /// <param name="traceBack">
    /// Exception trace back.
    /// </param>
    void DisplayException(string exType, string[] traceBack);

    // Shows a simple image with text message under it with the title and prompt
    DialogResult ShowImageTextMessageBox(String titleStr, String prompt);
    // show a modeless message dialog to te user and unblock the Python code
    void ShowModelessDialog(String title, String text);
    // close a modeless dialog (if displayed)
    void CloseModelessDialog();

    #endregion //Public Methods
    }

    /// <summary>
    /// Defines the system sound types.
    /// </summary>
    public enum SystemSoundType
    {
        /// <summary>
        /// Asterisk system sound type
        /// </summary>
        Asterisk,
        /// <summary>
        /// Beep system sound type
        /// </summary>
        Beep,
        /// <summary>
        /// Exclamation system sound type
        /// </summary>
        Exclamation,
        /// <summary>
        /// Hand system sound type
        /// </summary>
        Hand,
        /// <summary>
        /// Question system sound type
        /// </summary>
        Question,
        /// <summary>
        /// Default system sound type
        /// </summary>
        Default
    }

    /// <summary>
    /// Defines the video playback modes.
    /// </summary>
    public enum VideoPlaybackMode
    {
        /// <summary>
        /// Close video playback mode
        /// </summary>
        Close,
        /// <summary>
        /// Loop video playback mode
        /// </summary>
        Loop,
        /// <summary>
        /// Once video playback mode
        /// </summary>
        Once,
        CloseAfterEndOfVideo = Close,
        AutoPlay = Loop
    }
    #endregion  // Public Types
}
