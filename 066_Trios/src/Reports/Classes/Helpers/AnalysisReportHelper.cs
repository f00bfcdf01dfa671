using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.Analysis.Models.Thermal2;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Analysis;
using CalroVex.Common.Analysis.Models;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.LS1;
using CalroVex.Common;
using CalroVex.Common.PublicInterfaces.Tokens;
using Trios.Analysis;
using Trios.DocTabs;
using Trios.Reports.Classes.Helpers;
using Trios.Reports.Enums;
using CalroVex.Utils;
using CalroVex.Common.PublicInterfaces;
using CalroVex.Common.PublicInterfaces.Tokens.Interfaces;

namespace Trios.Reports.Classes.Helpers
{
    /// <summary>
    /// This class is responsible for adding Analysis/Image information (including detailed level of the analysis information) into an INodeDefinition structure (that will then be placed on the tree widget
    /// </summary>
    class AnalysisReportHelper
    {
        #region Constants

        /// <summary>
        /// The parameter list is always built for report export.
        /// </summary>
        private const ParameterInformationExportMode ExportMode =
            ParameterInformationExportMode.Report;

        #endregion
        /// <summary>
        /// Returns the definition of an Analysis report element for the provided list of analysis
        /// </summary>
        /// <returns>The initialized element with its children(analysis parameters)</returns>
        public List<INodeDefinition<ElementType>> GetAnalyses(IFactory factory, AnalysisViewSettings analysisViewSettings, IResultsAnalysisDoc resultsDoc, IAnalyseVariables analyseVariables, out bool summaryAllowed)
        {
            // analyseVariables is checked here too, so the failure shows even when no analyses are
            // listed.
            CheckParameter.ForNull(analyseVariables);

            var returnList = new List<INodeDefinition<ElementType>> ();

            // Summary stays allowed only when no listed analysis forbids it; one auto-options
            // analysis turns it off for the whole set.
            summaryAllowed = true;
            foreach (Guid guid in analysisViewSettings.Analyses)
            {
                INodeDefinition<ElementType> node = GetAnalysis(factory, guid, resultsDoc, analyseVariables, out bool analysisSummaryAllowed);
                if (!analysisSummaryAllowed)
                    summaryAllowed = false;
                // Analyses that give no node, such as missing ones, curve manipulators or
                // auto-analysed ones, are skipped but still count toward the summary flag.
                if (node != null)
                    returnList.Add(node);
            }
            return returnList;
        }

        /// <summary>
        /// Returns the definition of an Analysis report element for the provided analysis guid.
        /// </summary>
        /// <returns>The initialized element with its children(analysis parameters)</returns>
        public INodeDefinition<ElementType> GetAnalysis(IFactory factory, Guid modelId, IResultsAnalysisDoc resultsDoc, IAnalyseVariables analyseVariables, out bool summaryAllowed)
        {
            CheckParameter.ForNull(analyseVariables);

            //Create the analysis element
            var element = default(INodeDefinition<ElementType>);
            AnalysisModel analysisModel = GetAnalysisModel(modelId, resultsDoc);

            // Set before the null check, so an analysis id that is not found still leaves summary
            // allowed.
            summaryAllowed = !(analysisModel is IDSCAutoOptionsHandler) &&
                             !(analysisModel is ITGAAutoOptionsHandler) &&
                             !(analysisModel is IRheologyTgAutoOptionsHandler) &&
                             !(analysisModel is IMonotonicAutoOptionsHandler);

            //Curve Manipulator analysis exception
            //Do not display CurveManipulators or auto-analyzed analysis(LVE, LS1)
            if (analysisModel != null && !(analysisModel is CurveManipulator) &&
                !analysisModel.HasAssociatedAutoAnalysis)
            {
                // Passes on to the model overload, which builds the node with its parameter
                // children.
                element = GetAnalysis(factory, analysisModel, analyseVariables);
            }
            
            return element;
        }
        
        public AnalysisModel GetAnalysisModel(Guid modelId, IResultsAnalysisDoc resultsDoc)
        {
            return resultsDoc.AnalysisModels.GetAnalysis(modelId);
        }

        /// <summary>
        /// Returns the definition of an Analysis report element for the provided model
        /// </summary>
        /// <returns>The initialized element with its children(analysis parameters)</returns>
        public INodeDefinition<ElementType> GetAnalysis(IFactory factory, CalroVex.CommonComponents.Analysis.AnalysisModel model, IAnalyseVariables analyseVariables)
        {
            CheckParameter.ForNull(analyseVariables);

            var element = default(INodeDefinition<ElementType>);
            //Generate a description of the model to include in the report.
            if(model != null)
            {
                var displayedVariables = analyseVariables.GetDisplayedVariables(model);
                // True selects the report labels rather than the PDF labels.
                var parametersHelper = new AnalysisParametersHelper(model, true, displayedVariables);
                var analysisParameters = parametersHelper.GetAnalysisParameters(ExportMode);

                //Instantiate the hierarchy item
                element = factory.Resolve<INodeDefinition<ElementType>>();
                element.Text = model.Name;
                element.Guid = model.Id;

                //Add the parameters as children
                foreach (ParameterInformation parameter in analysisParameters)
                {
                    // Parameters without a name get no child node.
                    if (string.IsNullOrEmpty(parameter.Name))
                        continue;
                    INodeDefinition<ElementType> child = factory.Resolve<INodeDefinition<ElementType>>();
                    // Children take the parent's Id, not its Guid; the Guid holds the model id.
                    child.ParentId = element.Id;
                    child.Text = parameter.Name;
                    child.ElementType = ElementType.Analysis;
                    child.Guid = parameter.Id;
                    element.Children.Add(child);
                }

            }
            return element;
        }
    }
}
