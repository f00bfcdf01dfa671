using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Ls1EventArgs
{
    /// <summary>
    /// Event Args passed to UI The delegate for the LS1 Data Reduction event
    /// </summary>
    public class ReductionEventArgs : EventArgs
    {
        /// <summary>
        /// Cycles To Retain At The Beginning
        /// </summary>
        public int CyclesRetainedAtBeginning                 { get; set; }
        /// <summary>
        /// Cycles To Retain At The End
        /// </summary>
        public int CyclesRetainedAtEnd                       { get; set; }
        /// <summary>
        /// Whether Or Not Linear Sampling Will Be Used
        /// </summary>
        public bool IsUsingLinearSampling                    { get; set; }
        /// <summary>
        /// Linear Sampling Numerator
        /// </summary>
        public int  LinearSamplingNumerator                  { get; set; }
        /// <summary>
        /// Linear Sampling Denominator
        /// </summary>
        public int  LinearSamplingDenominator                { get; set; }
        /// <summary>
        /// Whether Or Not Log Sampling Will Be Used
        /// </summary>
        public bool IsUsingLogSampling                       { get; set; }
        /// <summary>
        /// Lo Sampling Cycles Retained Per Decade
        /// </summary>
        public int  LogSamplingCyclesRetainedPerDecade       { get; set; }
        /// <summary>
        /// Whether Or Not To Export The Reduced File To CSV
        /// </summary>
        public bool IsExportingReducedFileToCSV              { get; set; }

        /// <summary>
        /// Empty Constructor
        /// </summary>
        public ReductionEventArgs() {}

        /// <summary>
        /// Constructor with All Parameters Defined
        /// </summary>
        /// <param name="cyclesRetainedAtBeginning">Cycles To Retain At The Beginning</param>
        /// <param name="cyclesRetainedAtEnd">Cycles To Retain At The End</param>
        /// <param name="isUsingLinearSampling">Whether Or Not Linear Sampling Will Be Used</param>
        /// <param name="linearSamplingNumerator">Linear Sampling Numerator</param>
        /// <param name="linearSamplingDenominator">Linear Sampling Denominator</param>
        /// <param name="isUsingLogSampling">Whether Or Not Log Sampling Will Be Used</param>
        /// <param name="logSamplingCyclesRetainedPerDecade">Lo Sampling Cycles Retained Per Decade</param>
        /// <param name="isExportingReducedFileToCSV">Whether Or Not To Export The Reduced File To CSV</param>
        public ReductionEventArgs(
            int cyclesRetainedAtBeginning,
            int cyclesRetainedAtEnd,
            bool isUsingLinearSampling,
            int linearSamplingNumerator,
            int linearSamplingDenominator,
            bool isUsingLogSampling,
            int logSamplingCyclesRetainedPerDecade,
            bool isExportingReducedFileToCSV)
        {
            // The values are stored without checks. A denominator of zero, or negative cycle
            // counts, are passed on to handlers unchanged.
            CyclesRetainedAtBeginning = cyclesRetainedAtBeginning;
            CyclesRetainedAtEnd = cyclesRetainedAtEnd;
            IsUsingLinearSampling = isUsingLinearSampling;
            LinearSamplingNumerator = linearSamplingNumerator;
            LinearSamplingDenominator = linearSamplingDenominator;
            IsUsingLogSampling = isUsingLogSampling;
            LogSamplingCyclesRetainedPerDecade = logSamplingCyclesRetainedPerDecade;
            // The properties keep public setters, so handlers can still change these values after
            // construction.
            IsExportingReducedFileToCSV = isExportingReducedFileToCSV;
        }
    }
    /// <summary>
    /// The delegate passed to LS1 File Reducer indicating the status of the reduction process.
    /// </summary>
    public class ReductionStatusEventArgs : EventArgs
    {
        /// <summary>
        /// Empty Constructor
        /// </summary>
        public ReductionStatusEventArgs() { }
    }

}
