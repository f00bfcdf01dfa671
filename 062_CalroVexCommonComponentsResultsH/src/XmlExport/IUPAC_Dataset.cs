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
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class IUPAC_Dataset
    {
        private IUPAC_DatasetSource sourceField;

        private IUPAC_DatasetSample sampleField;

        private IUPAC_DatasetEquipment equipmentField;

        private XmlExportDatasetDataFromResults dataField;

        private DatasetType typeField;

        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespzeSchemaLocation = "IUPAC-schema.v3.xsd";

        /// <remarks/>
        public IUPAC_DatasetSource Source
        {
            get
            {
                return this.sourceField;
            }
            set
            {
                this.sourceField = value;
            }
        }

        /// <remarks/>
        public IUPAC_DatasetSample Sample
        {
            get
            {
                return this.sampleField;
            }
            set
            {
                this.sampleField = value;
            }
        }

        /// <remarks/>
        public IUPAC_DatasetEquipment Equipment
        {
            get
            {
                return this.equipmentField;
            }
            set
            {
                this.equipmentField = value;
            }
        }

        /// <remarks/>
        public XmlExportDatasetDataFromResults Data
        {
            get
            {
                return this.dataField;
            }
            set
            {
                this.dataField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public DatasetType Type
        {
            get
            {
                return this.typeField;
            }
            set
            {
                this.typeField = value;
            }
        }
    }
}
