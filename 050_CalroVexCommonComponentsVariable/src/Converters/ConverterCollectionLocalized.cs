/*
 * Holds name/description pairs for a set of converters as XML, with the serialized array written
 * as a "Converters" element of "Converter" items. ConverterCollection.UpdateText walks it by index
 * and Count and matches each entry to a converter by name.
 */
namespace CalroVex.CommonComponents.Variables.Converters
{
    #region using directives

    using System.Collections.Generic;
    using System.Xml.Serialization;

    #endregion

    public class ConverterCollectionLocalized
    {
        private List<ConverterLocalized> _converters = new List<ConverterLocalized>();

        /// <summary>
        /// Takes a snapshot: each description is the active-language text at construction time, so
        /// later changes to the converters are not reflected here.
        /// </summary>
        public ConverterCollectionLocalized(IEnumerable<Converter> converters)
        {
            foreach (Converter converter in converters)
            {
                _converters.Add(new ConverterLocalized(converter));
            }
        }

        public ConverterCollectionLocalized()
        {
        }

        /// <summary>
        /// Excluded from XML so that only the Variables array is serialized.
        /// </summary>
        [XmlIgnore]
        public ConverterLocalized this[int index]
        {
            get
            {
                return _converters[index];
            }
            set
            {
                _converters[index] = value;
            }
        }

        [XmlIgnore]
        public int Count
        {
            get
            {
                return _converters.Count;
            }
        }

        [XmlArray("Converters")]
        [XmlArrayItem("Converter")]
        public ConverterLocalized[] Variables
        {
            // Returns a new array on each call, so replacing slots in it leaves the list
            // unchanged.
            get
            {
                return _converters.ToArray();
            }
            // Copies the incoming array into a fresh list; this is how deserialized entries are
            // stored.
            set
            {
                _converters = new List<ConverterLocalized>(value);
            }
        }

        public override string ToString()
        {
            return "ConverterCollectionLocalized contains " + this.Count.ToString() + " converters.";
        }
    }
}
