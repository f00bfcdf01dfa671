/*
 * Holds two static string-keyed DictionarySr tables shared across the process, one with string
 * values and one with INSTRUMENT_DATA values. Each setter swaps the whole table, so code holding
 * the old reference keeps the old table.
 */
namespace QuadaRio
{
    public class InstInfo
    {
        private static DictionarySr<string, string> ipSerialNoLookup = new DictionarySr<string, string>();
        public static DictionarySr<string, string> IpSerialNoLookup
        {
            get { return ipSerialNoLookup; }
            set { ipSerialNoLookup = value; }
        }

        private static DictionarySr<string, INSTRUMENT_DATA> serialNoInstDataLookup = new DictionarySr<string, INSTRUMENT_DATA>();
        public static DictionarySr<string, INSTRUMENT_DATA> SerialNoInstDataLookup 
        { 
            get { return serialNoInstDataLookup; }
            set { serialNoInstDataLookup = value; }
        }
    }
}
