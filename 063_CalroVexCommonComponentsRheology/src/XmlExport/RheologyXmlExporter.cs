/*
 * Builds an export dataset from the inherited Results and ZonesToExport, in one of two forms: a
 * RheoML dataset for the IUPAC schema or a TA rheology dataset for any other schema. CreateDataset
 * stores the schema first. It then fills source, sample, equipment and data in turn. The equipment
 * builders pass that stored Schema, plus the procedure and ramp type, to the geometry factory that
 * each subclass supplies. Both data builders turn every exported zone into its own data object
 * that covers only that zone.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.RheologyGeneral.GeometryXml;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using IRheologyProcedure = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrumentProcedure;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.RheologyGeneral.XmlExport
{
	/// <summary>
	/// Abstract because each subclass must provide the geometry factory used to export the
	/// equipment's geometry.
	/// </summary>
	public abstract class RheologyXmlExporter : BaseXmlExporter
	{
		#region IXmlResultsExporter INTERFACE

		/// <summary>
		/// If Results or ZonesToExport is null, this returns an empty dataset object, not null.
		/// Schema must be set before the builders run, because the equipment builders read it.
		/// </summary>
		public override object CreateDataset(string schema)
		{
			Schema = schema;
			if (IsIUPACSchema(schema))
			{
				RheoML_Dataset rmldataset = new RheoML_Dataset();
				if (Results != null && ZonesToExport != null)
				{
					rmldataset.Source = CreateRheoMlSource();
					rmldataset.Sample = CreateRheoMlSample();
					rmldataset.Equipment = CreateRheoMlEquipment();
					rmldataset.ExperimentalData = CreateRheoMlData();
				}
				return rmldataset;
			}
			RheologyTaDataset dataset = new RheologyTaDataset();
			if (Results != null && ZonesToExport != null)
			{
				dataset.Source = CreateTaSource();
				dataset.Sample = CreateTaSample();
				dataset.Equipment = CreateTaEquipment();
				dataset.Data = CreateTaData();
			}
			return dataset;
		}

		/// <summary>
		/// The IUPAC schema gets the RheoML stylesheet, and every other schema gets the TA rheology
		/// one.
		/// </summary>
		public override string GetStyleSheetName(string schema)
		{
			return IsIUPACSchema(schema) ? "RheoML2html.xsl" : "TARheology1html.xsl";
		}

		/// <summary>
		/// Only the IUPAC schema with OtherExperiments procedures is restricted. There, rampType is
		/// read as an OtherRampType, and extensional, tensile oscillation and service ramps are
		/// refused. Every other combination, including any non-IUPAC schema, is exportable.
		/// </summary>
		public override bool CanExport(string schema, ProcedureType procedureType, int rampType)
		{
			bool exportable = true;

			if (IsIUPACSchema(schema))
			{
				if (procedureType == ProcedureType.OtherExperiments)
				{
					switch ((OtherRampType)rampType)
					{
						case OtherRampType.Extensional:
						case OtherRampType.TensileOscillation:
						case OtherRampType.Service:
							exportable = false;
							break;
					}
				}
			}
			return exportable;
		}

		#endregion

#region RheoML

		/// <summary>
		/// Returns null when Results or its sample is missing. Sample history is always written as
		/// an empty string.
		/// </summary>
		public virtual RheoML_DatasetSample CreateRheoMlSample()
		{
			RheoML_DatasetSample sample = null;
			if (Results != null && Results.Sample != null)
			{
				sample = new RheoML_DatasetSample
						     {
							     SampleName = Results.Sample.Name,		// Required
							     SampleHistory = String.Empty,
							     Comment = Results.Sample.Notes,		// Required
						     };
			}
			return sample;
		}

		/// <summary>
		/// DMA procedures get the DMA variable set, and every other procedure type gets the RVM
		/// set. A new list is returned, so callers can change it without touching the static
		/// definitions.
		/// </summary>
		public override List<VariableExportDefinition> GetIUPACVariables(ProcedureType procedureType)
		{
			if (procedureType == ProcedureType.DynamicMechanicalAnalysis)
				return new List<VariableExportDefinition>(XmlExportDatasetDataFromResults.IUPACDMAValues);
				
			return new List<VariableExportDefinition>(XmlExportDatasetDataFromResults.IUPACRVMValues);
		}

		/// <summary>
		/// Returns null without Results, and an empty equipment object when there is no sample. The
		/// geometry item is added only if the subclass returns a factory. The geometry notes are
		/// copied whenever a geometry exists, even when no factory is returned.
		/// </summary>
		public virtual RheoML_DatasetEquipment CreateRheoMlEquipment()
		{
			RheoML_DatasetEquipment equipment = null;
			if (Results != null)
			{
				equipment = new RheoML_DatasetEquipment();
				if (Results.Sample != null)
				{
					equipment.EquipmentName = MakeEquipmentName();	//Required
					equipment.MeasurementAtmosphere = String.Empty;

					//If geometry exists export it
					if (Results.Geometry != null)
					{
						GeometryFactory geomtryFactory = GetGeometryFactory();

						if (geomtryFactory != null)
						{
							int rampType = -1;
							ProcedureType ptype = GetProcedureAndRampType(out rampType);
							equipment.Item = geomtryFactory.GetEquipmentSubItem(Results.Geometry, Schema, ptype, rampType);
						}
						equipment.Comment = Results.Geometry.Notes;	//Required
					}
				}
			}
			return equipment;
		}

		/// <summary>
		/// Relies on CreateDataset having checked ZonesToExport for null. Returns null instead of
		/// an empty array when no zones are selected, so no data element is written.
		/// </summary>
		public virtual XmlExportDatasetDataFromResults[] CreateRheoMlData()
		{
			List<XmlExportDatasetDataFromResults> datasetDatas = new List<XmlExportDatasetDataFromResults>();
			if (Results != null)
			{
				foreach (int index in ZonesToExport.Keys)
				{
					// The zone is read only to choose between the dynamic-analysis and viscosity
					// data types. For zone key 2, the object gets segment number 3 and a
					// ZonesToExport map holding only key 2 with its Guid list.
					IResultsZone rz = Results[index];
					XmlExportDatasetDataFromResults datasetData = new XmlExportDatasetDataFromResults(Results, String.Empty)
					{
						IncludeUnitsWithValues = true,
						IncludeAttributes = true,
						IncludeHiddenValues = IncludeHiddenValues,
					};
					// There is no Gap factor is RheoML. Strain factor works for us.
					// This also hacks out the Gap factors that occur twice.
					datasetData.RemoveFactor(VariableConstants.Gap);

					if (rz.ProcedureType == ProcedureType.DynamicMechanicalAnalysis)
					{
						datasetData.DataType = TA_DatasetExperimentalDataDataType.tAdynamicAnalysis;
						datasetData.ValueTypeName = "DMA";
					}
					else
					{
						datasetData.DataType = TA_DatasetExperimentalDataDataType.tAviscosity;
						datasetData.ValueTypeName = "RVM";
					}

					// Be sure segment numbers are not 0-based
					datasetData.SegmentNumber = (sbyte)(index + 1);

					// Limit data to the IUPAC variables
					datasetData.AddValueNames(XmlExportDatasetDataFromResults.IUPACValueNames);

					// We only export a single zone at a time, so create a dictionary with just this zone
					datasetData.ZonesToExport = new Dictionary<int, List<Guid>> { { index, ZonesToExport[index] } };

					// Add this zone to the dataset data
					datasetDatas.Add(datasetData);
				}
			}
			// An empty result gives null, not a zero-length array.
			return datasetDatas.Count > 0 ? datasetDatas.ToArray() : null;
		}
		
		#endregion

#region TA Rheology

		/// <summary>
		/// Adds fluid density and Poisson's ratio to the base sample, each only when the sample is
		/// a RheologySample whose matching Show flag is set. Each value is paired with its units
		/// through the variable constant passed to GeometryFactory.GetValueWithUnits.
		/// </summary>
		public override TA_DatasetSample CreateTaSample()
		{
			TA_DatasetSample sample = base.CreateTaSample();
			if (sample != null)
			{
				RheologySample rheologySample = Results.Sample as RheologySample;
				if (rheologySample != null)
				{
					if (rheologySample.ShowSampleDensity)
					{
						sample.FluidDensity = GeometryFactory.GetValueWithUnits(
							VariableConstants.SampleFluidDensity,
							rheologySample.SampleDensity);
					}
					if (rheologySample.ShowPoissonsRatio)
					{
						sample.PoissonsRatio = GeometryFactory.GetValueWithUnits(
							VariableConstants.SamplePoissonsRatio,
							rheologySample.PoissonsRatio);
					}
				}
			}
			return sample;
		}

		/// <summary>
		/// Builds the same equipment as the RheoML builder, plus serial number, software version
		/// and environmental controller.
		/// </summary>
		public virtual RheologyTaDatasetEquipment CreateTaEquipment()
		{
			RheologyTaDatasetEquipment equipment = null;
			if (Results != null)
			{
				equipment = new RheologyTaDatasetEquipment();
				if (Results.Sample != null)
				{
					equipment.EquipmentName = MakeEquipmentName();
					equipment.EquipmentSerialNumber = GetSerialNumber();
					equipment.EquipmentSoftwareVersion = GetSoftwareVersion();
					equipment.EnvironmentalController = GetEnvironmentalController();
					equipment.MeasurementAtmosphere = String.Empty;

					int rampType = -1;
					ProcedureType procType = GetProcedureAndRampType(out rampType);

					IRheologyProcedure instrument = Instrument as IRheologyProcedure;
					// The instrument's own procedure type name is used only when there is at least
					// one zone and the Instrument implements the procedure interface. Otherwise
					// the enum name is written.
					equipment.ProcedureType = Results.Count > 0 && instrument != null
						? instrument.ProcedureFactory.GetProcedureTypeName(procType)
						: procType.ToString();
					
					//If geometry exists export it
					if (Results.Geometry != null)
					{
						GeometryFactory geomtryFactory = GetGeometryFactory();
						if (geomtryFactory != null)
						{
							equipment.Item = geomtryFactory.GetEquipmentSubItem(Results.Geometry, Schema, procType, rampType);
						}
					}
				}
			}
			return equipment;
		}

		/// <summary>
		/// Configures each zone exactly as CreateRheoMlData does, so both schemas carry the same
		/// data types, segment numbers and value set for a zone.
		/// </summary>
		public virtual XmlExportDatasetDataFromResults[] CreateTaData()
		{
			List<XmlExportDatasetDataFromResults> datasetDatas = new List<XmlExportDatasetDataFromResults>();
			if (Results != null)
			{
				foreach (int index in ZonesToExport.Keys)
				{
					IResultsZone rz = Results[index];
					XmlExportDatasetDataFromResults datasetData = new XmlExportDatasetDataFromResults(Results, String.Empty)
					{
						IncludeUnitsWithValues = true,
						IncludeAttributes = true,
						IncludeHiddenValues = IncludeHiddenValues,
					};
					// There is no Gap factor is RheoML. Strain factor works for us.
					// This also hacks out the Gap factors that occur twice.
					datasetData.RemoveFactor(VariableConstants.Gap);

					if (rz.ProcedureType == ProcedureType.DynamicMechanicalAnalysis)
					{
						datasetData.DataType = TA_DatasetExperimentalDataDataType.tAdynamicAnalysis;
						datasetData.ValueTypeName = "DMA";
					}
					else
					{
						datasetData.DataType = TA_DatasetExperimentalDataDataType.tAviscosity;
						datasetData.ValueTypeName = "RVM";
					}

					// Be sure segment numbers are not 0-based
					datasetData.SegmentNumber = (sbyte)(index + 1);

					// Limit data to the IUPAC variables
					// Seems like a contradiction, but these are the variables to be included 
					// in the div as opposed to the metadata section.
					datasetData.AddValueNames(XmlExportDatasetDataFromResults.IUPACValueNames);

					// We only export a single zone at a time, so create a dictionary with just this zone
					datasetData.ZonesToExport = new Dictionary<int, List<Guid>> { { index, ZonesToExport[index] } };

					// Add this zone to the dataset data
					datasetDatas.Add(datasetData);
				}
			}
			return datasetDatas.Count > 0 ? datasetDatas.ToArray() : null;
		}

		#endregion

		/// <summary>
		/// Protected, so only subclasses can create an exporter.
		/// </summary>
		protected RheologyXmlExporter()
		{
		}

		#region Source

		/// <summary>
		/// Returns null without Results. Every other field is filled only when its own source
		/// object is present.
		/// </summary>
		protected virtual RheoML_DatasetSource CreateRheoMlSource()
		{
			RheoML_DatasetSource rmlsource = null;
			if (Results != null)
			{
				rmlsource = new RheoML_DatasetSource();
				if (Results.ScalarPool != null)
				{
					rmlsource.Date = GetRunDate();
					// TimeSpecified tells XmlSerializer to write Time, which reuses the full
					// date-time value taken from the run date.
					rmlsource.Time = rmlsource.Date;   // Date includes time.
					rmlsource.TimeSpecified = true;
				}
				if (Results.Sample != null)
				{
					rmlsource.Operator = Results.Sample.Operator;	// Required
				}
				// CompanyName is the default organization. It is replaced by the instrument
				// location scalar when the options contain one.
				rmlsource.Organization = CompanyName;
				if (Results.Options != null)
				{
					if (Results.Options.ScalarPool.ContainsScalar(ScalarIds.InstrumentLocation))
					{
						rmlsource.Organization = Results.Options.ScalarPool[ScalarIds.InstrumentLocation].GetString();// Required
					}
				}
				if (Results.Doc != null)
				{
					rmlsource.RawDataFile = Results.Doc.FileName;
				}
			}
			return rmlsource;
		}

		#endregion

		/// <summary>
		/// A null return is allowed: the equipment builders then leave the geometry item unset.
		/// </summary>
		protected abstract GeometryFactory GetGeometryFactory();
	}
}
