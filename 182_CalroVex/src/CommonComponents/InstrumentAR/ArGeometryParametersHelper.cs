/*
 * Supplies the geometry settings for AR instruments that a user may edit. GetConstants builds a
 * fresh, ordered list of constant descriptors, each tying a scalar id to a Geometry member, and
 * some also to a display label from Resources. Orthogonal parallel plate geometries get one extra
 * entry inserted into the middle of that list. The OptionalParameters property rebuilds a second
 * list on every read. That list pairs a scalar id with the show-flag id (and sometimes a second
 * flag id) that governs whether the parameter is offered.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.InstrumentAR.Properties;

using InstrumentGeneral = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAR
{
    /// <summary>
    /// Overrides the two members of GeometryParametersHelperBase that describe a geometry's
    /// editable constants and optional parameters, so the base type can obtain AR-specific lists.
    /// </summary>
    public class ArGeometryParametersHelper : GeometryParametersHelperBase
    {
        /// <summary>
        /// Get the list of constants available for modification by the user for the given geometry
        /// </summary>
        /// <param name="geometryType"> Geometry type for which constant list is generated</param>
        public override List<GeometryDimensionInformation> GetConstants(InstrumentGeneral.GeometryType geometryType)
        {
            // List order is the order callers receive the constants in, and the insert below
            // relies on it. Entries made with three arguments carry a Resources label. Entries
            // made with two carry only the scalar id and the Geometry member. The base list holds
            // 14 entries, at indices 0 to 13.
            var geometryConstants = new List<GeometryDimensionInformation>()
            {
                GeometryDimensionInformation.CreateDouble(ARScalarIds.GeometryLinearCompliance,                Geometry.LinearCompliance),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GapTemperatureCompensation,        Resources.ExpansionCoefficient,           Geometry.GapTemperatureCompensation),
                GeometryDimensionInformation.CreateBoolean(RheologyScalarIds.GapTemperatureCompensationEnabled, Resources.ExpansionCoefficientEnabled,    Geometry.GapTemperatureCompensationEnabled),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Compliance,                        Resources.Compliance,                     Geometry.Compliance),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Inertia,                           Resources.GeometryInertia,                Geometry.Inertia),
                GeometryDimensionInformation.CreateDouble(ARScalarIds.BearingFriction,                          Geometry.BearingFriction),
			    GeometryDimensionInformation.CreateDouble(ARScalarIds.BearingFrictionCorrection,                Geometry.BearingFrictionCorrection),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryStressConstantFactor,      Resources.EndEffectFactor,                Geometry.StressConstantFactor),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StressConstant,                    Geometry.StressConstant),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StrainConstant,                    Geometry.StrainConstant),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant,              Geometry.LinearStressConstant),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant,              Geometry.LinearStrainConstant),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.NormalForceFactor,                 Resources.NormalStressConstant,           Geometry.NormalForceFactor),
                GeometryDimensionInformation.CreateDouble(RheologyScalarIds.FluidDensityFactor,                Resources.FluidDensityConstant,           Geometry.FluidDensityFactor)
            };
            // Every geometry type other than OrthogonalParallelPlate returns the base 14 entries
            // unchanged.
            if (geometryType == InstrumentGeneral.GeometryType.OrthogonalParallelPlate)
            {
                // Index 8 places the orthogonal end effect factor right after
                // GeometryStressConstantFactor at index 7. StressConstant shifts from index 8 to
                // 9, and the list grows to 15 entries. If any entry before StressConstant is added
                // or removed above, this index must move too, or the factor will sit next to a
                // different constant.
                geometryConstants.Insert(8, GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryLinearStressConstantFactor, Resources.OrthogonalEndEffectFactor, Geometry.OrthogonalEndEffectFactor));
            }

            // A new list is built on each call, so a caller that changes the result does not
            // affect later calls.
            return geometryConstants;
         }

        /// <summary>
        /// Contains list of optional scalar parameter id with show parameter id
        /// </summary>
        public override List<OptionalParameter> OptionalParameters { get { return GetOptionalParameters(); } }

        /// <summary>
        /// Gets list of optional parameters with show geometry parameter.
        /// </summary>
        /// <returns>List of optional parameters</returns>
        static List<OptionalParameter> GetOptionalParameters()
        {
            // Each entry links a parameter id to the show flag consulted for it.
            // LinearStrainConstant and StrainConstant also name ShowStrainConstants as a second
            // flag, alongside their linear or rotational flag. Some flags are shared by several
            // parameters. For example, ShowOutsideCupDiameter covers both the cup and bob outside
            // diameters, and ARShowBearingFriction covers both bearing friction values. The list
            // also includes ids that GetConstants does not return, such as Gap, SerialNumber and
            // DrumDiameter.
            var optionalParameterGeometryDictionary = new List<OptionalParameter>()
            {
                new OptionalParameter { ParameterId = RheologyScalarIds.Compliance,                    ShowParameterId = RheologyScalarIds.ShowCompliance },
                new OptionalParameter { ParameterId = RheologyScalarIds.Inertia,                       ShowParameterId = RheologyScalarIds.ShowInertia },
                new OptionalParameter { ParameterId = RheologyScalarIds.Compliance,                    ShowParameterId = RheologyScalarIds.ShowCompliance },
                new OptionalParameter { ParameterId = RheologyScalarIds.LinearStressConstant,          ShowParameterId = RheologyScalarIds.ShowLinearConstants },
                new OptionalParameter { ParameterId = RheologyScalarIds.LinearStrainConstant,          ShowParameterId = RheologyScalarIds.ShowLinearConstants, ShowParameterId2 = ARScalarIds.ShowStrainConstants },
                new OptionalParameter { ParameterId = RheologyScalarIds.StressConstant,                ShowParameterId = RheologyScalarIds.ShowRotationalConstants },
                new OptionalParameter { ParameterId = RheologyScalarIds.StrainConstant,                ShowParameterId = RheologyScalarIds.ShowRotationalConstants, ShowParameterId2 = ARScalarIds.ShowStrainConstants },
                new OptionalParameter { ParameterId = ARScalarIds.BearingFriction,                     ShowParameterId = ARScalarIds.ARShowBearingFriction },
                new OptionalParameter { ParameterId = ARScalarIds.BearingFrictionCorrection,           ShowParameterId = ARScalarIds.ARShowBearingFriction },
                new OptionalParameter { ParameterId = RheologyScalarIds.GapTemperatureCompensation,    ShowParameterId = RheologyScalarIds.ShowGapTemperatureCompensation },
                new OptionalParameter { ParameterId = RheologyScalarIds.GapTemperatureCompensationEnabled, ShowParameterId = RheologyScalarIds.ShowGeometryThermalCompMode },
                new OptionalParameter { ParameterId = RheologyScalarIds.GeometryStressConstantFactor,  ShowParameterId = RheologyScalarIds.ShowStressConstantFactor },
                new OptionalParameter { ParameterId = RheologyScalarIds.GeometryLinearStressConstantFactor,  ShowParameterId = RheologyScalarIds.ShowLinearStressConstantFactor },
                new OptionalParameter { ParameterId = RheologyScalarIds.NormalForceFactor,             ShowParameterId = RheologyScalarIds.ShowNormalForceFactor },
                new OptionalParameter { ParameterId = RheologyScalarIds.FluidDensityFactor,            ShowParameterId = RheologyScalarIds.ShowFluidDensityConstant },
                new OptionalParameter { ParameterId = RheologyScalarIds.Disposable,                    ShowParameterId = RheologyScalarIds.ShowDisposable },
                new OptionalParameter { ParameterId = RheologyScalarIds.SerialNumber,                  ShowParameterId = RheologyScalarIds.ShowSerialNumber },
                new OptionalParameter { ParameterId = RheologyScalarIds.Gap,                           ShowParameterId = RheologyScalarIds.ShowGap },
                new OptionalParameter { ParameterId = RheologyScalarIds.GeometryCupOutsideDiameter,    ShowParameterId = RheologyScalarIds.ShowOutsideCupDiameter },
                new OptionalParameter { ParameterId = RheologyScalarIds.GeometryBobOutsideDiameter,    ShowParameterId = RheologyScalarIds.ShowOutsideCupDiameter },
                new OptionalParameter { ParameterId = RheologyScalarIds.DrumDiameter,                  ShowParameterId = RheologyScalarIds.ShowDrumDiameter },
                new OptionalParameter { ParameterId = ARScalarIds.GeometryLinearCompliance,            ShowParameterId = ARScalarIds.ShowGeometryLinearCompliance }
            };
            // A new list is returned on every read of OptionalParameters, so edits made by one
            // caller are not seen by the next.
            return optionalParameterGeometryDictionary;
        }
    }
}
