/*
 * Adds comms hooks to IArAccessoryInternal. ExtendDataConfigure returns extended
 * DataConfigureSettings for a run trail, and GetAdditionalDataConfigurationVariables lists the
 * extra variable mappings. Refresh can be started for an ArInstrument, or its optional background
 * part can be disabled.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories
{
    using System.Collections.Generic;

    using CalroVex.CommonComponents.InstrumentAR.CommonStep;
    using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

    internal interface IArCommsAccessory : IArAccessoryInternal
    {
        DataConfigureSettings ExtendDataConfigure(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail);
        List<DataConfigurationToVariable> GetAdditionalDataConfigurationVariables(DataConfigureSettings dataFlags, ArInstrumentRunTrail runTrail);
        void StartRefresh(ArInstrument instrument);
        void DisableOptionalBackgroundRefresh(ArInstrument instrument);
    }
}
