using System;

namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    /// <summary>
    /// Class that holds autotune data
    /// </summary>
    public class AutoTuneData
    {
        /// <summary>
        /// Maximum feed Back Channels For Any Motor In ECM Right Now
        /// </summary>
        public const UInt32 MaxFeedBackChannels = 8;

        /// <summary>
        /// Display Precision
        /// </summary>
        public int DisplayPrecision { get; }

        /// <summary>
        /// Display Digits
        /// </summary>
        public int DisplayDigits { get; }

        /// <summary>
        /// Feed Back Channel A
        /// </summary>
        public int FeedbackAChannel { get; }

        /// <summary>
        /// Sample Rate
        /// </summary>
        public int SampleRate { get; }

        /// <summary>
        /// Differential Coefficient
        /// </summary>
        public int DTermP { get; }

        /// <summary>
        /// Propotional Integral Coefficient
        /// </summary>
        public int PiTermP { get; }

        /// <summary>
        /// Low Pass Filter
        /// </summary>
        public int Lpf { get; }

        /// <summary>
        /// Feedback Full Scale Channel Values
        /// </summary>
        public double[] FeedbackFullScale { get; }

        /// <summary>
        /// Motor Type
        /// </summary>
        public int MotorType { get; }

        /// <summary>
        /// Wave Type
        /// </summary>
        public int WaveType { get; }

        /// <summary>
        /// Wave Mean Value
        /// </summary>
        public double WaveMean { get; }

        /// <summary>
        /// Wave Amplitude
        /// </summary>
        public double WaveAmplitude { get; }

        /// <summary>
        /// Wave Frequency
        /// </summary>
        public double WaveFrequency { get; }

        /// <summary>
        /// Count For Frequency Sweep Values
        /// </summary>
        public int FrequencySweepCount { get; }

        /// <summary>
        /// The Freqency Sweeps
        /// </summary>
        public double[] SweepFrequencies { get; }

        /// <summary>
        /// Constructor that takes all settings
        /// </summary>
        /// <param name="displayPrecision">The display precision</param>
        /// <param name="displayDigits">The display digits</param>
        /// <param name="feedbackAChannel">The feedback channel</param>
        /// <param name="sampleRate">The sample rate</param>
        /// <param name="dTermP">The DTerm P value</param>
        /// <param name="piTermP">The PI term p value</param>
        /// <param name="lpf">The LPF value</param>
        /// <param name="feedbackFullScale">The feedback full scale value</param>
        /// <param name="motorType">The motor type</param>
        /// <param name="waveType">The wave type</param>
        /// <param name="waveMean">The wave mean value</param>
        /// <param name="waveAmplitude">The wave amplitude</param>
        /// <param name="waveFrequency">The wave frequency</param>
        /// <param name="frequencySweepCount">The count of frequency sweep values</param>
        /// <param name="sweepFrequencies">The sweep frequencies</param>
        public AutoTuneData(
                          int displayPrecision,
                          int displayDigits,
                          int feedbackAChannel,
                          int sampleRate,
                          int dTermP,
                          int piTermP,
                          int lpf,
                          double[] feedbackFullScale,
                          int motorType,
                          int waveType,
                          double waveMean,
                          double waveAmplitude,
                          double waveFrequency,
                          int frequencySweepCount,
                          double[] sweepFrequencies)
        {
            // Only the two array arguments are null-checked. Every scalar is stored as given.
            DisplayPrecision = displayPrecision;
            DisplayDigits = displayDigits;
            FeedbackAChannel = feedbackAChannel;
            SampleRate = sampleRate;
            DTermP = dTermP;
            PiTermP = piTermP;
            Lpf = lpf;
            // The array reference is stored, not copied, so later changes to the caller's array
            // show up through this property.
            FeedbackFullScale = feedbackFullScale ?? throw new ArgumentNullException(nameof(feedbackFullScale));
            MotorType = motorType;
            WaveType = waveType;
            WaveMean = waveMean;
            WaveAmplitude = waveAmplitude;
            WaveFrequency = waveFrequency;
            // The count is stored separately from the array and is not checked against
            // SweepFrequencies.Length. Consumers should not assume the two agree.
            FrequencySweepCount = frequencySweepCount;
            // Throws ArgumentNullException for a null sweep array, even when the count is zero.
            // Pass an empty array instead.
            SweepFrequencies = sweepFrequencies ?? throw new ArgumentNullException(nameof(sweepFrequencies));
        }
    }
    /// <summary>
    /// Class that hold auto tuning parameters
    /// </summary>
    public class AutoTuningSetup
    {
        /// <summary>
        /// Constructor to set auto tuning parameters
        /// </summary>
        /// <param name="tuneIQ4">IQ4 value</param>
        /// <param name="tuneIQ5">IQ5 value</param>
        /// <param name="tuneIQ6">IQ6 value</param>
        public AutoTuningSetup(double tuneIQ4, double tuneIQ5, double tuneIQ6)
        {
            // Stored unchecked. All three values are read-only after construction.
            TuneIQ4 = tuneIQ4;
            TuneIQ5 = tuneIQ5;
            TuneIQ6 = tuneIQ6;
        }

        /// <summary>
        /// Gets IQ4 Data
        /// </summary>
        /// <value>value</value>
        public double TuneIQ4 { get; }

        /// <summary>
        /// Gets IQ5 Data
        /// </summary>
        /// <value>value</value>
        public double TuneIQ5 { get; }

        /// <summary>
        /// Gets IQ6 Data
        /// </summary>
        /// <value>value</value>
        public double TuneIQ6 { get; }
    }
}
