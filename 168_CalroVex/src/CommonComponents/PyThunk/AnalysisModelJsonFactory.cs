/*
 * Creates a named script model without a view and keeps it only if the analysis form query accepts
 * it. Both helpers are looked up in the application's PyThunk interface factory on every access.
 */
using CalroVex.Utils;
using CalroVex.Common.RenmeDor.PyThunk;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.Variables;
using CalroVex.Common.PyThunk;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.CommonComponents.PyThunk
{
   public class AnalysisModelJsonFactory
   {
      static private IScriptAnalysisInterface AnalysisHelper { get { return (MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.AnalysisHelper as IScriptAnalysisInterface; } }
      static private IAnalysisFormHandler AnalysisFormHelper { get { return (MainApp.App as IHasPyThunkInterfaceFactory).PyThunkInterfaceFactory.AnalysisFormHelper; } }

      static public IScriptModelInterface BuildAnalysisModel(string modelName)
      {
         
         IScriptModelInterface scriptModelWrapper =
            AnalysisHelper.CreateModelNoView(modelName);
         // When the query returns false the model is dropped and null is returned, so callers must
         // check before using it.
         if (AnalysisFormHelper.QueryAnalysisForm(scriptModelWrapper))
         { 
            return scriptModelWrapper;
         }

         return null;
      }
    
   }
}
