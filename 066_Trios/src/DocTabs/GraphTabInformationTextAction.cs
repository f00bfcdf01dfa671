/*
 * Works out, for a graph tab, whether removing analyses tied to its information text needs a user
 * warning, and which analysis IDs are tied to it. Both public methods apply the same three guards:
 * the text exists, it is visible with its toggle action enabled, and its associated variable ID is
 * not empty. The warning asks a Yes/No question built from the text's own title and format string.
 * The analysis lookup starts at the associated variable and then widens. It adds variables linked
 * through the text's relationship ID and, for each of those, variables linked through
 * Variable.NormalizedRelationship.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;

namespace Trios.DocTabs
{
    internal class GraphTabInformationTextAction
    {
        /// <summary>
        /// Returns true only when the user answers Yes; any failed guard returns false without
        /// showing a prompt.
        /// </summary>
        public static bool InformationTextWarnUser(GraphTab graphTab)
        {
            bool res = false;
            if (graphTab.Graph.InformationText != null)
            {
                if (graphTab.Graph.InformationText.Visible && graphTab.Graph.InformationText.ToggleActionEnabled)
                {
                    Guid associatedVariableId = graphTab.Graph.InformationText.AssociatedVariableId;
                    if (associatedVariableId != Guid.Empty)
                    {
                        string variableName = GetVariableName(associatedVariableId);
                        // AnalysesRemoveWarning is used as a composite format string with the
                        // variable name as argument {0}; an unresolved variable gives an empty
                        // name.
                        string message = string.Format(graphTab.Graph.InformationText.AnalysesRemoveWarning, variableName);
                        // The final argument is a callback that asks the registered
                        // ITriosModalDialogDefaultResultProvider for this prompt's default result.
                        System.Windows.Forms.DialogResult dr = CalroVex.Utils.TAMessageBox.Show(
                               CalroVex.Utils.MainApp.App.MainForm,
                               graphTab.Graph.InformationText.AnalysesRemoveTitle,
                               message,
                               System.Windows.Forms.MessageBoxButtons.YesNo,
                               System.Windows.Forms.MessageBoxIcon.Warning,
                               () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_GraphTabInformationTextAction_PromptAnalysesRemoveWarning());

                        if (dr == System.Windows.Forms.DialogResult.Yes)
                        {
                            res = true;
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Returns an empty list when any guard fails or no analysis matches; otherwise returns the
        /// IDs of the models found by GetAllAnalyses, in the order found.
        /// </summary>
        public static List<Guid> GetAssociatedAnalyses(GraphTab graphTab)
        {
            List<Guid> analyses = new List<Guid>();
            if (graphTab.Graph.InformationText != null)
            {
                if (graphTab.Graph.InformationText.Visible && graphTab.Graph.InformationText.ToggleActionEnabled)
                {
                    Guid associatedVariableId = graphTab.Graph.InformationText.AssociatedVariableId;
                    Guid associatedVariableRelationship = graphTab.Graph.InformationText.AssociatedVariableRelationship;
                    if (associatedVariableId != Guid.Empty)
                    {
                        // A Guid.Empty relationship limits the search to the associated variable
                        // and its normalized relatives.
                        List<AnalysisModel> associatedAnalyses = GetAllAnalyses(graphTab, associatedVariableId, associatedVariableRelationship);
                        if (associatedAnalyses.Count > 0)
                        {
                            analyses.AddRange(associatedAnalyses.Select(model => model.Id));
                        }
                    }
                }
            }
            return analyses;
        }

        /// <summary>
        /// Searches the associated variable first, then each distinct variable related to it
        /// through the given relationship.
        /// </summary>
        private static List<AnalysisModel> GetAllAnalyses(GraphTab graphTab, Guid associatedVariableId, Guid associatedVariableRelationship)
        {
            // Null when the ID is unknown or the variable lacks IVariableRelationships;
            // GetAnalyses still matches analyses by the ID in that case.
            IVariableRelationships variable = EuphylliaAppWrap.Instance.VariablesHandler.GetVariable(associatedVariableId) as IVariableRelationships;
            // Seeded with the associated ID, so a related list such as [A, B, B] for variable A
            // queries only B, and only once.
            List<Guid> handledVariableIds = new List<Guid>() { associatedVariableId };
            List<AnalysisModel> models = GetAnalyses(variable, associatedVariableId, graphTab);
            if (variable != null && (associatedVariableRelationship != Guid.Empty))
            {
                List<Guid> relatedVariableIds = variable.GetRelatedVariables(associatedVariableRelationship);

                foreach (Guid id in relatedVariableIds)
                {
                    if (!handledVariableIds.Contains(id))
                    {
                        handledVariableIds.Add(id);

                        IVariableRelationships relatedVariable = EuphylliaAppWrap.Instance.VariablesHandler.GetVariable(id) as IVariableRelationships;
                        // Related IDs that do not resolve to IVariableRelationships are skipped
                        // entirely, unlike the top-level variable.
                        if (relatedVariable != null)
                        {
                            models.AddRange(GetAnalyses(relatedVariable, id, graphTab));
                        }
                    }
                }
            }

            return models;
        }

        /// <summary>
        /// Yields nothing unless the tab's host document is a ResultsDoc. Matches run against the
        /// analysis models listed on this tab.
        /// </summary>
        private static List<AnalysisModel> GetAnalyses(IVariableRelationships variable, Guid variableId, GraphTab graphTab)
        {
            List<AnalysisModel> models = new List<AnalysisModel>();
            ResultsDoc resultsDoc = graphTab.HostDocument as ResultsDoc;
            if (resultsDoc != null)
            {
                List<AnalysisModel> analysisModels = new List<AnalysisModel>();
                foreach(Guid modelId in graphTab.AnalysisModelIds)
                {
                    analysisModels.Add(graphTab.GetAnalysis(modelId));
                }

                models = Trios.Analysis.ResultsDocAnalysisModelsHelper.GetAnalyses(variableId, analysisModels);

                if (variable != null)
                {
                    // Analyses on variables linked through the normalized relationship are
                    // appended after the direct matches.
                    List<Guid> relatedVariableIds = variable.GetRelatedVariables(Variable.NormalizedRelationship);

                    foreach (Guid id in relatedVariableIds)
                    {
                        models.AddRange(Trios.Analysis.ResultsDocAnalysisModelsHelper.GetAnalyses(id, analysisModels));
                    }
                }
            }

            return models;
        }

        /// <summary>
        /// Returns an empty string when the variable cannot be found.
        /// </summary>
        private static string GetVariableName(Guid associatedVariableId)
        {
            CalroVex.CommonComponents.Variables.IVariableDisplay variable = EuphylliaAppWrap.Instance.VariablesHandler.GetVariable(associatedVariableId);
            return variable != null ? variable.Name : string.Empty;
        }
    }//class

}//namespace Trios.DocTabs
