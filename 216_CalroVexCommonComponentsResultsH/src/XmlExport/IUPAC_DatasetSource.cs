using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;

namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetSource
	{
		#region Properties
		//-------------------------------

		public string SourceLaboratory
		{
			get
			{
				return sourceLaboratoryField;
			}
			set
			{
				sourceLaboratoryField = value;
			}
		}

		[XmlElement(DataType = "date")]
		public DateTime SourceDate
		{
			get
			{
				return sourceDateField;
			}
			set
			{
				sourceDateField = value;
			}
		}

		public string SourceOperator
		{
			get
			{
				return sourceOperatorField;
			}
			set
			{
				sourceOperatorField = value;
			}
		}

		public string SourceComment
		{
			get
			{
				return sourceCommentField;
			}
			set
			{
				sourceCommentField = value;
			}
		}
		#endregion

		#region Attributes
		//-------------------------------

		private string sourceLaboratoryField;
		private DateTime sourceDateField;
		private string sourceOperatorField;
		private string sourceCommentField;

		#endregion
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	public class CCGeomType
	{
		#region Properties
		//-------------------------------------

		public double Ri
		{
			get
			{
				return riField;
			}
			set
			{
				riField = value;
			}
		}

		public double Ro
		{
			get
			{
				return roField;
			}
			set
			{
				roField = value;
			}
		}

		public double H
		{
			get
			{
				return hField;
			}
			set
			{
				hField = value;
			}
		}

		#endregion
		#region Attributes
		//-------------------------------------

		private double riField;

		private double roField;

		private double hField;
		#endregion
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	public class CPGeomType
	{
		#region Properties
		//------------------------------

		public double R
		{
			get
			{
				return rField;
			}
			set
			{
				rField = value;
			}
		}

		public double Angle
		{
			get
			{
				return angleField;
			}
			set
			{
				angleField = value;
			}
		}

		public double Gap
		{
			get
			{
				return gapField;
			}
			set
			{
				gapField = value;
			}
		}
		#endregion

		#region Attributes
		//------------------------------
		private double rField;

		private double angleField;

		private double gapField;
		#endregion
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	public class PPGeomType
	{
		#region Properties
		//--------------------------

		public double D
		{
			get
			{
				return dField;
			}
			set
			{
				dField = value;
			}
		}

		public double Gap
		{
			get
			{
				return gapField;
			}
			set
			{
				gapField = value;
			}
		}
		#endregion

		#region Attributes
		//--------------------------

		private double dField;

		private double gapField;
		#endregion
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	public class RectGeomType
	{
		#region Properties
		//-------------------------------------

		public double H
		{
			get
			{
				return hField;
			}
			set
			{
				hField = value;
			}
		}

		public double W
		{
			get
			{
				return wField;
			}
			set
			{
				wField = value;
			}
		}

		public double Gap
		{
			get
			{
				return gapField;
			}
			set
			{
				gapField = value;
			}
		}
		#endregion

		#region Attributes
		//---------------------------------------

		private double hField;

		private double wField;

		private double gapField;
		#endregion
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetSample
	{
		#region Properties
		//-------------------------------------

		public string SampleName
		{
			get
			{
				return sampleNameField;
			}
			set
			{
				sampleNameField = value;
			}
		}

		public string SampleMaterial
		{
			get
			{
				return sampleMaterialField;
			}
			set
			{
				sampleMaterialField = value;
			}
		}

		public string SampleType
		{
			get
			{
				return sampleTypeField;
			}
			set
			{
				sampleTypeField = value;
			}
		}

		public string SampleHistory
		{
			get
			{
				return sampleHistoryField;
			}
			set
			{
				sampleHistoryField = value;
			}
		}

		public string SampleSupplier
		{
			get
			{
				return sampleSupplierField;
			}
			set
			{
				sampleSupplierField = value;
			}
		}

		public string SampleComment
		{
			get
			{
				return sampleCommentField;
			}
			set
			{
				sampleCommentField = value;
			}
		}
		#endregion

		#region Attributes
		//---------------------------------------

		private string sampleNameField;

		private string sampleMaterialField;

		private string sampleTypeField;

		private string sampleHistoryField;

		private string sampleSupplierField;

		private string sampleCommentField;
		#endregion
	}

	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipment
	{

		#region Properties
		//--------------------------

		public string EquipmentName
		{
			get
			{
				return equipmentNameField;
			}
			set
			{
				equipmentNameField = value;
			}
		}

		public string MeasurementAtmosphere
		{
			get
			{
				return measurementAtmosphereField;
			}
			set
			{
				measurementAtmosphereField = value;
			}
		}

		public string MeasurementStandard
		{
			get
			{
				return measurementStandardField;
			}
			set
			{
				measurementStandardField = value;
			}
		}

		[XmlElement("CVM", typeof(IUPAC_DatasetEquipmentCVM))]
		[XmlElement("DMA", typeof(IUPAC_DatasetEquipmentDMA))]
		[XmlElement("DSC", typeof(IUPAC_DatasetEquipmentDSC))]
		public object Item
		{
			get
			{
				return itemField;
			}
			set
			{
				itemField = value;
			}
		}
		#endregion

		#region Attributes
		//--------------------------
		private string equipmentNameField;

		private string measurementAtmosphereField;

		private string measurementStandardField;

		private object itemField;
		#endregion
	}

	#region IUPAC_DatasetEquipmentCVM
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipmentCVM
	{

		[XmlElement("Capillary", typeof(IUPAC_DatasetEquipmentCVMCapillary))]
		[XmlElement("Slit", typeof(IUPAC_DatasetEquipmentCVMSlit))]
		public object[] Items
		{
			get
			{
				return itemsField;
			}
			set
			{
				itemsField = value;
			}
		}

		public string CVMComment
		{
			get
			{
				return cVMCommentField;
			}
			set
			{
				cVMCommentField = value;
			}
		}

		#region Attributes
		//-----------------------
		private object[] itemsField;
		private string cVMCommentField;
		#endregion
	}
	#endregion

	#region IUPAC_DatasetEquipmentCVMCapillary
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipmentCVMCapillary
	{
		public double R_bar
		{
			get
			{
				return r_barField;
			}
			set
			{
				r_barField = value;
			}
		}

		public double EntrAngle
		{
			get
			{
				return entrAngleField;
			}
			set
			{
				entrAngleField = value;
			}
		}

		[XmlIgnore]
		public bool EntrAngleSpecified
		{
			get
			{
				return entrAngleFieldSpecified;
			}
			set
			{
				entrAngleFieldSpecified = value;
			}
		}

		public double L
		{
			get
			{
				return lField;
			}
			set
			{
				lField = value;
			}
		}

		public double R
		{
			get
			{
				return rField;
			}
			set
			{
				rField = value;
			}
		}

		#region Attributes
		//------------------------------
		private double r_barField;

		private double entrAngleField;

		private bool entrAngleFieldSpecified;

		private double lField;

		private double rField;
		#endregion
	}
	#endregion

	#region IUPAC_DatasetEquipmentCVMSlit
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipmentCVMSlit
	{
		#region Properties
		//------------------------------

		public double R_bar
		{
			get
			{
				return r_barField;
			}
			set
			{
				r_barField = value;
			}
		}

		public double EntrAngle
		{
			get
			{
				return entrAngleField;
			}
			set
			{
				entrAngleField = value;
			}
		}

		[XmlIgnore]
		public bool EntrAngleSpecified
		{
			get
			{
				return entrAngleFieldSpecified;
			}
			set
			{
				entrAngleFieldSpecified = value;
			}
		}

		public double L
		{
			get
			{
				return lField;
			}
			set
			{
				lField = value;
			}
		}

		public double H
		{
			get
			{
				return hField;
			}
			set
			{
				hField = value;
			}
		}

		public double W
		{
			get
			{
				return wField;
			}
			set
			{
				wField = value;
			}
		}
		#endregion

		#region Attributes
		//----------------------------------

		private double r_barField;

		private double entrAngleField;

		private bool entrAngleFieldSpecified;

		private double lField;

		private double hField;

		private double wField;

		#endregion
	}
	#endregion

	#region IUPAC_DatasetEquipmentDMA
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipmentDMA
	{
		public string DeformationType
		{
			get
			{
				return deformationTypeField;
			}
			set
			{
				deformationTypeField = value;
			}
		}

		[XmlElement("CCGeom", typeof(CCGeomType))]
		[XmlElement("CPGeom", typeof(CPGeomType))]
		[XmlElement("NonStandardGeom", typeof(string))]
		[XmlElement("PPGeom", typeof(PPGeomType))]
		[XmlElement("RectGeom", typeof(RectGeomType))]
		public object Item
		{
			[XmlInclude(typeof(PPGeomType))]
			[XmlInclude(typeof(CPGeomType))]
			get
			{
				return itemField;
			}
			[XmlInclude(typeof(PPGeomType))]
			[XmlInclude(typeof(CPGeomType))]
			set
			{
				itemField = value;
			}
		}

		public string DMAComment
		{
			get
			{
				return dMACommentField;
			}
			set
			{
				dMACommentField = value;
			}
		}

		#region Attributes
		//--------------------------

		private string deformationTypeField;

		private object itemField;

		private string dMACommentField;
		#endregion
	}
	#endregion

	#region IUPAC_DatasetEquipmentDSC
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipmentDSC
	{
		#region Properties
		//-------------------------------------

		public double SampleWeight
		{
			get
			{
				return sampleWeightField;
			}
			set
			{
				sampleWeightField = value;
			}
		}

		public AtmosphereType Atmosphere
		{
			get
			{
				return atmosphereField;
			}
			set
			{
				atmosphereField = value;
			}
		}

		[XmlIgnore]
		public bool AtmosphereSpecified
		{
			get
			{
				return atmosphereFieldSpecified;
			}
			set
			{
				atmosphereFieldSpecified = value;
			}
		}

		[XmlElement(DataType = "time")]
		public DateTime DSCComment
		{
			get
			{
				return dSCCommentField;
			}
			set
			{
				dSCCommentField = value;
			}
		}

		[XmlIgnore]
		public bool DSCCommentSpecified
		{
			get
			{
				return dSCCommentFieldSpecified;
			}
			set
			{
				dSCCommentFieldSpecified = value;
			}
		}

		#endregion

		#region Attributes
		//-------------------------------------
		private double sampleWeightField;

		private AtmosphereType atmosphereField;

		private bool atmosphereFieldSpecified;

		private DateTime dSCCommentField;

		private bool dSCCommentFieldSpecified;
		#endregion
	}
	#endregion

	#region IUPAC_DatasetEquipmentSDT
	[Serializable]
	[DesignerCategory("code")]
	[GeneratedCode("xsd", "4.0.30319.1")]
	[DebuggerStepThrough]
	[XmlType(AnonymousType = true)]
	public class IUPAC_DatasetEquipmentSDT
	{
		#region Properties
		//-------------------------------------

		public double SampleWeight
		{
			get
			{
				return sampleWeightField;
			}
			set
			{
				sampleWeightField = value;
			}
		}

		public AtmosphereType Atmosphere
		{
			get
			{
				return atmosphereField;
			}
			set
			{
				atmosphereField = value;
			}
		}

		[XmlIgnore]
		public bool AtmosphereSpecified
		{
			get
			{
				return atmosphereFieldSpecified;
			}
			set
			{
				atmosphereFieldSpecified = value;
			}
		}

		[XmlElement(DataType = "time")]
		public DateTime SDTComment
		{
			get
			{
				return dSCCommentField;
			}
			set
			{
				dSCCommentField = value;
			}
		}

		[XmlIgnore]
		public bool SDTCommentSpecified
		{
			get
			{
				return dSCCommentFieldSpecified;
			}
			set
			{
				dSCCommentFieldSpecified = value;
			}
		}
		#endregion

		#region Attributes
		//------------------------------------
		private double sampleWeightField;

		private AtmosphereType atmosphereField;

		private bool atmosphereFieldSpecified;

		private DateTime dSCCommentField;

		private bool dSCCommentFieldSpecified;
		#endregion
	}
	#endregion
}
