using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// GetPointDataDefinition gets the point data definition for a given type and matrix.
    /// </summary>
    public interface IInstrumentPointData
    {
	    PointDataDefinition GetPointDataDefinition(Guid pointDataType, ResultsMatrix resultsMatrix);

        /// <summary>
        /// Setting this alone does not set LastPointGraphType. Use SetLastWaveformMatrix to set
        /// both together.
        /// </summary>
        ResultsMatrix LastWaveformMatrix { get; set; }

        /// <summary>
        /// use this method to set the lastwaveform matrix and the last pointdatadefinition guid
        /// together for consistency.
        /// </summary>
        void SetLastWaveformMatrix(ResultsMatrix rm,Guid dataPointDef);

        /// <summary>
        /// datapointdefinition guid of the last waveform display request. guaranteed to return empty instead
        /// of null.
        /// </summary>
        Guid LastPointGraphType {get; set;}

        /// <summary>
        /// Returns whether or not in the current mode we want to display the live display of
        /// the data point data or keep the last data displayed.
        /// </summary>
        bool DefaultToLiveDisplay { get; }

        /// <summary>
        /// Raised when the waveform matrix changes.
        /// </summary>
        event GeneralInstrument.WaveformMatrixChange OnWaveformChange;
    }
}
