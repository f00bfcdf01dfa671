/*
 * Supplies the DMA clamp constants and the optional-parameter show rules for DMA geometries, under
 * the same GeometryParametersHelperBase contract as the rotational helper. The constant list is
 * fixed, because GetConstants ignores its geometryType argument, and both members build new lists
 * on each call.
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
    /// Helper class for DMA geometries
    /// </summary>
    internal class DmaGeometryParametersHelper : GeometryParametersHelperBase
    {
        /// <summary>
        /// Gets the new constants
        /// </summary>
        /// <returns></returns>
        public override List<GeometryDimensionInformation> GetConstants(GeometryType geometryType)
        {
            // Returns the same six entries for every geometry type. ClampCompliance and
            // FilmCompliance share the ClampCompliance label and export key. The linear stress and
            // strain constants carry DMA labels and are exported under the plain StressConstant
            // and StrainConstant keys, whereas the rotational helper exports them under the linear
            // keys.
            return new List<GeometryDimensionInformation>
                {
                    // DMA geometries.
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.GeometryMass, Properties.Resources.ClampMass, Common.DataExportSchema.Geometry.ClampMass),
                    GeometryDimensionInformation.CreateDouble(TartScalarIds.ClampCompliance, Properties.Resources.ClampCompliance, Common.DataExportSchema.Geometry.ClampCompliance),
                    GeometryDimensionInformation.CreateDouble(TartScalarIds.FilmCompliance, Properties.Resources.ClampCompliance, Common.DataExportSchema.Geometry.ClampCompliance),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStressConstant, Properties.Resources.DMAStressConstant, Common.DataExportSchema.Geometry.StressConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.LinearStrainConstant, Properties.Resources.DMAStrainConstant, Common.DataExportSchema.Geometry.StrainConstant),
                    GeometryDimensionInformation.CreateDouble(RheologyScalarIds.ClampRefDisplacement, Properties.Resources.DMAReferencePosition, Common.DataExportSchema.Geometry.ReferencePosition)
                };
        }

        /// <summary>
        /// Gets the optional parameters.
        /// </summary>
        /// <value>The optional parameters.</value>
        public override List<OptionalParameter> OptionalParameters =>
            new List<OptionalParameter>
                {
                    new OptionalParameter
                        {
                            // Clamp compliance and film compliance are both tied to
                            // ClampShowFilmCompliance. This entry alone sets Invert and a second
                            // show id, ShowCompliance, so whether the two compliance rows appear
                            // together or apart depends on how the reader of OptionalParameter
                            // applies those two fields.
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
