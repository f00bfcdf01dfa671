namespace CalroVex.InstrumentMercurySdt.Nodes;

using CalroVex.Thermal.Mercury.InstrumentSupport;

/// <summary>
/// Defines the functionality for the Cortex software instrument.
/// </summary>
public interface ISDTCortex
{
    /// <summary>
    /// Gets or sets the orientation of Exo for "up" exotherm instruments.
    /// </summary>
    MercuryExothermDirectionEnum ExothermDirection { get; set; }

    /// <summary>
    /// Gets sets the thermocouple type for the current instrument.
    /// </summary>
    MercuryThermocoupleTypeEnum ThermocoupleType { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether NormalMode or RateFilter Sampling Mode is Enabled.
    /// </summary>
        SampleModeEnum SamplingMode { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether last step of method will be Open Furnace Sequence.
        /// </summary>
        bool OpenFurnaceEndSequence { get; set; }
}
