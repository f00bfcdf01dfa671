/*
 * Saves a results document in OMN format. The factory returns a new ResultsFileOMNFactory, whose
 * SaveResultsFile rejects results that cannot be saved as OMN. Otherwise it writes them through
 * ResultsFileSaverOMN and reports any failure text to the serialization log.
 */
using System;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;


namespace CalroVex.Instruments.AR
{
    public class ResultsFileSaverFactory : IResultsFileSaverFactory
    {
        public IResultsFileSaver CreateResultsFileSaver()
        {
            return new ResultsFileOMNFactory();
        }

    }

    internal class ResultsFileOMNFactory : IResultsFileSaver
    {
        public bool SaveResultsFile(IResultsDoc document, string filename, IFastSerializationLog log)
        {
            if(!document.Results.CanSaveAsOMN)
            {
                // The rejection is shown to the user as an error dialog rather than written to the
                // log.
                MainAppNotify.NotifyDialog(NotificationLevel.Error, 39004, 
                              string.Format(CalroVex.Rheology.AR.InstrumentARUI.Properties.Resources.ResultsFileFactory_SaveResultsFile_The_file__0__is_not_a_rheology_results_file_and_cannot_be_saved_to_OMN_format, document.DisplayFileName()));
                return false;
            }
            else
            {
                Boolean omnFail = false;

                // The timestamp comes from the document's own file, not from the target filename.
                System.IO.FileInfo info = new System.IO.FileInfo(document.FileName);
                System.DateTime lastWrite = info.LastWriteTime;

                ResultsFileSaverOMN omn = new ResultsFileSaverOMN(filename, document.Results, document.VariablePreferences);
                omn.FileTime = lastWrite; // Use file time so it is locked to data on resave
                var strResults = omn.Save();
                // Save signals failure with a non-empty message, which is logged and leads to a
                // false return; a null or empty result leads to true.
                if (!String.IsNullOrEmpty(strResults))
                {
                    log.Add(string.Format(Resources.FailSaveOMNFile, document.DisplayFileName(), filename, strResults), FastSerializationLogEventType.Error, this);
                }
                else
                {
                    omnFail = true;
                }


                return omnFail;
            }
        }

     
    }

}
