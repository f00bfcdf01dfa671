/*
 * Holds the sample name, history and comment, one string each, that the XML serializer writes as
 * the Sample element of a RheoML dataset.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// Sample part of a RheoML dataset.
    /// </summary>
    [Serializable()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetSample
    {
        public string SampleName { get; set; }

        public string SampleHistory { get; set; }

        public string Comment { get; set; }
    }
}
