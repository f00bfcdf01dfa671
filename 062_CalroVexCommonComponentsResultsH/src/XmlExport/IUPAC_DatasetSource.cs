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
    public class IUPAC_DatasetSource
    {

        private string sourceLaboratoryField;

        private System.DateTime sourceDateField;

        private string sourceOperatorField;

        private string sourceCommentField;

        /// <remarks/>
        public string SourceLaboratory
        {
            get
            {
                return this.sourceLaboratoryField;
            }
            set
            {
                this.sourceLaboratoryField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "date")]
        public System.DateTime SourceDate
        {
            get
            {
                return this.sourceDateField;
            }
            set
            {
                this.sourceDateField = value;
            }
        }

        /// <remarks/>
        public string SourceOperator
        {
            get
            {
                return this.sourceOperatorField;
            }
            set
            {
                this.sourceOperatorField = value;
            }
        }

        /// <remarks/>
        public string SourceComment
        {
            get
            {
                return this.sourceCommentField;
            }
            set
            {
                this.sourceCommentField = value;
            }
        }
    }
}
