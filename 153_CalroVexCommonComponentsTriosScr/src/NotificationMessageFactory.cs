using CalroVex.CommonComponents.TriosScripting.Properties;
using TANotificationCenter;

namespace CalroVex.CommonComponents.TriosScripting
{
    /// <summary>
    /// This class was introduced primarily to centralize the 
    /// means by which the message for a notify code (PyNotifyId)
    ///  is retrieved. This can come from multiple places.
    /// </summary>
    public class NotificationMessageFactory
    {

        public static string GetErrorMsg(INotification note)
        {

            if (note.infoEx != null)
            {

                // The "PyNotifyId_" strings stored in this managed C# resx file are an alternate
                // "human-readable" form of the "NotifyID." Implies these are not used for localization.
                // Localization is done from the PythonTriosResources.CPython project Stringtable resources.
                ushort code = (ushort)note.infoEx["notificationCode"];
                // Resource keys are offset by 15000, so code 15042 looks up "PyNotifyId_42". Codes
                // below 15000 give negative suffixes, which match no key.
                string id = "PyNotifyId_" + (code - 15000);

                var pyNotifyString = Resources.ResourceManager.GetString(id);


                if (pyNotifyString != null)
                {
                    return string.Format(Resources.PyNotify_Template, pyNotifyString, code);
                }
                else
                {
                    // The code is still shown when no resource text exists for it.
                    return string.Format(Resources.PyNotify_Missing_Def, code);
                }
            }
            // Returned when there is no extended info at all, so no code is available.
            return Resources.PyNotify_Missing;
        }

        /// <summary>
        /// When a blockly function has failed, we use the description of the function block
        /// rather than the notification code message.
        /// </summary>
        /// <param name="note">containing the description or null</param>
        /// <returns>the description or null</returns>
        public static string GetBlocklyFunction(INotification note)
        {
            if (note.info.ContainsKey("Blockly"))
            {
                // The value is wrapped in the template; null is returned when there is no
                // "Blockly" key, so callers can fall back to the code message.
                string value = note.info["Blockly"];
                return string.Format(Resources.BlocklyFunc_Template, value);
            }
            return null;
        }
        
        /// <summary>
        /// Some notification codes may be responsible for displaying a customized message box. For example,
        /// the saving of file might warrant the user should be deterred from tampering with Trios while the
        /// admin tool is in the process of saving. In this case the message box wording is directly relevant
        /// to the issue, rather than being about python, and/or blockly.
        /// </summary>
        /// <param name="id">notification code that relates to </param>
        public static string GetPyNotifyString(int id)
        {
            // This takes the already-offset id, unlike GetErrorMsg, which subtracts 15000 itself.
            string name = "PyNotifyId_" + id;
            string defValue = "---- Missing ----";
            try{
                // GetString returns null for a missing key, in which case the placeholder
                // text is kept, as it is if the lookup throws.
                defValue = Resources.ResourceManager.GetString(name) ?? defValue;
            } catch{}
            return defValue;
        }
    }
}
