/*
 * Describes the geometry parameters for ElectroForce instruments by overriding the shared base
 * helper. One member lists the fixed geometry constants with their scalar ids and data-export
 * keys. The other pairs each optional parameter with the scalar that controls whether it is shown.
 * Both build a fresh list on every call, so a caller can change the returned list without
 * affecting later calls.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentElectroForce.Properties;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentElectroForce
{
    public class ElectroForceGeometryParametersHelper : GeometryParametersHelperBase
    {
        /// <summary>
        /// Every geometry type gets the same five constants: compliance, inertia and mass, each
        /// passed a resource label, then the linear stress and strain constants, which are created
        /// without a resource label argument.
        /// </summary>
        public override List<GeometryDimensionInformation> GetConstants(GeometryType geometryType)
        {
            return new List<GeometryDimensionInformation>() {
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Compliance, Resources.UpperCompliance, global::CalroVex.Common.DataExportSchema.Geometry.UpperCompliance),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Inertia, Resources.GeometryInertia, global::CalroVex.Common.DataExportSchema.Geometry.Inertia),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Resources.UpperGeometryMass, global::CalroVex.Common.DataExportSchema.Geometry.UpperMass),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant,global::CalroVex.Common.DataExportSchema.Geometry.LinearStressConstant),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, global::CalroVex.Common.DataExportSchema.Geometry.LinearStrainConstant)
            };
        }

        public override List<OptionalParameter> OptionalParameters
        {
            get
            {
                // Fourteen entries, some sharing a show flag. The linear stress and strain
                // constants both follow ShowLinearConstants, and the rotational stress and strain
                // constants both follow ShowRotationalConstants, so one flag shows or hides two
                // parameters at once. Every other parameter has its own flag, though the names do
                // not always match: FluidDensityFactor pairs with ShowFluidDensityConstant and
                // GeometryCupOutsideDiameter with ShowOutsideCupDiameter. StressConstant and
                // StrainConstant appear here but not among the constants above.
                return new List<OptionalParameter>() {
                    new OptionalParameter() { ParameterId = RheologyScalarIds.Inertia, ShowParameterId = RheologyScalarIds.ShowInertia },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.Compliance, ShowParameterId = RheologyScalarIds.ShowCompliance },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.LinearStressConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.LinearStrainConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.StressConstant, ShowParameterId = RheologyScalarIds.ShowRotationalConstants },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.StrainConstant, ShowParameterId = RheologyScalarIds.ShowRotationalConstants },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.GapTemperatureCompensation, ShowParameterId = RheologyScalarIds.ShowGapTemperatureCompensation },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.NormalForceFactor, ShowParameterId = RheologyScalarIds.ShowNormalForceFactor },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.FluidDensityFactor, ShowParameterId = RheologyScalarIds.ShowFluidDensityConstant },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.Disposable, ShowParameterId = RheologyScalarIds.ShowDisposable },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.SerialNumber, ShowParameterId = RheologyScalarIds.ShowSerialNumber },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.Gap, ShowParameterId = RheologyScalarIds.ShowGap },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.GeometryCupOutsideDiameter, ShowParameterId = RheologyScalarIds.ShowOutsideCupDiameter },
                    new OptionalParameter() { ParameterId = RheologyScalarIds.DrumDiameter, ShowParameterId = RheologyScalarIds.ShowDrumDiameter }
                };
            }
        }
    }
}
