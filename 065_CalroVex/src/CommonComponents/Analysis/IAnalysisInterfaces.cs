using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.Variables;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// Definesdocument interface that analysable views uses to interact with document
    /// </summary>
    public interface IAnalyseableView : IAppView, ICmdConsumer, IEditableView, IPrintableView, ISelectableView
    {
        /// <summary>
        /// True if the type of document supports analysis ("twad_tpv")
        /// </summary>
        bool SupportsAnalysis { get; }

        /// <summary>
        /// True when a new analysis can be started on this view.
        /// </summary>
        bool CanStartAnalysis { get; }

        /// <summary>
        /// Create an Create and initialize default analysis model and add it to the internal
        /// analysis model collection. (newly created analysis model can be edited before it's run.)
        /// Raises AnalysisAdded event.
        /// </summary>
        /// <returns>A the new analysis model.</returns>
        AnalysisModel CreateAndInitializeAnalysis();

        /// <summary>
        /// Equivalent of going to the analyis tab and choosing the model. Will move to the analysis editor immediately.
        /// </summary>
        void ExecuteAnalysis(Guid analysisModelId);

        /// <summary>
        /// Create and initialize new analysis model with specific source analysis (used for repeating last analysis)
        /// Raises AnalysisAdded event
        /// </summary>
        /// <param name="sourceModel">Analysis model.</param>
        /// <returns>A new analysis model.</returns>
        AnalysisModel CreateAndInitializeAnalysis(AnalysisModel sourceModel);

        /// <summary>
        /// True when the results of the last analysis can be accepted.
        /// </summary>
        bool CanAcceptAnalysis { get; }

        /// <summary>
        /// Accept results of last analysis operation
        /// </summary>
        void AcceptAnalysis();

        /// <summary>
        /// Can cancel analysis.
        /// </summary>
        bool CanCancelAnalysis { get; }

        /// <summary>
        /// Abort current analysis.
        /// </summary>
        void CancelAnalysis();

        /// <summary>
        /// Can adjust analysis.
        /// </summary>
        bool CanAdjustAnalysis { get; }

        /// <summary>
        /// Lets the user change the input parameters of a finished analysis.
        /// </summary>
        void AdjustAnalysis();

        /// <summary>
        /// Can finish adjust analysis.
        /// </summary>
        bool CanFinishAdjustAnalysis { get; }

        /// <summary>
        /// Finishes adjusment of analysis.
        /// </summary>
        void FinishAdjustAnalysis(bool suppressLogEntry = false);

        /// <summary>
        /// True if can match analysis variables
        /// </summary>
        bool CanMatchAnalysisVariables { get; }

        /// <summary>
        /// Conversion variable matching, the counterpart of MatchAnalysisVariables for kinetics
        /// conversion.
        /// </summary>
        bool CanMatchConversionVariables { get; }

        /// <summary>
        /// Match analysis variables to currently selected input variables
        /// </summary>
        void MatchAnalysisVariables();

        void MatchConversionVariables();

        /// <summary>
        /// Match analysis variables to specific variables
        /// </summary>
        /// <param name="variables">List of variables to match</param>
        void MatchAnalysisVariables(AnalysisVariables variables);

        /// <summary>
        /// Sets the analysis threading.
        /// </summary>
        /// <value>Model threading.</value>
        bool UseUIThreadForNextAnalysis { set;}

        /// <summary>
        /// Retrives list of model IDs (AnalysisModelDefinition.Id) from currently registered models.
        /// Model name (in AnalysisModelDefinition.Name) are put into the parameter specified.
        /// </summary>
        List<Guid> GetAvailableAnalysisModels(bool includeNormal, bool includeLibrary, out List<string> modelNames);

        /// <summary>
        /// Retrives list of model IDs (AnalysisModelDefinition.Id) from currently registered models.
        /// Model name (in AnalysisModelDefinition.Name) are put into the parameter specified.
        /// The index of the user row is also provided which is used in the UI to make sure it shows at the end.
        /// </summary>
        List<Guid> GetAvailableAnalysisModels(bool includeNormal, bool includeLibrary, out List<string> modelNames, out int userRow);

        /// <summary>
        /// Retrieves list of available graph layout DocumentIDs
        /// </summary>
        List<Guid> GetAvailableGraphLayouts(out List<string> layoutNames);

        /// <summary>
        /// Id of currently selected analysis (returns empty guid if no analysis is currently selected)
        /// </summary>
        Guid AnalysisModelId
        {
            // Guid.Empty means no analysis is selected.
            get;
            set;
        }

        AnalysisModel AnalysisModel { get; }

        Guid SelectedAnalysisId
        {
            get;
            set;
        }

        AnalysisModel SelectedAnalysis { get; }

        /// <summary>
        /// IDs of all analysis models currently registered with this document.
        /// </summary>
        List<Guid> AnalysisModelIds
        {
            get;
        }

        /// <summary>
        /// The next default curve analysis to run.
        /// </summary>
        Guid DefaultAnalysisModelId { get; }

        #region Analysis Commands

        /// <summary>
        /// Deletes the selected analysis; check CanDeleteAnalysis before calling.
        /// </summary>
        void DeleteAnalysis();

        /// <summary>
        /// Can delete analysis.
        /// </summary>
        bool CanDeleteAnalysis { get; }

        /// <summary>
        /// Delete all analyses.
        /// </summary>
        void DeleteAllAnalyses();

        /// <summary>
        /// Can delete all analyses.
        /// </summary>
        bool CanDeleteAllAnalyses { get; }

        /// <summary>
        /// Removes a analysis model and all loose units/zones that were associated with this analysis model.
        /// </summary>
        /// <param name="modelId"></param>
        void RemoveAnalysis(Guid modelId);

        /// <summary>
        /// Shows the model dialog; check CanDisplayAnalysisModelDialog first.
        /// </summary>
        void DisplayAnalysisModelDialog();
        void DisplayAnalysisUserModelsDialog();

        /// <summary>
        /// Can show analysis dialog.
        /// </summary>
        bool CanDisplayAnalysisModelDialog { get; }


        /// <summary>
        /// Show a graph layout in a new graph view.
        /// </summary>
        void ShowGraphLayout(Guid id);

        #endregion

        #region Generic Analysis
        /// <summary>
        /// Can analysis file transform.
        /// </summary>
        bool CanAnalysisTransform { get; }

        /// <summary>
        /// Check CanAnalysisTransform before calling.
        /// </summary>
        void AnalysisTransform();

        /// <summary>
        /// Can analysis smooth.
        /// </summary>
        bool CanAnalysisSmooth();

        /// <summary>
        /// Transforms the active curve 
        /// </summary>
        void AnalysisSmooth(bool showDialog);
        
        void AnalysisDesmear(bool showDialog);

        /// <summary>
        /// Window widths for smoothing and for first and second derivatives.
        /// </summary>
        double SmoothWindow { get; set;}
        double DerivativeWindow { get; set;}
        double SecondDerivativeWindow { get; set; }

        #endregion

        /// <summary>
        /// Invoked by analysis model or one of its steps when they need to recalculate because something has changed.
        /// </summary>
        void AnalysisModelParameterChanged(AnalysisModel model);

        /// <summary>
        /// Invoked AFTER AnalysisModelParameterChanged when the output should be copied to the input for the model's parameter at a specific index.
        /// </summary>
        void AnalysisModelParameterCopyToInput(AnalysisModel model, double value, int index);
        #region (File) Transforms

        /// <summary>
        /// The type string selects which file transform runs.
        /// </summary>
        bool CanFileTransform(string type);
        void FileTransform(string type);

        #endregion


        #region Force Fit Region

        bool CanAnalysisForceFit { get; }
        void AnalysisForceFit();

        #endregion

        #region Derivatives
        /// <summary>
        /// The Can check takes y and x variables, but the add call takes only x.
        /// </summary>
        bool CanAddDerivative(DerivativeType type, Guid yVariable, Guid xVariable);
        void AnalysisAddDerivative(DerivativeType type, Guid xVariable, bool showDialog);

        bool CanRemoveDerivative { get; }
        void RemoveDerivative();

        bool CanRemoveAllDerivatives { get; }
        void RemoveAllDerivatives();
        #endregion
        #region Molecular Weight Distribution
        bool CanMWDStart { get; }
        void MWDStart();
        bool CanMWDMatchVariables { get; }
        void MWDMatchVariables();
        bool CanMWDTransform { get; }
        void MWDTransform();
        void MWDDelete();
        bool CanMWDDelete { get; }
        void MWDDeleteAll();
        bool CanMWDDeleteAll { get; }
        #endregion
        /// <summary>
        /// Reports through visible whether the command should be shown, separately from whether it
        /// can run.
        /// </summary>
        bool CanExecuteCommand(string command, out bool visible);


        /// <summary>
        /// Executes a command that we might not know about. Returns if possible.
        /// </summary>
        /// <param name="command">string containing name of command (must be defined in this file)</param>
        /// <param name="param">Command parameter</param>
        /// <returns>implementor defined return values</returns>
        object ExecuteCommand(string command, object param);

        /// <summary>
        /// Populates input matrix for specified model with set of matching data.
        /// </summary>
        /// <param name="model">Model to populate</param>
        /// <param name="yVariableToUse">If not empty guid specifies specific Y variable to use for data.</param>
        bool AnalysisSetInputData(AnalysisModel model, Guid yVariableToUse = new Guid());

        /// <summary>
        /// Returns if there are any analysis or auto-analysis curves active and running
        /// </summary>
        bool IsAnalysisOrAutoAnalysisActive { get; }

        /// <summary>
        /// List of ids of finished analyses.
        /// </summary>
        List<Guid> FinishedAnalyses { get; }

        /// <summary>
        /// Returns an analysis model by this analysis model's id.
        /// </summary>
        /// <param name="analysisId">Analysis model id.</param>
        AnalysisModel GetAnalysis(Guid analysisId);

        /// <summary>
        /// Whether or not this is a linked data document using an external analysis database
        /// </summary>
        bool HasDatabase { get; }

        /// <summary>
        /// If it is too soon as the view is opening to link an analysis database
        /// </summary>
        bool CanLinkToAnalysisDatabase { get; }

        /// <summary>
        /// Used to make and redo the link to the analysis database
        /// </summary>
        Guid AnalysisDatabaseId { get; set; }

        /// <summary>
        /// Uses mirror mode when talking to the analysis database
        /// </summary>
        bool AnalysisDatabaseMirrorMode { get; set; }

        /// <summary>
        /// Uses append only mode when talking to the analysis database
        /// </summary>
        bool AnalysisDatabaseAppendOnly { get; set; }

        /// <summary>
        /// Database send and remove checks; they pair with the send and remove methods below.
        /// </summary>
        bool CanSendToAnalysisDatabase { get; }
        bool CanSendAllToAnalysisDatabase { get; }
        bool CanRemoveAllFromAnalysisDatabase { get; }

        /// <summary>
        /// Used to hide all the analyses on the view
        /// </summary>
        bool HideAllAnalyses { get; }

        void SendToAnalysisDatabase();
        void SendAllToAnalysisDatabase();
        void RemoveAllFromAnalysisDatabase();

        /// <summary>
        /// The results doc it belongs to
        /// </summary>
        IResultsDoc HostDocument { get; }

        /// <summary>
        /// Create an analysis label from the model. This will be automatically called for models that need them.
        /// </summary>
        void CreateAnalysisLabel(AnalysisModel model);

        /// <summary>
        /// Called by the model to change the graph layout
        /// </summary>
        void ResetAxisVariablesToDefaults();

        /// <summary>
        /// Called after the model is identified
        /// </summary>
        void SelectZoneAndVariable(Guid zoneId, Guid yVariableId);

        /// <summary>
        /// Called after the model is identified. Does not use variable so that it can be more flexible
        /// </summary>
        void SelectZone(Guid zoneId);

        /// <summary>
        /// Called after the model is identified. Does not use zone it was analyzed from.
        /// </summary>
        void SelectVariable(Guid yVariableId);

        /// <summary>
        /// Update an analysis label on the remote analysis databse. This will be automatically called for models that need them.
        /// Some models have their own, in which case those will be called as well. You should never need to call this yourself.
        /// </summary>
        void UpdateAnalysisLabel(AnalysisModel model);
        void UpdateAnalysisModelAppearance(AnalysisModel model, bool updateShading = true);

        void DeleteAnalyses(IEnumerable<Guid> analysisIds);

        /// <summary>
        /// Uses by the automation system to lock the document during analysis
        /// </summary>
        bool AnalysesRunning { get; }

        /// <summary>
        /// Called before a model runs so a derivative curve it needs can be added first.
        /// </summary>
        void CheckIfNeedToAddDerivativeBeforeRunningAnalysis(AnalysisModel model);
        AnalysisModel RunIntelligentAnalysisForAutoPilot();

        /// <summary>
        /// The adjustEnabled flag controls whether the user may adjust the library model after it
        /// runs.
        /// </summary>
        AnalysisModel RunAnalysisLibraryModel(Guid modelId, bool adjustEnabled);

        void ExecuteAnalysisOnApplicableZones(Guid analysisModelId);
    }

    /// <summary>
    /// Macro manager that keeps a set of models through AddModel and RemoveModel.
    /// </summary>
    public interface IAnalysisMacroMgr : IMacroManager, ICmdConsumer
    {
        void AddModel(AnalysisModel model);
        void RemoveModel(AnalysisModel model);
    }

    public interface IAnalysisModelFactory
    {
        /// <summary>
        /// Call CanCreate before Create to check that the factory knows the type id.
        /// </summary>
        bool CanCreate(Guid typeId);
        AnalysisModel Create(Guid typeId);
        List<Guid> AvailableModels(int instrumentRange, int instrumentType, int procedureType, int rampType, bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot, out List<string> names);

        /// <summary>
        /// This is only used for intelligent analysis so ignore auto-pilot
        /// </summary>
        List<Guid> AvailableModels(List<Guid> variableIds, bool includeNormal, bool includeLibrary, bool includeUserDefined, bool includeAutoPilot, out List<string> names);
        List<AnalysisModelDefinition> GetDefinitions(List<Guid> definitionIds);
        AnalysisModelDefinition GetDefinitionByTypeName(string definitionName);
        AnalysisModelDefinition GetDefinitionByName(string definitionName, bool allowInvisible = false);

        List<string> AllModelNames { get; }
        List<string> IAModelNames { get; }

        List<Guid> GetLibraryModels(Guid modelOriginalTypeId);

        /// <summary>
        /// To lookup the name of a model in case the name is out of sync
        /// </summary>
        /// <param name="modelId"></param>
        string GetModelName(Guid modelId);
    }

    public interface IAnalysisContainingToolWindow
    {
        /// <summary>
        /// Sets the input from an output value at the given parameter index.
        /// </summary>
        void AnalysisModelParameterCopyToInput(AnalysisModel model, double value, int parameterIndex);

        /// <summary>
        /// We take in a form here rather than just the width because a tool window may have multiple contained forms.
        /// We need something that's totally unique for each of them in the implementor.
        /// </summary>
        /// <param name="form"></param>
        void FormResized(Control form, int newWidth);
    }

    /// <summary>
    /// Per-index parameter access; GetValue returns a formatted string.
    /// </summary>
    internal interface IAnalysisParameter
    {
        /// <summary>
        /// String returned is formatted
        /// </summary>
        string GetValue(int index, ValueIncludesUnits includeUnits);
        bool GetCanEdit(int index);
    }
}
