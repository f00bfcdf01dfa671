namespace CalroVex.CommonComponents.Variables.Converters
{
    /// <summary>
    /// Contains the converter metadata for one converter
    /// We can hold the converter itself, and little bits of data codes.
    /// Conversion type.
    /// </summary> 
    public class ConverterData
    {
        /// <summary>
        /// Holds the converter
        /// </summary>
        IConverter _converter;

        public ConverterData()
        {
            // -1 marks the key as unset, and IsDefinedConverter treats such data as undefined.
            ConverterTypeKey = -1;
        }

        public ConverterData(string converterType, int key, ConversionType conversionType)
        {
            ConverterType = converterType;
            ConverterTypeKey = key;
            ConversionType = conversionType;
        }

        public ConverterData(ConverterData source)
        {
            ConverterType = source.ConverterType;
            ConverterTypeKey = source.ConverterTypeKey;
            ConversionType = source.ConversionType;
            // The converter reference is shared with the source, not cloned.
            Converter = source.Converter;
        }

        /// <summary>
        /// Holds the name of the converter
        /// </summary>
        public string ConverterType { get; private set; }

        /// <summary>
        /// Key for Specific converter type.  This value contains the index into the converter.
        /// </summary>
        public int ConverterTypeKey { get; private set; }

        /// <summary>
        /// Gets/Sets the ConversionType
        /// </summary>
        public ConversionType ConversionType { get; set; }

        /// <summary>
        /// Gets/Sets the IConverter
        /// </summary>
        public IConverter Converter
        {
            set
            {
                _converter = value;
            }
            get
            {
                return _converter;
            }
        }

        /// <summary>
        /// Indicates whether this converter is a <see cref="Converter"/> other than Unknown or Raw.
        /// </summary>
        public bool IsDefinedConverter
        {
            get
            {
                // Both conditions are required: a valid key and a converter that is attached.
                return (ConverterTypeKey >= 0) && (Converter != null);
            }
        }

        /// <summary>
        /// Quick Watch friendly representation.
        /// </summary>
        public override string ToString()
        {
            return $"Type={ConverterType}, Key={ConverterTypeKey}, Conversion={ConversionType}";
        }
    }

}
