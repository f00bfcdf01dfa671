using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    /// <summary>
    /// A length (radius, width, thickness) with its unit, as written in the XML data export.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class GeometryLengthValue
    {
        [XmlAttribute]
        public unitLength unit { get; set; }

        [XmlText]
        public double Value { get; set; }
    }

    /// <summary>
    /// A gap or effective length with its unit, as written in the XML data export.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class GeometryGapValue
    {
        [XmlAttribute]
        public unitLength unit { get; set; }

        [XmlText]
        public double Value { get; set; }
    }

    /// <summary>
    /// The cone angle of a cone and plate geometry with its unit.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ConePlateConeAngle
    {
        [XmlAttribute]
        public unitAngle unit { get; set; }

        [XmlText]
        public double Value { get; set; }
    }

    /// <summary>
    /// Cone and plate geometry item of RheoML_DatasetEquipmentDMA_RVM.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ConePlateRheoML
    {
        public GeometryLengthValue Radius { get; set; }

        public ConePlateConeAngle ConeAngle { get; set; }
    }

    /// <summary>
    /// Couette (cup and bob) geometry item of RheoML_DatasetEquipmentDMA_RVM.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class CouetteRheoML
    {
        public GeometryLengthValue RadiusBob { get; set; }

        public GeometryLengthValue RadiusCup { get; set; }

        public GeometryGapValue HeightBob { get; set; }
    }

    /// <summary>
    /// Cylindrical rod (torsion) geometry item of RheoML_DatasetEquipmentDMA_RVM.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class CylindricalRodRheoML
    {
        public GeometryLengthValue Radius { get; set; }

        public GeometryGapValue EffectiveLength { get; set; }
    }

    /// <summary>
    /// Double wall couette geometry item of RheoML_DatasetEquipmentDMA_RVM; Radius1 is the
    /// outside cup radius, Radius2 the outside bob, Radius3 the inside bob and Radius4 the inside cup.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class DoubleWallCouetteRheoML
    {
        public GeometryLengthValue Radius1 { get; set; }

        public GeometryLengthValue Radius2 { get; set; }

        public GeometryLengthValue Radius3 { get; set; }

        public GeometryLengthValue Radius4 { get; set; }

        public GeometryGapValue HeightBob { get; set; }
    }

    /// <summary>
    /// Parallel plate geometry item of RheoML_DatasetEquipmentDMA_RVM.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class ParallelPlateRheoML
    {
        public GeometryLengthValue Radius { get; set; }

        public GeometryGapValue Gap { get; set; }
    }

    /// <summary>
    /// Rectangular bar (torsion) geometry item of RheoML_DatasetEquipmentDMA_RVM.
    /// </summary>
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public class RectangularBarRheoML
    {
        public GeometryLengthValue Width { get; set; }

        public GeometryLengthValue Thickness { get; set; }

        public GeometryGapValue EffectiveLength { get; set; }
    }
}
