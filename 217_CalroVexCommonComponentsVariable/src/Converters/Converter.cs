using System;
using System.Collections.Generic;
using System.Collections;
using System.Security;
using System.Diagnostics;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Globalization;
namespace CalroVex.CommonComponents.Variables.Converters
{
    /// <summary>
    /// This class is used to serialize and deserialize the Converters for the ConverterCollection.
    /// </summary>
    [XmlRoot("Converter")]
    public class ConverterLocalized
    {
        public ConverterLocalized() { }

        public ConverterLocalized(Converter converter)
        {
            Name = converter.Name;
            Description = converter.Description;
        }

        public ConverterLocalized(ConverterLocalized source)
        {
            Name = source.Name;
            Description = source.Description;
        }


        public string Name { get; set; }
        public string Description { get; set; }

        public override string ToString()
        {
            return "Name " + Name + " Description " + Description;
        }
    }

    /// <summary>
    /// This class is a generic collection of Converters
    /// </summary>
    public class ConverterCollection : CollectionBase
    {
        /// <summary>
        /// This property returns de-serialized converters at the given index.
        /// </summary>
        public IConverter this[int index]
        {
            get { return (IConverter)List[index]; }
            set { List[index] = value; }
        }

        /// <summary>
        /// This method returns the index of the newly added converter.  
        /// </summary>
        /// <param name="value"></param>
        /// <returns>The index of the newly added converter.</returns>
        public int Add(IConverter value)
        {
            return List.Add(value);
        }

        public int IndexOf(IConverter value)
        {
            return List.IndexOf(value);
        }

        public void Insert(int index, IConverter value)
        {
            List.Insert(index, value);
        }

        public void Remove(IConverter value)
        {
            List.Remove(value);
        }

        public bool Contains(IConverter value)
        {
            return List.Contains(value);
        }

        protected override void OnInsert(int index, object value)
        {
        }


        protected override void OnRemove(int index, object value)
        {
        }


        protected override void OnSet(int index, object oldValue, object newValue)
        {
        }

        protected override void OnValidate(object value)
        {
            // Every insert, set and remove through List is routed here, so the collection only
            // ever holds IConverter instances.
            if (!(value is IConverter))
            {
                throw new ArgumentException(String.Format(VariablesResources.ConverterFailure, "value must be of type IConverter."), "value");
            }
        }

        /// <summary>
        /// This method copies the converters of the collection to the given array.
        /// </summary>
        /// <param name="array">The array that receives the converters.</param>
        /// <param name="index">where in the array to place the first converter - use 0 to start at the 1st entry.</param>
        public void CopyTo(IConverter[] array, int index)
        {
            List.CopyTo(array, index);
        }
        
        /// <summary>
        /// Find a converter based on its Name
        /// </summary>
        /// <param name="name">The Name of a converter, not the description.</param>
        /// <returns>The converter or null if not found.</returns>
        public IConverter Find(string name)
        {
            // Matching ignores case using ordinal rules, so "Temp" and "TEMP" find the same
            // converter. When several names match, the first in list order wins.
            foreach (IConverter cnv in this)
            {
                if (String.Compare(cnv.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                    return cnv;
            }
            return null;
        }
        /// <summary>
        /// This method returns a text with the number of Converters in the colllection
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "ConverterCollection contains {0} entries.", Count);
        }

        internal void UpdateText(ConverterCollectionLocalized convertersText, string language)
        {
            try
            {
                for (int i = 0; i < convertersText.Count; i++)
                {
                    ConverterLocalized conLocalized = convertersText[i];
                    // Find returns an IConverter; entries that are not the concrete Converter type
                    // come back null here and are traced as not found instead of being updated.
                    Converter con = Find(conLocalized.Name) as Converter;
                    if (con != null)
                    {
                        con.UpdateText(conLocalized, language);
                    }
                    else
                    {
                        Trace.WriteLine("ConverterCollection.UpdateText Converter " + conLocalized.Name + " not found for language " + language);
                    }
                }
            }
            catch (Exception e)
            {
                // The failure is traced with the language and then rethrown, so a caller still
                // sees the exception; entries already updated before the failure stay updated.
                Trace.WriteLine("Failed to UpdateText in ConverterCollection for language " + language + "  " + e);
                throw;
            }
        }
    }   

    /// <summary>
    /// This class is a generic collection of Converters to Localize.
    /// </summary>
    public class ConverterCollectionLocalized
    {
        /// <summary>
        /// Only Name and Description are copied from each converter, giving the form used for XML
        /// translation files.
        /// </summary>
        public ConverterCollectionLocalized(IEnumerable<Converter> converters)
        {
             foreach(Converter var in converters)
            {
                _converters.Add(new ConverterLocalized(var));
            }
        }

        public ConverterCollectionLocalized() { }
    
        List<ConverterLocalized> _converters = new List<ConverterLocalized>();

        [XmlIgnore]
        public ConverterLocalized this[int index]
        {
            get { return _converters[index]; }
            set { _converters[index] = value; }
        }

        [XmlIgnore]
        public int Count
        {
            get { return _converters.Count; }
        }

        /// <summary>
        /// This property required for XMLSerialization to return an array of objects stored in the super class List 
        /// instead of the object itself.  Use of XmlArray and XmlArrayItem casues the outer
        /// tags to be supressed.  By adding the XML property here, we can use this property 
        /// without polluing the base classes with XmlArray or XmlArrayItem attributes.
        /// </summary>
        /// <returns></returns>
        [XmlArray("Converters"), XmlArrayItem("Converter"), ]
        public ConverterLocalized[] Variables
        {
            get { return _converters.ToArray(); }
            set { _converters = new List<ConverterLocalized>(value); }
        }

        public override string ToString()
        {
            return "ConverterCollectionLocalized contains " + Count.ToString() + " converters.";
        }
    }

    /// <summary>
    /// This is a wrapper for converters to be placed on a graph.
    /// An instance of this class needs to be instantiated in order to use a converter on a graph.
    /// This object also carries the ConversionType.
    /// </summary>
    public class ConverterData
    {
        private IConverter _converter = null;

        public ConverterData()
        {
            // A key of -1 marks a converter that is not defined; IsDefinedConverter treats any
            // negative key as undefined.
            ConverterTypeKey = -1;
        }

        public ConverterData(String converterType, int key, ConversionType conversionType)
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
            // The converter reference is shared with the source rather than copied, so both
            // objects point to the same IConverter.
            Converter = source.Converter;
        }
       
        public String ConverterType { get; private set; }
        public int ConverterTypeKey { get; private set; }
        public ConversionType ConversionType { get; set; }
        public IConverter Converter
        {
            get { return _converter; }
            set { _converter = value; }
        }

        /// <summary>
        /// Both conditions are needed: a valid key with no converter attached still counts as
        /// undefined.
        /// </summary>
        public bool IsDefinedConverter { get { return ConverterTypeKey >= 0 && Converter != null; } }

        public override string ToString()
        {
            return string.Format("Type={0}, Key={1}, Conversion={2}", this.ConverterType, this.ConverterTypeKey, this.ConversionType);
        }

    }
}
