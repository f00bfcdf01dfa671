/*
 * Groups the instrument, flow, oscillation, all-steps, sample, conditioning and experiment option
 * sets. It adds queries that decide which option sections and scalars are shown, get and set
 * access to single experiment options by scalar id, and calls that apply gap and temperature
 * options from a scalar pool.
 */
using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    public interface IArOptions
    {
        IArInstrumentOptions InstrumentOptions { get; }
        IArFlowOptions FlowOptions { get; set; }
        IArOscillationOptions OscillationOptions { get; set; }
        IArExperimentAllStepsOptions AllStepsOptions { get; set; }
        IArSampleOptions SampleOptions { get; set; }
        IArConditioningOptions ConditioningOptions { get; set; }
        /// <summary>
        /// The full name picks the type in the Interfaces namespace; InstrumentOptions and
        /// ExperimentOptions are read-only, while the other option sets can be replaced.
        /// </summary>
        CalroVex.CommonComponents.InstrumentAR.Interfaces.IArExperimentOptions ExperimentOptions { get; }

        bool DoShowSection(Guid bucketId);
        System.Collections.ObjectModel.ReadOnlyCollection<Guid> GetBucketsToDisplayWith(Guid bucketId);
        System.Collections.ObjectModel.ReadOnlyCollection<Guid> GetScalarsToHide(ScalarBucket bucket);
        Scalar GetExperimentOption(Guid scalarId);
        void SetExperimentOption(Guid scalarId, double value, bool doSave);
        void SetGapOptions(ScalarPool scalarPool);
        void SetTemperatureOptions(ScalarPool scalarPool);
    }
}
