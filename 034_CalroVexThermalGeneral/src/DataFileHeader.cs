/*
 * Holds a data file's header as an object mapped by XmlSerializer. The nested Procedure,
 * Preferences and Configuration objects and the three string-list logs are written as child
 * elements, and the plain string fields are written as attributes on the root. The XmlInclude list
 * registers the TA set types so the serializer can write and read them where they appear.
 */
using System;
using System.Xml.Serialization;
using CalroVex.XmlRpc.BaseInterface;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// Properties for the data file header.
    /// <para>XSD = fileHeader.xsd</para>
    /// </summary>
    [Serializable()]
    [XmlInclude(typeof(TABoolSet))]
    [XmlInclude(typeof(TAListSet<bool>))]
    [XmlInclude(typeof(TAIntSet))]
    [XmlInclude(typeof(TAListSet<int>))]
    [XmlInclude(typeof(TADoubleSet))]
    [XmlInclude(typeof(TAListSet<double>))]
    [XmlInclude(typeof(TAStringSet))]
    [XmlInclude(typeof(TAListSet<string>))]
    [XmlInclude(typeof(TAArrayList))]
    public class DataFileHeader : ExperimentBase
    {
        /// <summary>
        /// Experiment Procedure
        /// </summary>
        public Procedure ExperimentProcedure;

        /// <summary>
        /// Experiment Preferences
        /// </summary>
        public Preferences Preferences;

        /// <summary>
        /// Instrument Configuration
        /// </summary>
        public Configuration Configuration;

        /// <summary>
        /// Experiment Log
        /// </summary>
        public TAListSet<string> ExperimentLog;

        /// <summary>
        /// Method Log
        /// </summary>
        public TAListSet<string> MethodLog;

        /// <summary>
        /// Calibration Log
        /// </summary>
        public TAListSet<string> CalibrationLog;

        /// <summary>
        /// Written as the HeaderBytes attribute with an explicit string data type; reading a file
        /// that lacks this attribute leaves the initializer value in place.
        /// </summary>
        [XmlAttribute(AttributeName = "HeaderBytes", DataType = "string")]
        public string headerBytes = "0000000000";
        /// <summary>
        /// The XML attribute is named id, not TypeID; XmlSerializer matches on the attribute name,
        /// so renaming the field leaves the format unchanged but changing the name string does not.
        /// </summary>
        [XmlAttribute(AttributeName = "id")]
        public string TypeID = "";
        /// <summary>
        /// These attributes default to an empty string rather than null, so a header built in code
        /// writes them as empty attributes instead of omitting them.
        /// </summary>
        [XmlAttribute]
        public string FileID = "";
        [XmlAttribute]
        public string FileState = "";
        /// <summary>
        /// Read and written as the Language attribute; the field name Locale never appears in the
        /// XML.
        /// </summary>
        [XmlAttribute(AttributeName = "Language")]
        public string Locale = "";
        [XmlAttribute]
        public string InstrumentModel = "";
        [XmlAttribute]
        public string InstrumentSerialNumber = "";
        [XmlAttribute]
        public string ExperimentTimeStamp = "";

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create the header before it
        /// fills in fields from the XML.
        /// </summary>
        public DataFileHeader()
        { }
    }
}
