/*
 * Wraps an IAnalyseVariables source and an AnalysisModel so callers can fetch analysis parameters
 * for the variables the source displays for that model, and also offers a static parser for 'name
 * : value' text. The source either comes from a view's PhysicalView, cast at construction, or is
 * passed in directly. Both constructors reject a null source, but neither checks the model.
 * GetParameters builds a new AnalysisParametersHelper on each call, so nothing is cached between
 * calls.
 */
using Trios.Reports.Classes.Helpers;
using Trios.DocTabs;
using System;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;

namespace Trios.Reports.Classes.Wrappers
{
    /// <summary>
    /// Helper class for IAnalyseVariables
    /// </summary>
    internal class GraphAnalysisWrapper
    {
        #region Properties

        private IAnalyseVariables AnalyseVariables
        {
            get;
            set;
        }

        private AnalysisModel Model
        {
            get;
            set;
        }

        #endregion // Properties

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="view"></param>
        /// <param name="model"></param>
        public GraphAnalysisWrapper(IAppViewSettings view, AnalysisModel model)
        {
            CheckParameter.ForNull(view, "Caller passed bad argument. The view must not be null");

            // The 'as' cast yields null instead of throwing when PhysicalView is not an
            // IAnalyseVariables, so the check below turns that case into an InvalidCastException.
            AnalyseVariables = view.PhysicalView as IAnalyseVariables;

            if (AnalyseVariables == null)
                throw new InvalidCastException("Cannot cast PhysicalView to IAnalyseVariables");

            Model = model;
            
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="analyseVariables"></param>
        /// <param name="model"></param>
        public GraphAnalysisWrapper(IAnalyseVariables analyseVariables, AnalysisModel model)
        {
            CheckParameter.ForNull(analyseVariables, "Caller passed bad argument. The analyseVariables must not be null");
            AnalyseVariables = analyseVariables;
            Model = model;
        }


        #endregion // Constructor

        #region Methods

        /// <summary>
        /// Gets the list of parameters
        /// </summary>
        /// <param name="allAvailable"></param>
        /// <param name="exportModes"></param>
        /// <returns></returns>
        public IParameterInformationList GetParameters(bool allAvailable, ParameterInformationExportMode exportModes)
        {
            AnalysisParametersHelper paramHelper = new AnalysisParametersHelper(Model, allAvailable, AnalyseVariables.GetDisplayedVariables(Model));

            return paramHelper.GetAnalysisParameters(exportModes);
        }

        /// <summary>
        /// Gets the value from the name and value string ('name : value' format)
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string GetValueFromNameAndValue(string text)
        {
            // Example: "Mass : 5 mg\n" becomes " 5 mg\n" after the colon is cut. Dropping the
            // newline leaves " 5 mg", and Trim then gives "5 mg".
            int indexOfSeparator = text.IndexOf(':');

            // A colon at index 0, or no colon at all, leaves the whole text in place.
            if (indexOfSeparator > 0)
            {
                text = text.Substring(indexOfSeparator + 1);
            }

            // Only text that ends in a newline keeps a value. Without one, the result is empty, so
            // "Mass : 5 mg" returns an empty string.
            if (text.EndsWith("\n") && text.Length > 1)
            {
                text = text.Substring(0, text.Length - 1);
            }
            else
            {
                text = string.Empty;
            }

            text = text.Trim();

            return text;     
        }

        #endregion // Methods
    }
}
