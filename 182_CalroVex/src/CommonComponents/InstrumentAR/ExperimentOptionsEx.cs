/*
 * Gathers the option groups for an experiment: flow, oscillation, conditioning, all-steps, sample,
 * gap and temperature. All of them are built on one shared ScalarPool, so any scalar can be read
 * or set by Guid through this object. After deserialization, AfterLoaded must run to clear the
 * pool and reconnect every group to it. Gap and temperature scalars can also be copied into
 * another bucket, or refreshed from another pool, one section at a time.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ExperimentOptionsEx : IArExperimentOptions
    {
        /// <summary>
        /// The parameterless constructor passes a null instrument, so the option groups are built
        /// without one until SetInstrument is called.
        /// </summary>
        public ExperimentOptionsEx() : this(null) { }

        public ExperimentOptionsEx(IInstrumentAr instrument)
        {
            // The "as" cast leaves Instrument null when the argument is not an ArInstrument. The
            // constructor does not check for that.
            Instrument = instrument as ArInstrument;

            // One pool is created and passed to all seven groups, so their scalars share a single
            // lookup space.
            ScalarPool = new ScalarPool();

            FlowOptions = new FlowOptions(ScalarPool, instrument);
            OscillationOptions = new OscillationOptions(ScalarPool, instrument);
            ConditioningOptions = new ConditioningOptions(ScalarPool, instrument);
            AllStepsOptions = new ExperimentAllStepsOptions(ScalarPool, instrument);
            SampleOptions = new SampleOptions(ScalarPool, instrument);
            GapOptions = new GapOptionsEx(ScalarPool, instrument);
            TemperatureOptions = new TemperatureOptionsEx(ScalarPool, instrument);
        }

        public FlowOptions FlowOptions { get; set; }
        public OscillationOptions OscillationOptions { get; set; }
        public ConditioningOptions ConditioningOptions { get; set; }
        public ExperimentAllStepsOptions AllStepsOptions { get; set; }
        public SampleOptions SampleOptions { get; set; }
        public GapOptionsEx GapOptions { get; set; }
        public TemperatureOptionsEx TemperatureOptions { get; set; }

        private ArInstrument Instrument { get; set; }
        private ScalarPool ScalarPool { get; set; }

        /// <summary>
        /// Because the null check runs after the cast, both a null and a non-ArInstrument argument
        /// are rejected. Only SampleOptions is given the new instrument.
        /// </summary>
        public void SetInstrument(IInstrumentAr instrument)
        {
            Instrument = instrument as ArInstrument;
            CheckParameter.ForNull(Instrument);

            SampleOptions.SetInstrument(instrument);
        }

        /// <summary>
        /// The pool is cleared before reconnecting. Without the clear, scalars from a previous
        /// connection would stay in the pool alongside the reloaded ones.
        /// </summary>
        public void AfterLoaded()
        {
            ScalarPool.Clear();
            FlowOptions.ConnectToScalarPool(ScalarPool);
            OscillationOptions.ConnectToScalarPool(ScalarPool);
            ConditioningOptions.ConnectToScalarPool(ScalarPool);
            AllStepsOptions.ConnectToScalarPool(ScalarPool);
            SampleOptions.ConnectToScalarPool(ScalarPool);
            GapOptions.ConnectToScalarPool(ScalarPool);
            TemperatureOptions.ConnectToScalarPool(ScalarPool);
        }

        public ScalarPool GetScalarPool()
        {
            return ScalarPool;
        }

        /// <summary>
        /// Only the Gap and Temperature sections copy anything. Any other section leaves
        /// clonedBucket unchanged.
        /// </summary>
        public void CloneScalars(ArInstrumentOptionsSection optionsSection, ScalarBucket clonedBucket)
        {
            switch (optionsSection)
            {
                case ArInstrumentOptionsSection.Gap:
                    clonedBucket.Merge(GapOptions.GetScalarBucket());
                    break;
                case ArInstrumentOptionsSection.Temperature:
                    clonedBucket.Merge(TemperatureOptions.GetScalarBucket());
                    break;
            }
        }

        /// <summary>
        /// This copies values in the opposite direction to CloneScalars: from the supplied pool
        /// into this object's gap or temperature bucket. Other sections are ignored.
        /// </summary>
        public void UpdateScalars(ArInstrumentOptionsSection optionsSection, ScalarPool scalarPool)
        {
            switch (optionsSection)
            {
                case ArInstrumentOptionsSection.Gap:
                    UpdateScalars(GapOptionsEx.ScalarIds, GapOptions.GetScalarBucket(), scalarPool);
                    break;
                case ArInstrumentOptionsSection.Temperature:
                    UpdateScalars(TemperatureOptionsEx.ScalarIds, TemperatureOptions.GetScalarBucket(), scalarPool);
                    break;
            }
        }

        /// <summary>
        /// Returns null rather than throwing when the id is not in the pool.
        /// </summary>
        public Scalar GetExperimentOption(Guid scalarId)
        {
            return ScalarPool.ContainsScalar(scalarId) ? ScalarPool[scalarId] : null;
        }

        /// <summary>
        /// An id that is not in the pool is silently ignored, so a mistyped Guid shows no error.
        /// </summary>
        public void SetExperimentOption(Guid scalarId, double value)
        {
            if (ScalarPool.ContainsScalar(scalarId))
            {
                ScalarPool[scalarId].SetValue(value);
            }
        }

        /// <summary>
        /// Every listed id is looked up directly in both the source and the destination, with no
        /// containment check. The value is transferred as a double.
        /// </summary>
        private static void UpdateScalars(IEnumerable<Guid> scalarIds, ScalarBucket destination, ScalarPool source)
        {
            foreach (var id in scalarIds)
            {
                destination[id].SetValue(source[id].GetDouble());
            }
        }
    }
}
