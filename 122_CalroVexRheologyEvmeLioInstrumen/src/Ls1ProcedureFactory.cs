using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ApplicationSupport.Analytics;
using CalroVex.CommonComponents.InstrumentGeneralDataHandling;
using CalroVex.CommonComponents.InstrumentGeneralDataHandling.ProcedureCreatorRules;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
  /// <summary>
  /// Minimal factory. It permits only ProcedureType.Unknown and no subtypes.
  /// </summary>
  public class Ls1ProcedureFactory : ProcedureFactoryGeneral
  {
    public Ls1ProcedureFactory( IInstrument instr )
    : base( instr )
    {
    }

    public override List<ProcedureType> GetPermittedProcedureTypes( )
    {
      return new List<ProcedureType>( )
             {
               ProcedureType.Unknown
             };
    }

    public override List<string> GetProcedureTypeNames( List<ProcedureType> types )
    {
      // Names are the enum member names as written, in the order given.
      return types.Select( t => t.ToString( ) ).ToList( );
    }

    public override string GetFormName( IProcedure procedure )
    {
      return "whatever";
    }

    public override List<int> GetPermittedSubTypes( ProcedureType type, bool includeAll = false )
    {
      // Returns an empty list whatever type or includeAll is passed.
      return Enumerable.Empty<int>( ).ToList( );
    }
  }
}
