using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Data acquisition setup for block waveform
    /// </summary>
    public class DataAcqSetupBlockWave
    {
        /// <summary>
        /// Initializes the DataAcqSetupBlockWave for time data acquisition.
        /// </summary>
        /// <param name="scanFlag">Scan flag.</param>
        /// <param name="moverNumber">Mover number.</param>
        /// <param name="blockStep">Step indicating whether the acq. has been requested by a certain block step.</param>
        /// <param name="timeDataSetup">An instance of TimeDataBlockSetup.</param>
        public DataAcqSetupBlockWave(int scanFlag, int moverNumber, int blockStep, TimeDataBlockSetup timeDataSetup)
            :this(scanFlag, moverNumber, blockStep)
        {            
            // Common fields are set by the private constructor first; then exactly one setup is
            // attached.
            this.TimeDataSetup = timeDataSetup ?? throw new ArgumentNullException(nameof(timeDataSetup));
            this.DataAcqType = DataAcqType.TimeData;
        }

        /// <summary>
        /// Initializes the DataAcqSetupBlockWave for peak/valley acquisition.
        /// </summary>
        /// <param name="scanFlag">Scan flag.</param>
        /// <param name="moverNumber">Mover number.</param>
        /// <param name="blockStep">Step indicating whether the acq. has been requested by a certain block step.</param>
        /// <param name="peakValleySetup">An instance of PeakValleyBlockSetup.</param>
        public DataAcqSetupBlockWave(int scanFlag, int moverNumber, int blockStep, PeakValleyBlockSetup peakValleySetup)
            : this(scanFlag, moverNumber, blockStep)
        {
            this.PeakValleySetup = peakValleySetup ?? throw new ArgumentNullException(nameof(peakValleySetup));
            this.DataAcqType = DataAcqType.PeakValley;
        }

        /// <summary>
        /// Initializes the DataAcqSetupBlockWave for level crossing/exceedence acquisition.
        /// </summary>
        /// <param name="scanFlag">Scan flag.</param>
        /// <param name="moverNumber">Mover number.</param>
        /// <param name="blockStep">Step indicating whether the acq. has been requested by a certain block step.</param>
        /// <param name="levelCrossingSetup">An instance of LevelCrossingChannelSetup.</param>
        public DataAcqSetupBlockWave(int scanFlag, int moverNumber, int blockStep, LevelCrossingChannelSetup levelCrossingSetup)
            : this(scanFlag, moverNumber, blockStep)
        {
            this.LevelCrossingSetup = levelCrossingSetup ?? throw new ArgumentNullException(nameof(levelCrossingSetup));
            this.DataAcqType = DataAcqType.LevelCrossing;
        }

        /// <summary>
        /// Initializes the DataAcqSetupBlockWave
        /// </summary>
        /// <param name="scanFlag">Scan flag.</param>
        /// <param name="moverNumber">Mover number.</param>
        /// <param name="blockStep">Step indicating whether the acq. has been requested by a certain block step.</param>
        private DataAcqSetupBlockWave(int scanFlag, int moverNumber, int blockStep)
        {            
            this.ScanFlag = scanFlag;
            this.MoverNumber = moverNumber;
            this.BlockStep = blockStep;
        }

        /// <summary>
        /// Scan flag.
        /// </summary>
        public int ScanFlag { get; }

        /// <summary>
        /// Mover number.
        /// </summary>
        public int MoverNumber { get; }

        /// <summary>
        /// Step indicating whether the acq. has been requested by a certain block step.
        /// </summary>
        public int BlockStep { get; }       

        /// <summary>
        /// Acquisition type: time data, peak valley, level crossing/exceedence.
        /// </summary>
        public DataAcqType DataAcqType { get; }

        /// <summary>
        /// Hold setup parameters for time data acq.
        /// </summary>
        public TimeDataBlockSetup TimeDataSetup { get; }

        /// <summary>
        /// Holds setup parameters for peak-valley data acq.
        /// </summary>
        public PeakValleyBlockSetup PeakValleySetup { get; }

        /// <summary>
        /// Holds setup parameters for level crossing/exceedence.
        /// </summary>
        public LevelCrossingChannelSetup LevelCrossingSetup { get; }
    }
}
