using CalroVex.InstrumentMercuryTypesTga;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands;

namespace CalroVex.InstrumentTriosMercuryTGA
{
    /// <summary>
    /// Ids of the get records a TGA results file reads its settings from, by the record they hold.
    /// Each takes the id of the get command that reads it (TGA, GDM, blending GDM commands and the
    /// PCU and transducer nodes' version ids).
    /// </summary>
    public enum MercuryTextSubstatus : uint
    {
        TGA_PROCEDURE = 0x02000001,                  // TGACmdGetProcedureAction
        TGA_GET_TEMPERATURE_CALIBRATION = 0x02000003, // TGACmdGetTemperatureCalibrationCommand
        TGA_INITIAL_WEIGHT = 0x0200000A,             // TGACmdGetInitialWeightCommand
        TGA_INERT_PAN_RECORD = 0x02000018,           // TGACmdGetInertPanEnabledCommand
        TGA_CORTEX_BULB_KIT_SELECTION = 0x02000019,  // TGACmdGetBulbKitSelectionCommand
        PREWEIGH_DATA = TGACommsSubCommandId.TGATransducerGetPreWeighData,
        TGA_TRANSDUCER_GET_WEIGHT_CAL = 0x03001004,  // TGATransducerGetWeightCalCommand
        TRANSDUCER_GET_APP_VERSION = 0x3001000,      // MercuryTransducerNode version id
        TRANSDUCER_GET_LOADER_VERSION = 0x3001003,   // MercuryTransducerNode bootloader version id
        GET_PCU_APP_VERSION = 0x3003000,             // MercuryPCUNode version id
        GET_PCU_LOADER_VERSION = 0x3003003,          // MercuryPCUNode bootloader version id
        GAS_FLOW_GAUGE_STOP_ON_FLOW_ERROR = 0x01008004, // MercuryGDMGetStopOnFlowErrorCommand
        GAS_FLOW_GAUGE_SAMPLE_INPUT = 0x01008007,    // MercuryGDMGetSampleGasInputCommand
        SOURCE_TWO_GAS_TYPE = 0x01008008,            // MercuryGDMGetSourceTwoGasTypeCommand
        SOURCE_ONE_GAS_TYPE = 0x0100800A,            // MercuryGDMGetSourceOneGasCommand
        GAS_FLOW_GAUGE_SAMPLE_FLOW_RATE = 0x0100800B, // MercuryGDMGetSampleFlowRateAction
        BLENDING_GDM_SOURCE_3_TYPE = 0x03007003,     // MercuryBlendingGDMGetGas3Type
        BLENDING_GDM_SOURCE_4_TYPE = 0x03007004,     // MercuryBlendingGDMGetGas4Type
        IS_MOD_ENABLED = GenericCommands.MercuryCmdIsModulatedEnabledCommand,
    }
}
