using System.Linq;


namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// IGapScalars psuedo scalar control facade
    /// 
    /// Project         : Ares
    /// 
    /// File            : IGapScalars.cs
    /// 
    /// Created         : 2007 02
    /// </summary>

    public interface IGapScalars : ResultsHandler.InstrumentGeneral.IInstrControlBase
    {

        // (Option Showlgapwarning)

        bool ShowWarningWhenTaringGap { get; set; }

        // from SubGapType regardless of jam vector or scalar settigns

        RheologyGeneral.GapSettingType GapCheckingRequired { get; }

        // gap constraint in mm (used for AF & FW)

        double GapTolerance { get; }

    };


}
