/*
 * Collects, as static Guid fields, the scalar ids that orthogonal steps read and write. Every
 * field is copied from RheologyScalarIds except the flow controlled variable, which comes from
 * ARScalarIds. Most quantities come as a group of four: a start value, an end value, an increment
 * and a discrete list. This lets a step address any ramp form through one set of names. Because
 * Guid is a value type, each field holds its own copy of the id, and comparisons against scalar
 * ids work by value.
 */
using System;
using CalroVex.CommonComponents.RheologyGeneral;

namespace CalroVex.CommonComponents.InstrumentAR.Orthogonal
{
    /// <summary>
    /// Has no instance state. The steps shown here only read its static fields; for example,
    /// OrthogonalTemperatureRampStep returns Osp2DShearDisplacementId as its procedure displacement
    /// id.
    /// </summary>
    public class OrthogonalStepScalars
        {
        /// <summary>
        /// Shear displacement group for the two-dimensional mode: start, end, increment and
        /// discrete list, each mapped to an OSP shear oscillation id.
        /// </summary>
        public static Guid Osp2DShearDisplacementId = RheologyScalarIds.ProcedureOSPShearOscDisplacement;
        public static Guid EndOsp2DShearDisplacementId = RheologyScalarIds.ProcedureEndOSPShearOscDisplacement;
        public static Guid Osp2DShearDisplacementIncrementId = RheologyScalarIds.ProcedureOSPShearOscDisplacementIncrement;
        public static Guid Osp2DDiscreteShearDisplacementsId = RheologyScalarIds.ProcedureDiscreteOSPShearOscDisplacements;
        /// <summary>
        /// The starting shear strain maps to the general oscillation strain id, not an OSP-specific
        /// one, while its end, increment and discrete ids are OSP-specific. The percent group below
        /// splits the same way.
        /// </summary>
        public static Guid Osp2DShearStrainId = RheologyScalarIds.ProcedureOscStrainZero;
        public static Guid EndOsp2DShearStrainId = RheologyScalarIds.ProcedureEndOSPShearOscStrain;
        public static Guid Osp2DShearStrainIncrementId = RheologyScalarIds.ProcedureOSPShearOscStrainIncrement;
        public static Guid Osp2DDiscreteShearStrainsId = RheologyScalarIds.ProcedureDiscreteOSPShearOscStrains;
        public static Guid Osp2DShearStrainPercentId = RheologyScalarIds.ProcedureOscStrainZeroPercent;
        public static Guid EndOsp2DShearStrainPercentId = RheologyScalarIds.ProcedureEndOSPShearOscStrainPercent;
        public static Guid Osp2DShearStrainPercentIncrementId = RheologyScalarIds.ProcedureOSPShearOscStrainPercentIncrement;
        public static Guid Osp2DDiscreteShearStrainPercentsId = RheologyScalarIds.ProcedureDiscreteOSPShearOscStrainPercents;
        /// <summary>
        /// Axial groups for the two-dimensional mode map to the orthogonal ids, in displacement,
        /// strain and strain percent forms.
        /// </summary>
        public static Guid Osp2DAxialDisplacementId = RheologyScalarIds.ProcedureOrthoDisplacement;
        public static Guid EndOsp2DAxialDisplacementId = RheologyScalarIds.ProcedureEndOrthoDisplacement;
        public static Guid Osp2DAxialDisplacementIncrementId = RheologyScalarIds.ProcedureOrthoDisplacementIncrement;
        public static Guid Osp2DDiscreteAxialDisplacementsId = RheologyScalarIds.ProcedureDiscreteOrthoDisplacements;
        public static Guid Osp2DAxialStrainId = RheologyScalarIds.ProcedureOrthoStrain;
        public static Guid EndOsp2DAxialStrainId = RheologyScalarIds.ProcedureEndOrthoStrain;
        public static Guid Osp2DAxialStrainIncrementId = RheologyScalarIds.ProcedureOrthoStrainIncrement;
        public static Guid Osp2DDiscreteAxialStrainsId = RheologyScalarIds.ProcedureDiscreteOrthoStrains;
        public static Guid Osp2DAxialStrainPercentId = RheologyScalarIds.ProcedureOrthoStrainPercent;
        public static Guid EndOsp2DAxialStrainPercentId = RheologyScalarIds.ProcedureEndOrthoStrainPercent;
        public static Guid Osp2DAxialStrainPercentIncrementId = RheologyScalarIds.ProcedureOrthoStrainPercentIncrement;
        public static Guid Osp2DDiscreteAxialStrainPercentsId = RheologyScalarIds.ProcedureDiscreteOrthoStrainPercents;
        /// <summary>
        /// The flow-mode axial groups map to exactly the same ids as the two-dimensional axial
        /// groups above, so Osp2DAxialDisplacementId and OspFlowAxialDisplacementId compare equal.
        /// These ids alone cannot tell the two modes apart.
        /// </summary>
        public static Guid OspFlowAxialDisplacementId = RheologyScalarIds.ProcedureOrthoDisplacement;
        public static Guid EndOspFlowAxialDisplacementId = RheologyScalarIds.ProcedureEndOrthoDisplacement;
        public static Guid OspFlowAxialDisplacementIncrementId = RheologyScalarIds.ProcedureOrthoDisplacementIncrement;
        public static Guid OspFlowDiscreteAxialDisplacementsId = RheologyScalarIds.ProcedureDiscreteOrthoDisplacements;
        public static Guid OspFlowAxialStrainId = RheologyScalarIds.ProcedureOrthoStrain;
        public static Guid EndOspFlowAxialStrainId = RheologyScalarIds.ProcedureEndOrthoStrain;
        public static Guid OspFlowAxialStrainIncrementId = RheologyScalarIds.ProcedureOrthoStrainIncrement;
        public static Guid OspFlowDiscreteAxialStrainsId = RheologyScalarIds.ProcedureDiscreteOrthoStrains;
        public static Guid OspFlowAxialStrainPercentId = RheologyScalarIds.ProcedureOrthoStrainPercent;
        public static Guid EndOspFlowAxialStrainPercentId = RheologyScalarIds.ProcedureEndOrthoStrainPercent;
        public static Guid OspFlowAxialStrainPercentIncrementId = RheologyScalarIds.ProcedureOrthoStrainPercentIncrement;
        public static Guid OspFlowDiscreteAxialStrainPercentsId = RheologyScalarIds.ProcedureDiscreteOrthoStrainPercents;
        /// <summary>
        /// Steady shear targets for flow mode reuse the general torque, stress, angular velocity
        /// and shear rate ids rather than separate orthogonal ones.
        /// </summary>
        public static Guid OspFlowStyShearTorqueId = RheologyScalarIds.ProcedureTorque;
        public static Guid OspFlowStyShearStressId = RheologyScalarIds.ProcedureStress;
        public static Guid OspFlowStyShearAngularVelocityId = RheologyScalarIds.ProcedureAngularVelocity;
        public static Guid OspFlowStyShearRateId = RheologyScalarIds.ProcedureShearRate;
        /// <summary>
        /// Frequency comes in both plain and angular forms, each with start, end, increment and
        /// discrete ids.
        /// </summary>
        public static Guid OspFrequencyId = RheologyScalarIds.ProcedureOspFreq;
        public static Guid EndOspFrequencyId = RheologyScalarIds.ProcedureEndOspFreq;
        public static Guid OspFrequencyIncrementId = RheologyScalarIds.ProcedureOspFreqIncrement;
        public static Guid OspDiscreteFrequenciesId = RheologyScalarIds.ProcedureDiscreteOspFreqs;
        public static Guid OspAngularFrequencyId = RheologyScalarIds.ProcedureAngularOspFreq;
        public static Guid EndOspAngularFrequencyId = RheologyScalarIds.ProcedureEndAngularOspFreq;
        public static Guid OspAngularFrequencyIncrementId = RheologyScalarIds.ProcedureAngularOspFreqIncrement;
        public static Guid OspDiscreteAngularFrequenciesId = RheologyScalarIds.ProcedureDiscreteAngularOspFreqs;
        public static Guid OspShearModeId = RheologyScalarIds.ProcedureOSPShearMode;
        /// <summary>
        /// The two controlled-variable ids come from different sources: the two-dimensional one is
        /// the general oscillation id, while the flow one is an axial id from ARScalarIds.
        /// </summary>
        public static Guid Osp2DControlledVariableId = RheologyScalarIds.ProcedureOscillationControlledVariable;
        public static Guid OspFlowControlledVariableId = ARScalarIds.ARProcedureOscillationAxialControlledVariable;
        public static Guid OspAmplModeId = RheologyScalarIds.ProcedureOSPAmplMode;
        }
    }
