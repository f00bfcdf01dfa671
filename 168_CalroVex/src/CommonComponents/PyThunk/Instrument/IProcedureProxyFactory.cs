using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.PyThunk.Instrument.RheologyProcedure;
using CalroVex.Common.PyThunk.Instrument.RheologyProcedure;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Procedure proxy factory used for creating procedure and procedure step proxies.
   /// </summary>
   public interface IProcedureProxyFactory
   {
      /// <summary>
      /// Create a default procedure with no overriden parameter values.
      /// </summary>
      IProcedure GetProcedure();

      /// <summary>
      /// This function is provided for Python to use the method with the same name prefaced
      ///  with a 'g' in C#, as the above method, easier to read in Python
      /// </summary>
      /// <returns></returns>
      ProcedureProxy get_procedure();

      /// <summary>
      /// Create a default procedure with no overriden parameter values.
      /// </summary>
      /// <param name="procType"></param>
      /// <param name="iRampType"></param>
      /// <returns></returns>
      IProcedure GetProcedureStep(ProcedureType procType, int iRampType);

      /// <summary>
      /// This function is provided for Python to use the method with the same name prefaced
      ///  with a 'g' in C#, as the above method, easier to read in Python
      /// </summary>
      /// <param name="stepType"></param>
      /// <returns></returns>
      ProcStep get_procedure_step(RheologyStepType stepType);
   }
}
