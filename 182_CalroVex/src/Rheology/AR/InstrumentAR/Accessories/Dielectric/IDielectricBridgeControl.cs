/*
 * Defines how a dielectric bridge is driven. There are start and end calls around meter control,
 * and oscillation setup, frequency, voltage, circuit, aperture and reset commands that each report
 * an ActualCommsError. Points are stored locally with capacitance, dissipation factor and
 * frequency, and a background flag can be set.
 */
using CalroVex.InstrumentARComms;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric
{
    interface IDielectricBridgeControl
    {
        // General
        ActualCommsError OnStartControlMeter();
        ActualCommsError OnEndControlMeter();

        // Oscillation Specific
        ActualCommsError StartNewOscillation(DielectricOscillationPoint oscillationPoint);
        bool BackgroundEnabled { get; set; }
        DielectricOscillationPoint OscillationPoint { get; }
        DielectricCalibrationActionBase CalibrationAction { get; }

        void AddOscillationPoint(double capacitance, double dissipationFactor, double frequency);
        /// <summary>
        /// The flag decides whether the point collection itself is dropped; what that means is left
        /// to the implementation.
        /// </summary>
        void ClearOscillationPoints(bool discardCollection);
        ActualCommsError TriggerSourceBus();
        ActualCommsError SendBatchedCommands();
        ActualCommsError SetFrequency(double frequency);
        ActualCommsError Reset();
        ActualCommsError SetVoltage(double voltage);
        ActualCommsError SetEquivalentCircuit(bool useParallelCircuit);
        ActualCommsError SetAperture(DielectricAverageMode averageMode);
        void StopOscillation();
        /// <summary>
        /// Gives callers direct access to the underlying ILcrMeter.
        /// </summary>
        ILcrMeter Meter { get; }
    }
}
