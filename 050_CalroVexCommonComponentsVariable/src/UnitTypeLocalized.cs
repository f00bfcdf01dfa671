/*
 * Provides localizable, XML-serializable copies of unit types. UnitTypeCollectionLocalized wraps
 * each given UnitType in a UnitTypeLocalized and exposes the list to XmlSerializer as an array
 * under "UnitTypes"/"UnitType". Each entry keeps its unit type's Id and a UnitCollectionLocalized
 * of its units, serialized as "Text". StringCount and WordCount add up the counts from every
 * type's units and are excluded from XML.
 */
using System;
using System.Xml.Serialization;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Variables
{
    public class UnitTypeCollectionLocalized
    {
        private System.Collections.Generic.List<UnitTypeLocalized> _unitTypes = new System.Collections.Generic.List<UnitTypeLocalized>();

        public UnitTypeCollectionLocalized(System.Collections.Generic.IEnumerable<UnitType> unitTypes)
        {
            foreach (UnitType unitType in unitTypes)
                _unitTypes.Add(new UnitTypeLocalized(unitType));
        }

        public UnitTypeCollectionLocalized()
        {}

        /// <summary>
        /// XmlIgnore keeps the indexer and the count properties out of the XML, so only UnitTypes
        /// is serialized.
        /// </summary>
        [XmlIgnore]
        public UnitTypeLocalized this[int index] { get { return _unitTypes[index]; } set { _unitTypes[index] = value; } }

        [XmlIgnore]
        public int Count { get { return _unitTypes.Count; } }

        [XmlIgnore]
        public int StringCount
        {
            get
            {
                // An empty collection gives 0; each type contributes its units' count.
                int c = 0;

                foreach (UnitTypeLocalized type in _unitTypes)
                    c += type.StringCount;

                return c;
            }
        }

        [XmlIgnore]
        public int WordCount
        {
            get
            {
                int c = 0;

                foreach (UnitTypeLocalized type in _unitTypes)
                    c += type.WordCount;

                return c;
            }
        }

        [XmlArray("UnitTypes")]
        [XmlArrayItem("UnitType")]
        public UnitTypeLocalized[] UnitTypes { 
            // Each get builds a new array, so storing into that array does not change the list,
            // but its elements are the same objects as the list's.
            get { return _unitTypes.ToArray(); }
            // The setter copies the given array into a new list; a null array makes the List
            // constructor throw.
            set { _unitTypes = new System.Collections.Generic.List<UnitTypeLocalized>(value); }
        }

        public override string ToString()
        {
            return "UnitTypeCollectionLocalized contains " + Count.ToString() + " unit types.";
        }
    }

    public class UnitTypeLocalized
    {
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; a deserialized Id replaces the fresh
        /// Guid.
        /// </summary>
        public UnitTypeLocalized()
        {
            Id = Guid.NewGuid();
            Units = new UnitCollectionLocalized();
        }

        public UnitTypeLocalized(UnitType source)
        {
            CheckParameter.ForNull(source);
            // Keeping the source Id lets a localized entry be matched back to its unit type.
            Id = source.Id;
            Units = new UnitCollectionLocalized(source.Units);
        }

        public UnitTypeLocalized(UnitTypeLocalized source)
        {
            CheckParameter.ForNull(source);
            Id = source.Id;
            Units = new UnitCollectionLocalized(source.Units);
        }




        //Id
        public Guid Id { get; set; }

        //Units
        [XmlElement("Text")]
        public UnitCollectionLocalized Units { get; set; }

        [XmlIgnore]
        public int StringCount { get { return Units.StringCount; } }

        [XmlIgnore]
        public int WordCount { get { return Units.WordCount; } }

        public override string ToString()
        {
            // The "D" format gives 32 hex digits separated by hyphens.
            return Id.ToString("D");
        }
    }
}
