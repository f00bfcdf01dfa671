using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.ThermalCommon;
using CalroVex.ThermalCommon.Transformations;
using CalroVex.ThermalResources.Properties;

namespace CalroVex.InstrumentTriosTmaRH.Transforms
{
    /// <summary>
    /// Supplies the humidity-specific settings to StepIsoTransformation: chamber humidity is the
    /// step variable, rising steps become Adsorption zones and falling steps Desorption zones, each
    /// carrying dimension change, length and strain.
    /// </summary>
    public class SorptionIsothermTmaRHTransformation : StepIsoTransformation
    {
        /// <summary>
        ///     Gets the transformation type.
        ///     Localization is disabled for the type, since it can not be converted.
        /// </summary>
        [Localizable(false)]
        public override string Type => "SorptionIsothermTmaRHTransformation";

        /// <summary>
        ///     Gets the filename modifier.
        /// </summary>
        public override string FileNameModifier => string.Empty;

        /// <summary>
        ///     Gets the procedure type for the output zone.
        /// </summary>
        protected override ProcedureType OutputZoneProcedureType => ProcedureType.SorptionIsotherm_TmaRH;

        /// <summary>
        ///     Gets the Y Variables that will be on the output zone.
        /// </summary>
        protected override List<Guid> YVariables => new List<Guid>
        {
            ThermalVariableConstants.IdDimensionChange_um,
            ThermalVariableConstants.IdLength_um,
            ThermalVariableConstants.IdFepStrain_Percent
        };

        /// <summary>
        ///     Gets the transformation name.
        /// </summary>
        public override string TransformationName => Resources.SorptionIsotherm;

        /// <summary>
        ///     Gets the ramp variable
        /// </summary>
        protected override int OutputZoneRampType => 0;

        /// <summary>
        ///    The step variable in this case Chamber Humidity
        /// </summary>
        protected override Guid StepVariable => ThermalVariableConstants.IdChamberHumidityControlPoint_RH;

        /// <summary>
        /// Returns "Adsorption" as the name will be appended with the step
        /// value for step up sections.
        /// </summary>
        protected override string ZoneNameStepUp => Resources.Adsorption;

        /// <summary>
        /// Returns "Desorption" as the name will be appended with the step
        /// value for step down sections.
        /// </summary>
        protected override string ZoneNameStepDown => Resources.Desorption;

        /// <summary>
        /// Returns true if the segment id is 196698/196739/196612/196618
        /// </summary>
        /// <param name="zone"></param>
        /// <returns></returns>
        protected override bool CanTransformZone(IResultsZone  zone)
        {
            // The ContainsScalar check comes first so the indexer is only read for zones that
            // carry a segment id; zones without one are never transformed.
            return zone.ScalarPool.ContainsScalar(ThermalScalarIds.SegmentId) &&
                   (zone.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() == 196698 ||
                    zone.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() == 196739 ||
                    zone.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() ==196612 ||
                    zone.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() == 196618);
        }

        /// <summary>
        /// Returns true if the given result file contains one or more supported zones.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <returns><c>true</c> if this instance can transform the specified results; otherwise, <c>false</c>.</returns>
        public override bool CanTransform(List<IResultsFile> results)
        {
            // Stays false for an empty list or when no file is from a TriosTmaRh instrument.
            bool r = false;
            foreach (IResultsFile res in results)
                if (res.InstrumentType == InstrumentType.TriosTMARH)
                {
                    // Only TriosTmaRh files are scanned; files from other instruments are skipped
                    // without reading their zones.
                    foreach (IResultsZone z in res)
                    {
                        // A zone with no segment id leaves r unchanged, so the result is decided
                        // only by zones that carry one.
                        if (z.ScalarPool.ContainsScalar(ThermalScalarIds.SegmentId))
                            r = (z.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() ==
                                 196698 ||
                                z.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() ==
                                196739 ||
                                z.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() == 196612 ||
                                z.ScalarPool[ThermalScalarIds.SegmentId].GetUInt() == 196618);
                        // Stops scanning all files at the first match, since one supported
                        // zone is enough.
                        if (r)
                            return true;
                    }
                }
            // Reports the value left by the last zone that set r.
            return r;
        }
    }
}
