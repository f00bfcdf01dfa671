using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// Root of a RheoML export: where the data came from, the sample, the equipment and one
    /// ExperimentalData element per exported zone.
    /// </summary>
    [Serializable()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class RheoML_Dataset
    {
        public RheoML_DatasetSource Source { get; set; }

        public RheoML_DatasetSample Sample { get; set; }

        public RheoML_DatasetEquipment Equipment { get; set; }

        [XmlElementAttribute("ExperimentalData")]
        public XmlExportDatasetDataFromResults[] ExperimentalData { get; set; }
    }
}
