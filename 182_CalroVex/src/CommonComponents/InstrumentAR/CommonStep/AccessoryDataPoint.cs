using System;
using CalroVex.CommonComponents.InstrumentAR.Flow;
using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.CommonStep
{
    /// <summary>
    /// Class for accessory data output information.
    /// </summary>
    internal class AccessoryDataPoint : IArBlockData
    {
        /// <summary>
        /// Set once the configure message has been sent; nothing in this class reads it back.
        /// </summary>
        private bool ConfigurationSent { get; set; }

        public AccessoryDataPoint(ProcedureStep step,ArInstrument instrument)
        {
            Step = step;
            Instrument = instrument;
            // The flags are read once here to decide whether a request object exists, while
            // DataFlags below reads them fresh from the step on every call.
            DataConfigureSettings settings = step.AccessoryDataConfigurationOnly;
            if (settings != DataConfigureSettings.None)
            {
                // A request is created only when some accessory data is configured; with None
                // every later call turns into a no-op that returns NoError or 0.
                GtRampRequest = new GtRampRequest(CommsRequestFlags.Immediate, instrument)
                {
                    DataFlags = settings
                };
            }
        }

        /// <summary>
        /// Point count of values.
        /// </summary>
        public int StandardValuesCount { get { return 0; } } // accessory data configuration never uses standard values directly

        /// <summary>
        /// Gets the number of values per standard values.
        /// </summary>
        public int Count
        {
            // The value count comes from the live flags on the step, so it can differ from the
            // flags the cached request was built with.
            get { return ProcedureStep.CountConfigurationValues(DataFlags); }
        }

        /// <summary>
        /// Gets the data configuration flags.
        /// </summary>
        public DataConfigureSettings DataFlags
        {
            get
            {
                return Step.AccessoryDataConfigurationOnly;
            }
        }

        /// <summary>
        /// Step to which this block is assigned.
        /// </summary>
        public ProcedureStep Step { get; set; }

        /// <summary>
        /// Instrument object used for this data block request.
        /// </summary>
        public ArInstrument Instrument { get; set; }

        /// <summary>
        /// Cached version of GtRampRequest set up on the instrument.
        /// </summary>
        private GtRampRequest GtRampRequest { get; set; }

        /// <summary>
        /// Sends a request to the instrument to setup this data block as configured.
        /// </summary>
        /// <returns>Result of the initial values request.</returns>
        public virtual ActualCommsError SendInitialValues()
        {
            if (GtRampRequest != null)
            {
                ConfigurationSent = true;
                // The configure message is sent from the current DataFlags, not from the flags
                // stored on GtRampRequest.
                return ProcedureStep.SendDataConfigureMessage(DataFlags,Instrument);
            }
            
            return ActualCommsError.NoError; // nothing to send here
        }

        /// <summary>
        /// Requests the values from the instrument for this data block.
        /// </summary>
        /// <returns><see cref="ActualCommsError"/> indicating whether the procedure completed successfully.</returns>
        public ActualCommsError Request()
        {
            ActualCommsError error = ActualCommsError.NoError; // nothing to request here
            if (GtRampRequest != null)
            {
                error = GtRampRequest.Request();
            }
            return error;
        }

        /// <summary>
        /// Gets the value out of the configure request if this request exists, if not returns 0.
        /// </summary>
        /// <param name="index">Index of the value to return.</param>
        /// <returns>The requested value, or 0 if there is no configure request.</returns>
        public double GetValue(int index)
        {
            if (GtRampRequest!=null)
            {
                // The index is passed straight through to the request without a range check
                // against Count.
                return GtRampRequest.GetValue(index);
            }
            // Without a request every index reads as 0.0, so callers cannot tell missing data from
            // a real zero.
            return 0.0;
        }
    }
}
