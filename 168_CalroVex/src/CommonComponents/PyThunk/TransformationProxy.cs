using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.PyThunk.Data;
using CalroVex.Common.PyThunk;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.PyThunk
{
   /// <summary>
   /// Script wrapper that runs named transforms on matrices, datasets or lists of them.
   /// </summary>
   public class TransformationProxy
   {
      public TransformationProxy() { }

      #region helper properties
      private IScriptTransformation TransformationHelper
      {
         get { return (IScriptTransformation)((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.TransformationHelper; }
      }

      private IDataHelper dataHelper
      {
         get { return ((IHasPyThunkInterfaceFactory)MainApp.App).PyThunkInterfaceFactory.DataHelper; }
      }
      
      #endregion

      #region public properties
      public List<String> Transforms
      {
         get
         {
            return TransformationHelper.Transforms;
         }
      }
      #endregion

      #region public methods

      /// <summary>
      /// Query whether a transform can be run against a matrix
      /// </summary>
      /// <param name="transformName">Name of the transform to use</param>
      /// <param name="dm">DataMatrix that contains the data</param>
      public bool CanTransform(string transformName, DataMatrix dm)
      {
         // Passes dm.Zone here, while Transform passes dm.Matrix.Zone; the two paths read
         // different members.
         return TransformationHelper.CanTransform(transformName, dm.Zone);
      }
      
      /// <summary>
      /// Query whether a transform can be run against a dataset
      /// </summary>
      /// <param name="transformName">Name of the transform to use</param>
      /// <param name="ds">Dataset that contains the data</param>
      /// <param name="stepIndicies">List of indicies of the transforms defined in the transform dialog</param>
      public bool CanTransform(string transformName, DataSet ds, List<int> stepIndicies)
      {
         return TransformationHelper.CanTransform(transformName, ds.Results, stepIndicies);
      }
      /// <summary>
      /// Query whether a transform can be run against a list of datasets
      /// </summary>
      /// <param name="transformName">Name of the transform to use</param>
      /// <param name="dataSets">List of dataset that contains the data</param>
      public bool CanTransform(string transformName, List<DataSet> dataSets)
      {
         // The result list keeps the order of dataSets; a null entry throws on .Results.
         List<IResultsFile> resultsList = new List<IResultsFile>();
         foreach(DataSet ds in dataSets)
         {
            resultsList.Add(ds.Results);
         }
         return TransformationHelper.CanTransform(transformName, resultsList);
      }
      
      /// <summary>
      /// Creates a new dataset from the transformation results from a 
      /// specified DataMatrix
      /// 
      /// </summary>
      /// <param name="transformName">name of the transformation to be run</param>
      /// <param name="dm">Input DataMatrix</param>
      /// <returns>New DataSet</returns>
      [ScriptMethod(JsonSignature = "{\"TransformName\" : \"arg0\", \"DataMatrix\" : \"arg1\", \"returns\" : \"arg2\"}")]
      public DataSet Transform(string transformName, DataMatrix dm)
      {
          // The transform result is discarded; the returned DataSet wraps a newly created document
          // registered with the file manager, not anything read back from the transform.
          TransformationHelper.Transform(transformName, dm.Matrix.Zone);
          IAppDoc newDoc = dataHelper.CreateNewDocument();
          dataHelper.AddDocumentToFileManager(newDoc);
          return new DataSet(newDoc);
      }

     
      /// <summary>
      /// Creates a new dataset from the transformation results from a 
      /// specified DataSet and list of indicies corresponding to the 'selected' steps   
      /// </summary>
      /// <param name="transformName">Name of the transformation to be run</param>
      /// <param name="ds">Dataset containig the data</param>
      /// <param name="stepIndicies">List of steps to be used in the transformation</param>
      /// <returns>New DataSet</returns>
      [ScriptMethod(JsonSignature = "{\"TransformName\" : \"arg0\", \"DataSet\" : \"arg1\", \"StepIndicies\" : \"arg2\", \"returns\" : \"arg3\"}")]
      public DataSet Transform(string transformName, DataSet ds, List<int> stepIndicies)
      {
         // Throws an invalid cast if the transform result is not IResultsFileMain.
         return new DataSet(((IResultsFileMain)TransformationHelper.Transform(transformName, ds.Results, stepIndicies)).Doc);
      }
      /// <summary>
      /// Runs the transformation on the specified DataSets
      /// </summary>
      /// <param name="transformName">Name of the transformation to be run</param>
      /// <param name="dataSets">Datasets containig the data</param>
      /// <returns>The datasets of the new result files</returns>
      [ScriptMethod(JsonSignature = "{\"TransformName\" : \"arg0\", \"DataSets\" : \"arg1\", \"returns\" : \"arg2\"}")]
      public List<DataSet> Transform(string transformName, List<DataSet> dataSets)
      {
         List<IResultsFile> resultsList = new List<IResultsFile>();
         foreach(DataSet ds in dataSets)
         {
            resultsList.Add(ds.Results);
         }
         List<DataSet> newDataSets = new List<DataSet>();
         foreach (IResultsFile newResults in TransformationHelper.Transform(transformName, resultsList))
         {
            newDataSets.Add(new DataSet(((IResultsFileMain)newResults).Doc));
         }
         return newDataSets;
      }


      #endregion
   }
}
