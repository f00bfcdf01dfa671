/*
 * Splits one results file into copies that keep only the zones the user chooses. CanTransform
 * accepts a single file that is neither an overlay nor a report document, and the list-based
 * Transform hands that file to the single-file Transform. That method shows TransformSplitForm to
 * get the zone indices, the one-file-per-zone flag and extra log text. It then clones the file
 * once per output and deletes every zone that output does not keep. The log text is stored in
 * AdditionalTextForResultsLog only when the dialog returns OK.
 */
#region Standard Using Directives

using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Analysis.Properties;

using CalroVex.Common.Analysis;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;

using static CalroVex.Utils.MainApp;

#endregion

namespace CalroVex.CommonComponents.Analysis.Transformations
{
    //--------------------------------------------------------------------------------
    /// <summary>
    /// Class to transform results to diverse things.
    /// </summary>
    //--------------------------------------------------------------------------------
    public class SplitTransformation : ResultsTransformation
    {
        //--------------------------------------------------------------------------------
        /// <summary>
        ///  Type
        /// </summary>
        //--------------------------------------------------------------------------------
        [System.ComponentModel.LocalizableAttribute(false)]
        public override string Type
        {
            // A fixed identifier marked non-localizable, unlike the resource-backed names below.
            get { return "SplitTransformation"; }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// FileNameModifier.
        /// </summary>
        //--------------------------------------------------------------------------------
        public override string FileNameModifier
        {
            get { return Resources.FileNameModifierSplit; }
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// TransformationName.
        /// </summary>
        //--------------------------------------------------------------------------------
        public override string TransformationName
        {
            get { return Resources.TransformationNameSplit; }
        }


        //--------------------------------------------------------------------------------
        /// <summary>
        /// True if transformation is possible
        /// </summary>
        //--------------------------------------------------------------------------------
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Exactly one file is required, so an empty list or two or more files give false, and
            // only index 0 is inspected.
            return
                results.Count == 1
                &&
                !results[0].Doc.IsOverlayDoc
                && !results[0].Doc.IsReportDoc;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// True if transformation is possible
        /// </summary>
        //--------------------------------------------------------------------------------
        public override bool CanTransform(IResultsFile results, List<int> stepIndices)
        {
            // The step-based overload applies the same rule as the list-based check.
            return !results.Doc.IsOverlayDoc && !results.Doc.IsReportDoc;
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Does a transformation on the results.
        /// The original remains unchanged, the result of the transformation is returned.
        /// Depending on the transformation, multiple files can be returned.
        /// </summary>
        /// <returns>The transformed results</returns>
        //--------------------------------------------------------------------------------
        public override List<IResultsFile> Transform(List<IResultsFile> results, out int baseFileIndex)
        {
            // Only the first file is split, and null is passed for the step indices, which the
            // single-file Transform does not read.
            return Transform(results[0], null, out baseFileIndex);
        }

        //--------------------------------------------------------------------------------
        /// <summary>
        /// Does a transformation on the results.
        /// The original remains unchanged, the result of the transformation is returned.
        /// Depending on the transformation, multiple files can be returned.
        /// </summary>
        /// <returns>The transformed results</returns>
        //--------------------------------------------------------------------------------
        public override List<IResultsFile> Transform(IResultsFile results, List<int> stepIndices, out int baseFileIndex)
        {
            CheckParameter.ForNull(results);
            List<IResultsFile> returnFiles = new List<IResultsFile>();
            // Every output is a copy of the same source, so the base file is the first entry; on
            // cancel the list is empty and the index is still 0.
            baseFileIndex = 0;

            // The first delegate reads the zone indices, the per-zone flag and the log text from
            // the form. The second supplies OK plus default values from the registered
            // default-result provider, so both paths deconstruct into the same tuple.
            using (DialogWrapper<TransformSplitForm> wrapper = DialogWrapper.CreateFromForm(new TransformSplitForm(results)))
            {
                (DialogResult dialogResult, 
                    (List<int> zoneIndices, 
                    bool oneFilePerZone, string 
                    additionalTextForResultsLog)) = wrapper.ShowDialog(
                    App.MainForm, 
                    (DialogResult res, TransformSplitForm dlg) => 
                    (dlg.ZoneIndices, dlg.OneFilePerZone, dlg.AdditionalTextForResultsLog),
                    () => 
                    (DialogResult.OK, 
                    ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get()
                        .Get<ICommon_Analysis_ModalDialogDefaultResultProvider>()
                        .CommonComponents_Analysis_Transformations_GetDefaultTransformSplitFormValues()));

                // Any other dialog result returns the empty list and leaves
                // AdditionalTextForResultsLog unchanged.
                if (dialogResult == DialogResult.OK)
                {
                    // Example: with zones {0, 2} and the flag set, two files are made, the first
                    // keeping zone 0 and the second zone 2. Without the flag, one file keeps both
                    // zones. An empty selection with the flag set yields no files.
                    int numFiles = oneFilePerZone ? zoneIndices.Count : 1;
                    for (int fileIndex = 0; fileIndex < numFiles; fileIndex++)
                    {
                        // Each output starts from a fresh clone, so removing zones never touches
                        // the source or the other outputs.
                        IResultsFile newResultsFile = results.Clone() as IResultsFile;
                        returnFiles.Add(newResultsFile);

                        // Without the per-zone flag, every file shares the full selection list,
                        // which is only read.
                        List<int> zoneIndicesToKeep = zoneIndices;
                        if (oneFilePerZone)
                        {
                            zoneIndicesToKeep = new List<int> { zoneIndices[fileIndex] };
                        }

                        // Zones are removed from the highest index down, so each removal shifts
                        // only zones already checked. The indices still to be checked therefore
                        // keep matching the source positions the selection refers to.
                        for (int zoneIndex = newResultsFile.Count - 1; zoneIndex >= 0; zoneIndex--)
                        {
                            if (!zoneIndicesToKeep.Contains(zoneIndex))
                            {
                                newResultsFile.RemoveZone(zoneIndex);
                            }
                        }
                    }

                    AdditionalTextForResultsLog = additionalTextForResultsLog;
                }
                
                return returnFiles;
            }
        }
    }
}
