namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// This is automatically generated code. DO NOT modify.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class RectGeomType
    {
        private double hField;

        private double wField;

        private double gapField;

        /// <remarks/>
        public double H
        {
            get
            {
                return this.hField;
            }
            set
            {
                this.hField = value;
            }
        }

        /// <remarks/>
        public double W
        {
            get
            {
                return this.wField;
            }
            set
            {
                this.wField = value;
            }
        }

        /// <remarks/>
        public double Gap
        {
            get
            {
                return this.gapField;
            }
            set
            {
                this.gapField = value;
            }
        }
    }
}
