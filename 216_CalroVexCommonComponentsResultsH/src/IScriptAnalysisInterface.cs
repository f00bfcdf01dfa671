using System;
using System.Collections.Generic;

using CalroVex.Utils.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler
{
    /// <summary>
    /// Script-facing entry point for running analysis models by name.
    /// </summary>
    public interface IScriptAnalysisInterface : IAnalysisHandler
    {
        /// <summary>
        /// Check this before creating a model by name; unknown names are not usable.
        /// </summary>
        bool CanUseModel(string modelName);
		/// <summary>
		/// Returns the model names that can use the given variable list.
		/// </summary>
		List<String> ValidModelNames(List<Guid> variable_list);
        /// <summary>
        /// Maps a model name to its id.
        /// </summary>
        Guid GetModelId(string modelName);
        // By name, we're going to assume that if its ambiguous between an analysis or a model that it will
        // always look for a model first, then an analysis to use in this method.
        IScriptModelInterface ApplyAnalysisModel(String modelName);
        /// <summary>
        /// Creates the named model against the given zone.
        /// </summary>
        IScriptModelInterface CreateModel(String modelName, ResultsZone zone);
        /// <summary>
        /// The x and y variables are given by name, not by Guid.
        /// </summary>
        IScriptModelInterface CreateModel(String modelName, ResultsZone zone, String xVariableName, string yVariableName);
		/// <summary>
		/// NoView forms create the model without opening a view.
		/// </summary>
		IScriptModelInterface CreateModelNoView(String modelName, ResultsZone zone, String xVariableName, string yVariableName);
		/// <summary>
		/// Without a zone argument, the model is created with no zone given.
		/// </summary>
		IScriptModelInterface CreateModelNoView(String modelName);

        /// <summary>
        /// Set the Independent as well as the valid range variables of all the models. 
        /// Setting one model variable will cause all other model variables to change. 
        /// </summary>
        /// <param name="xVarName"></param>
        /// <param name="yVarName"></param>
        /// <returns></returns>
        bool SetModelVariables(String xVarName, String yVarName);

        // Retrieving the list of models for an analysis set will flag that analysis as completed and cause
        // the state to persist in the doc.
		List<String> GetModelList ( AnalysisSet set );

    }
}
