using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Utils
{
    /// <summary>
    /// Application preferences that can be edited, with cloning for cancelable dialogs and an
    /// ApplySettings step that commits changes.
    /// </summary>
    public interface IApplicationPropertiesEdit : IPropertiesEdit
    {
        /// <summary>
        /// Create an independent copy of an object
        /// </summary>
        /// <returns>An independent copy of a similar object</returns>
        /// <remarks>>Use EditSingleton.Instance if you would like to handle a single copy of the ApplicationPropertiesEdit everywhere throughout the main body of the application.  Most
        /// applications should use the EditSingleton.Instance instance rather than this method for interacting with changes to application edit settings from anywhere throughout the
        /// application!  This method should only be used in those circumstances where you are writing a "dialog" box or something similar where the intent is for the dialog to be modeless
        /// inside an appliction but you want the dialog itself to act as if it is modal, i.e. your dialog has OK/Cancel/Apply kind of function and you need the canceling to work without any of the
        /// dialog's settings being applied unless the user clicks on the dialog's OK button.</remarks>
        object Clone();

        /// <summary>
        /// Resets all settings to their default values
        /// </summary>
        void ResetToDefaults();

        /// <summary>
        /// In concrete implementations of this interface, this will apply changes to the appropriate places in the application, making the changes the current state for everything.
        /// In addition, this method gives clients the opportunity to commit the settings changes so that all changes stick even after the application shuts down.  During the application of
        /// settings, implementing classes should raise the ReloadRequired event for any changed settings that require reloading!!!
        /// </summary>
        /// <param name="source">Calling object</param>
        /// <param name="doSave"></param>
        /// <returns>TRUE if there are no changes that are made.  FALSE if there are changes applied</returns>
        void ApplySettings(Object source, SaveProperties doSave);

        #region File Menu File-name preferences
        /// <summary>
        /// The Load and Save pair reads and writes the same IPreferences store.
        /// </summary>
        void Load(IPreferences preferences);
        void Save(IPreferences preferences);
        #endregion

        /// <summary>
        /// Method used by the application to read an application preference based on value name.
        /// </summary>
        /// <param name="valueName"></param>
        /// <returns></returns>
        object GetPreferenceValue([System.ComponentModel.Localizable(false)] String valueName);

        /// <summary>
        /// Method used by the application to write a preference value based on pre-deteremined value name.
        /// </summary>
        /// <param name="valueName"></param>
        void SetPreferenceValue([System.ComponentModel.Localizable(false)] String valueName, object value);
    }
}
