/*
 * Holds the localizable text of a unit collection as a list of UnitLocalized entries, with totals
 * of their string and word counts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.Variables
{
    public class UnitCollectionLocalized : List<UnitLocalized>
    {
        public UnitCollectionLocalized()
        { }

        /// <summary>
        /// Builds an entry per unit and adds a new copy of it, leaving out units whose Units text
        /// is null or empty.
        /// </summary>
        public UnitCollectionLocalized(UnitCollection source)
        {
            foreach (Unit currentUnit in source)
            {
                UnitLocalized unitLocalized = new UnitLocalized(currentUnit);
                if (!String.IsNullOrEmpty(unitLocalized.Units))
                {
                    //For unspecific languages
                    Add(new UnitLocalized(unitLocalized));
                }
            }
        }

        /// <summary>
        /// Adds a new UnitLocalized built from each source entry.
        /// </summary>
        public UnitCollectionLocalized(IEnumerable<UnitLocalized> source)
        {
            foreach (UnitLocalized current in source)
            {
                Add(new UnitLocalized(current));
            }
        }

        /// <summary>
        /// XmlIgnore keeps these computed totals out of XML serialization; each sums the entries'
        /// own counts.
        /// </summary>
        [XmlIgnore]
        public int StringCount => this.Sum(unitLocalized => unitLocalized.StringCount);

        [XmlIgnore]
        public int WordCount => this.Sum(unitLocalized => unitLocalized.WordCount);

        public override string ToString()
        {
            return string.Format("UnitCollectionLocalized contains {0} entries.", Count.ToString(CultureInfo.CurrentCulture));
        }
    }
}
