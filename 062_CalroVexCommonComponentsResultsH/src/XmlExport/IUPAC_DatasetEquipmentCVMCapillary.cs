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
    public class IUPAC_DatasetEquipmentCVMCapillary
    {

        private double r_barField;

        private double entrAngleField;

        private bool entrAngleFieldSpecified;

        private double lField;

        private double rField;

        /// <remarks/>
        public double R_bar
        {
            get
            {
                return this.r_barField;
            }
            set
            {
                this.r_barField = value;
            }
        }

        /// <remarks/>
        public double EntrAngle
        {
            get
            {
                return this.entrAngleField;
            }
            set
            {
                this.entrAngleField = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool EntrAngleSpecified
        {
            get
            {
                return this.entrAngleFieldSpecified;
            }
            set
            {
                this.entrAngleFieldSpecified = value;
            }
        }

        /// <remarks/>
        public double L
        {
            get
            {
                return this.lField;
            }
            set
            {
                this.lField = value;
            }
        }

        /// <remarks/>
        public double R
        {
            get
            {
                return this.rField;
            }
            set
            {
                this.rField = value;
            }
        }
    }
}
