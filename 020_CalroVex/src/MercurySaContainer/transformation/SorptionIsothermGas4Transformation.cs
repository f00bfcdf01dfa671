/*
 * Specializes the SA sorption isotherm transformation for GAS4 files. It steps on gas 4
 * concentration instead of water activity, and labels output zones as sorption-test zones with a
 * Step ramp type. Its only change to file and zone selection is that segment id 0x30085 is added
 * to both allowed-segment checks of the base class.
 */
using System.ComponentModel;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.ThermalCommon;

namespace MercurySaContainer.transformation
{
    /// <summary>
    /// Sorption Isotherm transfromation to be used with GAS4 files
    /// supports changing variable when needed
    /// </summary>
    internal sealed class SorptionIsothermGas4Transformation : SorptionIsothermSATransformation
    {
        public override string TransformationName
        {
            get { return CalroVex.ThermalResources.Properties.Resources.SorptionIsothermGas4; }
        }

        [Localizable(false)]
        public override string Type
        {
            get
            {
                return "SorptionIsothermGas4Transformation";
            }
        }

        protected override ProcedureType OutputZoneProcedureType
        {
            get { return (ProcedureType)ExtendedProcedureType.SorptionTest; }
        }

        protected override int OutputZoneRampType
        {
            get { return (int)RampType.Step; }
        }

        /// <summary>
        /// SegmentID for SaIsoThermalGas4Step
        /// </summary>
        private const uint Sorption_ProcedureID = 0x30085;

        protected override System.Guid StepVariable
        {
            get { return ThermalVariableConstants.IdGas4Conc_percent; }
        }

        /// <summary>
        /// Adding the id here lets CanTransform's zone scan accept a file that has a 0x30085 zone,
        /// which the base's two-id list alone would reject.
        /// </summary>
        protected override bool IsSegmentFromAllowedListOfSegments(uint segmentId)
        {
            return base.IsSegmentFromAllowedListOfSegments(segmentId) || segmentId == Sorption_ProcedureID;
        }

        protected override bool IsSegmentFromAllowedListOfSegmentsForCanTransformZone(uint segmentId)
        {
            return base.IsSegmentFromAllowedListOfSegmentsForCanTransformZone(segmentId) || segmentId == Sorption_ProcedureID;
        }
    }
}
