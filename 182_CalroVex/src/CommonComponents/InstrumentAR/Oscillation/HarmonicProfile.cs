using System.Collections.Generic;
using System.Text;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.CommonStep;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>
    /// A profile of the harmonics of the current oscillatory step
    /// </summary>
    internal class HarmonicProfile
    {
        /// <summary>
        /// Built from the step's parameters once, in the constructor; a later change to the step's
        /// harmonic settings only shows up after GetHarmonicList is called again.
        /// </summary>
        private readonly OscillationStep _step;
        private List<int> _harmonics;

        public HarmonicProfile(OscillationStep step)
        {
            _step = step;
            // Must run after _step is set, because building the list reads the step's harmonic
            // parameters and Count reads the list this creates.
            GetHarmonicList();
        }

        /// <summary>
        /// Holds the index into the harmonic ratio array of the first 'real' harmonic.
        /// </summary>
        /// <remarks>
        /// The TRIOS controller never includes the baseline in the calculation of
        /// non-zero harmonic amplitudes, relative to the first harmonic.
        /// </remarks>
        public const int HarmonicIndexOffset = 2;

        /// <summary>
        /// The ratio to use for the one harmonic of interest for the analysis-only option
        /// </summary>
        private const double HarmonicAnalysisRatio = 1e-20;

        /// <summary>
        /// The number of harmonics available for analysis only
        /// </summary>
        /// <remarks>
        /// There is an extra harmonic available because of how the TRIOS controller counts the
        /// baseline when calculating the harmonic ratios.
        /// </remarks>
        public const int HarmonicAnalysisHarmonicCount = 9;

        public bool StoreHarmonicsToSeparateZones
        {
            // Read from the step on every access, so it reflects the current procedure parameters
            // rather than a value captured at construction.
            get { return Step.GetBoolParameter(ARScalarIds.ARProcedureStoreHarmonicsSeparateZones); }
        }

        public bool HarmonicsSelected
        {
            get { return Step.GetBoolParameter(RheologyScalarIds.ProcedureShowHarmonics); }
        }

        public bool HarmonicAnalysisOnly
        {
            // A value of 1 selects analysis-only mode; any other value, including 0, is treated as
            // ratio mode here.
            get { return Step.GetIntParameter(ARScalarIds.ARProcedureHarmonicRatioOrAnalysis) == 1; }
        }

        /// <summary>
        /// Gets the number of non-zero harmonics to use.
        /// </summary>
        public int Count
        {
            // Only non-zero entries are counted, so this is usually smaller than MaxHarmonic; it
            // is 0 when harmonics are unsupported or not selected.
            get { return _harmonics.Count; }
        }

        /// <summary>
        /// Gets the step that uses the harmonics.
        /// </summary>
        protected OscillationStep Step
        {
            get { return _step; }
        }

        /// <summary>
        /// Gets the maximum number of harmonics for the current instrument.
        /// </summary>
        public int MaxHarmonic
        {
            // In analysis-only mode the limit is the fixed HarmonicAnalysisHarmonicCount, whatever
            // the instrument reports.
            get
            {
                // the instrument is the source of truth IF we're not doing a harmonic analysis
                return HarmonicAnalysisOnly
                    ? HarmonicAnalysisHarmonicCount
                    : Step.Instrument.MaxHarmonic;
            }
        }

        /// <summary>
        /// Gets the 1-relative harmonic number that goes with the specified
        /// non-zero harmonic number.
        /// </summary>
        /// <param name="index">The 0-relative index into the non-zero harmonic list.</param>
        /// <seealso cref="Count"/>
        public int GetNonZeroHarmonicNumber(int index)
        {
            // No bounds check here; an index at or beyond Count throws from the list. The value
            // returned is 2-relative, starting at 2.
            return _harmonics[index];
        }

        /// <summary>
        /// Gets the ratio that goes with the specified non-zero harmonic number.
        /// </summary>
        /// <param name="index">The 0-relative index into the non-zero harmonic list.</param>
        /// <seealso cref="Count"/>
        public double GetNonZeroHarmonicRatio(int index)
        {
            // default should be 1 (which means it's the fundamental)
            double result = 1;

            // An index at or beyond Count falls through and returns 1, the fundamental's ratio,
            // instead of throwing.
            if (index < Count)
            {
                // there's a significant difference between the two harmonic cases
                if (HarmonicAnalysisOnly)
                {
                    // if we're in HA mode, then we have the one set value to adjust the data
                    result = HarmonicAnalysisRatio;
                }
                else
                {
                    // grab the ratio list
                    Scalar harmonics = Step.GetScalar(ARScalarIds.ARProcedureHarmonicRatio);
                    // Stored harmonic numbers are 2-relative, so subtracting the offset gives back
                    // the array slot: harmonic number 3 reads ratio entry 1.
                    result = harmonics.GetDouble(_harmonics[index] - HarmonicIndexOffset);
                }
            }

            // Analysis-only mode always gives the same tiny ratio for every listed harmonic,
            // because those harmonics are analysed rather than driven.
            return result;
        }

        /// <summary>
        /// Gets the ratio of the specified harmonic (1-relative)
        /// to the fundamental of the specified frequency.
        /// </summary>
        /// <param name="index">The 0-relative index of the harmonic to test.</param>
        public double GetHarmonicRatio(int index)
        {
            // Use the list;
            Scalar harmonic = Step.GetScalar(HarmonicAnalysisOnly
                                                 ? ARScalarIds.ARProcedureHarmonicAnalysis
                                                 : ARScalarIds.ARProcedureHarmonicRatio);
            // The index is the raw array slot, not the 2-relative harmonic number. In
            // analysis-only mode the array holds checkbox flags read as doubles.
            return harmonic.GetDouble(index);
        }

        /// <summary>
        /// Clears the harmonic table on the current instrument.
        /// </summary>
        public ActualCommsError ClearHarmonicTable()
        {
            // Tell the instrument to clear the harmonic table. (We'll set the values if we've enabled harmonics)
            return Step.Instrument.SendCommsRequest("HCLEAR", CommsRequestFlags.LogCommunications);
        }

        /// <summary>
        /// Sets the harmonic table on the current instrument if we're enabling harmonics.
        /// </summary>
        /// <remarks>
        /// Leaving the table clear will disable harmonics.
        /// </remarks>
        public ActualCommsError SetHarmonicTable()
        {
            // Clear the instrument's harmonic ratio table
            ActualCommsError reason = ClearHarmonicTable();
            // was there an error?
            if (!reason.IsNoError)
            {
                // bail on it; return it back to the caller
                return reason;
            }

            // is the test able to do harmonics and we have harmonics enabled?
            if ((Step.SupportsHarmonics) && (HarmonicsSelected))
            {
                // are we in the normal mode or the harmonic analysis mode?
                return (!HarmonicAnalysisOnly)
                           ? SetHarmonicTableRatios()
                            // not in normal mode
                           : SetHarmonicTableAnalysisOnly();
            }
            // neither able to do nor have enabled
            return ActualCommsError.NoError;
        }

        /// <summary>
        /// Set the harmonic ratio table (HRATIO)
        /// </summary>
        /// <remarks>
        /// This function will build the command for the TRIOS
        /// controller to use. The controller requires the harmonic
        /// number (with a 2-offset):
        ///   harmonic 2 (33%), command would be HRATIO 2 0.33
        /// </remarks>
        public ActualCommsError SetHarmonicTableRatios()
        {
            // assume all is well until it fails
            ActualCommsError reason = ActualCommsError.NoError;

            // One request object is reused for every HRATIO line; each Request call sends the
            // string it is given.
            CommsRequest request = new CommsRequest(string.Empty, CommsRequestFlags.LogCommunications, Step.Instrument);

            // get the matrix of harmonics requested
            Scalar harmonics = Step.GetScalar(ARScalarIds.ARProcedureHarmonicRatio);

            // walk the list of harmonics, to add each to the table
            // skip 0-ratio harmonics, and stop at the end of the array
            for (int harmonicNumber = 0;
                    harmonicNumber < harmonics.Count
                    && harmonicNumber < MaxHarmonic;
                    harmonicNumber++)
            {
                // a convenience variable
                double ratioOfHarmonic = harmonics.GetDouble(harmonicNumber);
                // test if the ratio of harmonic is greater than 0, indicating we need to add it to the table
                if (ratioOfHarmonic > 0)
                {
                    // OK
                    // Construct the command
                    StringBuilder message = new StringBuilder();

                    // Add the header
                    message.Append("HRATIO ");

                    // Add the 2 relative harmonic filter number
                    CommsRequest.AppendValueForComms(harmonicNumber + 2, ' ', message);

                    // Add the ratio
                    CommsRequest.AppendValueForComms(ratioOfHarmonic, message);

                    // send it to the instrument
                    reason = request.Request(message.ToString());

                    // test for a problem to prevent further errors
                    if (!reason.IsNoError)
                    {
                        // something happened, stop processing
                        break;
                    }
                }
            }

            // return the result from our call
            return reason;
        }

        /// <summary>
        /// Set the Harmonic Analysis settings for the instrument.
        /// </summary>
        /// <remarks>
        /// This function provides a custom requestor to
        /// create custom HRATIO commands for the instrument.
        /// </remarks>
        public ActualCommsError SetHarmonicTableAnalysisOnly()
        {
            // If no ratio is positive, no command is sent and NoError is returned, leaving the
            // table empty as HCLEAR left it.
            ActualCommsError reason = ActualCommsError.NoError;

            // The request starts with an empty command; each HRATIO string is passed to Request
            // inside the loop.
            CommsRequest request = new CommsRequest(string.Empty, CommsRequestFlags.LogCommunications, Step.Instrument);

            // get the matrix of checkboxes
            Scalar harmonics = Step.GetScalar(ARScalarIds.ARProcedureHarmonicAnalysis);

            // walk the list to find the checkboxes that are checked
            // NOTE: The ARProcedureHarmonicAnalysis array will never hold more items
            //       than the actual array of harmonics chosen.
            string ratioToUse = CommsRequest.FormatValueForComms(HarmonicAnalysisRatio);
            // Stops at whichever is smaller, the analysis array length or MaxHarmonic, which is 9
            // in this mode.
            for (int harmonicNumber = 0;
                    harmonicNumber < harmonics.Count
                    && harmonicNumber < MaxHarmonic;
                    harmonicNumber++)
            {
                // Each checked box sends HRATIO with the fixed analysis ratio. Slot 0 becomes
                // filter number 2, so slot 3 sends "HRATIO 5 <ratio>".
                if (harmonics.GetBool(harmonicNumber))
                {
                    // Construct the HRATIO command for the specified harmonic number
                    StringBuilder message = new StringBuilder();

                    // Add the header
                    message.Append("HRATIO ");

                    // Add the 2 relative harmonic filter number
                    CommsRequest.AppendValueForComms(harmonicNumber + 2, ' ', message);

                    // just add the magic number we use for HA analysis
                    message.Append(ratioToUse);

                    // send it to the instrument
                    reason = request.Request(message.ToString());

                    // stop attempting to set any more harmonic commands once the response fails
                    if (!reason.IsNoError)
                    {
                        // something happened, stop processing
                        break;
                    }
                }
            }

            // On failure this holds the first error, and later harmonics are left unset on the
            // instrument.
            return reason;
        }

        /// <summary>
        /// Stores an ordered list of harmonic numbers and their ratios
        /// into the non-zero harmonic arrays.
        /// </summary>
        public void GetHarmonicList()
        {
            // clear the array
            _harmonics = new List<int>();

            // the test must be able to do harmonics
            // and they must be enabled
            if ((Step.SupportsHarmonics) && (HarmonicsSelected))
            {
                // grab the proper harmonic set
                Scalar harmonics = Step.GetScalar(HarmonicAnalysisOnly
                                                      ? ARScalarIds.ARProcedureHarmonicAnalysis
                                                      : ARScalarIds.ARProcedureHarmonicRatio);

                // collect each non-zero harmonic
                for (int i = 0; (i < harmonics.Count) && (i < MaxHarmonic); i++)
                {
                    // In analysis-only mode the array holds checkbox flags, so a checked box reads
                    // as a positive value and is kept.
                    double ratio = harmonics.GetDouble(i);
                    // Zero or negative ratios are left out, so the list stays in ascending order
                    // with gaps where harmonics are unused.
                    if (ratio > 0)
                    {
                        // add an index. NOTE!! This index is 2-relative! (i.e. starts at 2, is seamlessly sequential)
                        _harmonics.Add(i + HarmonicIndexOffset);
                    }
                }
            }
        }

        /// <summary>
        /// If harmonics are selected, returns the sum of the amplitude multipliers.
        /// This is specified as the total percentage multiplication of the sine wave.
        /// Effectively, it should be (1 + sum of the selected (2nd, 3rd, etc.) harmonics)
        /// If harmonics are not selected, it will return a single harmonic, or 1.0
        /// </summary>
        /// <returns></returns>
        public double GetTotalMultiplier()
        {
            // this is, IF NOT RATIO OR ANALYSIS (i.e. Harmonic Ratio or Ratio Analysis), 1 + sum of all ratios
            // OTHERWISE 1 + SUM() IN SWEEP LIST
            // this overall ratio is NOT going to affect the calculated data (this is a percentage of the
            //          control setting.)
            double ratioSum = 1;

            // we don't need to do this if harmonics aren't supported or enabled
            if ((Step.SupportsHarmonics) && (HarmonicsSelected))
            {
                // if we're NOT doing a harmonic analysis, then we need to calculate the sum
                if (Step.GetIntParameter(ARScalarIds.ARProcedureHarmonicRatioOrAnalysis) == 0)
                {
                    // grab the list of ratios
                    Scalar ratios = Step.GetScalar(ARScalarIds.ARProcedureHarmonicRatio);

                    // add each ratio in turn to the total sum
                    for (int i = 0; (i < ratios.Count) && (i < MaxHarmonic); i++)
                    {
                        // Negative ratios are ignored here, the same way SetHarmonicTableRatios
                        // skips them.
                        double ratio = ratios.GetDouble(i);
                        if (ratio > 0)
                        {
                            // Example: ratios 0.33 and 0.1 give 1 + 0.33 + 0.1 = 1.43. The
                            // starting value of 1 stands for the fundamental.
                            ratioSum += ratio;
                        }
                    }
                }
            }

            // Sum + 1
            return ratioSum;
        }
    }
}
