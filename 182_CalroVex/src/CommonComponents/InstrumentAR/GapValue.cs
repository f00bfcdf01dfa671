namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Gap value containing gap value and gap for conversion since instrument will mangle the gap value.
    /// </summary>
    public struct GapValue
    {
        /// <summary>
        /// Invalid gap indicating gap corresponding to region not read
        /// </summary>
        public static readonly GapValue InvalidGap = new GapValue(double.NaN);

        private double _instrumentGap;
        private double _gapForConversion;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="instrumentGap">Gap</param>
        public GapValue(double instrumentGap)
        {
            // Both fields start equal; the conversion gap only diverges once a caller sets it
            // after an invalid reading.
            _instrumentGap = instrumentGap;
            _gapForConversion = instrumentGap;
        }
        
        /// <summary>
        /// Gap returned by the instrument.  Instrument will return invalid gap if not recalibrated in 5 minutes
        /// </summary>
        public double InstrumentGap
        {
            get { return _instrumentGap; }
            set { _instrumentGap = value; }
        }

        /// <summary>
        /// Gap that should be used for stress calculation of SAOS conversion number.  InstrumentGap is not valid will
        /// return the last valid reported gap.
        /// </summary>
        public double GapForConversion
        {
            get { return _gapForConversion; }
            set { _gapForConversion = value; }
        }

        /// <summary>
        /// If NaN is returned the gap is not valid
        /// </summary>
        public bool IsGapValid
        {
            // Validity depends only on the instrument gap, so GapForConversion can still hold a
            // usable value while this is false.
            get { return !double.IsNaN(_instrumentGap); }
        }

        /// <summary>
        /// ToString to help with logging debugging
        /// </summary>
        /// <returns>Gap value as a string</returns>
        public override string ToString()
        {
            // The InvalidGap instance prints as NaN for both gaps, e.g. "GapValue - Valid False,
            // gap NaN gap for conversion NaN".
            return string.Format("GapValue - Valid {0}, gap {1} gap for conversion {2}", this.IsGapValid, this.InstrumentGap, this.GapForConversion);
        }
    }
}
