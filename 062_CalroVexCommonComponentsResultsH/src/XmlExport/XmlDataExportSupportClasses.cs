using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Xml.Serialization;
namespace CalroVex.CommonComponents.ResultsHandler.XmlExport
{
    [Serializable()]
    [XmlType(AnonymousType = true)]
    public class TA_DatasetSource
    {
        private string sourceLaboratoryField;

        private System.DateTime sourceDateField;

        private System.DateTime sourceTimeField;

        private string sourceOperatorField;

        private string sourceCommentField;

        private string sourceProjectField;

        private string rawDataFileField;

        public string SourceLaboratory
        {
            get => sourceLaboratoryField;
            set => sourceLaboratoryField = value;
        }

        [XmlElement(DataType = "date")]
        public System.DateTime SourceDate
        {
            get => sourceDateField;
            set => sourceDateField = value;
        }

        [XmlIgnore]
        public System.DateTime SourceTime
        {
            get => sourceTimeField;
            set => sourceTimeField = value;
        }
        [XmlElement("SourceTime")]
        //dataType DateTime serializes as 2008-12-26T09:35:53.1875Z which does not fit in DatasetSource
        public string ExportTime
        {
            get => sourceTimeField.ToString("HH:mm:ss", CultureInfo.InvariantCulture);
            set => sourceTimeField = System.DateTime.ParseExact(value, "HH:mm:ss", CultureInfo.InvariantCulture);
        }

        public string SourceOperator
        {
            get => sourceOperatorField;
            set => sourceOperatorField = value;
        }

        public string SourceComment
        {
            get => sourceCommentField;
            set => sourceCommentField = value;
        }

        [XmlElement("Project")]
        public string SourceProject
        {
            get => sourceProjectField;
            set => sourceProjectField = value;
        }

        public string RawDataFile
        {
            get => rawDataFileField;
            set => rawDataFileField = value;
        }
    }
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TaDatasetEquipment
    {

        private string equipmentNameField;

        private string equipmentSerialNumberField;

        private string equipmentSoftwareVersionField;

        private string environmentalControllerField;

        private string procedureTypeField;

        private string measurementAtmosphereField;

        private string measurementStandardField;

        public string EquipmentName
        {
            get => equipmentNameField;
            set => equipmentNameField = value;
        }

        [XmlElement("EquipmentSN")]
        public string EquipmentSerialNumber
        {
            get => equipmentSerialNumberField;
            set => equipmentSerialNumberField = value;
        }

        [XmlElement("EquipmentSWVersion")]
        public string EquipmentSoftwareVersion
        {
            get => equipmentSoftwareVersionField;
            set => equipmentSoftwareVersionField = value;
        }

        public string EnvironmentalController
        {
            get => environmentalControllerField;
            set => environmentalControllerField = value;
        }

        public string ProcedureType
        {
            get => procedureTypeField;
            set => procedureTypeField = value;
        }

        public string MeasurementAtmosphere
        {
            get => measurementAtmosphereField;
            set => measurementAtmosphereField = value;
        }

        public string MeasurementStandard
        {
            get => measurementStandardField;
            set => measurementStandardField = value;
        }
    }
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TaDatasetEquipmentDsr
    {

        private string deformationTypeField;

        public string DeformationType
        {
            get => deformationTypeField;
            set => deformationTypeField = value;
        }
    }
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TaDatasetEquipmentDma
    {

        private string deformationTypeField;

        public string DeformationType
        {
            get => deformationTypeField;
            set => deformationTypeField = value;
        }
    }
    public class XmlExportValueWithUnits
    {
        [XmlAttribute]
        public string unit
        {
            get;
            set;
        }

        [XmlText]
        public double Value
        {
            get;
            set;
        }
    }
    [Serializable]
    [GeneratedCode("xsd", "4.0.30319.1")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(AnonymousType = true)]
    public class RheoML_DatasetEquipmentDMA_RVMNonStandardGeometry
    {

        private string descriptionField;

        private double strainConstantField;

        private double stressConstantField;

        public string Description
        {
            get => descriptionField;
            set => descriptionField = value;
        }

        public double StrainConstant
        {
            get => strainConstantField;
            set => strainConstantField = value;
        }

        public double StressConstant
        {
            get => stressConstantField;
            set => stressConstantField = value;
        }
    }
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class TA_DatasetSample
    {

        private string sampleNameField;

        private string sampleMaterialField;

        private string sampleTypeField;

        private string sampleHistoryField;

        private string sampleSupplierField;

        private string sampleCommentField;

        private XmlExportValueWithUnits fluidDensityField;

        private XmlExportValueWithUnits poissonsRatioField;

        private string sampleSize;

        public string SampleName
        {
            get => sampleNameField;
            set => sampleNameField = value;
        }

        public string SampleMaterial
        {
            get => sampleMaterialField;
            set => sampleMaterialField = value;
        }

        public string SampleType
        {
            get => sampleTypeField;
            set => sampleTypeField = value;
        }

        public string SampleHistory
        {
            get => sampleHistoryField;
            set => sampleHistoryField = value;
        }

        public string SampleSupplier
        {
            get => sampleSupplierField;
            set => sampleSupplierField = value;
        }

        public string SampleComment
        {
            get => sampleCommentField;
            set => sampleCommentField = value;
        }

        public XmlExportValueWithUnits FluidDensity
        {
            get => fluidDensityField;
            set => fluidDensityField = value;
        }

        public XmlExportValueWithUnits PoissonsRatio
        {
            get => poissonsRatioField;
            set => poissonsRatioField = value;
        }

        [XmlElement("Size")]
        public string SampleSize
        {
            get => sampleSize;
            set => sampleSize = value;
        }
        public void SetSampleSize(double value)
        {
            SampleSize = value.ToString(CultureInfo.InvariantCulture);
        }

    }
    public class VariableExportDefinition
    {
        public VariableExportDefinition(Guid variableId, bool isMandatory)
        {
            Id = variableId;
            IsMandatory = isMandatory;
        }

        public Guid Id { get; set; }
        public bool IsMandatory { get; set; }
    }
}
