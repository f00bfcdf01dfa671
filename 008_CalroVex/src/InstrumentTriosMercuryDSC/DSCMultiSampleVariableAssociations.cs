/*
 * Maps a DSC signal to its variables for the multi-sample instrument. It takes the base
 * association built from the signal id, adds a sample-location list that starts empty, and adds
 * the MercuryDSCMultiSample type to the inherited instrument-type list.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentMercuryTypesDsc;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.InstrumentMercuryDSC;

namespace CalroVex.InstrumentTriosMercuryDSC
{
    public class DSCMultiSampleVariableAssociations : DSCVariableAssociations, IMercuryDSCMultiSampleVariableAssociations
    {
        public DSCMultiSampleVariableAssociations(DSCSignalIds signal) : base(signal)
        {
            this.SampleLocation = new List<SampleLocationEnum>();
            this.InstrumentTypes.Add(InstrumentType.MercuryDSCMultiSample);
        }
        public List<SampleLocationEnum> SampleLocation { get; set; }
    }
}
