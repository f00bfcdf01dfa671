/*
 * Gives scripts a single entry point for listing, creating and running analysis models against the
 * application's active view. Model definitions are looked up by name through AnalysisManager, and
 * each lookup that builds a model creates a fresh instance from the definition's TypeId. The
 * active view is found by getAnalysisView, which returns null when the application has no
 * analysable view. Work that touches the view is marshalled to the UI thread through ProxyHelpers
 * or MainApp.App.InvokeForUI. Most public methods return a ScriptModelInterface that wraps a model
 * and view, either of which may be null. Failures are reported through
 * ScriptAnalysisNotify.PortErrorAbortHint.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Diagnostics;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.ResultsHandler;

using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;


namespace CalroVex.CommonComponents.Analysis
{

  public class SciptAnalysisInterface : IScriptAnalysisInterface, IAnalysisHandler
  {
    /// <summary>
    /// Shared instance, created on the first call to Instance(); the protected constructor leaves
    /// Instance() as the only way in from outside the class hierarchy.
    /// </summary>
    static SciptAnalysisInterface _instance;

    protected SciptAnalysisInterface() { }

    public static SciptAnalysisInterface Instance()
    {
      if (_instance == null)
        _instance = new SciptAnalysisInterface();
      return _instance;
    }

    public System.Collections.Generic.List<string> GetModelList(AnalysisSet set)
    {
      System.Collections.Generic.List<string> modelNames = new System.Collections.Generic.List<string>();

      return modelNames;
    }

    public bool CanUseModel(string modelName)
    {
      IAnalyseableView av = getAnalysisView();

      return av != null;
    }

    public List<string> ValidModelNames(List<Guid> guidList)
    {
      List<string> validNames;
      // The four flags match those in GetModelId, so both methods work from the same list of
      // models; the names come back only through the out parameter.
      AnalysisManager.Instance.AvailableModels(guidList, false, true, false, true, out validNames);
      return validNames;
    }


    public bool AddAnalysisToActiveView(AnalysisModel model)
    {
      return true;
    }

    /// <summary>
    /// AvailableModels fills the id list and the name list in step, so the position of a name gives
    /// its id. With a duplicate name the first match wins; a name that is not found gives
    /// Guid.Empty.
    /// </summary>
    public Guid GetModelId(string modelName)
    {
      List<Guid> availGUIDList = new List<Guid>();
      List<string> availNames = new List<string>();
      AnalysisManager.Instance.AvailableModels(availGUIDList, false, true, false, true, out availNames);
      int index = availNames.IndexOf(modelName);
      if (index != -1)
        return availGUIDList[index];

      return Guid.Empty;
    }

    public IScriptModelInterface ApplyAnalysisModel(string modelName)
    {
      AnalysisModel model = null;
      IAnalyseableView view;
      Guid id;
      
      // A missing definition returns null, not a wrapper; every later failure still returns a
      // wrapper, whose model may be null.
      AnalysisModelDefinition modelDef = AnalysisManager.Instance.GetDefinitionByName(modelName, true);

      if (modelDef == null)
      {
        ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelMissing, modelName);
        return null;
      }
      // The id is copied into a local before the lambda so the UI-thread delegate captures a plain
      // value.
      id = modelDef.TypeId;
      view = getAnalysisView();
      if (modelDef.TypeId != Guid.Empty && view != null)
      {
        // The model is assigned inside the delegate run on the UI thread, so model is only set
        // once InvokeForUIRtn has run it; the returned object is not used.
        object result = ProxyHelpers.InvokeForUIRtn(new Action(() =>
          {
            model = view.RunAnalysisLibraryModel(id, false);
          }
          ));
      }
        
      else
        ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelDataMissing, modelName);

      return new ScriptModelInterface(model, view);
    }

    /// <summary>
    /// Without an active analysable view no analysis runs and no notification is raised; the
    /// wrapper then holds a null model and a null view.
    /// </summary>
    public CalroVex.CommonComponents.ResultsHandler.IScriptModelInterface ApplyIntelligentAnalysisModel(string modelName)
    {
      IAnalyseableView view = getAnalysisView();
      AnalysisModel model = null;
      if (view != null)
      {
        object result = ProxyHelpers.InvokeForUIRtn(new Action(() =>
        {
          model = view.RunIntelligentAnalysisForAutoPilot();
        }
        ));
      }
      return new ScriptModelInterface(model, view);
    }

    /// <summary>
    /// modelName must resolve to a definition with at least one step, because the lookup indexes
    /// StepDefinitions[0] straight away. Labels come from the first step only: output parameters
    /// first, then calculated parameters, each in definition order.
    /// </summary>
    public static string[] GetParameterLabels(string modelName)
    {
      IVariablesHandler variablesHandler = (MainApp.App as IVariablesApp).VariablesHandler;
      List<string> labelList = new List<string>();
      AnalysisModelDefinition modelDef = AnalysisManager.Instance.GetDefinitionByName(modelName, false);
      AnalysisStepDefinition stepDef = modelDef.StepDefinitions[0];
      foreach (AnalysisParameterDefinition paramDef in stepDef.OutputParameterDefinitions)
      {
        Guid scalarId = paramDef.ScalarId;
        // Parameters whose scalar is not registered are skipped, so the array can be shorter than
        // the step's parameter count.
        if (ScalarManager2.Instance.Contains(scalarId))
        {
          ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalarId);
          string label = scalarDef.Name;
          Variable variable = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(scalarDef.VariableId);
          // The variable's current display name replaces the scalar name when a linked variable
          // exists; otherwise the scalar name stands.
          if (variable != null)
            label = variable.GetCurrentName(variablesHandler.VariablePreferences, null, null);
          labelList.Add(label);
        }
       }
      foreach (AnalysisCalculatedParameterDefinition calcParamDef in stepDef.CalculatedParameterDefinitions)
      {
        Guid scalerId = calcParamDef.ScalarId;
        if (ScalarManager2.Instance.Contains(scalerId))
        {
          ScalarDefinition scalarDef = ScalarManager2.Instance.GetScalarDefinition(scalerId);
          string label = scalarDef.Name;
          Variable variable = CalroVex.CommonComponents.Variables.VariablesManager.Instance.FindVariable(scalarDef.VariableId);
          if (variable != null)
            label = variable.GetCurrentName(variablesHandler.VariablePreferences, null, null);
          labelList.Add(label);
        }

      }
      return labelList.ToArray();
    }

    /// <summary>
    /// Builds a key-to-name map of a freshly created model's labels, so visibility reflects that
    /// new instance rather than any running analysis. An unknown model name gives an empty
    /// dictionary. Dictionary.Add throws on a repeated key, so label keys are expected to be
    /// unique.
    /// </summary>
    public static Dictionary<string, string> GetAnalysisParameterDictionary(string modelName, bool allowInvisible)
    {
      Dictionary<string, string> modelDictionary = new Dictionary<string, string>();
      AnalysisModel model = getAnalysisModel(modelName);
      // Keys in this list are kept out of the result even when allowInvisible is true.
      List<string> hiddenLabels = new List<string> { "PointValues", "InputData", "ModelName", "CursorPoints", "CursorPointsNoText",
                                                     "BaselineEndPoints", "BaselineEndPointsNoText" };
      if (model != null)
      {
        foreach (AnalysisLabelVisibility label in model.LabelVisibility)
        {          
          if ((label.Visible || allowInvisible) && !hiddenLabels.Contains(label.Key))
          {                       
            modelDictionary.Add(label.Key, label.Name);
          }
        }
      }
      return modelDictionary;
    }

    public static string[] GetVisibleLabels(string modelName)
    {
      IVariablesHandler variablesHandler = (MainApp.App as IVariablesApp).VariablesHandler;
      List<string> labelList = new List<string>();
      AnalysisModel model = getAnalysisModel(modelName);
      if (model != null)
      {
        foreach (AnalysisLabelVisibility label in model.LabelVisibility)
        {
          // Keys starting with "InputParameter" are left out, as are labels that are not visible;
          // the result holds display names, not keys.
          if (label.Visible && !label.Key.StartsWith("InputParameter"))
            labelList.Add(label.Name);
        }
      }
      return labelList.ToArray();
     }
    

    /// <summary>
    /// Needs an active analysable view and a known model name, since both are dereferenced without
    /// a check. The first set of required input variables serves as the axis defaults, and the zone
    /// name is passed as the data name. Unlike the four-argument overload, this does not call
    /// CreateAndInitializeAnalysis.
    /// </summary>
    public IScriptModelInterface CreateModel(string modelName, IResultsZone zone)
    {
      IAnalyseableView view = getAnalysisView();
      // Set before SetInputData so the input setup itself already runs on the UI thread.
      view.UseUIThreadForNextAnalysis = true;  // guarantee analysis model operations are on UI thread
      AnalysisModel model = getAnalysisModel(modelName);
      AnalysisStep modelStep = model.Step;
      AnalysisVariables varDefaults = model.RequiredInputVariables()[0];
      model.SetInputData(view, zone, null, zone.Name, varDefaults);
      return new ScriptModelInterface(model, view);
    }

    String getVarName(Guid id)
    {
      // The variable must exist, because ShortName is read without a null check.
      Variable var = VariablesManager.Instance.FindVariable(id);
      return var.ShortName;
    }

    public IScriptModelInterface CreateModel(string modelName, IResultsZone zone, string xVariableName, string yVariableName)
    {
      IAnalyseableView view = getAnalysisView();
      AnalysisModel model = null;
      IAnalyseableView modelView = null;

      Guid xVarId = ProxyHelpers.GetVariableIdFromShortName(xVariableName);
      Guid yVarId = ProxyHelpers.GetVariableIdFromShortName(yVariableName);

      // Both short names must resolve and both variables must be in the zone's matrix. Otherwise
      // no model is created, no notification is raised, and the wrapper holds a null model and a
      // null view.
      if (xVarId != Guid.Empty && yVarId != Guid.Empty && zone.Matrix.ContainsVariable(xVarId) && zone.Matrix.ContainsVariable(yVarId))
      {
        model = getAnalysisModel(modelName);
        // In the SingleY layout slot 0 holds the x variable and slot 1 the y variable.
        AnalysisVariables varDefaults = new AnalysisVariables(AnalysisAxesType.SingleY);
        varDefaults[0] = xVarId;
        varDefaults[1] = yVarId;
        modelView = getAnalysisView();
        if (model == null)
          ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelMissing, modelName);
        else if (modelView == null)
        {
          ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelDataMissing, modelName);
          // The model is cleared so a model built without a view is never handed back.
          model = null;
        }
        else
        {
        modelView.UseUIThreadForNextAnalysis = true;  // guarantee analysis model operations are on UI thread
        model.SetInputData(modelView, zone, null, null, varDefaults);
        // CreateAndInitializeAnalysis may return a different instance, so its result replaces the
        // local model.
        model = modelView.CreateAndInitializeAnalysis(model);
        }
      }
      else
      { // no junk models automated...
      }

      string name = model == null ? "(null)" : model.Name;
      return new ScriptModelInterface(model, modelView);
    }

    public IScriptModelInterface CreateModelNoView(string modelName)
    {
      // The model has no view and no input data; an unknown name gives a wrapper around a null
      // model with no notification.
      AnalysisModel model = getAnalysisModel(modelName);
      return new ScriptModelInterface(model, null);
    }

    /// <summary>
    /// Builds a model with no view. Unlike the view-based overload, it still creates the model when
    /// the variables cannot be resolved, and then passes Guid.Empty for both axes. Only an unknown
    /// model name raises a notification.
    /// </summary>
    public IScriptModelInterface CreateModelNoView(string modelName, IResultsZone zone, string xVariableName, string yVariableName)
    {
      AnalysisModel model = null;

      Guid xVarId = ProxyHelpers.GetVariableIdFromShortName(xVariableName);
      Guid yVarId = ProxyHelpers.GetVariableIdFromShortName(yVariableName);

      if (xVarId != Guid.Empty && yVarId != Guid.Empty && zone.Matrix.ContainsVariable(xVarId) && zone.Matrix.ContainsVariable(yVarId))
      {
        model = getAnalysisModel(modelName);
        AnalysisVariables varDefaults = new AnalysisVariables(AnalysisAxesType.SingleY);
        varDefaults[0] = xVarId;
        varDefaults[1] = yVarId;
        if (model != null)
          model.SetInputData(null, zone, null, null, varDefaults);
      }
      else
      {
        // no junk models automated...
        model = getAnalysisModel(modelName);
        AnalysisVariables varDefaults = new AnalysisVariables(AnalysisAxesType.SingleY);
        varDefaults[0] = Guid.Empty;
        varDefaults[1] = Guid.Empty;
        if (model != null)
          model.SetInputData(null, zone, null, null, varDefaults);
      }

      if (model == null)
        ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelMissing, modelName);
      string name = model == null ? "(null)" : model.Name;
      return new ScriptModelInterface(model, null);
    }
    
    /// <summary>
    /// Both names must resolve and a view must be active; the method then returns true as soon as
    /// the call is passed to InvokeForUI, without any result from MatchAnalysisVariables.
    /// </summary>
    public bool SetModelVariables(string xVarName, string yVarName)
    {
      System.Guid xVarId = ProxyHelpers.GetVariableIdFromShortName(xVarName);
      
      System.Guid yVarId = ProxyHelpers.GetVariableIdFromShortName(yVarName);

      IAnalyseableView view = getAnalysisView();

      if ((xVarId != System.Guid.Empty) && (yVarId != System.Guid.Empty) && (view != null))
      {
        List<Guid> listy = new List<Guid>();
        listy.Add(yVarId);
        AnalysisVariables av = new AnalysisVariables(xVarId, listy);
        MainApp.App.InvokeForUI(new Action(() => view.MatchAnalysisVariables(av)));
        return true;
      }

      return false;
    }

    public int CursorCount
    {
      get
      {
        return 0;
      }
    }

    public bool SetCursorIndex(int cursorIndex, int PtIndex)
    {
      return false;
    }

    public bool SetCursorIndex(int cursorIndex, double PtValue)
    {
      return false;
    }

    private bool setModelData(ResultsMatrix rm, int startIndex, int endIndex)
    {
      return false;
    }

    /// <summary>
    /// Returns the active view only when the application exposes views and that view supports
    /// analysis; otherwise it returns null.
    /// </summary>
    private static IAnalyseableView getAnalysisView()
    {
      if (MainApp.App is IDocViewApp)
      {
        if ((MainApp.App as IDocViewApp).ActiveView is IAnalyseableView)
          return (MainApp.App as IDocViewApp).ActiveView as IAnalyseableView;
      }
      return null;
    }

    /// <summary>
    /// Each call creates a new model instance, so callers never share state through it; an unknown
    /// name gives null.
    /// </summary>
    private static AnalysisModel getAnalysisModel(string modelName)
    {
      AnalysisModelDefinition modelDef = AnalysisManager.Instance.GetDefinitionByName(modelName, true);
      if (modelDef != null)
        return AnalysisManager.Instance.Create(modelDef.TypeId);
      return null;
    }
 
    /// <summary>
    /// The command string and its optional parameter are wrapped as a menu item and handled on the
    /// UI thread; the method returns true whether or not the command did anything.
    /// </summary>
    private static bool doCommand(string cmdStr, string cmdParameter = null)
    {
      MenuItemWrapper menuCmd = new MenuItemWrapper(cmdStr);
      menuCmd.Parameter = cmdParameter;
      MainApp.App.InvokeForUI(new Action(() => (MainApp.App as ICmdConsumer).HandleCmd(menuCmd)));
      return true;
    }

    /// <summary>
    /// Drives a complete analysis on the active view: it creates the model and selects the required
    /// y variable when the input cannot take any y. It then initialises the analysis through the
    /// view, checks the type, accepts the analysis and waits for it to finish. The wrapper receives
    /// the view before initialisation and the model only once initialisation succeeds.
    /// </summary>
    private void runAnalysis(string modelName, Guid modelId, ScriptModelInterface modelInterface)
    {
      IAnalyseableView view = getAnalysisView();
      AnalysisModel model = AnalysisManager.Instance.Create(modelId);
      AnalysisMatrixInputDefinition inputDef = model.RequiredInputs()[0] as AnalysisMatrixInputDefinition;
      if (!inputDef.RequiredVariables.CanTakeAnyY)
      {
        view.SelectVariable(inputDef.RequiredVariables[1]);
      }
      modelInterface.View = view;
      AnalysisModel analysisModel = view.CreateAndInitializeAnalysis(model);
      if (analysisModel == null)
      {
        ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelCreate, modelName);
      }
      else
      {
        modelInterface.Model = analysisModel;
        // A model of a different type from the one asked for is reported and is not run.
        if (modelId != analysisModel.ModelDefinition.TypeId)
        {
          ScriptAnalysisNotify.PortErrorAbortHint(AnalysisNotifyId.ModelDataMismatch, modelName);
        }
        else
        {
          // The handler is attached before AcceptAnalysis so the change to Finished, which
          // triggers postDoneAnalysis, cannot be missed. Detaching with a new delegate works
          // because delegates with the same target and method compare equal.
          analysisModel.StateChanged += new EventHandler<AnalysisModelStateChangedEventArgs>(model_StateChanged);
          int iTID = System.Threading.Thread.CurrentThread.ManagedThreadId;
          System.Diagnostics.Trace.WriteLine("START Model.State = " + analysisModel.State.ToString() + " thread: " + iTID.ToString());
          view.AcceptAnalysis();
          ScriptAnalysisNotify.waitDoneAnalysis(analysisModel);
          System.Diagnostics.Trace.WriteLine("END  Model.State = " + analysisModel.State.ToString());
          analysisModel.StateChanged -= new EventHandler<AnalysisModelStateChangedEventArgs>(model_StateChanged);
        }
      }
    }

    /// <summary>
    /// Forwards each state change to ScriptAnalysisNotify and posts completion when the new state
    /// is Finished, which ends the wait in runAnalysis.
    /// </summary>
    private void model_StateChanged(object sender, AnalysisModelStateChangedEventArgs e)
    {
      ScriptAnalysisNotify.notifyModelState(e.Model);
      int iTID = System.Threading.Thread.CurrentThread.ManagedThreadId;
      System.Diagnostics.Trace.WriteLine("model_ParameterChanged(): Old: " + e.OldState.ToString() + " New: " + e.NewState.ToString()
                                         + " thread: " + iTID.ToString());
      if (e.NewState == AnalysisStepState.Finished)
        ScriptAnalysisNotify.postDoneAnalysis(e.Model);
    }


    private void setInputVariables(AnalysisModel model, IAnalyseableView view)
    {
      // Item 1 of the first required variable set is the y slot, and that is the variable selected
      // in the view.
      AnalysisVariables vd = model.RequiredInputVariables()[0];
      view.SelectVariable(vd.Items[1]);
    }

    /// <summary>
    /// Gets the numeric suffixes of visible label keys that start with prefix. For example, prefix
    /// "InputParameter" with visible keys "InputParameter3" and "InputParameterX" gives [3]. Keys
    /// whose suffix is not an integer are skipped, and the result keeps the order of the labels.
    /// </summary>
    private static List<int> visibleParmeterIndex(AnalysisStepLabelVisibility labelVis, string prefix)
    {
      List<int> parmIdx = new List<int>();
      int startStrIdx = prefix.Length;
      foreach (AnalysisLabelVisibility label in labelVis)
      {
        if (label.Visible && label.Key.StartsWith(prefix))
        {
          string idxField = label.Key.Substring(startStrIdx);
          int idxVal = -1;
          if (int.TryParse(idxField, out idxVal))
            parmIdx.Add(idxVal);
        }
      }
      return parmIdx;
    }
    
  }
}
