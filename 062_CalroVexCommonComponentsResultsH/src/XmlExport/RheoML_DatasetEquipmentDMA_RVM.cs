using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    [Serializable()]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentDMA_RVM
    {

        private RheoML_DatasetEquipmentDMA_RVMDeformationType deformationTypeField;

        private string dMAModulusTypeField;

        private bool dMAModulusTypeFieldSpecified;

        private object itemField;

        public RheoML_DatasetEquipmentDMA_RVMDeformationType DeformationType
        {
            get => deformationTypeField;
            set => deformationTypeField = value;
        }

        public string DMAModulusType
        {
            get => dMAModulusTypeField;
            set => dMAModulusTypeField = value;
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool DMAModulusTypeSpecified
        {
            get => dMAModulusTypeFieldSpecified;
            set => dMAModulusTypeFieldSpecified = value;
        }

        [XmlElement("ConePlate", typeof(ConePlateRheoML))]
        [XmlElement("Couette", typeof(CouetteRheoML))]
        [XmlElement("CylindricalRod", typeof(CylindricalRodRheoML))]
        [XmlElement("DoubleWallCouette", typeof(DoubleWallCouetteRheoML))]
        [XmlElement("NonStandardGeometry", typeof(RheoML_DatasetEquipmentDMA_RVMNonStandardGeometry))]
        [XmlElement("ParallelPlate", typeof(ParallelPlateRheoML))]
        [XmlElement("RectangularBar", typeof(RectangularBarRheoML))]
        public object Item
        {
            get => itemField;
            set => itemField = value;
        }
    }
}
