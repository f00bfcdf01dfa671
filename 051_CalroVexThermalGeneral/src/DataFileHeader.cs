using System;
using CalroVex.XmlRpc.BaseInterface;
using System.Xml.Serialization;

namespace CalroVex.ThermalGeneral
{
    /// <summary>
    /// DataFileHeader. It contains the common information of the experiment.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(TAStringSet))]
    [XmlInclude(typeof(TABoolSet))]
    [XmlInclude(typeof(TAIntSet))]
    [XmlInclude(typeof(TADoubleSet))]
    [XmlInclude(typeof(TAListSet<string>))]
    [XmlInclude(typeof(TAListSet<bool>))]
    [XmlInclude(typeof(TAListSet<int>))]
    [XmlInclude(typeof(TAListSet<double>))]
    [XmlInclude(typeof(TAArrayList))]
    public class DataFileHeader:ExperimentBase
    {
        /// <summary>
        /// Attribute, indicate the number of bytes in the header (currently it is 10). 
        /// Provides a specific byte count so it would allow backwards compatibility if needed.
        /// </summary>
        [XmlAttribute(AttributeName = "HeaderBytes", DataType = "string")]
        public string headerBytes = "0000000000";
        /// <summary>
        /// Attribute, indicate the type of the data file. 
        /// The ID must be static in every instrument model.Use to identify the model type of instrument that, thus also identify the data structure.
        /// </summary>
        [XmlAttribute(AttributeName="id")]
        public string TypeID = "";
        /// <summary>
        /// Attribute, indentify a big data file include several experiment data.
        /// </summary>
        [XmlAttribute]
        public string FileID = "";
        /// <summary>
        /// Attribute, indentify a big data file include several experiment data.
        /// Indicate the state of the data file.
        /// </summary>
        [XmlAttribute]
        public string FileState = "";
        /// <summary>
        /// Attribute, indicate the language.
        /// The language of the body part always to be english.
        /// It is optional. The post production could set it.
        /// </summary>
        [XmlAttribute(AttributeName="Language")]
        public string Locale = "";
        /// <summary>
        /// Attribute, indicate the model number of the instrument.
        /// It combines with the data fileType. It set by post production.
        /// </summary>
        [XmlAttribute]
        public string InstrumentModel = "";
        /// <summary>
        /// Attribute, indicate the serial number of the instrument. It set by post production
        /// Which instrument performed the experminet
        /// </summary>
        [XmlAttribute]
        public string InstrumentSerialNumber = "";
        /// <summary>
        /// Attribute, indicate the time stamp of the experminet. 
        /// When performed the experiment
        /// Consists of <Date> + <Time>. The format defined blew:
        /// <Date> = "YYYY-MM-DD"
        /// <Time> = "HH:MM:SS.MMM",MMM is millisecond,can be ignored.
        /// 
        /// When is used a child node(TimeStamp) of experimentProcedure is very similar. It set by post production.
        /// </summary>
        [XmlAttribute]
        public string ExperimentTimeStamp = "";
        /// <summary>
        /// The child nodes below stay null unless assigned; XmlSerializer then leaves them out.
        /// </summary>
        public Procedure ExperimentProcedure;
        public Preferences Preferences;
        /// <summary>
        /// Indicate the configuration of the instrument.
        /// </summary>
        public Configuration Configuration;
        public TAListSet<string> ExperimentLog;
        public TAListSet<string> CalibrationLog;
        public TAListSet<string> MethodLog;
    }
}
