/*
 * Holds the common waveform header values plus at most one type-specific setup section, kept in a
 * single object field. Each public constructor ties a section kind to its wave types. The periodic
 * and no-section constructors check the wave type given, while the Ramp, AD and Block constructors
 * set the type themselves, so the section and WaveType stay consistent. Callers read the section
 * through the TryGet methods, which test its runtime type. WaveformSetup is the immutable
 * periodic-waveform section.
 */
using System;
namespace CalroVex.Rheology.EvmeLio.ElectroForceData.Data
{
    public class WaveformData
    {
        /// <summary>
        /// Null when the no-section constructor was used; otherwise one of four setup objects, each
        /// checked non-null by its constructor.
        /// </summary>
        private readonly object section;

        /// <summary>
        /// Accepts only wave types numbered 7 or above, other than AD; for example, a value of 3
        /// throws ArgumentException.
        /// </summary>
        public WaveformData(WaveType waveType, int displayPrecision, int displayDigits, int moverId, int controlChannel,
            int orientation) : this(displayPrecision, displayDigits, AssertNonSectionType(waveType), moverId,
            controlChannel, orientation)
        {
        }

        /// <summary>
        /// The type check runs inside the chained call, so an invalid type throws before any
        /// property is set; only Sine, Constant, Triangle, Stability and Square may carry a
        /// WaveformSetup.
        /// </summary>
        public WaveformData(WaveType waveType, int displayPrecision, int displayDigits, int moverId, int controlChannel,
            int orientation, WaveformSetup waveformSetup) : this(displayPrecision, displayDigits,
            AssertWaveformType(waveType), moverId, controlChannel, orientation)
        {
            section = waveformSetup ?? throw new ArgumentNullException("waveformSetup");
        }

        public WaveformData(int displayPrecision, int displayDigits, int moverId, int controlChannel, int orientation,
            RampSetup rampSetup) : this(displayPrecision, displayDigits, WaveType.Ramp, moverId, controlChannel, orientation)
        {
            section = rampSetup ?? throw new ArgumentNullException("rampSetup");
        }

        public WaveformData(int displayPrecision, int displayDigits, int moverId, int controlChannel, int orientation,
            ADSetup adSetup) : this(displayPrecision, displayDigits, WaveType.AD, moverId, controlChannel, orientation)
        {
            section = adSetup ?? throw new ArgumentNullException("adSetup");
        }

        public WaveformData(int displayPrecision, int displayDigits, int moverId, int controlChannel, int orientation,
            BlockSetup blockSetup) : this(displayPrecision, displayDigits, WaveType.Block, moverId, controlChannel,
            orientation)
        {
            section = blockSetup ?? throw new ArgumentNullException("blockSetup");
        }

        /// <summary>
        /// Shared by every public constructor; it stores only the header and leaves the section to
        /// the calling constructor.
        /// </summary>
        private WaveformData(int displayPrecision, int displayDigits, WaveType waveType, int moverId,
            int controlChannel, int orientation)
        {
            DisplayPrecision = displayPrecision;
            DisplayDigits = displayDigits;
            WaveType = waveType;
            MoverId = moverId;
            ControlChannel = controlChannel;
            Orientation = orientation;
        }

        public int DisplayPrecision { get; }
        public int DisplayDigits { get; }
        public WaveType WaveType { get; }
        public int MoverId { get; }
        public int ControlChannel { get; }
        public int Orientation { get; }

        /// <summary>
        /// Maps the raw channel number: 1 is Disp, 2 is Load, and any other value, including 0 or a
        /// negative, is Undefined.
        /// </summary>
        public ControlChannelType ControlChannelType
        {
            get
            {
                switch (ControlChannel)
                {
                    case 1: return ControlChannelType.Disp;
                    case 2: return ControlChannelType.Load;
                }

                return ControlChannelType.Undefined;
            }
        }

        /// <summary>
        /// Each TryGet works the same way: a pattern match on the stored section returns true with
        /// the typed object, and on a different type or no section it returns false with null.
        /// </summary>
        public bool TryGetWaveformSetup(out WaveformSetup waveformSetup)
        {
            if (section is WaveformSetup setup)
            {
                waveformSetup = setup;
                return true;
            }

            waveformSetup = null;
            return false;
        }

        public bool TryGetRampSetup(out RampSetup rampSetup)
        {
            if (section is RampSetup setup)
            {
                rampSetup = setup;
                return true;
            }

            rampSetup = null;
            return false;
        }

        public bool TryGetADSetup(out ADSetup adSetup)
        {
            if (section is ADSetup setup)
            {
                adSetup = setup;
                return true;
            }

            adSetup = null;
            return false;
        }

        public bool TryGetBlockSetup(out BlockSetup blockSetup)
        {
            if (section is BlockSetup setup)
            {
                blockSetup = setup;
                return true;
            }

            blockSetup = null;
            return false;
        }

        private static WaveType AssertNonSectionType(WaveType waveType)
        {
            // The cast compares the numeric value with 7, so this check depends on the declared
            // numbers of WaveType.
            if ((int)waveType < 7 || waveType == WaveType.AD)
            {
                throw new ArgumentException("waveType");
            }

            return waveType;
        }

        private static WaveType AssertWaveformType(WaveType waveType)
        {
            // The allowed types are listed by name rather than by a numeric range, so adding a
            // WaveType value does not widen this check.
            if (waveType != WaveType.Sine && waveType != WaveType.Constant && waveType != WaveType.Triangle &&
                waveType != WaveType.Stability && waveType != WaveType.Square)
            {
                throw new ArgumentException("waveType");
            }

            return waveType;
        }
    }

    /// <summary>
    /// Read-only values of a periodic waveform section, set once in the constructor.
    /// </summary>
    public class WaveformSetup
    {
        public WaveformSetup(double level1, double level2, double frequency, int cycles, double startFrequency,
            double doneFrequency, double doneLevel)
        {
            Level1 = level1;
            Level2 = level2;
            Frequency = frequency;
            Cycles = cycles;
            StartFrequency = startFrequency;
            DoneFrequency = doneFrequency;
            DoneLevel = doneLevel;
        }

        public double Level1 { get; }
        public double Level2 { get; }
        public double Frequency { get; }
        public int Cycles { get; }
        public double StartFrequency { get; }
        public double DoneFrequency { get; }
        public double DoneLevel { get; }
    }
}
