using System.Xml.Serialization;

namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// This is automatically generated code. DO NOT modify.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class CCGeomType
    {

        private double riField;

        private double roField;

        private double hField;

        /// <remarks/>
        public double Ri
        {
            get
            {
                return this.riField;
            }
            set
            {
                this.riField = value;
            }
        }

        /// <remarks/>
        public double Ro
        {
            get
            {
                return this.roField;
            }
            set
            {
                this.roField = value;
            }
        }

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
    }
}
