using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Data acquisition setup for continuous apex waveform
    /// </summary>
    public class DataAcqSetup
    {
        /// <summary>
        /// Initializes the DataAcqSetup with TimedAcqSetup
        /// </summary>
        /// <param name="timeDataSetup">An instance of TimedAcqSetup.</param>
        public DataAcqSetup(TimedAcqSetup timeDataSetup)
        {
            // Exactly one setup property is set, and DataAcqType tells which one; the others stay
            // null.
            this.TimeDataSetup = timeDataSetup ?? throw new ArgumentNullException(nameof(timeDataSetup));
            this.DataAcqType = DataAcqType.TimeData;
        }

        /// <summary>
        /// Initializes the DataAcqSetup with PeakValleyAcqSetup
        /// </summary>
        /// <param name="peakValleySetup">An instance of PeakValleyAcqSetup.</param>
        public DataAcqSetup(PeakValleyAcqSetup peakValleySetup)
        {
            this.PeakValleySetup = peakValleySetup ?? throw new ArgumentNullException(nameof(peakValleySetup));
            this.DataAcqType = DataAcqType.PeakValley;
        }

        /// <summary>
        /// Initializes the DataAcqSetup with LevelCrossingAcqSetup
        /// </summary>
        /// <param name="levelCrossingSetup">An instance of LevelCrossingAcqSetup.</param>
        public DataAcqSetup(LevelCrossingAcqSetup levelCrossingSetup)
        {
            this.LevelCrossingSetup = levelCrossingSetup ?? throw new ArgumentNullException(nameof(levelCrossingSetup));
            this.DataAcqType = DataAcqType.LevelCrossing;
        }

        /// <summary>
        /// Initializes the DataAcqSetup with ScopeAcqSetup
        /// </summary>
        /// <param name="scopeSetup">An instance of ScopeAcqSetup.</param>
        public DataAcqSetup(ScopeAcqSetup scopeSetup)
        {
            // No constructor here builds a time, peak-valley or level-crossing setup together with
            // a scope setup.
            this.ScopeSetup = scopeSetup ?? throw new ArgumentNullException(nameof(scopeSetup));
            this.DataAcqType = DataAcqType.Scope;
        }

        /// <summary>
        /// Acquisition type: time data, peak valley, level crossing/exceedence, scope.
        /// </summary>
        public DataAcqType DataAcqType { get; }        
              
        /// <summary>
        /// Hold setup parameters for time data acq.
        /// </summary>
        public TimedAcqSetup TimeDataSetup { get; }        

        /// <summary>
        /// Holds setup parameters for peak-valley data acq.
        /// </summary>
        public PeakValleyAcqSetup PeakValleySetup { get; }        

        /// <summary>
        /// Holds setup parameters for level crossing/exceedence.
        /// </summary>
        public LevelCrossingAcqSetup LevelCrossingSetup { get; }    

        /// <summary>
        /// Holds setup parameters for scope acquisition.
        /// </summary>
        public ScopeAcqSetup ScopeSetup { get; }
    }
}
