/*
 * Supplies the results document extension and the matching file dialog filter. Only the filter's
 * description text comes from localized resources.
 */
using System;
using CalroVex.CommonComponents.ResultsHandler.Properties;

namespace CalroVex.CommonComponents.ResultsHandler
{
    public class ResultsDocConstants
    {
        public static string FileDialogFilter
        {
            get
            {
                // Builds the description|pattern pair that Windows Forms file dialogs expect.
                return String.Format("{0} (*.tri)|*.tri", Properties.Resources.ResultsDocFilter);
            }
        }

        // Do NOT LocalIze - needed for OpenResultsFile and SaveResultsFile
        [System.ComponentModel.Localizable(false)]
        public static string FileExtension
        {
            get { return ".tri"; }
        }
    }
}
