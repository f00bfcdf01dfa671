using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentCVMSlit
    {

        private RheoML_DatasetEquipmentCVMSlitRadiusReservoir radiusReservoirField;

        private RheoML_DatasetEquipmentCVMSlitEntranceAngle entranceAngleField;

        private RheoML_DatasetEquipmentCVMSlitLength lengthField;

        private RheoML_DatasetEquipmentCVMSlitHeight heightField;

        private RheoML_DatasetEquipmentCVMSlitWidth widthField;

        public RheoML_DatasetEquipmentCVMSlitRadiusReservoir RadiusReservoir
        {
            get => radiusReservoirField;
            set => radiusReservoirField = value;
        }

        public RheoML_DatasetEquipmentCVMSlitEntranceAngle EntranceAngle
        {
            get => entranceAngleField;
            set => entranceAngleField = value;
        }

        public RheoML_DatasetEquipmentCVMSlitLength Length
        {
            get => lengthField;
            set => lengthField = value;
        }

        public RheoML_DatasetEquipmentCVMSlitHeight Height
        {
            get => heightField;
            set => heightField = value;
        }

        public RheoML_DatasetEquipmentCVMSlitWidth Width
        {
            get => widthField;
            set => widthField = value;
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentCVMSlitRadiusReservoir
    {

        private unitLength unitField;

        private double valueField;

        [XmlAttribute()]
        public unitLength unit
        {
            get => unitField;
            set => unitField = value;
        }

        [XmlText()]
        public double Value
        {
            get => valueField;
            set => valueField = value;
        }
    }



    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentCVMSlitEntranceAngle
    {

        private unitAngle unitField;

        private double valueField;

        [XmlAttribute()]
        public unitAngle unit
        {
            get => unitField;
            set => unitField = value;
        }

        [XmlText()]
        public double Value
        {
            get => valueField;
            set => valueField = value;
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentCVMSlitLength
    {

        private unitLength unitField;

        private double valueField;

        [XmlAttribute()]
        public unitLength unit
        {
            get => unitField;
            set => unitField = value;
        }

        [XmlText()]
        public double Value
        {
            get => valueField;
            set => valueField = value;
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentCVMSlitHeight
    {

        private unitLength unitField;

        private double valueField;

        [XmlAttribute()]
        public unitLength unit
        {
            get => unitField;
            set => unitField = value;
        }

        [XmlText()]
        public double Value
        {
            get => valueField;
            set => valueField = value;
        }
    }

    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlTypeAttribute(AnonymousType = true)]
    public class RheoML_DatasetEquipmentCVMSlitWidth
    {

        private unitLength unitField;

        private double valueField;

        [XmlAttribute()]
        public unitLength unit
        {
            get => unitField;
            set => unitField = value;
        }

        [XmlText()]
        public double Value
        {
            get => valueField;
            set => valueField = value;
        }
    }
}
