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
    public class IUPAC_DatasetEquipmentDMA
    {
        private string deformationTypeField;

        private object itemField;

        private string dMACommentField;

        /// <remarks/>
        public string DeformationType
        {
            get
            {
                return this.deformationTypeField;
            }
            set
            {
                this.deformationTypeField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("CCGeom", typeof(CCGeomType))]
        [System.Xml.Serialization.XmlElementAttribute("CPGeom", typeof(CPGeomType))]
        [System.Xml.Serialization.XmlElementAttribute("NonStandardGeom", typeof(string))]
        [System.Xml.Serialization.XmlElementAttribute("PPGeom", typeof(PPGeomType))]
        [System.Xml.Serialization.XmlElementAttribute("RectGeom", typeof(RectGeomType))]
        public object Item
        {
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(PPGeomType))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(CPGeomType))]
            get
            {
                return this.itemField;
            }
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(PPGeomType))]
            [System.Xml.Serialization.XmlIncludeAttribute(typeof(CPGeomType))]
            set
            {
                this.itemField = value;
            }
        }

        /// <remarks/>
        public string DMAComment
        {
            get
            {
                return this.dMACommentField;
            }
            set
            {
                this.dMACommentField = value;
            }
        }
    }

}
