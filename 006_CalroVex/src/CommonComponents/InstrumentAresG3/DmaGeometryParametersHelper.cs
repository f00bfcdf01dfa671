/*
 * Provides the DMA clamp constants and the optional-parameter mapping for the clamp compliance,
 * film compliance and reference displacement, by overriding the two GeometryParametersHelperBase
 * members. Both members build new lists on every call and share no state.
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
    internal class DmaGeometryParametersHelper : GeometryParametersHelperBase
	{
		#region GeometryParametersHelperBase Overrides...
		/// <summary>
		/// Gets constants for given geometry type.
		/// </summary>
		public override List<GeometryDimensionInformation> GetConstants(GeometryType geometryType)
		{
			// The geometry type is ignored, so every type receives the same six entries. The
			// linear stress and strain ids are exported under the plain StressConstant and
			// StrainConstant schema names. The film compliance entry uses the same label and
			// export name as the clamp compliance entry.
			var constants = new List<GeometryDimensionInformation>
			{
				GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Resources.ClampMass, Common.DataExportSchema.Geometry.ClampMass),
				GeometryDimensionInformation.CreateDouble(TartScalarIds.ClampCompliance, Resources.ClampCompliance, Common.DataExportSchema.Geometry.ClampCompliance),
				GeometryDimensionInformation.CreateDouble(TartScalarIds.FilmCompliance, Resources.ClampCompliance, Common.DataExportSchema.Geometry.ClampCompliance),
				GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Resources.DMAStressConstant, Common.DataExportSchema.Geometry.StressConstant),
				GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Resources.DMAStrainConstant, Common.DataExportSchema.Geometry.StrainConstant),
				GeometryDimensionInformation.CreateDouble(RheologyScalarIds.ClampRefDisplacement, Resources.DMAReferencePosition, Common.DataExportSchema.Geometry.ReferencePosition),
			};

			// A new list is returned per call, so callers may change it freely.
			return constants;
		}

		/// <summary>
		/// Gets the optional parameters.
		/// </summary>
		public override List<OptionalParameter> OptionalParameters
		{
			get
			{
				// Only three of the six constants have an entry here. Mass and the stress and
				// strain constants have no show id.
				return new List<OptionalParameter>
				{
					new OptionalParameter
					{
						// Clamp and film compliance are both governed by ClampShowFilmCompliance.
						// They differ only in that the clamp entry sets Invert and adds
						// ShowCompliance as a second show id.
						ParameterId = TartScalarIds.ClampCompliance,
						ShowParameterId = RheologyScalarIds.ClampShowFilmCompliance,
						Invert = true,
						ShowParameterId2 = RheologyScalarIds.ShowCompliance
					},
					new OptionalParameter
					{
						ParameterId = TartScalarIds.FilmCompliance,
						ShowParameterId = RheologyScalarIds.ClampShowFilmCompliance
					},
					new OptionalParameter
					{
						ParameterId = RheologyScalarIds.ClampRefDisplacement,
						ShowParameterId = RheologyScalarIds.ClampShowZeroOffset
					},
				};
			}
		}
		#endregion
	}
}
