/*
 * Provides a procedure factory for LS1 that permits only ProcedureType.Unknown, offers no
 * sub-types and builds no default steps or container; type names come straight from each enum
 * value's ToString.
 */
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1
{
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

    /// <summary>
    /// Names come back in the order of the list given; an empty list gives an empty result.
    /// </summary>
    public override List<string> GetProcedureTypeNames( List<ProcedureType> types )
    {
      return types.Select( t => t.ToString( ) ).ToList( );
    }

    public override string GetFormName( IProcedure procedure )
    {
      return "whatever";
    }

    /// <summary>
    /// includeAll is ignored; every call returns a new empty list.
    /// </summary>
    public override List<int> GetPermittedSubTypes( ProcedureType type, bool includeAll = false )
    {
      return Enumerable.Empty<int>( ).ToList( );
    }

    public override bool IsAllowed( IProcedure p )
    {
      // Only the one permitted type is allowed.
      return p != null && p.ProcedureType == ProcedureType.Unknown;
    }

    public override IProcedure CreateDefaultStep( )
    {
      // LS1 steps are set up on the instrument, so this factory builds none.
      return null;
    }

    /// <summary>
    /// Returns an empty list rather than null, so callers can enumerate it without checking.
    /// </summary>
    protected override List<IProcedure> CreateDefaultSteps( )
    {
      return new List<IProcedure>( );
    }

    protected override IProcedure CreateContainer( )
    {
      return null;
    }
  }
}
