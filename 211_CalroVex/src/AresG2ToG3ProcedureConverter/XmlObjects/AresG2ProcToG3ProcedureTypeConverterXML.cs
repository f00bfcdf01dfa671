/*
 * Defines the XmlSerializer shape of a conversion table. A ProcedureConversions root holds
 * ProcedureConversion elements, each tagged with a ProcedureType attribute and listing
 * ScalarOperation elements. Each operation keeps its Mode, Id, DataType and Value attributes as
 * raw strings, with no parsing or checks.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace AresG2ToG3ProcedureConverter.XmlObjects
{
    [Serializable]
    [XmlRoot("ProcedureConversions")]
    public class ProcedureConversions
    {
        /// <summary>
        /// Each ProcedureConversion element appears directly under the root, with no wrapping list
        /// element. The list starts empty rather than null.
        /// </summary>
        [XmlElement("ProcedureConversion")]
        public List<ProcedureConversion> Conversions { get; set; } = new List<ProcedureConversion>();
    }
    [Serializable]
    public class ProcedureConversion
    {
        [XmlAttribute("ProcedureType")]
        public string ProcedureType
        {
            get;
            set;
        }
        /// <summary>
        /// Operations are wrapped in a ScalarOperations element with one ScalarOperation child per
        /// entry. The list also starts empty.
        /// </summary>
        [ XmlArray("ScalarOperations")]
        [XmlArrayItem(typeof(ScalarOperation), ElementName = "ScalarOperation")]
        public List<ScalarOperation> Operations 
        {
            get;
            set;
        } = new List<ScalarOperation>();
    }
   [Serializable]
    public class ScalarOperation
    {
        [XmlAttribute("Mode")]
        public string Mode
        { get; set; }
        [XmlAttribute("Id")]
        public String Id
        { get; set; }
        [XmlAttribute("DataType")]
        public string DataType
        { get; set; }
        [XmlAttribute("Value")]
        public string Value
        { get; set; }
    }
}
