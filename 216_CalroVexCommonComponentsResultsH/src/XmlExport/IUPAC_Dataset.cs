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
	[XmlType(AnonymousType = true)]
	[XmlRoot(Namespace = "", IsNullable = false)]
	public class IUPAC_Dataset
	{
		[XmlAttribute(AttributeName = "noNamespaceSchemaLocation",
		Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
		public string noNamespzeSchemaLocation = "IUPAC-schema.v3.xsd";
		#region Properties
		//---------------------------------------

		public IUPAC_DatasetSource Source
		{
			get
			{
				return sourceField;
			}
			set
			{
				sourceField = value;
			}
		}

		public IUPAC_DatasetSample Sample
		{
			get
			{
				return sampleField;
			}
			set
			{
				sampleField = value;
			}
		}

		public IUPAC_DatasetEquipment Equipment
		{
			get
			{
				return equipmentField;
			}
			set
			{
				equipmentField = value;
			}
		}

		public XmlExportDatasetDataFromResults Data
		{
			get
			{
				return dataField;
			}
			set
			{
				dataField = value;
			}
		}

		[XmlAttribute]
		public DatasetType Type
		{
			get
			{
				return typeField;
			}
			set
			{
				typeField = value;
			}
		}
		#endregion

		#region Attributes
		//---------------------------------------

		private IUPAC_DatasetSource sourceField;

		private IUPAC_DatasetSample sampleField;

		private IUPAC_DatasetEquipment equipmentField;

		private XmlExportDatasetDataFromResults dataField;

		private DatasetType typeField;

		#endregion
	}
}
