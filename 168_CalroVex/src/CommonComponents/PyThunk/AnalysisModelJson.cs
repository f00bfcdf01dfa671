/*
 * Captures a script model interface into plain lists when constructed and serializes them as one
 * JSON array. The constructor stores the model name, reads each model, limit and input parameter
 * by index, and copies the label-visibility strings. ToJson then serializes only that captured
 * state, so parameters added to the model afterwards are not picked up.
 */
using System;
using System.Collections.Generic;
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Variables;
using Newtonsoft.Json;

namespace CalroVex.CommonComponents.PyThunk
{
   public class AnalysisModelJson
   {
      IScriptModelInterface modelWrapper;
      Dictionary<AnalysisModelJson.AnalysisListType, List<object>> modelDictionary =
         new Dictionary<AnalysisModelJson.AnalysisListType, List<object>>();
      Dictionary<String, String> wrapperDictionary =
         new Dictionary<String, String>();
      List<string> labelVisibility = new List<string>();

      public AnalysisModelJson(IScriptModelInterface modelInterface)
      {
         modelWrapper = modelInterface;
         wrapperDictionary.Add("ModelType", modelWrapper.ModelName);
         wrapperDictionary.Add("foo", "bar");

         modelDictionary.Add(AnalysisModelJson.AnalysisListType.ModelParameters,
            new List<object>());
         modelDictionary.Add(AnalysisModelJson.AnalysisListType.LimitParameters,
            new List<object>());
         modelDictionary.Add(AnalysisModelJson.AnalysisListType.InputParameters,
            new List<object>());
         modelDictionary.Add(AnalysisModelJson.AnalysisListType.LabelVisibility,
            new List<object>());
         
         // The count is read once, and indexes 0 to count-1 keep the model's parameter order; a
         // count of zero leaves the list empty.
         int count = modelWrapper.ModelParameters.Count;
         for (int i = 0; i < count; i++)
         {
            object obj = modelWrapper.GetModelParameter(i);
            modelDictionary[AnalysisModelJson.AnalysisListType.ModelParameters].Add(obj);
         }

         count = modelWrapper.LimitParameters.Count;
         for (int i = 0; i < count; i++)
         {
            object obj = modelWrapper.GetLimitParameter(i);
            modelDictionary[AnalysisModelJson.AnalysisListType.LimitParameters].Add(obj);
         }

         count = modelWrapper.InputParameters.Count;
         for (int i = 0; i < count; i++)
         {
            object obj = modelWrapper.GetInputParameter(i);
            modelDictionary[AnalysisModelJson.AnalysisListType.InputParameters].Add(obj);
         }

         // The labels go into their own list, so the LabelVisibility entry of modelDictionary
         // stays an empty list.
         labelVisibility = new List<string>(modelWrapper.LabelVisibility);

      }
         

      public enum AnalysisListType
      {

         ModelParameters,
         LimitParameters,
         InputParameters,
         LabelVisibility,

      }

      public string ToJson()
      {
         // Produces a three-element JSON array: the wrapper object, the parameter lists keyed by
         // enum member name, and the label strings.
         return JsonConvert.SerializeObject(new object[] { wrapperDictionary, modelDictionary, labelVisibility });
      }

   }
}
