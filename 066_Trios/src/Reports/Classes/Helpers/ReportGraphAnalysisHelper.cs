/*
 * Holds a graph view's settings together with the list of analysis models a report draws from, so
 * callers can add, remove and look up models by instance or by id. The constructor requires the
 * view to be a GraphViewSettings and puts the given model, if any, first in the list.
 * IsPropertyForModel ties a property name of the form "Model:" plus a Guid to a model in that
 * list.
 */
using System;
using Trios.Graph;
using CalroVex.CommonComponents.Analysis;
using CalroVex.CommonComponents.General;
using System.Collections.Generic;
using System.Linq;
using CalroVex.Utils;

namespace Trios.Reports.Classes.Helpers {
     internal class ReportGraphAnalysisHelper {
          #region Constructors

          public ReportGraphAnalysisHelper(IAppViewSettings view, AnalysisModel model) {
               CheckParameter.ForNull(view, "Caller passed bad argument. The view must not be null");
               // The "as" cast gives null for any other settings type, which the next check turns
               // into an InvalidCastException.
               GraphSettings = view as GraphViewSettings;

               if (GraphSettings == null) {
                    throw new InvalidCastException("Cannot cast IAppViewSettings to GraphViewSettings");
               }

               // Initialize logic for standard case where one model is passed in
               if (model != null) {
                    ModelId = model.Id;
                    Models  = new List<AnalysisModel> { model };
               }
               else {
                    // Without a model, ModelId stays Guid.Empty and the list is empty, so Model
                    // and the indexer throw until AddModel is called.
                    Models  = new List<AnalysisModel>();
               }
          }

          #endregion Constructors

          #region Public Membsers

          public GraphViewSettings GraphSettings { get; set; }

          public Guid ModelId { get; private set; }

          public AnalysisModel Model {
               get {
                    // Returns whatever model is first in the list now, which need not match
                    // ModelId after removals.
                    return Models[0];
               }
          }

          public int ModelCount {
               get {
                    return Models.Count;
               }
          }

          public AnalysisModel this[int index] {
               get {
                    return Models[index];
               }
          }

          #endregion Public Membsers

          #region Protected Members

          protected  List<AnalysisModel> Models               { get; private set; }

          public void AddModel(AnalysisModel model) {
               CheckParameter.ForNull(model);
               Models.Add(model);
          }

          public void RemoveModel(AnalysisModel model) {
               CheckParameter.ForNull(model);
               Models.Remove(model);
          }

          public void RemoveModel(Guid modelId) {
               foreach(AnalysisModel model in Models) {
                    if(model.Id == modelId) {
                         // Leaving the loop right after Remove is needed because continuing a
                         // foreach over a changed List throws; only the first model with that id
                         // goes.
                         Models.Remove(model);

                         break;
                    }
               }
          }

          public bool ContainsModel(AnalysisModel model) {
               return Models.Contains(model);
          }

          public bool ContainsModel(Guid modelId) {
               return Models.Any(model => model.Id == modelId);
          }

          public IEnumerable<Guid> GetModelIds() {
               // ToList copies the ids, so later list changes don't alter the returned sequence.
               return Models.Select(model => model.Id).ToList();
          }

          public bool IsPropertyForModel(string propertyName) {
               bool isModelProperty = false;
               if (propertyName.StartsWith("Model:")) {
                    // The prefix check puts the first colon at index 5, so the substring is the
                    // text after "Model:".
                    int sep = propertyName.IndexOf(':');

                    if (sep >= 0) {
                         Guid modelId;
                         string modelIdStr = propertyName.Substring(sep + 1);
                         if (Guid.TryParse(modelIdStr, out modelId)) {
                              if (Models.Any(model => model.Id == modelId)) {
                                   isModelProperty = true;
                              }
                         }
                    }

               }

               return isModelProperty;
          }
          #endregion Protected Members
     }
}
