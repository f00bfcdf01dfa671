using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.Variables
{
    /// <summary>
    /// Container class that holds a subset of information on a Unit for the purposes of 
    /// storing localized information. This object is generally inserted into a List<UnitLocalized>
    /// property so the number of resource items can be counted. It can be constructed from a 
    /// Unit (single locale). It also can be constructed from an instance of itself (copy constructor.)
    /// See also VariableTextLocalized.
    /// </summary>
    public class UnitLocalized
    {
        public UnitLocalized()
        {
        }

        public UnitLocalized(Unit source)
        {
            // Cloning the source collections keeps this object from sharing state with the Unit.
            LanguageToStringDictionary unitsCollection = source.UnitsCollection.Clone();
            IVariablePreferences unitAttributes = source.Attributes.Clone();

            foreach (string key in unitsCollection.Keys)
            {
                // This method is only concerned with English.
                if (key == "en")
                {
                    this.Units = unitsCollection[key];
                }
            }
            // Clean up attribute list to remove trailing comma
            this.Attribute = unitAttributes.ToString().Trim();
            // Removes a single trailing comma left by the attribute list's text form.
            if (this.Attribute.Length > 0)
            {
                if (this.Attribute[this.Attribute.Length - 1] == ',')
                {
                    this.Attribute = this.Attribute.Substring(0, this.Attribute.Length - 1);
                }
            }
        }

        public UnitLocalized(UnitLocalized source)
        {
            this.Units = source.Units;
            this.Attribute = source.Attribute;
        }

        public string Units { get; set; }

        public string Attribute { get; set; }

        [XmlIgnore]
        public int StringCount
        {
            get
            {
                // Counts one string when units text exists and none when it is null or empty.
                return (string.IsNullOrEmpty(this.Units)) ? 0 : 1;
            }
        }

        [XmlIgnore]
        public int WordCount
        {
            get
            {
                return (!string.IsNullOrEmpty(this.Units)) ? VariableTextLocalized.GetWordCount(this.Units) : 0;
            }
        }
    }
}
