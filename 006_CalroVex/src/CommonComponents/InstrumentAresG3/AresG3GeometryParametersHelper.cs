/*
 * Supplies the G3 geometry constants and the optional-parameter visibility mapping by overriding
 * two members of GeometryParametersHelperBase. GetConstants starts from two thermal-compensation
 * entries used for every geometry type. It then adds one of two fixed sets, chosen by whether the
 * requested type is one of the cup-style types. OptionalParameters pairs scalar ids with the show
 * ids that govern them. Neither member keeps state, and each call builds fresh lists from static
 * ids, resource strings and export-schema names.
 */
#region using...
using System.Collections.Generic;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
#endregion

namespace CalroVex.CommonComponents.InstrumentAresG3
{
	/// <summary>
	/// All behaviour lies in the two overrides, and the class declares no fields, so one instance
	/// can serve any number of geometry types.
	/// </summary>
	internal class AresG3GeometryParametersHelper : GeometryParametersHelperBase
	{
		#region GeometryParametersHelperBase Overrides...
		/// <summary>
		/// Gets constants for given geometry type.
		/// </summary>
		public override List<GeometryDimensionInformation> GetConstants(GeometryType geometryType)
		{
			// Ten geometry types count as cup-style here: the eight concentric cylinder and
			// coaxial variants, DIN_1 and Custom_Cup. Any other value, including a newly added
			// enum member, falls through to the non-cup branch. A new cup-style type must
			// therefore be added to this expression before it gets the cup constants.
			bool isCup = (geometryType == GeometryType.ConcentricCylinder || geometryType == GeometryType.CoaxialDouble
				|| geometryType == GeometryType.CoaxialTripleWide || geometryType == GeometryType.CoaxialTripleNarrow
				|| geometryType == GeometryType.ConcentricCylinderWide || geometryType == GeometryType.ConcentricCylinderWateredDownWide
				|| geometryType == GeometryType.ConcentricCylinderNarrow || geometryType == GeometryType.ConcentricCylinderWateredDownNarrow
				|| geometryType == GeometryType.DIN_1 || geometryType == GeometryType.Custom_Cup);
			// Both branches start from these two entries, so the expansion coefficient and the
			// move-stage mode always come first. The mode is the only string-valued constant;
			// every other entry is a double.
			var constants = new List<GeometryDimensionInformation>
			{
				GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GapTemperatureCompensation, Resources.ExpansionCoefficient, Common.DataExportSchema.Geometry.ExpansionCoefficient),
				GeometryDimensionInformation.CreateString(RheologyScalarIds.GeometryThermalCompMode, Resources.MoveStage, Common.DataExportSchema.Geometry.MoveStage),
			};

