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
    public class IUPAC_DatasetEquipmentDSC
    {
        private double sampleWeightField;

        private AtmosphereType atmosphereField;

        private bool atmosphereFieldSpecified;

        private System.DateTime dSCCommentField;

        private bool dSCCommentFieldSpecified;

        /// <remarks/>
        public double SampleWeight
        {
            get
            {
                return this.sampleWeightField;
            }
            set
            {
                this.sampleWeightField = value;
            }
        }

        /// <remarks/>
        public AtmosphereType Atmosphere
        {
            get
            {
                return this.atmosphereField;
            }
            set
            {
                this.atmosphereField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool AtmosphereSpecified
        {
            get
            {
                return this.atmosphereFieldSpecified;
            }
            set
            {
                this.atmosphereFieldSpecified = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute(DataType = "time")]
        public System.DateTime DSCComment
        {
            get
            {
                return this.dSCCommentField;
            }
            set
            {
                this.dSCCommentField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DSCCommentSpecified
        {
            get
            {
                return this.dSCCommentFieldSpecified;
            }
            set
            {
                this.dSCCommentFieldSpecified = value;
            }
        }
    }
}
