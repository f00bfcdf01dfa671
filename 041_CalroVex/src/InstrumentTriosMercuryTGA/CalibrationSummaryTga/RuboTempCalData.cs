/*
 * Builds and persists a temperature calibration summary for a TGA instrument from Curie transition
 * analyses grouped by standard. The results-file constructor takes the analysis map from the
 * file's metadata and creates an empty temperature polynomial response. It then averages the
 * analyses flagged for the offset into pressure points, each holding one Curie point per standard
 * temperature. Custom standards are averaged per user temperature rather than per map key. Clone
 * and CopyFrom rebuild the analysis map under the base lock, and Write and Read stream the base
 * data, the calibration response and then the analysis map in matching order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Immutable2;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.Common.General;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.MercuryDeviceSupport;
using CalroVex.Common.PublicInterfaces.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Mercury.General.CalibrationSummary;
using CalroVex.MercuryDeviceSupport;
using CalroVex.InstrumentRuboTga;
using CalroVex.InstrumentRuboTypesTga.Actions.Commands.CORTEX;
using CalroVex.InstrumentTriosRuboTGA;
using CalroVex.MercuryCommonCalibrationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.Thermal.Mercury.InstrumentMercuryTypes;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalResources.Properties;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;
using TriosRuboTGAInstrument = CalroVex.InstrumentTriosJalraRix.TriosJalraRixInstrument;

namespace CalroVex.InstrumentTriosMercuryTGA.CalibrationSummaryTga
{
    /// <summary>
    /// Keeps the analysis map beside the base calibration data. Averaging fills the response only
    /// when it is a temperature polynomial response.
    /// </summary>
    public class RuboTempCalData : CalibrationSummaryBase, IRuboTempCalData, ICalibrationSummaryBase, INotifyPropertyChanged, IWritable, ICloneable, IDeepCopyableFrom, IDisposable, ILegacyFormatReadable
    {
        #region Private Fields

        /// <summary>
        /// Starts empty, so instances from the constructors that do not read a results file,
        /// including the parameterless one used by Clone, still have a map to enumerate in CopyFrom
        /// and FastWriteContent.
        /// </summary>
        private Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> _temperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>>();
        #endregion

        #region Constructors

        public RuboTempCalData(IRuboTGAInstrument instrumentService, ITestService testService, IResultsFile analysisFile) : base((IMercuryInstrument)instrumentService, testService, analysisFile)
        {
            // The as cast yields null when the metadata entry is not this dictionary type;
            // FillResponseWithAverageApplied then returns an empty list, and the response gets no
            // pressure points.
            TemperatureKCellInputAnalysis = analysisFile.MetadataEx["TempCalRows"] as Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>>;
            // A fresh response must exist before averaging, because FillResponseWithAverageApplied
            // writes into it and returns null for any other response type.
            base.InstrumentResponse = new RuboCmdGetTemperatureCalibrationPolynomialResponse();
            var scalarPool = analysisFile.ScalarPool;
            ScalarBucket mainBucket = scalarPool.MainBucket;
            // Gas type is copied only when the main scalar bucket holds it; otherwise the new
            // response keeps its default.
            if (mainBucket.Contains(ThermalScalarIds.GasType1Id))
            {
                ((RuboCmdGetTemperatureCalibrationPolynomialResponse)base.InstrumentResponse).GasType = mainBucket[ThermalScalarIds.GasType1Id].GetInt();
            }
            // The returned averaged list is discarded here; only the pressure points written into
            // the response are kept.
            FillResponseWithAverageApplied();
            Guid guid;
            Guid guid2;
            // A procedure GUID that is missing or fails to parse becomes Guid.Empty, and the next
            // statements replace Guid.Empty with a newly generated GUID, so the response never
            // keeps an empty GUID.
            if (analysisFile.Metadata.ContainsKey("procedureGUID") && Guid.TryParse(analysisFile.Metadata["procedureGUID"], out guid2))
            {
                guid = guid2;
            }
            else
            {
                guid = Guid.Empty;
            }
            guid2 = guid;
            ((IMercuryCalibration)base.InstrumentResponse).GUID = ((!(guid2 != Guid.Empty)) ? Guid.NewGuid() : guid2);
        }

        /// <summary>
        /// Leaves the analysis map as the empty field initializer.
        /// </summary>
        public RuboTempCalData(IRuboTGAInstrument instrumentService, ITestService testService)
            : base((IMercuryInstrument)instrumentService, testService) 
        {
        }

        /// <summary>
        /// Wraps an existing response for the Trios instrument's Mercury instrument; no averaging
        /// is done.
        /// </summary>
        public RuboTempCalData(TriosRuboTGAInstrument triosInstrument, IMercuryCalibrationBinaryReadableWritable instrumentResponse)
            : base(triosInstrument.TheMercuryInstrument, instrumentResponse)
        {
        }

        /// <summary>
        /// Used by Clone, which fills the new instance through CopyFrom.
        /// </summary>
        public RuboTempCalData()
        {
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Returns the localized name only for temperature calibrations; any other calibration type
        /// falls back to the enum member name.
        /// </summary>
        public override string LocalizedType
        {
            get
            {
                if (((IMercuryCalibration)base.InstrumentResponse).CalibrationType == CalibrationTypes.Temperature)
                {
                    return Resources.TemperatureCalibration;
                }
                return ((IMercuryCalibration)base.InstrumentResponse).CalibrationType.ToString();
            }
        }

        public Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> TemperatureKCellInputAnalysis
        {
            get
            {
                return _temperatureKCellInputAnalysis;
            }
            // Replacing the map raises PropertyChanged, but edits made inside the existing
            // dictionary or its lists do not.
            set
            {
                _temperatureKCellInputAnalysis = value;
                RaisePropertyChanged("TemperatureKCellInputAnalysis");
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Rebuilds the response's pressure points from the analysis map and returns one averaged
        /// analysis per standard, or per user temperature for custom standards. Returns an empty
        /// list when the map is null and null when the response is not a temperature polynomial
        /// response.
        /// </summary>
        public List<TempCalRuboAnalysis> FillResponseWithAverageApplied()
        {
            Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> temperatureKCellInputAnalysis = TemperatureKCellInputAnalysis;
            List<TempCalRuboAnalysis> list = new List<TempCalRuboAnalysis>();
            if (temperatureKCellInputAnalysis != null)
            {
                RuboCmdGetTemperatureCalibrationPolynomialResponse val = base.InstrumentResponse as RuboCmdGetTemperatureCalibrationPolynomialResponse;
                if (val == null)
                {
                    return null;
                }
                // Clearing first makes repeated calls replace the earlier pressure points instead
                // of appending to them.
                val.CalibrationValues.Clear();
                foreach (DefaultStandardsEnum key in temperatureKCellInputAnalysis.Keys)
                {
                    // All custom standards are handled in one call, which reads the custom entry
                    // from the map itself.
                    if (key == DefaultStandardsEnum.CustomStandards)
                    {
                        AverageCustomStandards(temperatureKCellInputAnalysis, ref list, ref val);
                        continue;
                    }
                    Dictionary<float, float> dictionary = new Dictionary<float, float>();
                    // The first analysis supplies both the pressure set and, later, the user
                    // temperature, so each non-custom list must hold at least one analysis.
                    TempCalRuboAnalysis tempCalRuboAnalysis = temperatureKCellInputAnalysis[key][0];
                    foreach (KeyValuePair<float, CurieTransitionInfo> item in tempCalRuboAnalysis.PressureSettingToMeasuredCurie)
                    {
                        dictionary.Add(item.Key, 0f);
                    }
                    int appliedCount = 0;
                    foreach (TempCalRuboAnalysis analysis in temperatureKCellInputAnalysis[key])
                    {
                        // Analyses not flagged for the offset add nothing to the sums and are not
                        // counted.
                        if (!analysis.ApplyCurieOffset)
                        {
                            continue;
                        }
                        foreach (KeyValuePair<float, CurieTransitionInfo> measured in analysis.PressureSettingToMeasuredCurie)
                        {
                            // Every pressure in an applied analysis must also appear in the first
                            // analysis, since reading a missing dictionary key throws.
                            dictionary[measured.Key] += measured.Value.CurieMeasurement.Float;
                        }
                        appliedCount++;
                    }
                    // Example: two applied analyses reading 354.0 and 356.0 at pressure 50 sum to
                    // 710.0, and dividing by the count of 2 leaves 355.0 under key 50. The key
                    // list is copied because the loop writes to the dictionary it enumerates.
                    if (appliedCount != 0)
                    {
                        foreach (float pressure in new List<float>(dictionary.Keys))
                        {
                            int pressureKey = (int)pressure;
                            dictionary[pressureKey] /= appliedCount;
                        }
                    }
                    // With no applied analyses, this standard contributes no Curie points to the
                    // response.
                    if (appliedCount != 0)
                    {
                        // Points are created only while the list is empty. The first standard with
                        // applied analyses therefore fixes the pressure points, and each later
                        // standard's pressures are looked up among them by exact float equality.
                        if (val.CalibrationValues.Count == 0)
                        {
                            foreach (float pressure in dictionary.Keys)
                            {
                                PressurePoint pressurePoint = new PressurePoint();
                                pressurePoint.Pressure = pressure;
                                val.CalibrationValues.Add(pressurePoint);
                            }
                        }
                        foreach (KeyValuePair<float, float> averaged in dictionary)
                        {
                            // Each pressure point gains one Curie point that pairs the standard's
                            // user temperature with the averaged Curie reading.
                            val.CalibrationValues.FirstOrDefault((PressurePoint x) => x.Pressure == averaged.Key).CuriePoints.Add(new CuriePoint(((MercuryTemperatureKCellStandard)tempCalRuboAnalysis.Standard).UserTemperature, averaged.Value));
                        }
                    }
                    // The returned analysis is built even when nothing was applied, in which case
                    // its Curie values are the seeded zeros; it is marked as applied either way.
                    Dictionary<float, CurieTransitionInfo> averagedCurieByPressure = new Dictionary<float, CurieTransitionInfo>();
                    foreach (KeyValuePair<float, float> averaged in dictionary)
                    {
                        averagedCurieByPressure.Add(averaged.Key, new CurieTransitionInfo
                        {
                            CurieMeasurement = new FloatPropertyChangeWrapper
                            {
                                Float = averaged.Value
                            }
                        });
                    }
                    list.Add(new TempCalRuboAnalysis
                    {
                        Standard = temperatureKCellInputAnalysis[key][0].Standard,
                        PressureSettingToMeasuredCurie = averagedCurieByPressure,
                        ApplyCurieOffset = true
                    });
                }
            }
            return list;
        }

        /// <summary>
        /// Averages custom-standard analyses in groups that share one user temperature, so each
        /// distinct temperature becomes its own Curie point and its own returned analysis. Writes
        /// into the same response and output list as FillResponseWithAverageApplied.
        /// </summary>
        private void AverageCustomStandards(Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> tempList, ref List<TempCalRuboAnalysis> outputList, ref RuboCmdGetTemperatureCalibrationPolynomialResponse response)
        {
            // Called only when the custom key is present, so the lookup finds that entry.
            KeyValuePair<DefaultStandardsEnum, List<TempCalRuboAnalysis>> firstOrDefault = tempList.FirstOrDefault((KeyValuePair<DefaultStandardsEnum, List<TempCalRuboAnalysis>> x) => x.Key == DefaultStandardsEnum.CustomStandards);
            foreach (List<TempCalRuboAnalysis> item in (from g in from s in firstOrDefault.Value
                                                              group s by ((MercuryTemperatureKCellStandard)s.Standard).UserTemperature
                                                              select g into grp
                                                              select grp.ToList()).ToList())
            {
                Dictionary<float, float> dictionary = new Dictionary<float, float>();
                TempCalRuboAnalysis tempCalRuboAnalysis = item[0];
                // The pressure set comes from the group's first standard, with each user pressure
                // truncated toward zero, e.g. 25.7 becomes key 25.0; two pressures that truncate
                // to the same whole number make Add throw.
                foreach (float userPressure in ((MercuryRuboTemperatureStandard)tempCalRuboAnalysis.Standard).UserPressures)
                {
                    dictionary.Add((float)(int)userPressure, 0f);
                }
                int appliedCount = 0;
                foreach (TempCalRuboAnalysis analysis in item)
                {
                    if (!analysis.ApplyCurieOffset)
                    {
                        continue;
                    }
                    foreach (KeyValuePair<float, CurieTransitionInfo> measured in analysis.PressureSettingToMeasuredCurie)
                    {
                        // Measured keys must equal the truncated pressures, since a key absent
                        // from the seeded dictionary throws on read.
                        dictionary[measured.Key] += measured.Value.CurieMeasurement.Float;
                    }
                    appliedCount++;
                }
                // Same averaging as for built-in standards: each pressure's sum is divided by the
                // number of applied analyses in this group.
                if (appliedCount != 0)
                {
                    foreach (float pressure in new List<float>(dictionary.Keys))
                    {
                        int pressureKey = (int)pressure;
                        dictionary[pressureKey] /= appliedCount;
                    }
                }
                if (appliedCount != 0)
                {
                    // The response may already hold points from a built-in standard processed
                    // earlier in the map, in which case this group's pressures are matched against
                    // those points.
                    if (response.CalibrationValues.Count == 0)
                    {
                        foreach (float pressure in dictionary.Keys)
                        {
                            PressurePoint pressurePoint = new PressurePoint();
                            pressurePoint.Pressure = pressure;
                            response.CalibrationValues.Add(pressurePoint);
                        }
                    }
                    foreach (KeyValuePair<float, float> averaged in dictionary)
                    {
                        response.CalibrationValues.FirstOrDefault((PressurePoint x) => x.Pressure == averaged.Key).CuriePoints.Add(new CuriePoint(((MercuryTemperatureKCellStandard)tempCalRuboAnalysis.Standard).UserTemperature, averaged.Value));
                    }
                }
                Dictionary<float, CurieTransitionInfo> averagedCurieByPressure = new Dictionary<float, CurieTransitionInfo>();
                foreach (KeyValuePair<float, float> averaged in dictionary)
                {
                    averagedCurieByPressure.Add(averaged.Key, new CurieTransitionInfo
                    {
                        CurieMeasurement = new FloatPropertyChangeWrapper
                        {
                            Float = averaged.Value
                        }
                    });
                }
                // One averaged analysis is added per user-temperature group, marked as applied
                // even when no analysis in the group was.
                outputList.Add(new TempCalRuboAnalysis
                {
                    Standard = item[0].Standard,
                    PressureSettingToMeasuredCurie = averagedCurieByPressure,
                    ApplyCurieOffset = true
                });
            }
        }

        /// <summary>
        /// Builds an empty instance and delegates the copying to CopyFrom, holding the base lock
        /// for the whole copy.
        /// </summary>
        public override object Clone()
        {
            lock (Key)
            {
                RuboTempCalData ruboTempCalData = new RuboTempCalData();
                ruboTempCalData.CopyFrom(this);
                return ruboTempCalData;
            }
        }

        /// <summary>
        /// Copies the base state, then rebuilds the analysis map with new lists, cloned standards
        /// and new pressure dictionaries. Adding, removing or replacing entries in the copy's map
        /// therefore leaves the source's map unchanged.
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (Key)
            {
                base.CopyFrom(o);
                CheckParameter.ForNull(o, null);
                RuboTempCalData ruboTempCalData = o as RuboTempCalData;
                // The as cast yields null for any other type, which ForAsFailure checks before the
                // map is read.
                CheckParameter.ForAsFailure(ruboTempCalData, null);
                Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> dictionary = new Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>>();
                foreach (DefaultStandardsEnum key in ruboTempCalData.TemperatureKCellInputAnalysis.Keys)
                {
                    dictionary.Add(key, new List<TempCalRuboAnalysis>());
                    foreach (TempCalRuboAnalysis item in ruboTempCalData.TemperatureKCellInputAnalysis[key])
                    {
                        dictionary[key].Add(new TempCalRuboAnalysis
                        {
                            Standard = (MercuryRuboTemperatureStandard)item.Standard.Clone(),
                            PressureSettingToMeasuredCurie = new Dictionary<float, CurieTransitionInfo>(item.PressureSettingToMeasuredCurie),
                            ApplyCurieOffset = item.ApplyCurieOffset,
                            ResultFileProcedureGuid = item.ResultFileProcedureGuid
                        });
                    }
                }
                // Assigning through the property raises PropertyChanged for the copied map.
                TemperatureKCellInputAnalysis = dictionary;
            }
        }
        #endregion

        #region Object Serialization


        /// <summary>
        /// The type id and version identify this object's records to the EAV writer and to the read
        /// helper, so Write and Read must use the same pair.
        /// </summary>
        private short ObjectTypeId
        {
            get
            {
                return 13815;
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
        /// Hands the id, version and FastWriteContent to the EAV writer, which calls back with the
        /// entity id the fields belong to.
        /// </summary>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Keyword elementKeyword = null)
        {
            return EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, Version, new WriteContentHandler(FastWriteContent));
        }

        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            FastSerializationReadHelper2 fastSerializationReadHelper = new FastSerializationReadHelper2(ObjectTypeId, Version, reader, log, this);
            // PreRead yields the stream's version; when it fails, nothing is read and false is
            // returned. PostRead runs only after a successful content read.
            if (fastSerializationReadHelper.PreRead(out byte versionFromStream, out int _))
            {
                FastReadContent(reader, log, versionFromStream, o);
                fastSerializationReadHelper.PostRead();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Write order matches what FastReadContent reads: base data, calibration type, calibration
        /// body, standard count, then for each standard its enum value, analysis count and
        /// analyses.
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
            IMercuryCalibrationBinaryReadableWritable instrumentResponse = base.InstrumentResponse;
            CalibrationTypes calibrationType = ((IMercuryCalibration)instrumentResponse).CalibrationType;
            // Written as a constant field with the keyword mapped from the type; the reader reads
            // it back as an Int32.
            writer.WriteConstantField(entityId, Fields.CalibrationType, (int)calibrationType, CalibrationTypesToKeyword.Mapping[calibrationType]);
            if (instrumentResponse is IMercuryCalibrationWritable mercuryCalibrationWritable)
            {
                EntityId? value = MercuryInstrumentItemBinaryWriter.Write(mercuryCalibrationWritable, writer);
                writer.WriteField(entityId, Fields.Calibration, value);
            }
            Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>> temperatureKCellInputAnalysis = TemperatureKCellInputAnalysis;
            // Counts are written for the legacy format only; the other format links entities
            // instead.
            writer.WriteLegacyFormatOnly(temperatureKCellInputAnalysis.Count);
            foreach (KeyValuePair<DefaultStandardsEnum, List<TempCalRuboAnalysis>> item in temperatureKCellInputAnalysis)
            {
                // Each standard gets its own entity holding the enum value and links to its
                // analyses. That entity is then linked to this object under the
                // by-material-standard field.
                EntityId nextEntityId = writer.GetNextEntityId();
                writer.WriteEnumField(nextEntityId, Fields.MercuryDefaultStandard, typeof(DefaultStandardsEnum), typeof(StandardMaterialType), (int)item.Key);
                List<TempCalRuboAnalysis> analyses = item.Value;
                int count = analyses.Count;
                writer.WriteLegacyFormatOnly(count);
                for (int i = 0; i < count; i++)
                {
                    EntityId? analysisEntityId = analyses[i].Write(writer, null);
                    // The position field, written only for the non-legacy format, records list
                    // order, because that format links entities rather than relying on stream
                    // order.
                    writer.WriteField(analysisEntityId.Value, Fields.PositionInParent, i, TargetFormatFlags.NonLegacyOnly);
                    writer.WriteField(nextEntityId, Fields.TemperatureCalibrationRuboAnalysis, analysisEntityId);
                }
                writer.WriteField(entityId, Fields.TemperatureCalibrationRuboAnalysisByMaterialStandardType, new EntityId?(nextEntityId));
            }
        }

        /// <summary>
        /// Reads the legacy layout in the same order that FastWriteContent writes it.
        /// </summary>
        private void FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            base.Read(reader, log, o);
            CalibrationTypes calibrationType = (CalibrationTypes)reader.ReadInt32();
            IMercuryCalibrationWritable mercuryCalibrationWritable = null;
            // Only a temperature calibration gets a new response and a decoded body; for other
            // types InstrumentResponse keeps its prior value and no body is read.
            if (calibrationType == CalibrationTypes.Temperature)
            {
                mercuryCalibrationWritable = new RuboCmdGetTemperatureCalibrationPolynomialResponse();
            }
            if (mercuryCalibrationWritable != null)
            {
                MercuryInstrumentItemBinaryReader.ReadFromBinary(mercuryCalibrationWritable, reader);
                base.InstrumentResponse = (IMercuryCalibrationBinaryReadableWritable)mercuryCalibrationWritable;
            }
            int standardCount = reader.ReadInt32();
            // Assigned to the field directly, so no PropertyChanged is raised while reading.
            _temperatureKCellInputAnalysis = new Dictionary<DefaultStandardsEnum, List<TempCalRuboAnalysis>>();
            for (int i = 0; i < standardCount; i++)
            {
                DefaultStandardsEnum standard = (DefaultStandardsEnum)reader.ReadInt32();
                _temperatureKCellInputAnalysis.Add(standard, new List<TempCalRuboAnalysis>());
                for (int analysisCount = reader.ReadInt32(), j = 0; j < analysisCount; j++)
                {
                    TempCalRuboAnalysis tempCalRuboAnalysis = new TempCalRuboAnalysis();
                    // An analysis whose Read reports false is dropped, but its standard's list is
                    // still kept, possibly empty.
                    if (tempCalRuboAnalysis.Read(reader, null, null))
                    {
                        _temperatureKCellInputAnalysis[standard].Add(tempCalRuboAnalysis);
                    }
                }
            }
        }
        #endregion
    }
}
