using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Oscillation
{
    /// <summary>Manager class for the oscillation raw maps data.</summary>
    internal class OscillatoryMapComms : CommsRequest
    {
        /// <summary>Parameter based constructor.</summary>
        /// <param name="instrument">The AR instrument object to use for the check.</param>
        public OscillatoryMapComms(ArInstrument instrument) : base(instrument)
        {
            Command = "EXTOSCRAW";
        }

        /// <summary>A protected constructor used for derivation and testing purposes.</summary>
        protected OscillatoryMapComms()
        {
        }

        /// <summary>Method to read the elastic storage and viscous loss data.</summary>
        /// <param name="stiffness">The stiffness.</param>
        /// <param name="damping">The damping.</param>
        /// <returns>An ActualCommsError object with any actual error information details.</returns>
        public ActualCommsError ReadData(out double stiffness, out double damping)
        {
            // Find the correct result
            ArCommsErrorCode errorCode = ArCommsErrorCode.InvalidReply;
            string[] values = SplitReply(0);
            stiffness = double.NaN;
            damping = double.NaN;
            // Needs at least seven fields; fields 5 and 6 carry stiffness and damping, and both
            // stay NaN unless each parses.
            if (values.Length >= 7)
            {
                // Element 5 is the stiffness
                if (TryParse(values[5], out stiffness))
                {
                    // Element 6 is the damping
                    if (TryParse(values[6], out damping))
                    {
                        // All data is correct
                        errorCode = ArCommsErrorCode.None;
                    }
                }
            }

            // On failure the raw reply is put in the error so the unexpected text can be seen.
            return errorCode == ArCommsErrorCode.None ? ActualCommsError.NoError : new ActualCommsError(errorCode, GetReply(0), Command);
        }
    }
}
