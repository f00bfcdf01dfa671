using System;
using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.Analysis;
using CalroVex.Common.Analysis;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.Analysis.Models.IntelligentAnalysis.Rheology;
using CalroVex.Utils;
using CalroVex.CommonComponents.Variables;
using System.Linq;

namespace Trios.Reports.Classes.Helpers
{
    /// <summary>
    /// This class is responsible for generating a list of text information associated with an analysis
    /// </summary>
    internal class AnalysisParametersHelper
    {
        #region Private properties 
        /// <summary>
        /// Defines the model to which the parameters refer
        /// </summary>
        private AnalysisModel Model { get; set; }

        /// <summary>
        /// True selects the report labels of the analysis, false the PDF labels.
        /// </summary>
        private bool AllParametersAvailable { get; set; }

        private List<IVariableDisplay> Variables { get; set; }

        #endregion

        #region Private properties

        private IVariablePreferences VariablePreferences => ((IVariablesApp)EuphylliaAppWrap.Instance).VariablesHandler
            .VariablePreferences;

        #endregion

        #region Constructors
        /// <summary>
        ///  Creates a new instance of the AnalysisParametersHelper
        /// </summary>
        /// <param name="model">The analysis model to which the parameters refer</param>
        /// <param name="allParametersAvailable">Defines if the report labels (rather than the PDF labels) of the analysis are used</param>
        /// <param name="variables">Defines the variables displayed with the analysis</param>
        public AnalysisParametersHelper(AnalysisModel model, bool allParametersAvailable, List<IVariableDisplay> variables)
        {
            Model = model;
            AllParametersAvailable = allParametersAvailable;
            Variables = variables;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Generates a list with all parameters for the associated model
        /// </summary>
        /// <param name="exportModes">Defines the expected export modes to be included in the list</param>
        /// <returns>List with the parameters</returns>
        public IParameterInformationList GetAnalysisParameters(ParameterInformationExportMode exportModes)
        {
            var returnList = new ParameterInformationList(exportModes);

            // Both of the first two analysed axes must be set; otherwise the list is returned
            // empty.
            if (Model.AnalysedAxes != null && Model.AnalysedAxes[0] != null && Model.AnalysedAxes[1] != null)
            {
                List<string[]> textItems;
                // The label list and the text list are read by the same index, so textItems needs
                // at least as many entries as labelVisibilities.
                var labelVisibilities = Model.GetLabelItemsAndText(
                    AllParametersAvailable
                        ? AnalysisLabelItemsAndText.AnalysisReport
                        : AnalysisLabelItemsAndText.AnalysisPDF, out textItems);

                // Cycle around all of the label's and add the associated text.
                for (var index = 0; index < labelVisibilities.Count; index++)
                {
                    var stringBuilder = new StringBuilder();
                    var entry = textItems[index];
                    var firstItem = true;
                    // Blank and whitespace-only lines are dropped and the rest joined by new
                    // lines; for example {"Onset", "", "12.3"} gives "Onset" and "12.3" on two
                    // lines.
                    for (var strIndex = 0; strIndex < entry.Length; strIndex++)
                    {
                        if (String.IsNullOrWhiteSpace(entry[strIndex])) continue;
                                
                        if (!firstItem)
                            stringBuilder.Append(Environment.NewLine);
                        firstItem = false;
                        stringBuilder.Append(entry[strIndex]);
                    }

                    // Every label is added even when all its lines are blank, which gives an empty
                    // text; the label's own name and key identify the entry.
                    returnList.Add(ParameterInformation.CreateString(
                        stringBuilder.ToString(), 
                        null,
                        labelVisibilities[index].Name,
                        Guid.Empty,
                        null,
                        false,
                        labelVisibilities[index].Key,
                        null,
                        ParameterInformationExportMode.AnyFormat));
                }
            }
            return returnList;
        }
        #endregion
    }
}
