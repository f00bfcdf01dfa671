using System;
using System.Threading;
using CalroVex.InstrumentARComms;
using CalroVex.Rheology.AR.InstrumentAR.Accessories.Dielectric;

namespace CalroVex.CommonComponents.InstrumentAR.Accessories.Dielectric
{
    /// <summary>
    /// One dielectric measurement point: carries the meter settings for the point, receives the
    /// readings the dielectric background takes and lets the step wait for them.
    /// </summary>
    public class DielectricOscillationPoint : IDisposable
    {
        private readonly object _key = new object();
        private readonly ManualResetEvent _pointReceived = new ManualResetEvent(false);
        private bool _disposed;

        public ArInstrument Instrument { get; set; }

        /// <summary>Meter voltage in VRMS.</summary>
        public double Voltage { get; set; }

        public bool UseParallelCircuit { get; set; }

        public DielectricAverageMode AverageMode { get; set; }

        /// <summary>The frequency the meter is set to for this point.</summary>
        public double SetFrequency { get; set; }

        /// <summary>The last capacitance read; NaN until a reading arrives.</summary>
        public double Capacitance { get; private set; } = double.NaN;

        /// <summary>The last dissipation factor read; NaN until a reading arrives.</summary>
        public double DissipationFactor { get; private set; } = double.NaN;

        /// <summary>The frequency the meter reported with the last reading.</summary>
        public double PointFrequency { get; private set; } = double.NaN;

        /// <summary>When the current point was started.</summary>
        public DateTime Time { get; private set; } = DateTime.UtcNow;

        /// <summary>When the last reading arrived.</summary>
        public DateTime LastPointTime { get; private set; } = DateTime.UtcNow;

        /// <summary>The point kept by SaveLastPoint, or null.</summary>
        internal DielectricDataPoint LastSavedPoint { get; private set; }

        private IDielectricBridgeControl Bridge
        {
            get
            {
                return Instrument != null
                    ? Instrument.Accessories.GetSelectedAccessory(ArAccessoryType.Dielectric) as IDielectricBridgeControl
                    : null;
            }
        }

        /// <summary>
        /// Called by the bridge when this point becomes its oscillation: earlier readings are
        /// dropped and the point starts now.
        /// </summary>
        public void OnStartNewOscillation()
        {
            lock (_key)
            {
                Capacitance = double.NaN;
                DissipationFactor = double.NaN;
                PointFrequency = double.NaN;
                Time = DateTime.UtcNow;
                _pointReceived.Reset();
            }
        }

        /// <summary>
        /// Sends the settings of this point to the meter: voltage, equivalent circuit, averaging and
        /// frequency. Stops at the first failure.
        /// </summary>
        public ActualCommsError Initialize()
        {
            IDielectricBridgeControl bridge = Bridge;
            if (bridge == null)
            {
                return ActualCommsError.NoError;
            }

            ActualCommsError error = bridge.SetVoltage(Voltage);
            if (error.IsNoError)
            {
                error = bridge.SetEquivalentCircuit(UseParallelCircuit);
            }
            if (error.IsNoError)
            {
                error = bridge.SetAperture(AverageMode);
            }
            if (error.IsNoError)
            {
                error = bridge.SetFrequency(SetFrequency);
            }
            if (error.IsNoError)
            {
                error = bridge.SendBatchedCommands();
            }
            return error;
        }

        /// <summary>
        /// Stores a reading from the meter and releases a waiting step.
        /// </summary>
        public void AddOscillationPoint(double capacitance, double dissipationFactor, double frequency)
        {
            lock (_key)
            {
                Capacitance = capacitance;
                DissipationFactor = dissipationFactor;
                PointFrequency = frequency;
                LastPointTime = DateTime.UtcNow;
                _pointReceived.Set();
            }
        }

        /// <summary>
        /// Waits until a reading for this point has arrived, or the user aborts.
        /// </summary>
        public ActualCommsError WaitDielectricPoint()
        {
            while (!_pointReceived.WaitOne(100))
            {
                if (Instrument != null && Instrument.UserAborted)
                {
                    return ActualCommsError.UserAbort;
                }
            }
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Resets the meter.
        /// </summary>
        public ActualCommsError Reset()
        {
            IDielectricBridgeControl bridge = Bridge;
            return bridge != null ? bridge.Reset() : ActualCommsError.NoError;
        }

        /// <summary>
        /// Keeps a copy of the current reading for storing later.
        /// </summary>
        public void SaveLastPoint()
        {
            lock (_key)
            {
                LastSavedPoint = new DielectricDataPoint(this);
            }
        }

        public void Dispose()
        {
            if (!_disposed)
            {
                _disposed = true;
                _pointReceived.Dispose();
            }
        }
    }
}
