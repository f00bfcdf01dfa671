using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Globalization;

using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ApplicationSupport.Results;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.AR;

namespace Trios.Analysis
{
    /// <summary>
    /// Static helpers that decide which analysis-related ids a results file leaves out on save, and
    /// build the warning shown before that happens.
    /// </summary>
    public static class ResultsDocAnalysisModelsHelper
    {
        #region GetIdsToIgnoreForSave

        /// <summary>
        /// Returns all the guids related to anlayses, adjusts and anlysis outputs including analyses that are 'work in progress'
        /// Don't use if you need to know what adjust or wizard analyses are also related to the Id's
        /// </summary>
        /// <param name="analysisModels"></param>
        /// <returns></returns>
        public static List<Guid> GetIdsToIgnoreForSave(ResultsDocAnalysisModels analysisModels)
        {
            List<AnalysisModel> incomplete;
            List<AnalysisModel> adjust;

            // The out lists are filled but discarded; only the combined id list is returned.
            return GetIdsToIgnoreForSave(analysisModels, out incomplete, out adjust);
        }

        /// <summary>
        /// Returns all the guids related to anlayses, adjusts and anlysis outputs including analyses that are 'work in progress'.
        /// Also optionally returns the adjust analyses and analyses 'work in progress'
        /// </summary>
        /// <param name="analysisModels"></param>
        /// <returns></returns>
        public static List<Guid> GetIdsToIgnoreForSave(ResultsDocAnalysisModels analysisModels, out List<AnalysisModel> incompleteAnalysisModels, out List<AnalysisModel> adjustModels)
        {
            List<Guid> idList = new List<Guid>();
            incompleteAnalysisModels = new List<AnalysisModel>();
            adjustModels = new List<AnalysisModel>();

            foreach (AnalysisModel model in analysisModels.AnalysisModels)
            {
                bool add = false;

                if (model.IsWizard)
                {
                    // A wizard analysis counts as unfinished in any state other than Finished, so
                    // partly run steps are dropped on save.
                    if (model.State != AnalysisStepState.Finished)
                    {
                        add = true;

                        // Adding the analysis model(s) this will eventually be saved as
                        incompleteAnalysisModels.Add(model);
                    }
                }
                else
                {
                    // A non-wizard model is left out only when it is a CurveManipulator; other
                    // finished analyses are kept.
                    CurveManipulator adjust = model as CurveManipulator;

                    if (adjust != null)
                    {
                        add = true;

                        // Adding the adjust analysis model
                        adjustModels.Add(model);
                    }
                }
                    
                // A model that is both a wizard and a CurveManipulator never reaches the adjust
                // check, so it is only left out while unfinished.
                if (add)
                {
                    // Adding the analysis model Id or (in the case of 'work in progress') the 'work in progress' Id
                    idList.Add(model.Id);

                    // Adding Output Zone guids only. Analysis result guids should be dealt with elsewhere
                    idList.AddRange(model.OutputZoneIds);
                }
            }

            return idList;
        }
        #endregion  //  GetIdsToIgnoreForSave

        /// <summary>
        /// Returns an appropriately formatted warning string about the deletion of analysis models from this doc
        /// if the file is to be saved.
        /// </summary>
        /// <param name="analysisModels"></param>
        /// <returns></returns>
        public static string GetPromptBeforeFileSave(ResultsDocAnalysisModels analysisModels)
        {
            List<AnalysisModel> incompleteAnalysisModels;
            List<AnalysisModel> adjustModels;
            List<Guid> idList = GetIdsToIgnoreForSave(analysisModels, out incompleteAnalysisModels, out adjustModels);

            // An empty id list means nothing will be lost, so the caller gets null instead of a
            // prompt.
            if (idList.Count > 0)
            {
                String promptString;

                // Unfinished wizard analyses are named in the message; adjusts are not named, only
                // mentioned when present.
                if (incompleteAnalysisModels.Count > 0)
                {
                    string modelNames = GetModelNamesList(incompleteAnalysisModels);

                    // Both resource strings take the name list as placeholder {0}.
                    promptString = string.Format(adjustModels.Count > 0 ? Properties.Resources.FileSaveAdjustAndAnalysesWarning : Properties.Resources.FileSaveAnalysesWarning, modelNames);
                }
                else // Adjusts only
                {
                    // Reached only when every id came from adjust models, since wizard ids always
                    // come with an entry in the unfinished list.
                    promptString = Properties.Resources.FileSaveAdjustWarning;
                }

                return promptString;
            }

            return null;
        }

        /// <summary>
        /// Returns a name list string of the incomplete analysis models
        /// </summary>
        /// <param name="analysisModels"></param>
        /// <returns></returns>
        public static string GetModelNamesList(List<AnalysisModel> analysisModels)
        {
            // Joins distinct names in first-seen order with the current culture's list separator,
            // e.g. "A", "B", "A" gives "A,B" where the separator is a comma. An empty input gives
            // an empty string.
            StringBuilder modelNames = new StringBuilder();

            List<string> addeditems = new List<string>();

            foreach (AnalysisModel model in analysisModels)
            {
                // Names are compared exactly, so names differing only in case are both listed.
                if (!addeditems.Contains(model.Name))
                {
                    if (modelNames.Length > 0)
                    {
                        modelNames.Append(CultureInfo.CurrentCulture.TextInfo.ListSeparator);
                    }

                    modelNames.Append(model.Name);

                    addeditems.Add(model.Name);
                }
            }

            return modelNames.ToString();
        }

        /// <summary>
        /// Given a variable Id and a list of analyses returns the analyses the variable appears in
        /// </summary>
        /// <param name="variableId"></param>
        /// <param name="analysisModels"></param>
        /// <returns></returns>
        public static List<AnalysisModel> GetAnalyses(Guid variableId, List<AnalysisModel> analysisModels)
        {
            // Keeps the input order; an analysis appears once however often it uses the variable.
            List<AnalysisModel> analysesForVariable = new List<AnalysisModel>();

            foreach (AnalysisModel analysis in analysisModels)
            {
                if (analysis.AnalysedVariables.Contains(variableId))
                {
                    analysesForVariable.Add(analysis);
                }
            }

            return analysesForVariable;
        }
    }
}
