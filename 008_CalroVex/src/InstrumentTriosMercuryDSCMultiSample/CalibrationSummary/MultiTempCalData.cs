/*
 * Builds and restores a multi-temperature DSC calibration: readings at sample positions A, B and C
 * are averaged per standard into the offset tables of a multi-temperature calibration response,
 * and those tables can be turned back into per-standard rows. The analysis-file constructor reads
 * the rows from file metadata and fills the response straight away. The instrument-response
 * constructor goes the other way through FillFromInstrumentResponseMulti.
 * TemperatureKCellInputAnalysis owns the rows and disposes the old items whenever it is replaced.
 * CopyFrom and Clone deep-copy the rows under the Key lock, and Write/Read store them after the
 * base calibration content in the FAST format.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.InstrumentMercuryTypesDsc.Actions.Commands.CORTEX;
using CalroVex.InstrumentMercuryDSC;
using CalroVex.Mercury.General;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using System.IO;
using CalroVex.Common.LegacyTriFileFormat;
using LegacyFields = CalroVex.Common.LegacyTriFileFormat.Fields;
using MercuryHeatFlowType = CalroVex.Thermal.Mercury.InstrumentSupport.MercuryHeatFlowType;

namespace CalroVex.InstrumentTriosMercuryDSCMultiSample.CalibrationSummary
{
	public class MultiTempCalData : CalroVex.InstrumentTriosMercuryDSC.CalibrationSummaryDsc.DscCalData, IMultiTempCalData
	{
		/// <summary>
		/// Backing store for the rows. FastReadContent assigns it directly, which skips the
		/// setter's disposal and change notification.
		/// </summary>
		private List<MultiTempCalKCellAnalysis> _temperatureKCellInputAnalysis;

		#region Creation
		/// <summary>
		/// Builds a calibration from an analysis results file whose metadata carries the rows under
		/// "TempCalRows"; if that entry is not a row list, the rows stay null and the response
		/// tables are left empty.
		/// </summary>
		public MultiTempCalData(IDSCInstrument instrumentService, CalroVex.MercuryCommonTestService.ITestService testService, CalroVex.CommonComponents.ResultsHandler.IResultsFile analysisFile)
			: base(instrumentService, testService, analysisFile, CalibrationTypes.MultiTemp)
		{
			SelectedHeatFlowType = MercuryHeatFlowType.Both;
			TemperatureKCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as List<MultiTempCalKCellAnalysis>;
			InstrumentResponse = new DSCCmdGetMultiTemperatureCalibrationResponse();
			// Must follow the creation of InstrumentResponse, because the method casts that
			// property and fills its tables. The returned list is not used here.
			FillResponseWithAverageApplied(SelectedHeatFlowType);

			var baselineDependency = analysisFile.ScalarPool.MainBucket;

			// The key depends on SelectedHeatFlowType: any value other than ForwardAndReverse,
			// including the Both set above, selects HeatFlowEnthalpyInverted. The value is the
			// Guid parsed from the TZereoCalId scalar string, and new Guid throws if that string
			// is not a valid Guid.
			Dependencies = new Dictionary<CalibrationTypes, Guid>()
			{
				{ SelectedHeatFlowType == MercuryHeatFlowType.ForwardAndReverse ? CalibrationTypes.HeatFlowAndEnthalpy : CalibrationTypes.HeatFlowEnthalpyInverted, new Guid(baselineDependency[ThermalScalarIds.TZereoCalId].GetString()) }
			};

			var guid = Guid.Empty;
			if (analysisFile.Metadata.ContainsKey("procedureGUID"))
			{
				// TryParse leaves guid as Guid.Empty on failure, so a missing or malformed
				// procedureGUID falls through to a freshly generated Guid below.
				Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid);
			}

			((IMercuryCalibration)InstrumentResponse).GUID = guid != Guid.Empty ? guid : Guid.NewGuid();

		}

		public MultiTempCalData(IDSCInstrument instrumentService, CalroVex.MercuryCommonTestService.ITestService testService)
			: base(instrumentService, testService)
		{
		}

		/// <summary>
		/// Rebuilds the input rows from a stored response so they can be shown and edited again.
		/// </summary>
		public MultiTempCalData(TriosMercuryDSCMultiSampleInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse)
			: base((IDSCInstrument)triosInstrument.TheMercuryInstrument, instrumentResponse)
		{
			FillFromInstrumentResponseMulti(triosInstrument, instrumentResponse);
		}

		/// <summary>
		/// Used by Clone, which fills the empty instance through CopyFrom.
		/// </summary>
		public MultiTempCalData()
		{
		}
		#endregion Creation

		#region **** Properties ****

		public List<MultiTempCalKCellAnalysis> TemperatureKCellInputAnalysis
		{
			get { return _temperatureKCellInputAnalysis; }
			// Disposes every item of the current list before replacing it, so the list owns its
			// rows and callers must not keep using the old ones.
			set
			{
				if (_temperatureKCellInputAnalysis != null)
				{
					foreach (var item in _temperatureKCellInputAnalysis)
					{
						item.Dispose();
					}
				}

				_temperatureKCellInputAnalysis = value;
				RaisePropertyChanged("TemperatureKCellInputAnalysis");
			}
		}
		#endregion Properties

		#region **** Methods ****
		/// <summary>
		/// Rewrites the response's A, B, C and T0 tables from the current rows and returns one
		/// averaged row per standard, or per known temperature for customer standards. It returns
		/// null when InstrumentResponse is not a multi-temperature response, and an empty list when
		/// there are no rows.
		/// </summary>
		public List<MultiTempCalKCellAnalysis> FillResponseWithAverageApplied(MercuryHeatFlowType heatFlow)
		{
			var tempList = TemperatureKCellInputAnalysis;
			var averagedList = new List<MultiTempCalKCellAnalysis>();

			if (tempList != null)
			{
				var response = this.InstrumentResponse as DSCCmdGetMultiTemperatureCalibrationResponse; //this is what we're filling up and what we'll save

				if (response == null)
					return null;

				// The tables are only appended to below, one entry per group, so they are cleared
				// first to drop entries from an earlier call.
				response.SampleATemperatureTable.Clear();
				response.SampleBTemperatureTable.Clear();
				response.SampleCTemperatureTable.Clear();
				response.T0TemperatureTable.Clear();

				foreach (IGrouping<DefaultStandardsEnum, MultiTempCalKCellAnalysis> grp in tempList.GroupBy(x => ((MercuryStandard)x.Standard).Standard))
				{
					MultiTempCalKCellAnalysis results = null;
					// Customer materials share one enum value but can have different known
					// temperatures, so they are split again by UserTemperature rather than
					// averaged together.
					if (grp.Key == DefaultStandardsEnum.Customer)
					{
						AverageCustomStandards(grp.ToList(), ref averagedList, ref response, heatFlow);
					}
					else
					{
						results = AverageStandardIntoResponse(ref response, grp.ToList(), heatFlow);
					}
					if (results != null)
					{
						averagedList.Add(results);
					}
				}
			}
			return averagedList;
		}

		/// <summary>
		/// Averages one group into one row of each table. Example: A readings 156.0 and 156.4
		/// average to 156.2, B gives 157.0 and C has only NaN. T0 is then (156.2+157.0)/2 = 156.6,
		/// A stores 0.4 and B stores -0.4, and the C table gets no entry.
		/// </summary>
		private MultiTempCalKCellAnalysis AverageStandardIntoResponse(ref DSCCmdGetMultiTemperatureCalibrationResponse response, List<MultiTempCalKCellAnalysis> AnalysisPerStandard, MercuryHeatFlowType heatFlow)
		{
			MultiTempCalKCellAnalysis results = null;
			var sampleA = 0f;
			var sampleB = 0f;
			var sampleC = 0f;
			var sampleAcount = 0;
			var sampleBcount = 0;
			var sampleCcount = 0;
			foreach (var analysis in AnalysisPerStandard)
			{
				// Rows with ApplyTempOffset off are ignored entirely, and NaN readings are skipped
				// per position, so each position is averaged over its own count.
				if (analysis.ApplyTempOffset)
				{
					if (!float.IsNaN(analysis.TempMeasured[heatFlow][SampleLocationEnum.SampleA].Float))
					{
						sampleA += analysis.TempMeasured[heatFlow][SampleLocationEnum.SampleA].Float;
						sampleAcount++;
					}
					if (!float.IsNaN(analysis.TempMeasured[heatFlow][SampleLocationEnum.SampleB].Float))
					{
						sampleB += analysis.TempMeasured[heatFlow][SampleLocationEnum.SampleB].Float;
						sampleBcount++;
					}
					if (!float.IsNaN(analysis.TempMeasured[heatFlow][SampleLocationEnum.SampleC].Float))
					{
						sampleC += analysis.TempMeasured[heatFlow][SampleLocationEnum.SampleC].Float;
						sampleCcount++;
					}
				}
			}

			float sampleAavg = float.NaN;
			float sampleBavg = float.NaN;
			float sampleCavg = float.NaN;
			float sampleT0avg = 0f;
			int average = 0;
			if (sampleAcount != 0)
			{
				sampleAavg = sampleA / sampleAcount;
				average++;
			}
			if (sampleBcount != 0)
			{
				sampleBavg = sampleB / sampleBcount;
				average++;
			}
			if (sampleCcount != 0)
			{
				sampleCavg = sampleC / sampleCcount;
				average++;
			}

			// When no position has a reading, nothing is added to any table and null is returned.
			if(average != 0)
			{
				// T0 is the mean of the position averages that exist, not of the raw readings, so
				// a position with more runs does not weigh more.
				sampleT0avg = ((float.IsNaN(sampleAavg) ? 0 : sampleAavg) + (float.IsNaN(sampleBavg) ? 0 : sampleBavg) + (float.IsNaN(sampleCavg) ? 0 : sampleCavg)) / average;

				DSCTemperatureOffsetTable sampleAoffset = null;
				DSCTemperatureOffsetTable sampleBoffset = null;
				DSCTemperatureOffsetTable sampleCoffset = null;

				// GroupBy never yields an empty group, so the first row is present, and every row
				// in the group shares this known temperature.
				var KnownTemperature = AnalysisPerStandard.FirstOrDefault().Standard.UserTemperature;

				if (!float.IsNaN(sampleAavg))
				{
					// Each position's stored Measured value is the difference from the mean, not
					// an absolute temperature. The rebuild subtracts it from T0 to recover the
					// position's average.
					sampleAoffset = CreateOffset(sampleT0avg - sampleAavg, KnownTemperature);
					response.SampleATemperatureTable.Add(sampleAoffset);
				}
				if (!float.IsNaN(sampleBavg))
				{
					sampleBoffset = CreateOffset(sampleT0avg - sampleBavg, KnownTemperature);
					response.SampleBTemperatureTable.Add(sampleBoffset);
				}
				if (!float.IsNaN(sampleCavg))
				{
					sampleCoffset = CreateOffset(sampleT0avg - sampleCavg, KnownTemperature);
					response.SampleCTemperatureTable.Add(sampleCoffset);
				}

				// The T0 row stores the mean itself, not an offset, with the known temperature as
				// Correct. It is added once per group even when only one position has data.
				response.T0TemperatureTable.Add(CreateOffset(sampleT0avg, KnownTemperature));

				// The returned row holds the position averages rather than the stored offsets, NaN
				// for positions without data, and the T0 mean under SampleT0.
				results = new MultiTempCalKCellAnalysis()
				{
					TempMeasured = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>()
					{
						{
							heatFlow,
							new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>()
							{
								{ SampleLocationEnum.SampleA, new FloatPropertyChangeWrapper()
									{
										Float = sampleAoffset == null ? float.NaN : sampleAavg
									}
								},
								{ SampleLocationEnum.SampleB, new FloatPropertyChangeWrapper()
									{
										Float =  sampleBoffset == null ? float.NaN : sampleBavg
									}
								},
								{ SampleLocationEnum.SampleC, new FloatPropertyChangeWrapper()
									{
										Float =  sampleCoffset == null ? float.NaN : sampleCavg
									}
								},
								{ SampleLocationEnum.SampleT0, new FloatPropertyChangeWrapper()
									{
										Float = response.T0TemperatureTable.Last().Measured
									}
								}
							}
						}
					},
					Standard = AnalysisPerStandard.FirstOrDefault().Standard,
					ApplyTempOffset = true,
				};
			}
			return results;
		}

		private DSCTemperatureOffsetTable CreateOffset(float measured, float known)
		{
			return new DSCTemperatureOffsetTable
			{
				Correct = known,
				Measured = measured
			};

		}

		/// <summary>
		/// Each distinct UserTemperature yields at most one entry in every table and one row in
		/// outputList.
		/// </summary>
		private void AverageCustomStandards(List<MultiTempCalKCellAnalysis> tempList, ref List<MultiTempCalKCellAnalysis> outputList, ref DSCCmdGetMultiTemperatureCalibrationResponse response, MercuryHeatFlowType heatFlow)
		{
			// Average all the material with the same known temperatures together
			foreach (List<MultiTempCalKCellAnalysis> customStandardsGroupedByTemp in tempList.GroupBy(s => s.Standard.UserTemperature).Select(g => g.ToList()).ToList())
			{
				MultiTempCalKCellAnalysis averagetempResult = AverageStandardIntoResponse(ref response, customStandardsGroupedByTemp, heatFlow);
				if (averagetempResult != null)
				{
					outputList.Add(averagetempResult);
				}
			}
		}

		/// <summary>
		/// Inverse of AverageStandardIntoResponse. Each position value is T0 minus the stored
		/// offset, so T0 156.6 with an A offset of 0.4 gives back 156.2. Rows are keyed by the
		/// instrument's current heat flow type.
		/// </summary>
		private void FillFromInstrumentResponseMulti(TriosMercuryDSCMultiSampleInstrument triosInstrument, IMercuryCalibration instrumentResponse)
		{
			DSCCmdGetMultiTemperatureCalibrationResponse response = instrumentResponse as DSCCmdGetMultiTemperatureCalibrationResponse;

			this.TemperatureKCellInputAnalysis = new List<MultiTempCalKCellAnalysis>();

			// The loop runs to the longest position table and indexes T0 and every non-empty table
			// with the same i, reading row i of each as belonging to the same standard.
			var count = Math.Max(response.SampleATemperatureTable.Count, Math.Max(response.SampleBTemperatureTable.Count, response.SampleCTemperatureTable.Count));

			var heatFlow = ((IDSCInstrument)triosInstrument.TheMercuryInstrument).DscCortex.HeatFlowType;

			for (int i = 0; i < count; i++)
			{

				// The standard is recovered from the known temperature stored as Correct in the T0
				// row.
				var currentStandard = GetStandardFromValue(response.T0TemperatureTable[i].Correct, triosInstrument.TemperatureStandardsList);
				var materialAnalysis = new MultiTempCalKCellAnalysis();

				materialAnalysis.Standard = currentStandard;
				materialAnalysis.ApplyKCell = false;
				materialAnalysis.ApplyTempOffset = true;
				var tempMeas = new Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>()
				{
					{ heatFlow, new Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>() }
				};

				// A position whose table is empty is left out of the row's dictionary instead of
				// being stored as NaN.
				if (response.SampleATemperatureTable.Count != 0)
				{
					tempMeas[heatFlow].Add(SampleLocationEnum.SampleA, new FloatPropertyChangeWrapper()
					{
						Float = response.T0TemperatureTable[i].Measured - response.SampleATemperatureTable[i].Measured
					});
				}
				if (response.SampleBTemperatureTable.Count != 0)
				{
					tempMeas[heatFlow].Add(SampleLocationEnum.SampleB, new FloatPropertyChangeWrapper()
					{
						Float = response.T0TemperatureTable[i].Measured - response.SampleBTemperatureTable[i].Measured
					});
				}
				if (response.SampleCTemperatureTable.Count != 0)
				{
					tempMeas[heatFlow].Add(SampleLocationEnum.SampleC, new FloatPropertyChangeWrapper()
					{
						Float = response.T0TemperatureTable[i].Measured - response.SampleCTemperatureTable[i].Measured
					});
				}

				materialAnalysis.TempMeasured = tempMeas;

				this.TemperatureKCellInputAnalysis.Add(materialAnalysis);
			}
		}



		/// <summary>
		/// Matching uses exact float equality on UserTemperature. An unmatched value becomes a
		/// Customer standard with the Unknown name, that temperature, and enthalpy 0.
		/// </summary>
		private MercuryTemperatureKCellStandard GetStandardFromValue(float knownMelt, List<MercuryTemperatureKCellStandard> standards)
		{
			var matchingStandard = standards.FirstOrDefault(x => x.UserTemperature == knownMelt);

			if (matchingStandard == null)
			{
				return new MercuryTemperatureKCellStandard(DefaultStandardsEnum.Customer, CalroVex.ThermalResources.Properties.Resources.Unknown, knownMelt, 0);
			}

			// A new standard is built from the matched one's user temperature, so a user
			// temperature that differs from the default is carried over.
			return new MercuryTemperatureKCellStandard(matchingStandard.Standard, matchingStandard.UserName, matchingStandard.UserTemperature, matchingStandard.DefaultEnthalpy);
		}

		/// <summary>
		/// Deep-copies the nested reading dictionaries into new wrapper objects, keeping null inner
		/// dictionaries and null values as null.
		/// </summary>
		private static Dictionary<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>> CopyMeasured(IEnumerable<KeyValuePair<MercuryHeatFlowType, Dictionary<SampleLocationEnum, FloatPropertyChangeWrapper>>> source)
		{
			return source.ToDictionary(h => h.Key, h => h.Value == null ? null : h.Value.ToDictionary(s => s.Key, s => s.Value == null ? null : new FloatPropertyChangeWrapper() { Float = s.Value.Float }));
		}

		public override Object Clone()
		{
			// The copy runs under the same Key lock that CopyFrom takes, so the copy sees a
			// consistent state.
			lock (Key)
			{
				MultiTempCalData multiTempCalData = new MultiTempCalData();
				multiTempCalData.CopyFrom(this);
				return multiTempCalData;
			}
		}

		/// <summary>
		/// Copies the base calibration, then checks that the source is non-null and is a
		/// MultiTempCalData, then deep-copies each row: the standard is cloned and the readings are
		/// copied into new wrappers.
		/// </summary>
		public override void CopyFrom(object o)
		{
			lock (Key)
			{
				base.CopyFrom(o);
				CheckParameter.ForNull(o, null);
				CheckParameter.ForAsFailure(o as MultiTempCalData, null);

				MultiTempCalData source = o as MultiTempCalData;

				var list = new List<MultiTempCalKCellAnalysis>();

				if (source.TemperatureKCellInputAnalysis != null)
				{
					foreach (var item in source.TemperatureKCellInputAnalysis)
					{
						list.Add(new MultiTempCalKCellAnalysis()
						{
							Standard = item.Standard.Clone() as MercuryTemperatureKCellStandard,
							TempMeasured = CopyMeasured(item.TempMeasured),
							KCellMeasured = CopyMeasured(item.KCellMeasured),
							ApplyTempOffset = item.ApplyTempOffset,
							ApplyKCell = item.ApplyKCell,
							ResultFileProcedureGuid = item.ResultFileProcedureGuid,
						});

					}
				}
				// The assignment goes through the setter, so this instance's previous rows are
				// disposed while the source's rows are untouched.
				TemperatureKCellInputAnalysis = list;
			}
		}
		#endregion Methods

		#region **** FAST file format ****
		/// <summary>
		/// Type identifier and Version are passed to both the writer and the read helper, which use
		/// them to tag and check this object's record.
		/// </summary>
		private short ObjectTypeId
		{
			get
			{
				return 13580;
			}
		}
		private byte Version
		{
			get
			{
				return 1;
			}
		}
		/// <summary>
		/// The writer frames the record and calls FastWriteContent back for the body.
		/// </summary>
		public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
		{
			return writer.WriteObject(context, entityIdToUse, ObjectTypeId, Version, FastWriteContent);
		}
		public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
		{
			CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2 fastSerializationReadHelper2 = new CalroVex.CommonComponents.General.FastSerialization.FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
			byte thisVersion;
			int contentLength;
			// PreRead validates the record header and reports its version and length. The content
			// is read, and PostRead run, only when that succeeds.
			bool result = fastSerializationReadHelper2.PreRead(out thisVersion, out contentLength);
			if (result)
			{
				FastReadContent(reader, log, thisVersion, o);
				fastSerializationReadHelper2.PostRead();
			}
			return result;
		}

		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			// Base content comes first, matching the order FastReadContent reads it back.
			base.Write(writer, context, entityId);

			var kcellScalars = this.TemperatureKCellInputAnalysis;

			var count = kcellScalars == null ? 0 : kcellScalars.Count;
			// The count exists only in the legacy layout; in the entity/attribute/value layout
			// each row is linked to this entity by the field below.
			writer.WriteLegacyFormatOnly(count);
			for (int i = 0; i < count; i++)
			{
				var item = kcellScalars[i];
				var posId = item.Write(writer, null).Value;
				// The index is recorded so that the item order is kept in the entity/attribute/value format.
				writer.WriteField(posId, LegacyFields.PositionInParent, value: i, targetFormat: TargetFormatFlags.NonLegacyOnly);
				writer.WriteField(entityId, LegacyFields.MultiTempCalKCellAnalysis, posId);
			}
		}

		private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
		{
			base.Read(reader, log, o);

			// Legacy layout: the base content is followed by an Int32 row count and then each row
			// in turn.
			var count = reader.ReadInt32();

			_temperatureKCellInputAnalysis = new List<MultiTempCalKCellAnalysis>();

			for (int i = 0; i < count; i++)
			{
				var item = new MultiTempCalKCellAnalysis();
				var result = item.Read(reader, null, null);

				// A row that fails to read is dropped, so the list can end up shorter than count.
				if (result)
				{
					_temperatureKCellInputAnalysis.Add(item);
				}
			}
		}

		#endregion FAST file format

		/// <summary>
		/// Disposes the base first, then each row, then clears the list through the setter.
		/// </summary>
		public override void Dispose()
		{
			base.Dispose();

			if (TemperatureKCellInputAnalysis != null)
			{
				foreach(var item in TemperatureKCellInputAnalysis)
				{
					item.Dispose();
				}
				TemperatureKCellInputAnalysis = null;
			}
		}

	}

}