			if (isCup)
			{
				// Cup-style types get seven more entries, nine in all. Their upper and lower
				// compliance use TartScalarIds linear ids instead of the RheologyScalarIds
				// compliance ids used in the other branch. This set has no rotational stress or
				// strain constant, no stress-constant factors, no normal-force factor and no
				// fluid-density factor.
				constants.AddRange(new List<GeometryDimensionInformation>()
				{
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryOrientationAngle, Common.DataExportSchema.Geometry.OrientationAngle),
					GeometryDimensionInformation.CreateDouble(TartScalarIds.LinearUpperCompliance, Resources.UpperCompliance, Common.DataExportSchema.Geometry.UpperCompliance),
					GeometryDimensionInformation.CreateDouble(TartScalarIds.LinearLowerCompliance, Resources.LowerCompliance, Common.DataExportSchema.Geometry.LowerCompliance),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Inertia, Resources.GeometryInertia, Common.DataExportSchema.Geometry.Inertia),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Resources.UpperGeometryMass, Common.DataExportSchema.Geometry.UpperMass),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Common.DataExportSchema.Geometry.LinearStressConstant),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Common.DataExportSchema.Geometry.LinearStrainConstant),
				});
			}
			else
			{
				// All other types get thirteen more entries, fifteen in all. These include both
				// the rotational and the linear stress and strain constants, plus the
				// stress-constant factors, normal-force factor and fluid-density factor that cup
				// types lack. Orientation angle comes after mass here but first in the cup set, so
				// the order of entries differs between the branches.
				constants.AddRange(new List<GeometryDimensionInformation>()
				{
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Compliance, Resources.UpperCompliance, Common.DataExportSchema.Geometry.UpperCompliance),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LowerCompliance, Resources.LowerCompliance, Common.DataExportSchema.Geometry.LowerCompliance),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.Inertia, Resources.GeometryInertia, Common.DataExportSchema.Geometry.Inertia),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Resources.UpperGeometryMass, Common.DataExportSchema.Geometry.UpperMass),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryOrientationAngle, Common.DataExportSchema.Geometry.OrientationAngle),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryStressConstantFactor, Resources.FrictionEnabled, Common.DataExportSchema.Geometry.FrictionEnabled),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StressConstant, Common.DataExportSchema.Geometry.StressConstant),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.StrainConstant, Common.DataExportSchema.Geometry.StrainConstant),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryLinearStressConstantFactor, Common.DataExportSchema.Geometry.LinearStressConstantFactor),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Common.DataExportSchema.Geometry.LinearStressConstant),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Common.DataExportSchema.Geometry.LinearStrainConstant),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.NormalForceFactor, Resources.NormalStressConstant, Common.DataExportSchema.Geometry.NormalStressConstant),
					GeometryDimensionInformation.CreateDouble(RheologyScalarIds.FluidDensityFactor, Resources.FluidDensityConstant, Common.DataExportSchema.Geometry.FluidDensityConstant),
				});
			}

			// The list is built anew on each call, so a caller may add or remove entries without
			// affecting later results.
			return constants;
		}

		/// <summary>
		/// Gets the optional parameters.
		/// </summary>
		public override List<OptionalParameter> OptionalParameters
		{
			// A new list is built on every read, so changes a caller makes to the returned list or
			// its items do not carry over to the next read.
			get
			{
				return new List<OptionalParameter>
				{
					new OptionalParameter
					{
						// Each entry ties a parameter id to the show id that controls it, and one
						// show id may control several parameters. For example, ShowCompliance
						// serves both Compliance and LowerCompliance, and
						// ShowGeometryThermalCompMode serves both the thermal mode and the gap
						// temperature compensation further down.
						ParameterId = RheologyScalarIds.Compliance,
						ShowParameterId = RheologyScalarIds.ShowCompliance
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.Inertia,
						ShowParameterId = RheologyScalarIds.ShowInertia
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.Compliance,
						ShowParameterId = RheologyScalarIds.ShowCompliance
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.LowerCompliance,
						ShowParameterId = RheologyScalarIds.ShowCompliance
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.LinearStressConstant,
						ShowParameterId = RheologyScalarIds.ShowLinearConstants
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.LinearStrainConstant,
						ShowParameterId = RheologyScalarIds.ShowLinearConstants
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.StressConstant,
						ShowParameterId = RheologyScalarIds.ShowRotationalConstants
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.StrainConstant,
						ShowParameterId = RheologyScalarIds.ShowRotationalConstants
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.GeometryThermalCompMode,
						ShowParameterId = RheologyScalarIds.ShowGeometryThermalCompMode
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.GeometryMass,
						ShowParameterId = RheologyScalarIds.ShowGeometryMass
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.GeometryOrientationAngle,
						ShowParameterId = RheologyScalarIds.ShowGeometryOrientationAngle
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.GeometryLinearStressConstantFactor,
						ShowParameterId = RheologyScalarIds.ShowStressConstantFactor
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.NormalForceFactor,
						ShowParameterId = RheologyScalarIds.ShowNormalForceFactor
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.FluidDensityFactor,
						ShowParameterId = RheologyScalarIds.ShowFluidDensityConstant
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.Disposable,
						ShowParameterId = RheologyScalarIds.ShowDisposable
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.SerialNumber,
						ShowParameterId = RheologyScalarIds.ShowSerialNumber
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.GapTemperatureCompensation,
						ShowParameterId = RheologyScalarIds.ShowGeometryThermalCompMode
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.Gap,
						ShowParameterId = RheologyScalarIds.ShowGap
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.GeometryCupOutsideDiameter,
						ShowParameterId = RheologyScalarIds.ShowOutsideCupDiameter
					},
				};
			}
		}
		#endregion
	}
}
