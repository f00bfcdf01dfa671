using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// Source part of a RheoML dataset: run date and time, operator, organization and the raw
    /// data file. Time is written only when TimeSpecified is set.
    /// </summary>
    [Serializable()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetSource
    {
        [XmlElementAttribute(DataType = "date")]
        public DateTime Date { get; set; }

        [XmlElementAttribute(DataType = "time")]
        public DateTime Time { get; set; }

        [XmlIgnoreAttribute()]
        public bool TimeSpecified { get; set; }

        public string Operator { get; set; }

        public string Organization { get; set; }

        public string RawDataFile { get; set; }
    }
}
