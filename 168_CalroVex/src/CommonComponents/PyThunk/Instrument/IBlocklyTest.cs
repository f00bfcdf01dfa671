using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.CommonComponents.PyThunk.Instrument
{
   /// <summary>
   /// Help build an ITest from within a blockly script
   /// </summary>
   public interface IBlocklyTest
   {
      /// <summary>
      /// Return the built up ITest
      /// </summary>
      ITest Test { get; }
      /// <summary>
      /// Return the built up IMercuryProcedure (segments are in here)
      /// </summary>
      IMercuryProcedure Procedure { get; }
      /// <summary>
      /// SampleName is a string
      /// </summary>
      string SampleName { get; set; }
      /// <summary>
      /// Operator name is a string
      /// </summary>
      string Operator { get; set; }
      /// <summary>
      /// Comments is a string
      /// </summary>
      string Comments { get; set; }

      /// <summary>
      /// Add a segment to the procedure
      /// </summary>
      /// <param name="segment"></param>
      void Add(IMercurySegment segment);
   }
}
