/*
 * Turns SA and Q Series TGA humidity-step results into sorption isotherm zones by overriding the
 * StepIsoTransformation settings. These settings are the Y variables, the noise and flat-slope
 * limits, water activity as the step variable, and the adsorption and desorption zone names.
 * CanTransform and CanTransformZone decide which files and zones qualify. They use segment ids
 * from zone scalars, the order of segments in the procedure, or the text of a Q Series method
 * parameter. The segment-id checks are virtual so subclasses can widen the allowed lists.
 * DeleteNonIsoThermPoints trims a zone down to its most frequent set-point temperature.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Mercury.General;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Enums;
using CalroVex.MercuryCommonTestService.Model;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Legacy;
using CalroVex.ThermalCommon.Transformations;
using CalroVex.Utils;

namespace MercurySaContainer.transformation
{
    public class SorptionIsothermSATransformation : StepIsoTransformation
    {
        #region Attributes
        private const string QSeriesMethodListKey = "OrgMethod";
        private const string QSeriesStepHumiditySegmentName = "Step relative humidity";
        #endregion

        public override string TransformationName
        {
            get { return CalroVex.ThermalResources.Properties.Resources.SorptionIsotherm; }
        }

        public override string FileNameModifier
        {
            get { return ""; }
        }

        [Localizable(false)]
        public override string Type
        {
            get
            {
                return "SorptionIsothermSaTransformation";
            }
        }

        protected override List<Guid> YVariables
        {
            get
            {
                return new List<Guid> { ThermalVariableConstants.WeightPercent, ThermalVariableConstants.Weight, VariableConstants.Temperature, ThermalVariableConstants.MoistureContent };
            }
        }

        protected override double NoiseLevel
        {
            get
            {
                // HCl at RH 98 has close to 0.01 percent of noise.
                return 0.01;
            }
        }

        protected override double MaxFlatZoneSlope
        {
            get
            {
                return 1e-06;
            }
        }

        protected override ProcedureType OutputZoneProcedureType
        {
            get { return ProcedureExtendedType.SorptionTest; }
        }

        protected override int OutputZoneRampType
        {
            get { return (int)RampType.ConstantStep; }
        }

        protected override Guid StepVariable
        {
            get { return ThermalVariableConstants.WaterActivity; }
        }

        protected override string ZoneNameStepUp
        {
            get { return CalroVex.ThermalResources.Properties.Resources.Adsorption; }
        }

        protected override string ZoneNameStepDown
        {
            get { return CalroVex.ThermalResources.Properties.Resources.Desorption; }
        }

        /// <summary>
        /// Remove bad points from iso segment on sa files
        /// </summary>
        protected override void DeleteNonIsoThermPoints(IResultsZone zone)
        {
            Guid setPointTemp = ThermalVariableConstants.IdSetPointTemperature_C;

            // Counts how often each set-point temperature occurs while tracking the most frequent
            // one. For set points 25, 25, 30, 30, 30 the counts end at 25→2 and 30→3, so
            // maxSetPoint becomes 30.
            Dictionary<double, int> setPointsToCountMap = new Dictionary<double, int>();
            int maxCount = 0;
            double maxSetPoint = double.NaN;
            // A zone without the set-point temperature variable is left untouched.
            if (zone.Matrix.ContainsVariable(setPointTemp))
            {
                for (int i = 0; i < zone.Matrix.PointCount; i++)
                {
                    double val = zone.Matrix.GetDouble(setPointTemp, i);
                    if (!setPointsToCountMap.ContainsKey(val))
                    {
                        setPointsToCountMap[val] = 1;
                    }
                    else
                    {
                        setPointsToCountMap[val] += 1;
                    }

                    // Strict greater-than keeps the earliest value on a tie. For points 25 then
                    // 30, each seen once, 25 stays the chosen set point.
                    if (setPointsToCountMap[val] > maxCount)
                    {
                        maxSetPoint = val;
                        maxCount = setPointsToCountMap[val];
                    }
                }

                // Removing from the end keeps the unvisited lower indices valid. In the
                // 25/25/30/30/30 example, points 1 and 0 are removed, leaving the three 30 points.
                // Values are compared by exact equality.
                for (int i = zone.Matrix.PointCount - 1; i >= 0; i--)
                {
                    if (zone.Matrix.GetDouble(setPointTemp, i) != maxSetPoint)
                    {
                        zone.Matrix.RemovePoint(i);
                    }
                }
            }
        }

        /// <summary>
        /// Q Series zones qualify by their file's method text. Other zones need a SegmentId scalar
        /// whose value is in the wider zone list, which admits more ids than CanTransform's zone
        /// scan does.
        /// </summary>
        protected override bool CanTransformZone(IResultsZone zone)
        {
            if (zone.File.InstrumentType == InstrumentType.QSeriesTga)
            {
                return ContainQSeriesStepHumiditySegment((ResultsFileThermalQS)zone.File);
            }
            return zone.ScalarPool.ContainsScalar(ThermalScalarIds.SegmentId) && IsSegmentFromAllowedListOfSegmentsForCanTransformZone(zone.ScalarPool[ThermalScalarIds.SegmentId].GetUInt());
        }

        /// <summary>
        /// Returns true only when the segment is directly followed by an IsoThermalSegment, or by
        /// an AbortSASegment and then an IsoThermalSegment. A null segment, or one with nothing
        /// after it, gives false.
        /// </summary>
        protected bool SegmentSequenceValid(ISegment segment, ObservableCollection<ISegment> segments)
        {
            bool result = false;
            if (segment != null)
            {
                //SA guard against dry segments that are too low
                int index = segments.IndexOf(segment);
                if (index + 1 < segments.Count)
                {
                    result = segments[index + 1] is IsoThermalSegment;
                    //Some SA use procedures have an abort segment befor the iso thermal segment for dry gas
                    if (segments[index + 1] is AbortSASegment && index + 2 < segments.Count)
                    {
                        result = segments[index + 2] is IsoThermalSegment;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Every file must qualify. The result is reset for each file, the loop stops at the first
        /// file that fails, and an empty list returns false. A file whose instrument type is
        /// neither SA nor QSeriesTga leaves the result false and so fails.
        /// </summary>
        public override bool CanTransform(List<IResultsFile> results)
        {
            bool result = false;
            foreach (var file in results)
            {
                result = false;
                //If instrument SA
                if (file.InstrumentType == InstrumentType.SA)
                {
                    var segments = (file as CalroVex.Mercury.General.ResultsFileMercury).TestObject.Procedure.Segments;
                    // Any zone whose SegmentId is in the narrow allowed list accepts the file at
                    // once.
                    foreach (IResultsZone zone in file)
                    {
                        if (zone.ScalarPool.ContainsScalar(ThermalScalarIds.SegmentId))
                        {
                            result = IsSegmentFromAllowedListOfSegments(zone.ScalarPool[ThermalScalarIds.SegmentId].GetUInt());
                        }
                        if (result)
                        {
                            break;
                        }
                    }
                    // Without such a zone, the segment order after the first Humidity segment is
                    // checked. If a HumidityGas4 segment also exists, its check replaces the
                    // Humidity result.
                    if (!result)
                    {
                        if (segments.Any(x => x.Type == SegmentType.Humidity))
                        {
                            var segment = segments.Where(X => X.Type == SegmentType.Humidity).FirstOrDefault();
                            result = SegmentSequenceValid(segment, segments);
                        }
                        if (segments.Any(x => x.Type == SegmentType.HumidityGas4))
                        {
                            var segment = segments.Where(X => X.Type == SegmentType.HumidityGas4).FirstOrDefault();
                            result = SegmentSequenceValid(segment, segments);
                        }
                    }
                }
                //QSeries Files are TGA files with instrumentType Sa that contain sa info within
                if (file.InstrumentType == InstrumentType.QSeriesTga)
                {
                    result = ContainQSeriesStepHumiditySegment((ResultsFileThermalQS)file);
                }
                if (!result)
                {
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the method parameter named by QSeriesMethodListKey and tests whether its value
        /// contains the step-humidity segment name. A file without that parameter fails.
        /// </summary>
        protected bool ContainQSeriesStepHumiditySegment(ResultsFileThermalQS file)
        {
            bool result = false;
            var parameters = file.GetAllParameters();
            var index = parameters.FindIndex(x => x.Name == QSeriesMethodListKey);
            if (index != -1)
            {
                result = parameters[index].Value.Contains(QSeriesStepHumiditySegmentName);
            }

            return result;
        }

        /// <summary>
        /// Narrow list used by CanTransform's per-zone scan; subclasses extend it by OR-ing in
        /// extra ids.
        /// </summary>
        protected virtual bool IsSegmentFromAllowedListOfSegments(uint segmentId)
        {
            bool result = segmentId == 0x3005A || segmentId == 0x30082;

            return result;
        }

        /// <summary>
        /// Wider list used by CanTransformZone. It includes both ids of
        /// IsSegmentFromAllowedListOfSegments plus four more.
        /// </summary>
        protected virtual bool IsSegmentFromAllowedListOfSegmentsForCanTransformZone(uint segmentId)
        {
            switch (segmentId)
            {
                //Segment humidity ids
                case 0x3005A:
                case 0x30082:
                case 0x30058:
                case 0x3005E:
                case 0x30004:
                case 0x30066:
                    return true;
            }
            return false;
        }
    }
}
