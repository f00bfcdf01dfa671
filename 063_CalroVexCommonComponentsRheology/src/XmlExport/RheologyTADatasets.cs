/*
 * Defines the XML shape of a TA rheology dataset for XmlSerializer, with a root dataset that holds
 * source, sample, equipment and repeated data entries. The equipment classes hide the inherited
 * Item member with an object-typed one. Each allowed geometry type is tied to its own element
 * name, so the runtime type of Item decides which element is written. DSR and DMA list different
 * geometry sets, and both accept a plain string under Other.
 */
using System;
using System.Xml.Serialization;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral.GeometryXml;

namespace CalroVex.CommonComponents.RheologyGeneral.XmlExport
{
	#region TAT
	
	/// <summary>
	/// The root element has an empty namespace and is not nullable. The anonymous XmlType keeps the
	/// class name out of the output as a schema type.
	/// </summary>
	[Serializable]
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public class RheologyTaDataset
	{
		/// <summary>
		/// Written as an attribute of the root element rather than as a child element.
		/// </summary>
		[XmlAttribute]
		public DatasetType Type { get; set; }
		public TA_DatasetSource Source { get; set; }
		public TA_DatasetSample Sample { get; set; }
		public RheologyTaDatasetEquipment Equipment { get; set; }
		/// <summary>
		/// Naming the array element Data writes each entry as a repeated Data element directly
		/// under the root, without a wrapping array element. A null array writes no Data element.
		/// </summary>
		[XmlElement("Data")] public XmlExportDatasetDataFromResults[] Data { get; set; }
	}

#region Rheology Equipment Classes

	[Serializable]
	[XmlType(AnonymousType = true)]
	public class RheologyTaDatasetEquipment : TaDatasetEquipment
	{
		/// <summary>
		/// Item holds either DMA or DSR equipment, and its runtime type picks the element name. A
		/// value of any type not listed cannot be serialized.
		/// </summary>
		[XmlElement("DMA", typeof(RheologyTaEquipmentDma))]
		[XmlElement("DSR", typeof(RheologyTaEquipmentDsr))]
		public new object Item { get; set; }
	}

	[Serializable]
	[XmlType(AnonymousType = true)]
	public class RheologyTaEquipmentDsr : TaDatasetEquipmentDsr
	{
		/// <summary>
		/// Geometry choices for DSR equipment. A string value is written as an Other element.
		/// </summary>
		[XmlElement("Other", typeof(string))]
		[XmlElement("ParallelPlate", typeof(ParallelPlateExport))]
		[XmlElement("ConePlate", typeof(ConeAndPlateExport))]
		[XmlElement("TorsionRectangular", typeof(TorsionRectangularExport))]
		[XmlElement("TorsionCylindrical", typeof(TorsionCylindricalExport))]
		[XmlElement("Couette", typeof(CouetteExport))]
		[XmlElement("DoubleWallCouette", typeof(DoubleWallCouetteExport))]
		[XmlElement("NonStandardGeometry", typeof(NonStandardGeometryExport))]
		[XmlElement("EVF", typeof(EvfExport))]
		public new object Item { get; set; }
	}

	[Serializable]
	[XmlType(AnonymousType = true)]
	public class RheologyTaEquipmentDma : TaDatasetEquipmentDma
	{
		/// <summary>
		/// Geometry choices for DMA equipment. These include tension, compression, bending,
		/// cantilever and shear sandwich forms, which the DSR list lacks.
		/// </summary>
		[XmlElement("Other", typeof(string))]
		[XmlElement("ParallelPlate", typeof(ParallelPlateExport))]
		[XmlElement("TensionRectangular", typeof(TensionRectangularExport))]
		[XmlElement("TensionCylindrical", typeof(TensionCylindricalExport))]
		[XmlElement("CompressionRectangular", typeof(CompressionRectangularExport))]
		[XmlElement("CompressionCylindrical", typeof(CompressionCylindricalExport))]
		[XmlElement("3PtBend", typeof(ThreePointBendingExport))]
		[XmlElement("MixedClampSingle", typeof(SinglePointBendingExport))]
		[XmlElement("MixedClampDual", typeof(DualPointBendingExport))]
		[XmlElement("SingleCantilever", typeof(SingleCantileverExport))]
		[XmlElement("DualCantilever", typeof(DualCantileverExport))]
		[XmlElement("ShearSandwichRectangular", typeof(ShearSandwichRectangularExport))]
		[XmlElement("ShearCylindricalRectangular", typeof(ShearSandwichCylindricalExport))]
		[XmlElement("NonStandardGeometry", typeof(NonStandardGeometryExport))]

		public new object Item { get; set; }
	}

#endregion
	#endregion
}
