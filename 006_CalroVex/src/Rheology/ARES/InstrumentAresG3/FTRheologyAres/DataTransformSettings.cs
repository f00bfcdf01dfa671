using System;

namespace CalroVex.Rheology.ARES.InstrumentAresG3.FTRheologyAres
{
    /// <summary>
    /// Settings shared through Instance; Clone gives a shallow copy, which is enough because all
    /// members are value types.
    /// </summary>
    internal class DataTransformSettings : ICloneable
    {
        #region Singleton

        private static readonly DataTransformSettings _instance = new DataTransformSettings();

        internal DataTransformSettings()
        {
            ResetToDefaults();
        }

        internal void ResetToDefaults()
        {
            // -1 means no chirp has been received yet; the first block 0 parameter event raises
            // ChirpCount to 0.
            ChirpCount = LastChirpCount = -1;

            OWChMinFreq = 0.5;
            OWChMaxFreq = 100;
            OWChPoints = 100;
            OWChLogFlag = 0;
            OWChIncrementRadS = 1.0;
            OWChFFTMode = false;
            OWChCalcFFT = false;
            OWChCombineFFTbins = 0;
            OWChBaselineStart = 0.0;
            OWChBaselineEnd = 0.0;
            OWChPhaseShift = 0.0;
            // 0.15 matches the fraction form that Parse stores after dividing the incoming
            // percentage by 100.
            OWChTaperPercentage = 0.15;
            OWChMaxFrequencyFraction = 0.5;
        }

        internal static DataTransformSettings Instance
        {
            get { return _instance; }
        }

        public override string ToString()
        {
            return string.Format(
            "DataTransformSettings LogFlag: {0} FFT: {1} CalcFFT: {2} [{3}-{4}] ppd: {5} points: {6} incRadS: {7} clear: {8}"
            , OWChLogFlag, OWChFFTMode, OWChCalcFFT
            , OWChMinFreq, OWChMaxFreq, OWChPtsPerDecade, OWChPoints, OWChIncrementRadS
            , ClearChirp);
        }

        internal bool IsOWChEnabled
        {
            get
            {
                // In FFT mode only the frequency range and CalcFFT matter; otherwise the field
                // chosen by OWChLogFlag must be positive.
                if (OWChFFTMode)
                    return OWChCalcFFT && OWChMaxFreq > 0 && OWChMaxFreq >= OWChMinFreq;
                else if (OWChLogFlag == 1)
                    return OWChPtsPerDecade > 0;
                else if (OWChLogFlag == 0)
                    return OWChPoints > 0;
                else if (OWChLogFlag == 2)
                    return OWChIncrementRadS > 0.0;
                else
                    return (OWChPoints > 0 || OWChPtsPerDecade > 0);
            }
        }

        #endregion Singleton

        /// <summary>
        /// This maintains an accurate chirp data count between ZoneStart events, otherwise
        /// the ClearChirp (use new chirp settings) data may not be updated with new chirp info.
        /// </summary>
        internal int ChirpCount { get; set; }
        internal int LastChirpCount { get; set; }
        internal bool ClearChirp { get; set; }


        internal double ChirpTime { get; set; }
        internal double OWChMinFreq { get; set; }
        internal double OWChMaxFreq { get; set; }
        /// <summary>
        /// When OWChLogFlag = 0, else OWChPtsPerDecade
        /// </summary>
        internal int OWChPoints { get; set; }
        /// <summary>
        /// When OWChLogFlag = 1, else OWChPoints
        /// </summary>
        internal int OWChPtsPerDecade { get; set; }
        /// <summary>
        /// Used when OWChLogFlag = 2
        /// </summary>
        internal double OWChIncrementRadS { get; set; }

        internal int OWChLogFlag { get; set; }

        internal int OWChSweepType { get; set; }

        internal bool OWChFFTMode { get; set; }
        internal bool OWChCalcFFT { get; set; }
        /// <summary>
        /// Combine FFT bins, if 0, don't combine bins
        /// </summary>
        internal int OWChCombineFFTbins { get; set; }

        internal double OWChBaselineStart { get; set; }
        internal double OWChBaselineEnd { get; set; }
        /// <summary>
        ///  Phase shift in degrees
        /// </summary>
        internal double OWChPhaseShift { get; set; }
        /// <summary>
        /// Percentage in [0,1]
        /// </summary>
        internal double OWChTaperPercentage { get; set; }
        /// <summary>
        /// A number in [0,1] corresponding to the fraction of maximum frequency that will define the end of the constant section
        /// </summary>
        internal double OWChMaxFrequencyFraction { get; set; }

        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
