using CalroVex.InstrumentARComms;

namespace CalroVex.CommonComponents.InstrumentAR.Options
{
    /// <summary>
    /// Special request to set gap zero mode and check. Since gap zero modes don't align with the
    /// instrument values, this internally sets the value properly.
    /// </summary>
    class GapZeroModeRequest : ScalarCommsRequest
    {
        public GapZeroModeRequest(
            string command, 
            CommsRequestFlags flags, 
            ArInstrument instrument,
            System.Guid scalarId, 
            General.ScalarBucket scalarBucket)
            : base(command, flags, instrument, scalarId, scalarBucket, 1)
        {
        }

        /// <summary>
        /// The instrument value 1 has no counterpart in this mapping: instrument 0 gives 0, 2 gives
        /// 1 and 3 gives 2, so both 1 and 2 convert to 1.
        /// </summary>
        public static int ToTriosValue(int value)
        {
            return value >= 2 ? value - 1 : value; 
        }

        /// <summary>
        /// The inverse of ToTriosValue for values of 0 and above: 0 gives 0 and 1 gives 2.
        /// </summary>
        public static int ToInstrumentValue(int value)
        {
            return value >= 1 ? value + 1 : value;
        }

        protected override int GetActualIntValue(int value)
        {
            // Values read back from the instrument are converted before being compared or stored.
            return ToTriosValue(value);
        }
    }
}
