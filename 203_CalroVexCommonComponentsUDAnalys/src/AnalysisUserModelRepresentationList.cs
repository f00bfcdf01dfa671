/*
 * Saves and loads the whole set of user-defined analysis models as one XML document, with a
 * UserModel element for each model. Save writes the current instance. The static Read builds a new
 * instance and then restores each calculated parameter's Coefficient and DisplayName, which are
 * XmlIgnore and so never stored. Both methods report failures through a notification dialog
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using CalroVex.Utils;
using CalroVex.CommonComponents.UDAnalysisModelsManagementUI.Properties;

namespace CalroVex.CommonComponents.UDAnalysisModelsManagementUI
{
    [Serializable]
    public class AnalysisUserModelRepresentationList
    {
        [XmlArray]
        [XmlArrayItem(ElementName = "UserModel")]
        public List<AnalysisUserModelRepresentation> UserModels { get; set; }

        public AnalysisUserModelRepresentationList()
            => UserModels = new List<AnalysisUserModelRepresentation>();

        #region Methods
        /// <summary>
        /// Returns true only when serialization finished. A null file name returns false without
        /// any notification, and an existing file is overwritten.
        /// </summary>
        public bool Save(string fileName)
        {
            bool isSaved = false;

            if (fileName != null)
            {
                try
                {
                    var serializer = new XmlSerializer(typeof(AnalysisUserModelRepresentationList));
                    // The writer is disposed even when Serialize throws, so the file handle
                    // is released before the error is reported.
                    using (TextWriter writer = new StreamWriter(fileName))
                    {
                        serializer.Serialize(writer, this);
                        writer.Close();
                    }

                    isSaved = true;
                }
                catch (Exception ex)
                {
                    MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 40005, Resources.AnalysisUserModelsFailedToSave, ex, false, false);
                }
            }

            return isSaved;
        }

        public static AnalysisUserModelRepresentationList Read(string fullPathFileName)
        {
            AnalysisUserModelRepresentationList returnData = new AnalysisUserModelRepresentationList();

            try
            {
                var serializer = new XmlSerializer(typeof(AnalysisUserModelRepresentationList));

                // A file that can't be opened or parsed throws here, which leaves returnData as
                // the empty list built above.
                using (TextReader txtReader = new StreamReader(fullPathFileName))
                    returnData = serializer.Deserialize(txtReader) as AnalysisUserModelRepresentationList;

                // Need to set the base coefficient names from the mangled names in the scalars.
                foreach (var userModel in returnData.UserModels)
                {
                    if (userModel.Definition != null && userModel.Definition.StepDefinition != null && userModel.Definition.StepDefinition.CalculatedParameters != null)
                    {
                        foreach (var cp in userModel.Definition.StepDefinition.CalculatedParameters)
                        {
                            // String.Replace with a null replacement removes every occurrence of
                            // the model's mangled prefix, so a scalar stored as "k" followed by
                            // Mangler gives back the coefficient "k".
                            cp.Coefficient = cp.Scalar.Replace(userModel.Mangler, null);
                            // Scalars and Variables are parallel lists matched by index, so the
                            // variable at the matching scalar's position supplies the display
                            // name. A parameter with no matching scalar keeps a null DisplayName.
                            for (int i = 0; i < userModel.Scalars.Count; i++)
                            {
                                if (userModel.Scalars[i].Name == cp.Scalar)
                                {
                                    cp.DisplayName = userModel.Variables[i].Text.DisplayName;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // After the notification, whatever returnData holds is returned, so an unreadable
                // file gives the caller an empty model list rather than an exception.
                MainAppNotify.NotifyDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, 40006, Resources.AnalysisUserModelsFailedToLoad, ex, false, false);
            }

            return returnData;
        }
        #endregion

    }
}
