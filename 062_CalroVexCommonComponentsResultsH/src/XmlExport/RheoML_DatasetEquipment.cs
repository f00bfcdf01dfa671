using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// Equipment part of a RheoML dataset; Item holds the measuring system description, a
    /// RheoML_DatasetEquipmentDMA_RVM or a RheoML_DatasetEquipmentCVMSlit.
    /// </summary>
    [Serializable()]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipment
    {
        public string EquipmentName { get; set; }

        public string MeasurementAtmosphere { get; set; }

        [XmlElementAttribute("DMA_RVM", typeof(RheoML_DatasetEquipmentDMA_RVM))]
        [XmlElementAttribute("CVMSlit", typeof(RheoML_DatasetEquipmentCVMSlit))]
        public object Item { get; set; }

        public string Comment { get; set; }
    }
}
