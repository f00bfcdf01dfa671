/*
 * Drives a batch analysis over documents cloned from a report template. The constructor turns the
 * template into a list of model ids. Each document cloned through CloneFromTemplate is waited on
 * for those ids and then remembered. CreateAnalysisDocuments builds one new document per id that
 * collects that model's analysis from every remembered document, so all clones must be made before
 * it is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Common.PyThunk;
using CalroVex.Utils;
using System.IO;
using System.Threading;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.PyThunk.Data;

namespace CalroVex.CommonComponents.PyThunk
{
   public class BatchAnalysisProxy
   {
      private AnalysisProxy analysisProxy;
      private string reportTemplateFile;
      private List<Guid> analyzedModelIds;
      private List<IAppDoc> analyzedDocs;

      public BatchAnalysisProxy( string reportFilename)
      {
         reportTemplateFile = reportFilename;
         analysisProxy = new AnalysisProxy();
         // The id list is fixed here and drives both the waits after cloning and the documents
         // that are built.
         analyzedModelIds = BatchHelper.CreateAnalysisDocsFromTemplate(reportTemplateFile);
         analyzedDocs = new List<IAppDoc>();
         
      }

      public bool CloneFromTemplate(DataSet ds)
      {
         // Throws if the dataset's Results is not an IResultsFileMain.
         return CloneFromTemplate(((CalroVex.CommonComponents.ResultsHandler.IResultsFileMain)ds.Results).Doc);
      }
      
      public bool CloneFromTemplate(IAppDoc doc)
      {
         // A null document or a missing template returns false, and the document is not recorded.
         if(doc != null && File.Exists(reportTemplateFile))
         {
            if (BatchHelper.CloneFromTemplate(doc,
               reportTemplateFile))
            {
               // After waiting on the listed analyses, a fixed two-second pause follows before the
               // document is recorded.
               BatchHelper.WaitAnalysis(doc, analyzedModelIds);
               Thread.Sleep(2000);
               analyzedDocs.Add(doc);
               return true;
            }
         }
         return false;
      }

      public DataSet[] CreateAnalysisDocuments()
      {
         List<DataSet> dss = new List<DataSet>();
         foreach(Guid modelId in analyzedModelIds)
         {
            // Gives one dataset per model id, in template order; an empty id list yields an empty
            // array.
            IAppDoc newDoc = buildAnalysisDoc(modelId);
            dss.Add(new DataSet(newDoc));
         }
         return dss.ToArray();
      }

      private IAppDoc buildAnalysisDoc(Guid modelId)
      {
         CalroVex.CommonComponents.ResultsHandler.IAnalysisDocWrapper docWrapper = DocHelper.Create();
         foreach(IAppDoc doc in analyzedDocs)
         {
            // Only IResultsAnalysisDoc documents contribute; with none, the new document is
            // returned without added analyses.
            if(doc is IResultsAnalysisDoc)
            {
               docWrapper.AddAnalysisFromId(doc, modelId);
            }
         }
         return docWrapper.Doc;

      }

      private IGraphHelper GraphHelper
      {
         get
         {
            return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.GraphHelper;
         }
      }
      #region private helper properties

      protected static IAppHelper AppHelper
      {
         get
         {
            return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.AppHelper;
         }
      }

      protected static IBatchAnalysis BatchHelper
      {
         get
         {
            return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.BatchAnalysisHandler;
         }
      }

      protected CalroVex.CommonComponents.ResultsHandler.IAnalysisDocFactory DocHelper
      {
         get
         {
            return (CalroVex.CommonComponents.ResultsHandler.IAnalysisDocFactory)((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.AnalysisDocHandler;
         }
      }
      #endregion

   }
}
