/*
 * Builds the list of procedure parameter rows for a TMA results file from the Mercury get records
 * collected in the bucket. The procedure instance record is found by substatus, and its payload
 * after the first four bytes is parsed into a TMA procedure action. The setup section of that
 * action feeds the sample, mode, probe, auto-zero, tray weight and preload rows. Geometry, stress
 * and strain factor records are parsed the same way, and each is compared with a user factor held
 * in the scalar pool. Sections named in the exclusion list are skipped, and the remaining rows are
 * added in a fixed sequence.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using static CalroVex.Utils.MainApp;
using CalroVex.ThermalCommon;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX;
using CalroVex.ThermalResources.Properties;
using CalroVex.Mercury.General;
using CalroVex.Common.RenmeDor;
using CalroVex.MercuryDeviceSupport;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Actions.Commands.GDM;
using CalroVex.InstrumentMercuryTypesTma.Actions.Commands.FEP;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler;
using SuperValue = CalroVex.CommonComponents.General.SuperValue;

namespace CalroVex.InstrumentTriosTma
{
	/// <summary>
	/// The TMA file reader derived  class
	/// </summary>
	public partial class ResultsFileMercuryTMA : ResultsFileMercury
	{
		/// <summary>
		///  Creates a collection of parameter information pairs that contain the high level parameter values of the procedure
		///   for which the results file was written.
		/// </summary>
		/// <remarks>Has to be in derived classes because contents is instrument/analysis dependent.</remarks>
		/// <param name="getBucket">The Get Record Bucket collection.</param>
		/// <param name="excludedSections"> data sections to exclude</param>
		/// <param name="exportModes">Special export modes to indicate how the data should be formatted.</param>
		public override IEnumerable<ParameterInformation> GetProcedureParameters(List<MercuryGetRecord> getBucket, List<ResultsParameterSection> excludedSections, ParameterInformationExportMode exportModes)
		{
			// Without the procedure instance record there is nothing to describe, so the method
			// returns null before any list is built; callers see null here, not an empty list.
			var instanceRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryGetKind.InstanceProcedure);
			var tmaInstance = new TMACmdGetProcedureAction();
			// One error slot is shared by every FromBinary call below, so after each call it holds
			// only the outcome of the latest parse.
			Exception readError;
			if (instanceRecord == null)
			{ return null; }
			// The first four bytes of each record's Data are skipped before parsing, and the same
			// offset is used for every record read below; with fewer than four bytes, GetRange
			// throws.
			tmaInstance.FromBinary(instanceRecord.Data.GetRange(4, instanceRecord.Data.Count() - 4), InstrumentProtocolVersion, out readError);
			// The as cast yields null when the setup section is not TMA setup data; the mode and
			// parameter type rows test for that and fall back to Unknown.
			var tmaInstanceParams = tmaInstance.SetupSection as TMASetupSectionData;

			var commonPreamble = ProcedurePreamble;
			// tmaInstance is built with new just above, so this check never returns null. A
			// missing procedure record returns null earlier.
			if (tmaInstance == null)
			{ return null; }

			// The caller's export modes go to the list, which collects every row added below and
			// is returned at the end.
			var paramInfo = new ParameterInformationList(exportModes);

			// A null exclusion list excludes nothing, and each section check below uses this same
			// test.
			if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.Identification))
			{//Identification section
				paramInfo.Add(ParameterInformation.CreateString(commonPreamble.Test_ProcedureName, null,
					  Resources.ProcedureName, default(Guid), "ProcedureName"));
			}

			if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.UserData))
			{//User Data section
				// These user data rows come from the base class Sample, not from the parsed
				// procedure record.
				paramInfo.Add(ParameterInformation.CreateString(Sample.Name, null, Resources.SampleName, default(Guid), "SampleName"));
				paramInfo.Add(ParameterInformation.CreateString(Sample.Notes, null, Resources.Comments, default(Guid), "Comments"));
				paramInfo.Add(ParameterInformation.CreateString(Sample.Project, null, Resources.ProjectName, default(Guid), "ProjectName"));
				paramInfo.Add(ParameterInformation.CreateString(Sample.Operator, null, Resources.Operator, default(Guid), "Operator"));
			}

			// Rows added by GetSpecificProcedureParameters, which receives the same list and
			// bucket, land after the user data rows and before the sample dimension rows.
			GetSpecificProcedureParameters(paramInfo, getBucket);
			// The sample dimension rows are tied to the UserData section, so excluding UserData
			// also drops the shape and size rows.
			if(excludedSections == null || !excludedSections.Contains(ResultsParameterSection.UserData))
            {
				//Sample Dimensions
				string sampleShape = "";
				if (instanceRecord != null)
				{

					// TmaSampleShapeOther reuses the generic label, so it is later treated exactly
					// like Generic. Any value outside the listed cases shows Unknown.
					switch (tmaInstanceParams.SampleShape)
					{
						case TMASampleShape.TmaSampleShapeUnknown://Unknown
							sampleShape = Resources.Unknown;
							break;
						case TMASampleShape.TmaSampleShapeRoundDisk://Round
							sampleShape = Resources.kTmaSampleShapeRoundDisk;
							break;
						case TMASampleShape.TmaSampleShapeSquareDisk://Square
							sampleShape = Resources.kTmaSampleShapeSquareDisk;
							break;
						case TMASampleShape.TmaSampleShapeRing://Ring
							sampleShape = Resources.kTmaSampleShapeRing;
							break;
						case TMASampleShape.TmaSampleShapeGeneric://Generic
							sampleShape = Resources.kTmaSampleShapeGeneric;
							break;
						case TMASampleShape.TmaSampleShapeRectangle://Rectangular
							sampleShape = Resources.kTmaSampleShapeRectangular;
							break;
						case TMASampleShape.TmaSampleShapeCylinder://Round Rod 
							sampleShape = Resources.kTmaSampleShapeCyclindrical;
							break;
						case TMASampleShape.TmaSampleShapeTube://Tubular
							sampleShape = Resources.kTmaSampleShapeTubular;
							break;
                        case TMASampleShape.TmaSampleShapeOther://Arbitrary Shape
							sampleShape = Resources.kTmaSampleShapeGeneric;
							break;
						default://unsupport case
							sampleShape = Resources.Unknown;
							break;
					}
					paramInfo.Add(ParameterInformation.CreateString(sampleShape, null,
						  Resources.SampleShape, default(Guid), "SampleShape"));
				}
				else
				{
					paramInfo.Add(ParameterInformation.CreateString(Resources.Unknown, null,
						  Resources.SampleShape, default(Guid), "SampleShape"));
				}
				// An Unknown shape skips every size parameter row, whether it comes from the enum
				// or from the default case. The test compares the resource text chosen by the
				// switch, not the enum value.
				if (sampleShape != Resources.Unknown)
				{
					if (tmaInstanceParams.PreTestAutoZeroDimension)
					{
						//AutoZero use the SampleSizeParam1 from ScalarPool track SampleSize1mm value
						paramInfo.Add(ParameterInformation.CreateString(ScalarPool[ThermalScalarIds.SampleSize1mm].GetDouble().ToString("N3"), null,
							  Resources.SampleParameter1, default(Guid), "SampleParameter1"));
					}
					else
					{
						// Without auto-zero, the stored setup value is shown with default ToString
						// formatting, while the auto-zero branch above shows three decimals.
						paramInfo.Add(ParameterInformation.CreateString(tmaInstanceParams.SampleSizeParam1.ToString(), null,
							  Resources.SampleParameter1, default(Guid), "SampleParameter1"));
					}
					paramInfo.Add(ParameterInformation.CreateString(tmaInstanceParams.SampleSizeParam2.ToString(), null,
							  Resources.SampleParameter2, default(Guid), "SampleParameter2"));
					// Worked case: a round or square disk or a cylinder yields parameters 1 and 2
					// only. A ring, rectangle, tube, generic or other shape also yields parameter
					// 3.
					if (sampleShape == Resources.kTmaSampleShapeRectangular || sampleShape == Resources.kTmaSampleShapeTubular ||
						sampleShape == Resources.kTmaSampleShapeGeneric || sampleShape == Resources.kTmaSampleShapeRing)
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaInstanceParams.SampleSizeParam3.ToString(), null,
							Resources.SampleParameter3, default(Guid), "SampleParameter3"));
					}
				}
			}
			if (excludedSections == null || !excludedSections.Contains(ResultsParameterSection.Identification))
			{
				//Geometry Factor
				instanceRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryGetKind.ProcedureGeoFactorInstrument);
				// instanceRecord is reused for each factor lookup, so from here on it no longer
				// refers to the procedure record.
				if (instanceRecord != null)
				{
					var tmaGeoFactorInstance = new TmaCmdGetGeometryFactorResponse();
					tmaGeoFactorInstance.FromBinary(instanceRecord.Data.GetRange(4, instanceRecord.Data.Count() - 4), InstrumentProtocolVersion, out readError);
					// Raw instrument factors are shown only at Master level or below in the
					// UserLevels ordering.
					if (MainApp.App.UserLevel <= UserLevels.Master)
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaGeoFactorInstance.GeometryFactor.ToString("N3"), null,
							Resources.InstrumentGeometryFactor, default(Guid), "instrumentgeometryfactor"));
					}
					// The displayed factor prefers the user value only when the scalar pool's main
					// bucket holds one that differs exactly from the instrument value. For
					// example, instrument 1.000 with user 1.250 shows 1.250, while a user value of
					// 1.000 or no user entry shows the instrument 1.000.
					if ((ScalarPool.MainBucket.Contains(ThermalScalarIds.UserGeometryFactor)) &&
						(ScalarPool.MainBucket[ThermalScalarIds.UserGeometryFactor].GetDouble() != tmaGeoFactorInstance.GeometryFactor))
					{
						paramInfo.Add(ParameterInformation.CreateString(ScalarPool.MainBucket[ThermalScalarIds.UserGeometryFactor].GetDouble().ToString("N3"), null,
							Resources.GeometryFactor, default(Guid), "geometryfactor"));
					}
					else
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaGeoFactorInstance.GeometryFactor.ToString("N3"), null,
							Resources.GeometryFactor, default(Guid), "geometryfactor"));
					}
				}
				else
				{
					// With no geometry record, the only geometry row is this single Unknown row,
					// whatever the user level.
					paramInfo.Add(ParameterInformation.CreateString(Resources.Unknown, null,
						Resources.GeometryFactor, default(Guid), "geometryfactor"));
				}
				//Dimension at 25C
				if (MainApp.App.UserLevel <= UserLevels.Master)
				{
					// This row uses a fixed English label and the CreateString overload without a
					// key, whereas the factor rows around it pass resource labels and keys.
					paramInfo.Add(ParameterInformation.CreateString(ScalarPool[ThermalScalarIds.DimensionAt25C].GetDouble().ToString("N3"), null,
									"Dimension at 25C (um)", default(Guid)));
				}

				//Stress Factor
				instanceRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryGetKind.ProcedureStressFactorInstrument);
				if (instanceRecord != null)
				{
					var tmaStressFactorInstance = new TmaCmdGetStressFactorResponse();
					tmaStressFactorInstance.FromBinary(instanceRecord.Data.GetRange(4, instanceRecord.Data.Count() - 4), InstrumentProtocolVersion, out readError);
					if (MainApp.App.UserLevel <= UserLevels.Master)
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaStressFactorInstance.StressFactor.ToString("N3"), null,
											Resources.InstrumentStressFactor, default(Guid), "instrumentstressfactor"));
					}
					// Same rule as the geometry factor: a user stress factor in the main bucket
					// replaces the instrument value only when the two differ.
					if ((ScalarPool.MainBucket.Contains(ThermalScalarIds.UserStressFactor)) &&
						(ScalarPool.MainBucket[ThermalScalarIds.UserStressFactor].GetDouble() != tmaStressFactorInstance.StressFactor))
					{
						paramInfo.Add(ParameterInformation.CreateString(ScalarPool.MainBucket[ThermalScalarIds.UserStressFactor].GetDouble().ToString("N3"), null,
							Resources.StressFactor, default(Guid), "stressfactor"));
					}
					else
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaStressFactorInstance.StressFactor.ToString("N3"), null,
							Resources.StressFactor, default(Guid), "stressfactor"));
					}
				}
				else
				{
					// The labels and keys of the missing record fallback rows match the user
					// factor rows of the found branches.
					paramInfo.Add(ParameterInformation.CreateString(Resources.Unknown, null,
						Resources.StressFactor, default(Guid), "stressfactor"));
				}

				//Strain Factor
				instanceRecord = getBucket.FirstOrDefault(x => x.Substatus == (uint)MercuryGetKind.ProcedureStrainFactorInstrument);
				if (instanceRecord != null)
				{
					var tmaStrainFactorInstance = new TmaCmdGetStrainFactorResponse();
					tmaStrainFactorInstance.FromBinary(instanceRecord.Data.GetRange(4, instanceRecord.Data.Count() - 4), InstrumentProtocolVersion, out readError);
					if (MainApp.App.UserLevel <= UserLevels.Master)
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaStrainFactorInstance.StrainFactor.ToString("N3"), null,
											Resources.InstrumentStrainFactor, default(Guid), "instrumentstrainfactor"));
					}
					// Same selection again for strain. The instrument row above and this row can
					// show the same number when no differing user value exists.
					if ((ScalarPool.MainBucket.Contains(ThermalScalarIds.UserStrainFactor)) &&
						(ScalarPool.MainBucket[ThermalScalarIds.UserStrainFactor].GetDouble() != tmaStrainFactorInstance.StrainFactor))
					{
						paramInfo.Add(ParameterInformation.CreateString(ScalarPool.MainBucket[ThermalScalarIds.UserStrainFactor].GetDouble().ToString("N3"), null,
							Resources.StrainFactor, default(Guid), "strainfactor"));
					}
					else
					{
						paramInfo.Add(ParameterInformation.CreateString(tmaStrainFactorInstance.StrainFactor.ToString("N3"), null,
							Resources.StrainFactor, default(Guid), "strainfactor"));
					}
				}
				else
				{
					paramInfo.Add(ParameterInformation.CreateString(Resources.Unknown, null,
						Resources.StrainFactor, default(Guid), "strainfactor"));

				}
			}
			//mode
			if (tmaInstanceParams != null)
			{
				string modeName;
				// Only None, Creep and Relaxation have their own labels, and any other mode value
				// shows Unknown instead of throwing.
				switch (tmaInstanceParams.ProcedureMode)
				{
					case ProcedureModeEnum.None:
						modeName = Resources.None;
						break;
					case ProcedureModeEnum.Creep:
						modeName = Resources.Creep;
						break;
					case ProcedureModeEnum.Relaxation:
						modeName = Resources.Relaxation;
						break;
					default:
						modeName = Resources.Unknown;
						break;
				}
				paramInfo.Add(ParameterInformation.CreateString(modeName, null,
					Resources.Mode, default(Guid), "SpecialityMode"));
			}
			else
			{
				paramInfo.Add(ParameterInformation.CreateString(Resources.Unknown, null,
					Resources.Mode, default(Guid), "SpecialityMode"));
			}
			//parameter type
			if (tmaInstanceParams != null)
			{
				string parameterType;
				// None, Force, Strain and Stress map to their labels, and any other parameter type
				// shows Unknown.
				switch (tmaInstanceParams.ProcedureParameterType)
				{
					case ProcedureParameterTypeEnum.None:
						parameterType = Resources.None;
						break;
					case ProcedureParameterTypeEnum.Force:
						parameterType = Resources.Force;
						break;
					case ProcedureParameterTypeEnum.Strain:
						parameterType = Resources.Strain;
						break;
					case ProcedureParameterTypeEnum.Stress:
						parameterType = Resources.Stress;
						break;
					default:
						parameterType = Resources.Unknown;
						break;
				}
				paramInfo.Add(ParameterInformation.CreateString(parameterType, null,
					Resources.ParameterType, default(Guid), "ParameterType"));
			}
			else
			{
				paramInfo.Add(ParameterInformation.CreateString(Resources.Unknown, null,
					Resources.ParameterType, default(Guid), "ParameterType"));
			}
			//parameter
			paramInfo.Add(ParameterInformation.CreateString(tmaInstanceParams.MethodParameter.ToString(), null,
					Resources.Parameter, default(Guid), "ParameterValue"));
			//probe up at end of the test
			if (tmaInstanceParams.PostTestProbeUp)
			{
				// Boolean setup flags become Yes or No rows. ProbeUp, AutoZero and
				// DefaultPreloadForce all follow this pattern, and none of them depends on an
				// excluded section.
				paramInfo.Add(ParameterInformation.CreateString(Resources.Yes, null,
					Resources.ProbeUp, default(Guid), "ProbeUp"));
			}
			else
			{
				paramInfo.Add(ParameterInformation.CreateString(Resources.No, null,
						Resources.ProbeUp, default(Guid), "ProbeUp"));
			}
			//AutoZero
			if (tmaInstanceParams.PreTestAutoZeroDimension)
			{
				// The same auto-zero flag also chose, above, whether sample parameter 1 came from
				// the scalar pool or from the setup section.
				paramInfo.Add(ParameterInformation.CreateString(Resources.Yes, null,
					Resources.AutoZero, default(Guid), "AutoZero"));
			}
			else
			{
				paramInfo.Add(ParameterInformation.CreateString(Resources.No, null,
						Resources.AutoZero, default(Guid), "AutoZero"));
			}
			//TrayWeight 
			paramInfo.Add(ParameterInformation.CreateString(tmaInstanceParams.StaticTrayWeight.ToString(), null,
					Resources.TrayWeight, default(Guid), "TrayWeight"));

			//DefaultPreloadForce
			if (tmaInstanceParams.UseDefaultPreloadForce)
			{
				paramInfo.Add(ParameterInformation.CreateString(Resources.Yes, null,
					Resources.DefaultPreloadForce, default(Guid), "DefaultPreloadForce"));
			}
			else
			{
				paramInfo.Add(ParameterInformation.CreateString(Resources.No, null,
					Resources.DefaultPreloadForce, default(Guid), "DefaultPreloadForce"));
			}

			// No verification row is added when there is no test object or when its temperature
			// criterion is exactly zero. For 1.5, the text is the plus-minus sign, a space, 1.50,
			// a space and the degrees resource text.
			if (TestObject != null)
			{
				//verivicationCriteria
				if (!TestObject.VerificationCriteriaTemperature.Equals(0f))
				{
					paramInfo.Add(ParameterInformation.CreateString(string.Format("{0} {1} " + Resources.DegreesC, "±", TestObject.VerificationCriteriaTemperature.ToString("N2")), null,
						Resources.VerificationCriteria, default(Guid), "VerificationCriteria"));
				}
			}

			//StopOnFlowError
			var stopOnFlowErrorResponse = new MercuryGDMGetStopOnFlowErrorResponse();
			// Unlike the factor records, a missing flow-error record adds no row at all, so the
			// number of rows depends on what the bucket contains.
			instanceRecord = getBucket.FirstOrDefault(x => x.Substatus == 0x01008004u /*GDM_RES_STOP_ON_FLOW_ERR*/);
			if (instanceRecord != null)
			{
				stopOnFlowErrorResponse.FromBinary(instanceRecord.Data.GetRange(4, instanceRecord.Data.Count() - 4), InstrumentProtocolVersion, out readError);
				paramInfo.Add(ParameterInformation.CreateString(
				   (stopOnFlowErrorResponse.StopOnFlowError ? Resources.Yes : Resources.No), null,
				   Resources.StopOnFlowError, default(Guid), "StopOnFlowError"));
			}
			// Once the procedure record was found, the list is never empty, because the mode,
			// parameter type, parameter, probe, auto-zero, tray weight and preload rows are added
			// unconditionally.
			return paramInfo;
		}
	}
}
