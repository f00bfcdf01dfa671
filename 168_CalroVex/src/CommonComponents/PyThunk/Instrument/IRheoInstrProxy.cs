using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// IRheoInstrProxy
   /// </summary>
   public interface IRheoInstrProxy : IProcedureProxyFactory
   {
      /// <summary>
      /// ActiveGeometry
      /// </summary>
      GeometryProxy ActiveGeometry { get;  }

      /// <summary>
      /// sets the active geometry
      /// </summary>
      /// <param name="geomFileName"></param>
      /// <returns></returns>
      GeometryProxy SetActiveGeometry(string geomFileName);

      /// <summary>
      /// RunProcedure
      /// </summary>
      /// <param name="procProxy"></param>
      /// <returns></returns>
      bool RunProcedure(ProcedureProxy procProxy);

      /// <summary>
      /// EditProcedure
      /// </summary>
      /// <param name="procProxy"></param>
      /// <returns></returns>
      bool EditProcedure(ProcedureProxy procProxy);

      /// <summary>
      /// EditProcedureStep
      /// </summary>
      /// <param name="procProxy"></param>
      /// <returns></returns>
      bool EditProcedureStep(ProcStep procProxy);

      /// <summary>
      /// ModifyActiveProcedureStep
      /// </summary>
      /// <param name="stepIndex"></param>
      /// <param name="paramName"></param>
      /// <param name="paramValue"></param>
      /// <returns></returns>
      bool ModifyActiveProcedureStep(int stepIndex, string paramName, System.Object paramValue);

      /// <summary>
      /// To allow for a procedure step to added and modified in a single step (for example
      /// the Frequency sweep step), this function will both insert a step of the given type into the 
      /// active procedure and modify the paramName parameter on that step to the paramValue.
      /// </summary>
      /// <param name="stepName"></param>
      /// <param name="paramName"></param>
      /// <param name="paramValue"></param>
      /// <returns></returns>
      bool ModifyProcedureStep(string stepName, string paramName, double paramValue);
   }
}
