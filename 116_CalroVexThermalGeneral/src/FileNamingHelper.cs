/*
 * Builds the full path of a .tri data file for a procedure. ResolveFileName reads a folder and a
 * name template from the procedure's SampleInfo FilePath, falling back to the savepath and
 * savefilenametemplate preferences, and ResolveTokensToString fills the angle-bracket tokens of
 * that template. GetDestFileName then has CheckAndCreateFolder create the folder, steps a (n)
 * counter until the name is free and adds a version tag when versioning is enforced. The chosen
 * name is stored on iiAccessor.LiveData for the matching procedure and given back on later calls,
 * and folder errors are shown to the user and end as an empty folder part.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.PublicInterfaces.Guardian;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalResources.Properties;
using CalroVex.Utils;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    public class FileNamingHelper
    {
        public static string DefaultFileName { get { return Resources.DefaultFileName; } }

        public static string GetDestFileName(object procedure, DateTime expTimestamp)
        {
            
            // The procedure's Id is compared with LiveData.ProcGuid both here and before storing
            // the result, so only the live procedure's name is reused or saved.
            var procId = iiAccessor.GetObjectProperty("Id", procedure) as String;
            // A stored name is returned as is, so repeated calls for the live procedure keep the
            // same name even after that file has been created, instead of stepping to the next
            // number.
            if (iiAccessor.LiveData != null && iiAccessor.LiveData.ProcGuid == procId && !string.IsNullOrEmpty(iiAccessor.LiveData.ResulvedDataFileName))
            {
                return iiAccessor.LiveData.ResulvedDataFileName;
            }
            else
            {

                    
                var destPath = ResolveFileName(procedure, expTimestamp);
                // destPath is passed by ref because CheckAndCreateFolder may move it to the user's
                // save folder; an empty folder part (no folder or a failure) returns the path with
                // no numbering or versioning.
                var folderPart = CheckAndCreateFolder(ref destPath);
                if (string.IsNullOrEmpty(folderPart))
                    return destPath;

                int fileNumber = 0;
                // For C:\Data\Run.tri the template is C:\Data\Run({0}).tri, so clashes are tried
                // as Run(1).tri, Run(2).tri and so on.
                var templatePath = destPath.Replace(".tri", "({0}).tri");
                // Versioning needs all three: the current user has the EnforceFileVersioning
                // setting, the app is an IDocViewApp and the folder is its default folder.
                var isUnderDefaultFolder = MainApp.App.Guardian.CurrentUser.IsEnabled(SettingConstants.EnforceFileVersioningGuid) && MainApp.App is IDocViewApp && (MainApp.App as IDocViewApp).IsUnderDefaultFolder(folderPart);
                if (isUnderDefaultFolder)
                {
                    // The tag is the setting's string followed by "1"; for a setting value V,
                    // Run.tri becomes RunV1.tri and the template Run({0})V1.tri.
                    var versionTag = MainApp.App.Guardian.GlobalStringSettings.GetValue(SettingConstants.FileVersioningExtenstionStringSetting) + 1.ToString();
                    destPath = destPath.Replace(".tri", versionTag + ".tri");
                    templatePath = templatePath.Replace(".tri", versionTag + ".tri");
                }
                // fileNumber only grows, so each pass tries the next number until no file exists
                // at destPath.
                while (File.Exists(destPath))
                {
                    destPath = string.Format(templatePath, ++fileNumber);
                }
                if (isUnderDefaultFolder)
                {
                    // Under versioning a name also counts as taken if its Guardian temp file
                    // exists, so both files are checked and the counter keeps growing from where
                    // the first loop stopped.
                    var tempFilename = iiAccessor.GetGuardianTmpFileName(destPath);
                    while (File.Exists(tempFilename) || File.Exists(destPath))
                    {
                        destPath = string.Format(templatePath, ++fileNumber);
                        tempFilename = iiAccessor.GetGuardianTmpFileName(destPath);
                    }
                }
                if (iiAccessor.LiveData != null && iiAccessor.LiveData.ProcGuid == procId)
                {
                    iiAccessor.LiveData.ResulvedDataFileName = destPath;
                }
                return destPath;
            }
        }

        // checks to make sure that filePath is valid (invalid files can be due to invalid
        // characters or missing user folder path). If valid file path , it returns folder
        // path.

        #region CheckAndCreateFolder
        public static string CheckAndCreateFolder(ref string destPath)
        {
            // Returns the folder of destPath after making sure it exists, or an empty string when
            // the path has no folder or anything throws.
            string retPath;
            try
            {
                retPath = Path.GetDirectoryName(destPath);
                if (!(string.IsNullOrEmpty(retPath)) && (!Directory.Exists(retPath)))
                {
                    // A folder such as "E:\" (colon-backslash at index 1, length 3) is a drive
                    // root that does not exist, so it cannot be created and the user is asked
                    // whether to save elsewhere.
                    if ((retPath.IndexOf(":\\", StringComparison.Ordinal) == 1) && (retPath.Length == 3))
                    {
                        //try to show dialog with abillity to change path
                        var msg = string.Format(Resources.FileNotAccesible, retPath);

                        var res = TAMessageBox.Show(MainApp.App.MainForm, Resources.FileAccessFailed, msg, MessageBoxButtons.YesNo,
                                                    MessageBoxIcon.Exclamation, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<IThermal_Discovery_ThermalGeneral_ModalDialogDefaultResultProvider>().ThermalGeneral_FileNamingHelper_PromptFileAccessFailed())
                                        ;
                        if (res == DialogResult.Yes)
                        {
                            var docViewApp = MainApp.App as IDocViewApp;
                            if (docViewApp != null)
                            {
                                var userFolder = docViewApp.Settings.GetPreferenceValue("savepath").ToString();
                                // Only the drive letter and colon are swapped: E:\Run.tri with a
                                // savepath of D:\Data becomes D:\Data\Run.tri, and the folder is
                                // read again from the new path.
                                destPath = userFolder + destPath.Substring(2);
                                retPath = Path.GetDirectoryName(destPath);
                            }
                        }
                    }
                    // If the user answers No, creating the folder on the missing drive is still
                    // tried and its failure lands in the catch below.
                    if (!(string.IsNullOrEmpty(retPath)))
                        Directory.CreateDirectory(retPath);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including from the dialog or preference lookup, is both shown in a
                // message box and sent as error notification 1109, and the empty result tells
                // GetDestFileName to skip numbering.
                var msg = string.Format(Resources.FolderAccessFailed, ex.Message);
                TAMessageBox.Show(MainApp.App.MainForm, Resources.FolderAccessFailedTitle, msg, MessageBoxIcon.Exclamation);
                MainAppNotify.NotifyNoDialog(NotificationLevel.Error, 1109, msg, ex, false);
                retPath = "";
            }

            return retPath;
        }
        #endregion

        // gets the path and file name as the template with tokens

        public static string ResolveFileName(object procedure, DateTime expTimestamp)
        {
            // Returns an empty string unless SampleInfo exists and its FilePath field is a
            // TAStringSet.
            var sampleInfo = iiAccessor.GetObjectField("SampleInfo", procedure);
            var resolvedPath = string.Empty;

            if(sampleInfo!=null &&(iiAccessor.GetObjectField("FilePath", sampleInfo) is TAStringSet))
            {
                var filePath = iiAccessor.GetObjectField("FilePath", sampleInfo) as TAStringSet;
                if(filePath!=null)
                {
                    var pathValue = filePath.value;
                    // FilePath holds "folder;template"; for "C:\Data;<SampleName>" with sample S1
                    // the result is C:\Data\S1.tri.
                    var splitpathValue = pathValue.Split(';');
                    var docViewApp = MainApp.App as IDocViewApp;
                    if (docViewApp != null)
                    {
                        // The folder part, and its savepath fallback, is only taken when the app
                        // is an IDocViewApp; otherwise resolvedPath stays empty and the result is
                        // just the file name.
                        resolvedPath = !(string.IsNullOrEmpty(splitpathValue[0])) 
                            ? splitpathValue[0]
                            : docViewApp.Settings.GetPreferenceValue("savepath").ToString();
                    }
                    // A backslash is added only to a non-empty folder, so an empty folder does not
                    // turn into a root path.
                    if (resolvedPath.Length > 0 && resolvedPath[resolvedPath.Length - 1] != '\\')
                        resolvedPath += "\\";
                    // With no ';' in the value there is no template part, and the
                    // savefilenametemplate preference is used.
                    var template = splitpathValue.Length < 2 ? "" : splitpathValue[1];
                    if (string.IsNullOrEmpty(template))
                    {
                        var docViewApp2 = MainApp.App as IDocViewApp;
                        if (docViewApp2 != null)
                        {
                            template = docViewApp2.Settings.GetPreferenceValue("savefilenametemplate").ToString();
                        }
                    }
                    var resolvedName = ResolveTokensToString(template, procedure, expTimestamp);
                    // If every token resolves to nothing the resource default name is used, so the
                    // file name is never only ".tri".
                    resolvedPath +=
                        (!(string.IsNullOrEmpty(resolvedName)) ? resolvedName: Resources.DefaultFileName)
                        + ".tri";
                }
            }
            return resolvedPath;
        }

        // this method just takes the file name template and swaps the tokens out leaving unrecognized tokens behind with
        // the right marks removed
        public static string ResolveTokensToString(string nameTemplateString, object procedure, DateTime expTimestamp)
        {
            // SampleInfo and Test are read once and shared by the token branches below.
            var sampleInfo = iiAccessor.GetObjectField("SampleInfo", procedure);
            var test = iiAccessor.GetObjectField("Test", procedure);
            // Each pass removes the first bracket pair found, or the first marks found, so the
            // loop runs until no '<' or '>' is left.
            while (nameTemplateString.Contains("<") || nameTemplateString.Contains(">"))
            {
                var nextOpen = nameTemplateString.IndexOf('<');
                var nextClosed = nameTemplateString.IndexOf('>');

                // A real token needs both marks with '>' after '<'; the text between them is the
                // token name.
                if (nextClosed != -1 && nextOpen != -1 && nextClosed > nextOpen)
                {
                    var token = nameTemplateString.Substring(nextOpen + 1, nextClosed - nextOpen - 1);
                    // The token name is mapped through TokenDialog.GetMetadataEquivalent before
                    // being compared, lower-cased, with the known names.
                    token = TokenDialog.GetMetadataEquivalent(token, null);
                    var replacementString = string.Empty;
                    // Tokens are only resolved when the app is an IHasInstrument; otherwise, like
                    // any unknown token, they are replaced by an empty string.
                    var instHolder = MainApp.App as IHasInstrument;
                    if (instHolder != null)
                    {
                        if (token.ToLower() == "holder")
                        {
                            var panType = iiAccessor.GetObjectField("PanType", sampleInfo) as TAListSet<string>;
                            // The first selection indexes the pan type items; an index past the
                            // end gives an empty string instead of an exception.
                            var panTypeStr = panType != null && panType.items.Length > panType.selections[0]
                                                 ? panType.items[panType.selections[0]]
                                                 : string.Empty;
                            replacementString = iiAccessor.GetInstString(panTypeStr, null);
                        }
                        else if (token.ToLower() == "instrumenttype")
                        {
                            replacementString = instHolder.Instrument.InstrumentTypeName.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (token.ToLower() == "instrumentserialnumber")
                        {
                            replacementString = instHolder.Instrument.SerialNumber.ToString( System.Globalization.CultureInfo.InvariantCulture);
                        }
                        else if (token.ToLower() == "operator")
                        {
                            var operatorObj = iiAccessor.GetObjectField("Operator", sampleInfo) as TAStringSet;
                            if (operatorObj != null)
                            {
                                replacementString = (iiAccessor.GetObjectField("Operator", sampleInfo) is TAStringSet)
                                                        ? operatorObj.value
                                                        : string.Empty;
                            }
                        }
                        else if (token.ToLower() == "project")
                        {
                            var proj = iiAccessor.GetObjectField("Project", sampleInfo) as TAStringSet;
                            if (proj != null)
                            {
                                replacementString = (iiAccessor.GetObjectField("Project", sampleInfo) is TAStringSet)
                                                        ? proj.value
                                                        : string.Empty;
                            }
                        }
                        else if (token.ToLower() == "samplename")
                        {
                            var sampleName = iiAccessor.GetObjectField("Name", sampleInfo) as TAStringSet;
                            if (sampleName != null)
                            {
                                var instString = (iiAccessor.GetObjectField("Name", sampleInfo) is TAStringSet)
                                                     ? sampleName.value
                                                     : string.Empty;
                                replacementString = iiAccessor.GetInstString(instString, null);
                            }
                        }
                        else if (token.ToLower() == "rundate") //Today's Date - Date of the Run 
                        {
                            // With the pattern M/d/yyyy the separators are removed to give Mdyyyy,
                            // since '/' cannot appear in a file name.
                            var datePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
                            // Remove separators because we can't use a slash in the file name
                            datePattern = datePattern.Replace("/", "");
                            datePattern = datePattern.Replace(".", "");
                            datePattern = datePattern.Replace("-", "");
                            replacementString = expTimestamp.ToString(datePattern, System.Globalization.CultureInfo.CurrentCulture);
                        }
                        else if (token.ToLower() == "instrumentname")
                        {
                            replacementString = instHolder.Instrument.Name;
                        }
                        else if (token.ToLower() == "runnumber")
                        {
                            var docViewApp = MainApp.App as IDocViewApp;
                            if (docViewApp != null)
                            {
                                replacementString = docViewApp.Settings.GetPreferenceValue("runNumber").ToString();
                            }
                        }
                        else if (token.ToLower() == "procedurename")
                        {
                            var procName = iiAccessor.GetObjectField("Name", test) as TAStringSet;
                            if (procName != null)
                            {
                                replacementString = (iiAccessor.GetObjectField("Name", test) is TAStringSet)
                                                        ? procName.value
                                                        : string.Empty;
                            }
                        }
                    }

                    // Only non-empty values pass through RemoveInvalidPathChars, so values taken
                    // from sample fields or settings cannot add invalid path characters.
                    if (!string.IsNullOrEmpty(replacementString))
                        replacementString = FileUtils.RemoveInvalidPathChars(replacementString, false);

                    // Replace swaps every copy of this bracketed text, so a token repeated in the
                    // template is resolved in one pass.
                    nameTemplateString = nameTemplateString.Replace(nameTemplateString.Substring(nextOpen, (nextClosed - nextOpen) + 1), replacementString);
                }
                else
                {
                    // With no pair in order, the one-character substrings at the found indexes are
                    // removed with Replace, which drops every copy of each character.
                    if (nextClosed != -1)
                        nameTemplateString = nameTemplateString.Replace(nameTemplateString.Substring(nextClosed, 1), "");
                    if (nextOpen != -1)
                        nameTemplateString = nameTemplateString.Replace(nameTemplateString.Substring(nextOpen, 1), "");
                }
            }
            return nameTemplateString;
        }
    }
}
