/*
 * Builds the list of geometry constants to show or export for a given geometry type, and the table
 * that ties each optional parameter id to the id of its show flag. GetConstants starts from two
 * thermal-compensation entries common to every type. It then appends one of two fixed sets: a
 * linear-compliance set for the ten high- and low-temperature shear, tension and torsional types,
 * and a rotational set for every other type. OptionalParameters is expression-bodied, so each read
 * builds a new list, and changes a caller makes to it do not reach later reads.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Helper class for rotational geometries
    /// </summary>
    internal class AresG2GeometryParametersHelper : GeometryParametersHelperBase
    {
        /// <summary>
        /// Gets the new constants
        /// </summary>
        /// <returns></returns>
        public override List<GeometryDimensionInformation> GetConstants(GeometryType geometryType)
        {
            // DMA geometries
            bool convertConstantsToCompliances =
                geometryType == GeometryType.HighTemperatureShear ||
                geometryType == GeometryType.HighTemperatureTension ||
                geometryType == GeometryType.HighTemperatureTensionB ||
                geometryType == GeometryType.HighTemperatureTorsional ||
                geometryType == GeometryType.HighTemperatureTorsionalGeneral ||
                geometryType == GeometryType.LowTemperatureShear ||
                geometryType == GeometryType.LowTemperatureTension ||
                geometryType == GeometryType.LowTemperatureTensionB ||
                geometryType == GeometryType.LowTemperatureTorsional ||
                geometryType == GeometryType.LowTemperatureTorsionalGeneral;

            // Both branches start from these two entries, so they always lead the returned list.
            // The gap temperature compensation is created as a double under the
            // ExpansionCoefficient label and export key. The thermal compensation mode is the only
            // string-valued entry in either set and is labelled and exported as MoveStage.
            List<GeometryDimensionInformation> geometryDimensionInformation = new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GapTemperatureCompensation, Properties.Resources.ExpansionCoefficient, Common.DataExportSchema.Geometry.ExpansionCoefficient),
                    GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryThermalCompMode, Properties.Resources.MoveStage, Common.DataExportSchema.Geometry.MoveStage),

                };

            // The flag only selects which block of entries is appended; no values are converted
            // here. Any enum value not named in the ten-way comparison above falls into the
            // rotational branch. For example, GeometryType.LowTemperatureTensionB yields 2 + 7 = 9
            // entries, while a type outside the ten yields 2 + 13 = 15.
            if (convertConstantsToCompliances)
            {
                // This is the linear set of seven entries. Upper and lower compliance use
                // TartScalarIds.LinearUpperCompliance and LinearLowerCompliance rather than the
                // RheologyScalarIds compliance ids of the rotational set, yet they keep the same
                // UpperCompliance and LowerCompliance labels and export keys. Orientation angle
                // and the linear stress and strain constants use the two-argument overload, which
                // passes only an id and an export key with no resource label. No rotational stress
                // or strain, friction, normal force or fluid density entries appear in this set.
                geometryDimensionInformation.AddRange(new List<GeometryDimensionInformation>
                    {
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryOrientationAngle, Common.DataExportSchema.Geometry.OrientationAngle),
                        GeometryDimensionInformation.CreateDouble(TartScalarIds.LinearUpperCompliance, Properties.Resources.UpperCompliance, Common.DataExportSchema.Geometry.UpperCompliance),
                        GeometryDimensionInformation.CreateDouble(TartScalarIds.LinearLowerCompliance, Properties.Resources.LowerCompliance, Common.DataExportSchema.Geometry.LowerCompliance),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Inertia, Properties.Resources.GeometryInertia, Common.DataExportSchema.Geometry.Inertia),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Properties.Resources.UpperGeometryMass, Common.DataExportSchema.Geometry.UpperMass),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Common.DataExportSchema.Geometry.LinearStressConstant),
                        GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Common.DataExportSchema.Geometry.LinearStrainConstant)
                    });
            }
            else
            {
                // This is the rotational set of thirteen entries. It holds both the rotational
                // constants (StressConstant, StrainConstant) and the linear ones, plus the
                // TartScalarIds linear stress constant factor, the only Tart id in this branch.
                // GeometryStressConstantFactor is a double but is exported under the
                // FrictionEnabled key. NormalForceFactor and FluidDensityFactor are labelled and
                // exported as the normal stress and fluid density constants. Six entries here use
                // the two-argument overload with no resource label.
                geometryDimensionInformation.AddRange(new List<GeometryDimensionInformation>
                {
                    // Rotational geoemetries.
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Compliance, Properties.Resources.UpperCompliance, Common.DataExportSchema.Geometry.UpperCompliance),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LowerCompliance, Properties.Resources.LowerCompliance, Common.DataExportSchema.Geometry.LowerCompliance),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Inertia, Properties.Resources.GeometryInertia, Common.DataExportSchema.Geometry.Inertia),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Properties.Resources.UpperGeometryMass, Common.DataExportSchema.Geometry.UpperMass),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryOrientationAngle, Common.DataExportSchema.Geometry.OrientationAngle),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryStressConstantFactor, Properties.Resources.FrictionEnabled, Common.DataExportSchema.Geometry.FrictionEnabled),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StressConstant, Common.DataExportSchema.Geometry.StressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StrainConstant, Common.DataExportSchema.Geometry.StrainConstant),
                    GeometryDimensionInformation.CreateDouble(TartScalarIds.GeometryLinearStressConstantFactor, Common.DataExportSchema.Geometry.LinearStressConstantFactor),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Common.DataExportSchema.Geometry.LinearStressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Common.DataExportSchema.Geometry.LinearStrainConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.NormalForceFactor, Properties.Resources.NormalStressConstant, Common.DataExportSchema.Geometry.NormalStressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.FluidDensityFactor, Properties.Resources.FluidDensityConstant, Common.DataExportSchema.Geometry.FluidDensityConstant),
                });
            }

            // A new list and new entries are built on every call, so each caller owns what it
            // receives. Its order is the two common entries first, then the chosen block in the
            // order written above.
            return geometryDimensionInformation;
        }

        /// <summary>
        /// Gets the optional parameters.
        /// </summary>
        /// <value>The optional parameters.</value>
        public override List<OptionalParameter> OptionalParameters => new List<OptionalParameter>
            {
                new OptionalParameter {ParameterId = RheologyScalarIds.Compliance, ShowParameterId = RheologyScalarIds.ShowCompliance},
                new OptionalParameter {ParameterId = RheologyScalarIds.Inertia, ShowParameterId = RheologyScalarIds.ShowInertia},
                new OptionalParameter {ParameterId = RheologyScalarIds.Compliance, ShowParameterId = RheologyScalarIds.ShowCompliance},
                new OptionalParameter {ParameterId = RheologyScalarIds.LowerCompliance, ShowParameterId = RheologyScalarIds.ShowCompliance},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.LinearStressConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.LinearStrainConstant, ShowParameterId = RheologyScalarIds.ShowLinearConstants},
                new OptionalParameter {ParameterId = RheologyScalarIds.StressConstant, ShowParameterId = RheologyScalarIds.ShowRotationalConstants},
                new OptionalParameter {ParameterId = RheologyScalarIds.StrainConstant, ShowParameterId = RheologyScalarIds.ShowRotationalConstants},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.GeometryThermalCompMode, ShowParameterId = RheologyScalarIds.ShowGeometryThermalCompMode},
                new OptionalParameter {ParameterId = RheologyScalarIds.GeometryMass, ShowParameterId = RheologyScalarIds.ShowGeometryMass},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.GeometryOrientationAngle, ShowParameterId = RheologyScalarIds.ShowGeometryOrientationAngle},
                new OptionalParameter
                    {ParameterId = TartScalarIds.GeometryLinearStressConstantFactor, ShowParameterId = RheologyScalarIds.ShowStressConstantFactor},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.NormalForceFactor, ShowParameterId = RheologyScalarIds.ShowNormalForceFactor},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.FluidDensityFactor, ShowParameterId = RheologyScalarIds.ShowFluidDensityConstant},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.Disposable, ShowParameterId = RheologyScalarIds.ShowDisposable},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.SerialNumber, ShowParameterId = RheologyScalarIds.ShowSerialNumber},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.GapTemperatureCompensation, ShowParameterId = RheologyScalarIds.ShowGeometryThermalCompMode},
                new OptionalParameter
                    {ParameterId =RheologyScalarIds.Gap, ShowParameterId =RheologyScalarIds.ShowGap},
                new OptionalParameter
                    {ParameterId = RheologyScalarIds.GeometryCupOutsideDiameter, ShowParameterId = RheologyScalarIds.ShowOutsideCupDiameter},
            };
    }
}
