/*
 * Checks whether a file name is a text-import candidate and loads such a file into an
 * IResultsFile, running all dialogs on the UI thread. Loading first chooses a template: an
 * explicit name, then the user's pick from the extension's template set, then the extension's
 * default. It then lets TextImportFilePreparer preload and scan large files, tries a silent direct
 * import when a template exists, and otherwise shows the full TextLoadUI dialog. The static
 * TemplateNameForNextLoad is consumed by the two-argument overload. Each abandoned load logs a
 * Note and returns null.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.TextImport.Properties;
using IResultsFile = CalroVex.CommonComponents.ResultsHandler.IResultsFile;
using ResultsFile = CalroVex.CommonComponents.ResultsHandler.ResultsFile;
using static CalroVex.Utils.MainApp;

namespace CalroVex.TextImport
{
    public class ResultsFileLoaderText
    {
        /// <summary>
        /// Incase you want to suppress the UI asking the user what encoding/delimiters to use for the text parsing e.g. for testing the parsing code
        /// paths, without the UI component interfering.
        /// </summary>
        public static volatile bool SuppressDialog = false;

        /// <summary>
        /// Optional template name (within the matching extension set) for the next LoadFile call only. When set, that template is preselected in the Select template dialog.
        /// </summary>
        public static string TemplateNameForNextLoad { get; set; }

        /// <summary>
        /// Compared case-insensitively, so ".CSV" and ".csv" both match.
        /// </summary>
        private static readonly HashSet<string> BaseTextExtensions =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase) { ".txt", ".csv", ".prn" };

        public static bool IsTextFile(string fileName)
        {
            // Null, empty and whitespace-only names are rejected before any path parsing.
            if (string.IsNullOrWhiteSpace(fileName))
                return false;

            // Trimming first keeps trailing spaces from becoming part of the extension; "data.csv
            // " would otherwise yield ".csv ".
            string ext = TextImportExtensionTemplates.NormalizeExtension(Path.GetExtension(fileName.Trim()));
            if (string.IsNullOrEmpty(ext))
                return false;

            // Accepts the built-in extensions, plus any extension that has a registered template
            // set.
            return BaseTextExtensions.Contains(ext) || TextImportExtensionTemplates.GetTemplateSetForExtension(ext) != null;
        }

        public static IResultsFile LoadFile(string fileName, IFastSerializationLog log)
        {
            // Read and cleared before loading, so the name applies to exactly one load even if
            // that load is cancelled or fails.
            string templateName = TemplateNameForNextLoad;
            if (templateName != null)
                TemplateNameForNextLoad = null;
            return LoadFile(fileName, log, templateName);
        }

        /// <summary>
        /// Load the results file with an optional template name for the matching extension set. When provided, that template is preselected in the Select template dialog.
        /// </summary>
        public static IResultsFile LoadFile(string fileName, IFastSerializationLog log, string templateName)
        {
            // Check all the dialogs are being opened on the main thread
            if (App.InvokeRequiredForUI)
                return (IResultsFile)App.MainForm.Invoke(new Func<IResultsFile>(() => LoadFile(fileName, log, templateName)));

            // Stays null when the file name has no extension; a null template skips the
            // direct-import attempt below.
            TextImportTemplate initialTemplate = null;
            string extension = TextImportExtensionTemplates.NormalizeExtension(Path.GetExtension(fileName));
            if (!string.IsNullOrEmpty(extension))
            {
                // An explicit template name bypasses the selection dialog entirely.
                if (!string.IsNullOrWhiteSpace(templateName))
                    initialTemplate = TextImportExtensionTemplates.GetTemplateByName(extension, templateName);
                else
                {
                    var templateSet = TextImportExtensionTemplates.GetTemplateSetForExtension(extension);
                    // The selection dialog is shown only when the set holds at least one template;
                    // otherwise the extension's default template is used.
                    if (templateSet != null && templateSet.Templates != null && templateSet.Templates.Count > 0)
                    {
                        var parentForm = App.MainForm;
                        var (selDlg, selectedTemplate) = TextImportTemplateSelectDialog.ShowAndGetTemplate(parentForm, extension, templateSet);
                        // Cancelling the selector asks whether to continue without a template, and
                        // any answer other than Yes abandons the load. For any other selector
                        // result, or a Yes, the template the selector returned is used.
                        if (selDlg == DialogResult.Cancel && MessageBox.Show(parentForm, Resources.ContinueImportWithoutTemplate, Resources.TriosCaption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            // An abandoned load is logged as a Note with a new loader instance as
                            // payload, then null is returned; the other abandon paths below do the
                            // same.
                            log.Add(null, FastSerializationLogEventType.Note, new ResultsFileLoaderText());
                            return null;
                        }
                        else
                            initialTemplate = selectedTemplate;
                    }
                    else
                        initialTemplate = TextImportExtensionTemplates.GetDefaultTemplateForExtension(extension);
                }
            }

            // Small or missing files come back with PreLoadedContent and PreComputedDelimiter left
            // null, so TextLoadUI then reads the file itself.
            using (var prepared = TextImportFilePreparer.Prepare(fileName, App.MainForm))
            {
                // The user cancelled the progress dialog during the preload.
                if (prepared.Canceled)
                {
                    log.Add(null, FastSerializationLogEventType.Note, new ResultsFileLoaderText());
                    return null;
                }

                if (initialTemplate != null)
                {
                    // Silent attempt: this TextLoadUI is never shown. PerformLoadSetup must run
                    // before TryImportDirectly. If the direct import fails, this instance is
                    // disposed and a new TextLoadUI is built from the same inputs for the
                    // interactive dialog.
                    using (var setup = new TextLoadUI(fileName, initialTemplate, prepared.PreLoadedContent, prepared.PreComputedDelimiter))
                    {
                        setup.PerformLoadSetup();
                        if (setup.TryImportDirectly(out var directResult))
                        {
                            // Extension usage is recorded only when the file actually has an
                            // extension.
                            if (!string.IsNullOrEmpty(extension))
                                TextImportExtensionTemplates.RecordExtensionUsed(extension);
                            return directResult;
                        }
                    }
                }

            // The selector reads GetResultsFile from the dialog. The third argument supplies an OK
            // result paired with an empty ResultsFile, and DialogWrapper decides when it is used.
            using (var dlgWrapper = DialogWrapper.CreateFromForm(new TextLoadUI(fileName, initialTemplate, prepared.PreLoadedContent, prepared.PreComputedDelimiter)))
            {
                var (dlgResult, resultsFile) = dlgWrapper.ShowDialog(App.MainForm, (res, dlg) => dlg.GetResultsFile, () => (DialogResult.OK, new ResultsFile()));

                // When SuppressDialog and the SaveColumnSettings setting are both on, the results
                // file is returned whatever the dialog result was. The extension is still recorded
                // only for an OK result.
                if ((SuppressDialog && Settings.Default.SaveColumnSettings) || dlgResult == DialogResult.OK)
                {
                    if (dlgResult == DialogResult.OK && !string.IsNullOrEmpty(extension))
                        TextImportExtensionTemplates.RecordExtensionUsed(extension);
                    return resultsFile;
                }

                log.Add(null, FastSerializationLogEventType.Note, new ResultsFileLoaderText());
                return null;
            }
            }
        }
    }
}
