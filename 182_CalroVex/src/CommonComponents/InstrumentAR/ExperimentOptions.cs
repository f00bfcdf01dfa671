/*
 * Groups seven option sections that share one ScalarPool created for each instance, and constructs
 * each section with that pool and the instrument. AfterLoaded rebuilds the pool by clearing it and
 * reconnecting every section. The Gap and Temperature sections can be copied into another bucket
 * or updated from another pool, and any scalar in the pool can be read or set by id.
 */
using System;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.CommonComponents.InstrumentAR.Conditioning;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.InstrumentAR.Oscillation;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public class ExperimentOptions : IArExperimentOptions
    {
        #region Properties
        
        public FlowOptions FlowOptions { get; set; }
        public OscillationOptions OscillationOptions { get; set; }
        public ConditioningOptions ConditioningOptions { get; set; }
        
        public ExperimentAllStepsOptions AllStepsOptions { get; set; }
        public SampleOptions SampleOptions { get; set; }
        public GapOptions GapOptions { get; set; }
        public TemperatureOptions TemperatureOptions { get; set; }
        /// <summary>
        /// Null whenever the supplied instrument is not an ArInstrument.
        /// </summary>
        private ArInstrument Instrument { get; set; }
        private ScalarPool ScalarPool { get; set; }
        
        #endregion

        #region Constructors

        public ExperimentOptions()
            : this(null)
        {
        }

        /// <summary>
        /// The sections receive the instrument as passed, even when the cast leaves Instrument
        /// null.
        /// </summary>
        public ExperimentOptions(IInstrumentAr instrument)
        {
            Instrument = instrument as ArInstrument;
            ScalarPool = new ScalarPool();
            FlowOptions = new FlowOptions(ScalarPool, instrument);
            OscillationOptions = new OscillationOptions(ScalarPool, instrument);
            ConditioningOptions = new ConditioningOptions(ScalarPool, instrument);
            AllStepsOptions = new ExperimentAllStepsOptions(ScalarPool, instrument);
            SampleOptions = new SampleOptions(ScalarPool, instrument);
            GapOptions = new GapOptions(ScalarPool, instrument);
            TemperatureOptions = new TemperatureOptions(ScalarPool, instrument);
        }

        #endregion

        #region Methods

        #region Public Interface
     
        /// <summary>
        /// Throws when the instrument is not an ArInstrument; only SampleOptions is given the new
        /// instrument.
        /// </summary>
        public void SetInstrument(IInstrumentAr instrument)
        {
            Instrument = instrument as ArInstrument;
            CheckParameter.ForNull(Instrument);
            SampleOptions.SetInstrument(instrument);
        }

        /// <summary>
        /// The pool is emptied first and then each section reattaches its bucket. A section left
        /// out here could not be found through GetExperimentOption or SetExperimentOption.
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
        /// Only the Gap and Temperature sections are handled; any other section leaves clonedBucket
        /// unchanged.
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
        /// Copies the section's own scalar ids from the given pool into that section's bucket.
        /// Sections other than Gap and Temperature are ignored.
        /// </summary>
        public void UpdateScalars(ArInstrumentOptionsSection optionsSection,
            ScalarPool scalarPool)
        {
            switch (optionsSection)
            {
                case ArInstrumentOptionsSection.Gap:
                    UpdateScalars(GapOptions.ScalarIds, GapOptions.GetScalarBucket(), scalarPool);
                    break;
                case ArInstrumentOptionsSection.Temperature:
                    UpdateScalars(TemperatureOptions.ScalarIds, TemperatureOptions.GetScalarBucket(), scalarPool);
                    break;
            }
        }

        public Scalar GetExperimentOption(Guid scalarId)
        {
            // Returns null when the pool does not hold the id.
            return ScalarPool.ContainsScalar(scalarId) ? ScalarPool[scalarId] : null;
        }

        public void SetExperimentOption(Guid scalarId, double value)
        {
            // An id the pool does not hold is ignored without error.
            if (ScalarPool.ContainsScalar(scalarId))
            {
                ScalarPool[scalarId].SetValue(value);
            }
        }

        #endregion

        #region Private & Protected Methos

        /// <summary>
        /// Every id must exist in both the source pool and the destination bucket. Values pass
        /// through as doubles; for example, a pool value of 0.5 becomes 0.5 in the section's
        /// bucket.
        /// </summary>
        private static void UpdateScalars(System.Collections.Generic.IEnumerable<Guid> scalarIds, ScalarBucket destination, ScalarPool source)
        {
            foreach (var scalarId in scalarIds)
            {
                destination[scalarId].SetValue(source[scalarId].GetDouble());
            }
        }
        #endregion
        #endregion
    }
}
