/*
 * Wraps an analysis results document so script-side callers can create or open one and attach
 * analysis models to its results. The factory is a lazily created singleton, and each Create or
 * Load call builds a new wrapper. Both wrapper constructors do their document work on the UI
 * thread through InvokeForUI. Adding a model, whether passed in directly or found by type id in
 * another document, attaches it to the analysis zone of the wrapped document's results file.
 */
using System;
using System.IO;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.RenmeDor.BatchProcessing;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.Utils;

namespace Trios.PyThunkHelpers
{
  public class AnalysisDocWrapperFactory : IAnalysisDocFactory, IAnalysisDocBaseHandler
  {
    private static AnalysisDocWrapperFactory _instance;
    protected AnalysisDocWrapperFactory() { }
    public static AnalysisDocWrapperFactory Instance()
    {
      if (_instance == null) _instance = new AnalysisDocWrapperFactory();
      return _instance;
    }
    public IAnalysisDocWrapper Create()
    {
      return new AnalysisDocWrapper();
    }
    public IAnalysisDocWrapper Load(string fileName)
    {
      return new AnalysisDocWrapper(fileName);
    }
  }
  internal class AnalysisDocWrapper : IAnalysisDocWrapper
  {
    public AnalysisDocWrapper() 
    {
      EuphylliaAppWrap.Instance.InvokeForUI(new Action(() =>
        analysisDoc =(IAnalysisDoc) EuphylliaAppWrap.Instance.ResultsManager.Create(ResultsDocType.Analysis, ResultsDocCreationType.FromTemplate)));
    }
    public IAppDoc Doc { get { return analysisDoc as IAppDoc;}}
    #region IAnalysisDocWrapper Implementation
    /// <summary>
    /// An existing file is loaded through the data helper. Otherwise, when the path passes
    /// IsControlChartPathValid, a document is made from the default template and saved under that
    /// name. If neither holds, analysisDoc stays null.
    /// </summary>
    public AnalysisDocWrapper(string fileName) // this will either open the file, or create a new one with the fileName 
    {
      EuphylliaAppWrap.Instance.InvokeForUI(new Action(() =>
      {
        if (File.Exists(fileName))  // read it
        {
          analysisDoc = (IAnalysisDoc)dataHelper.LoadDocument(fileName);
        }
        else if (AnalysisAndReportingSelectionsHelper.IsControlChartPathValid(fileName))
        {
          // make new document with the default template
          analysisDoc = (IAnalysisDoc)EuphylliaAppWrap.Instance.ResultsManager.CreateDocAndRestoreActive(ResultsDocType.Analysis,
            ResultsDocCreationType.FromTemplate);

          // save as fileName
          ((IResultsDoc)analysisDoc).SaveAs(fileName, null);
        }
      })); 
    }

    /// <summary>
    /// The model must be a ScriptModelInterface, or the cast throws InvalidCastException. When the
    /// call returns, the result is always true.
    /// </summary>
    public bool AddAnalysis(IScriptModelInterface model)
    {
      AnalysisModel analysisModel = ((ScriptModelInterface)model).Model;
      analysisModel.AddToAnalysisZone(AnalysisResultsFile, true);
      return true;
    }
    /// <summary>
    /// Returns false when no model in the given document has the requested type id, and then
    /// nothing is added.
    /// </summary>
    public bool AddAnalysisFromId(IAppDoc doc, Guid modelId)
    {
      AnalysisModel analysisModel = findAnalysisModelDefinition(doc, modelId);
      if (analysisModel != null)
      {
        analysisModel.AddToAnalysisZone(AnalysisResultsFile, true);
        return true; 
      }
      return false;
    }
    public string FileName
    {
      get { return ((IAppDoc)analysisDoc).FileName; }
      set { ((IAppDoc)analysisDoc).FileName = value; }
    }
    #endregion


    #region private methods
    private IResultsFile AnalysisResultsFile { get { return ((IResultsDoc)analysisDoc).Results; } }
    /// <summary>
    /// Linear search in which the first model whose definition type id matches wins. The doc
    /// argument must implement IResultsAnalysisDoc, or the cast throws.
    /// </summary>
    private static AnalysisModel findAnalysisModelDefinition(IAppDoc doc, Guid modelId)
    {
      AnalysisModel analysisModel = null;
      IResultsAnalysisDoc ad = (IResultsAnalysisDoc)doc;
      foreach (AnalysisModel model in ad.AnalysisModels.AnalysisModels)
      {
        if (model.ModelDefinition.TypeId == modelId)
        {
          analysisModel = model;
          break;
        }
      }
      return analysisModel;
    }
    #endregion
    /// <summary>
    /// Assigned only inside the UI-thread callbacks of the constructors.
    /// </summary>
    IAnalysisDoc analysisDoc;
    /// <summary>
    /// Looked up from MainApp.App on every access rather than cached.
    /// </summary>
    IDataHelper dataHelper
    {
      get
      {
        return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.DataHelper;
      }
    }
  }
}
