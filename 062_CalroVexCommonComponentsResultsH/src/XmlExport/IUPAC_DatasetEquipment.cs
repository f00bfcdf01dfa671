namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{

    /// <summary>
    /// This is automatically generated code. DO NOT modify.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class IUPAC_DatasetEquipment
    {
        private string equipmentNameField;

        private string measurementAtmosphereField;

        private string measurementStandardField;

        private object itemField;

        /// <remarks/>
        public string EquipmentName
        {
            get
            {
                return this.equipmentNameField;
            }
            set
            {
                this.equipmentNameField = value;
            }
        }

        /// <remarks/>
        public string MeasurementAtmosphere
        {
            get
            {
                return this.measurementAtmosphereField;
            }
            set
            {
                this.measurementAtmosphereField = value;
            }
        }

        /// <remarks/>
        public string MeasurementStandard
        {
            get
            {
                return this.measurementStandardField;
            }
            set
            {
                this.measurementStandardField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CVM", typeof(IUPAC_DatasetEquipmentCVM))]
        [System.Xml.Serialization.XmlElementAttribute("DMA", typeof(IUPAC_DatasetEquipmentDMA))]
        [System.Xml.Serialization.XmlElementAttribute("DSC", typeof(IUPAC_DatasetEquipmentDSC))]
        public object Item
        {
            get
            {
                return this.itemField;
            }
            set
            {
                this.itemField = value;
            }
        }
    }
}
