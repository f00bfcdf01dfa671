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
    public class IUPAC_DatasetEquipmentCVM
    {
        private object[] itemsField;

        private string cVMCommentField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Capillary", typeof(IUPAC_DatasetEquipmentCVMCapillary))]
        [System.Xml.Serialization.XmlElementAttribute("Slit", typeof(IUPAC_DatasetEquipmentCVMSlit))]
        public object[] Items
        {
            get
            {
                return this.itemsField;
            }
            set
            {
                this.itemsField = value;
            }
        }

        /// <remarks/>
        public string CVMComment
        {
            get
            {
                return this.cVMCommentField;
            }
            set
            {
                this.cVMCommentField = value;
            }
        }
    }
}
