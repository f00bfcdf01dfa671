/*
 * Describes one DSC signal's associations: the signal id goes to the Mercury base class as an int,
 * and the instance applies only to the DSC instrument type.
 */
using System.Collections.Generic;
using CalroVex.Mercury.General;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryDSC;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    /// <summary>   Variable associations. </summary>
    public class DSCVariableAssociations : MercuryVariableAssociations, IMercuryDSCVariableAssociations
    {
        public DSCVariableAssociations(DSCSignalIds signal) : base((int)signal)
        {
            InstrumentTypes = new List<InstrumentType>
                { InstrumentType.DSC };

            // All four heat flow types are set by default; the public setter lets callers replace
            // the list.
            HeatFlowType = new List<MercuryHeatFlowType>
                {MercuryHeatFlowType.Standard, MercuryHeatFlowType.Temperature, 
                 MercuryHeatFlowType.Linear, MercuryHeatFlowType.Sample};
        }

        public List<MercuryHeatFlowType> HeatFlowType { get; set; }
    }
}
