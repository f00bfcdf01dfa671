/*
 * Declares the command set for an LCR meter used by the dielectric accessory. Every operation
 * reports its outcome as an ActualCommsError, and the reading operations hand their values back
 * through out parameters, so a caller checks the returned error before trusting any output.
 */
namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    using System.ComponentModel;

    using CalroVex.InstrumentARComms;

    public interface ILcrMeter
    {
        /// <summary>
        /// A standing connection error, kept apart from the error that each individual call
        /// returns.
        /// </summary>
        ActualCommsError ConnectionError { get; }
        ActualCommsError StartControl();
        ActualCommsError EndControl();
        ActualCommsError Identify(out string identifier);
        ActualCommsError GetFrequency(out double frequency);
        ActualCommsError SetFrequency(double frequency);
        ActualCommsError SetVoltage(double voltage);
        ActualCommsError SetEquivalentCircuit(bool isParallel);
        /// <summary>
        /// Localizable(false) tells localization tooling that this string must not be translated.
        /// </summary>
        ActualCommsError SetImpedanceParameterType([Localizable(false)] string type);
        ActualCommsError SetImpedanceDefaultIfChanged();
        ActualCommsError SendBatchedCommands();
        ActualCommsError AbortCommand();
        ActualCommsError InitiateImmediate();
        ActualCommsError TriggerImmediate();
        ActualCommsError TriggerSourceInternal();
        ActualCommsError TriggerSourceBus();
        /// <summary>
        /// Returns three readings at once through out parameters; the third is named state and
        /// typed as a double.
        /// </summary>
        ActualCommsError FetchImpedance(out double capacitance, out double dissipationFactor, out double state);
        /// <summary>
        /// Takes a DielectricAverageMode from Fast to Slowest.
        /// </summary>
        ActualCommsError SetAperture(DielectricAverageMode averageMode);
        ActualCommsError Reset();
        ActualCommsError SystemPreset();
        ActualCommsError SetCorrectionLength(double length);
        ActualCommsError SetCorrectionOpenState(bool enabled);
        ActualCommsError CorrectionOpenExecute();
        ActualCommsError SetCorrectionShortState(bool enabled);
        ActualCommsError CorrectionShortExecute();
        ActualCommsError ClearDisplay();
        ActualCommsError CancelOpenCorrection();
        ActualCommsError CancelShortCorrection();
    }
}
