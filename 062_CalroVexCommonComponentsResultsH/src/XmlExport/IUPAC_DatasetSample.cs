using System;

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
    public class IUPAC_DatasetSample
    {
        private string sampleNameField;

        private string sampleMaterialField;

        private string sampleTypeField;

        private string sampleHistoryField;

        private string sampleSupplierField;

        private string sampleCommentField;

        /// <remarks/>
        public string SampleName
        {
            get
            {
                return this.sampleNameField;
            }
            set
            {
                this.sampleNameField = value;
            }
        }

        /// <remarks/>
        public string SampleMaterial
        {
            get
            {
                return this.sampleMaterialField;
            }
            set
            {
                this.sampleMaterialField = value;
            }
        }

        /// <remarks/>
        public string SampleType
        {
            get
            {
                return this.sampleTypeField;
            }
            set
            {
                this.sampleTypeField = value;
            }
        }

        /// <remarks/>
        public string SampleHistory
        {
            get
            {
                return this.sampleHistoryField;
            }
            set
            {
                this.sampleHistoryField = value;
            }
        }

        /// <remarks/>
        public string SampleSupplier
        {
            get
            {
                return this.sampleSupplierField;
            }
            set
            {
                this.sampleSupplierField = value;
            }
        }

        /// <remarks/>
        public string SampleComment
        {
            get
            {
                return this.sampleCommentField;
            }
            set
            {
                this.sampleCommentField = value;
            }
        }
    }
}
