/*
 * Declares the canned answers that stand in for each modal dialog in the file, application,
 * instrument and data proxies. Each member returns the DialogResult the dialog would give and,
 * where the dialog yields names, paths or sample details, those strings as well. The sample-name
 * member receives the current values, so an implementation can pass them back unchanged.
 */
using System.Windows.Forms;

using CalroVex.CommonComponents.PyThunk;
using CalroVex.CommonComponents.PyThunk.Instrument;

namespace CalroVex.Common.PyThunk
{
    /// <summary>
    /// Specifies defaults to be returned in unit testing into the otherwise modal dialogs 
    /// We can extend this to include arguments when neccessary
    /// </summary>
    public interface ICommon_PyThunk_ModalDialogDefaultResultProvider
   {
      (DialogResult, string) Common_PyThunk_AppProxy_GetShowFileName();
      (DialogResult, string[]) Common_PyThunk_AppProxy_GetOpenFileNames();
      (DialogResult, string) Common_PyThunk_FileProxy_GetOpenFileName();
      (DialogResult, string[]) Common_PyThunk_FileProxy_GetOpenFileNames();
      (DialogResult, string) Common_PyThunk_FileProxy_GetSaveFileName();
      (DialogResult, string) Common_PyThunk_AppProxy_GetSaveFileName();
      (DialogResult, (string, string, string, string)) Common_PyThunk_Instrument_DSCMultiSampleNameDialog_PromptDSCSampleNameDialog(string sampleName, string operatorName, string project, string notes);
      /// <summary>
      /// These four members return only a DialogResult with no strings, so an implementation
      /// supplies just the button choice.
      /// </summary>
      DialogResult Common_PyThunk_Instrument_InstrumentMercuryProxy_PromptCalibrate();
      DialogResult Common_PyThunk_Instrument_InstrumentMercuryProxy_PromptCalibrateForm();
      DialogResult Common_PyThunk_AppProxy_GetPushMessagePrompt();
      DialogResult Common_PyThunk_Data_DataProxy_PromptForClose();
      (DialogResult, string) Common_PyThunk_AppProxy_GetDefaultDirectory(string initialDirectory);
   }
}
