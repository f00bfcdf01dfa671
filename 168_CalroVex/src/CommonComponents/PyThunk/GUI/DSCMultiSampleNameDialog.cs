/*
 * Shows the sample information dialog through a dialog wrapper and, when it is accepted, writes
 * the answers back to the ref arguments and sets them on the current test.
 */
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PyThunk;
using CalroVex.CommonComponents.PyThunk.Instrument;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk.GUI
{
    /// <summary>
    /// Sample information query for the multi-head autosampler: prompts a DSCSampleNameDialog
    /// through the modal dialog sentinel, so unattended runs take the registered default answer,
    /// and sets the accepted values on the current test.
    /// </summary>
    public class DSCMultiSampleNameDialog : ISampleNameDialog
    {
        public bool QuerySampleNameEx(ref string sampleName, ref string operatorName, ref string notes, ref string project)
        {
            // Ref parameters cannot be captured by lambdas, so the inputs are copied to locals for
            // the setup and default-answer callbacks.
            string inSample = sampleName, inOperator = operatorName, inNotes = notes, inProject = project;

            using (var wrapper = DialogWrapper.CreateFromForm(new DSCSampleNameDialog()))
            {
                // The second lambda packs the answers in the order sample, operator, project,
                // notes, and the default provider takes its arguments in that order too. Item3 is
                // therefore the project and Item4 the notes.
                var (result, values) = wrapper.ShowDialog(
                    MainApp.App.MainForm,
                    dlg =>
                    {
                        dlg.SampleName = inSample;
                        dlg.OperatorName = inOperator;
                        dlg.Notes = inNotes;
                        dlg.Project = inProject;
                    },
                    (res, dlg) => (dlg.SampleName, dlg.OperatorName, dlg.Project, dlg.Notes),
                    () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ICommon_PyThunk_ModalDialogDefaultResultProvider>()
                        .Common_PyThunk_Instrument_DSCMultiSampleNameDialog_PromptDSCSampleNameDialog(inSample, inOperator, inProject, inNotes));

                // Any result other than OK leaves the ref arguments and the current test
                // unchanged.
                if (result != DialogResult.OK)
                    return false;

                sampleName = values.Item1;
                operatorName = values.Item2;
                project = values.Item3;
                notes = values.Item4;
            }

            // Reached only after OK; returns whether the request center handled the update.
            return DSCSampleNameDialog.SetOnCurrentTest(sampleName, operatorName, notes, project);
        }
    }
}
