using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Thermal instrument proxy used with Thermal
   /// </summary>
   public interface IThermalInstrProxy : IInstrumentProxy
   {
      /// <summary>
      /// Create a test
      /// </summary>
      /// <returns><see cref="IBlocklyTest"/></returns>
      IBlocklyTest CreateTest();

      /// <summary>
      /// Create a procedure
      /// </summary>
      /// <returns><see cref="IMercuryProcedure"/></returns>
      IMercuryProcedure CreateMethod();

      /// <summary>
      /// Add the test to a queue
      /// </summary>
      /// <param name="test"></param>
      /// <param name="queue"></param>
      void AddTestToQueue(ITest test, MercuryTestStatus queue);

      /// <summary>
      /// AddTestToQueue
      /// </summary>
      /// <param name="test"></param>
      /// <param name="queue"></param>
      void AddTestToQueue(IBlocklyTest test, MercuryTestStatus queue);

      /// <summary>
      /// Add method to test
      /// </summary>
      /// <param name="test"></param>
      /// <param name="procedure"></param>
      void AddMethodToTest(ITest test, IMercuryProcedure procedure);

      /// <summary>
      /// DaysSinceAppliedCalibration
      /// </summary>
      /// <param name="calibrationType"></param>
      /// <param name="node"></param>
      /// <returns></returns>
      long DaysSinceAppliedCalibration(CalibrationTypes calibrationType, IMercuryNode node = null);

      /// <summary>
      /// Starts a test running, and waits for run to be finished before returning
      /// </summary>
      /// <returns></returns>
      bool RunAndPauseAtEnd();

      /// <summary>
      /// If a test is paused, continue from it's current position.
      /// </summary>
      void ContinueFromPause();
   }
}
