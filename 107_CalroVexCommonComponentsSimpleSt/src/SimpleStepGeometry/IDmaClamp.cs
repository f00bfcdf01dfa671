/*
 * Declares the DMA clamp contract, which joins the general rheology geometry interfaces with clamp
 * settings: geometry set, type and shape, preload, screw type, motor direction, spacer and
 * zero-offset display, and compliance values. SimpleStepClampFactory creates an instance, presets
 * its set and type, and passes it to the new-geometry wizard.
 */
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry
{
	public interface IDmaClamp : IRheologyGeometry,
                                 IGeometryScalars, 
                                 IGeometryTransaction,
                                 IGeometryWizard,
                                 IGeometryChangeAfterRun
    {
		SimpleStepGeomSet GeomSet { get; set; }
		SimpleStepGeomType GeomType { get; set; }
		DMAClampShape GeomShape { get; set; }
		/// <summary>
		/// Read-only DMAShapeBits mask with one bit per DMAClampShape value.
		/// </summary>
		DMAShapeBits SampleShapeBits { get; }
		Preload PreloadDir { get; set; }
		FilmClampScrewType ScrewType { get; set; }

		MotorDirectionOverride ClampMotorDirection { get; set; }
        Preload PreloadDefault { get; }

        bool ClampShowSpacer { get; set; }

        bool ShowZeroOffset { get; set; }
        bool ShowFilmCompliance { get; set; }

        double ClampCompliance { get; set; }
        double FilmCompliance { get; set; }

        double ClampSpacerCompliance { get; set; }
        double ClampRefDisplacement { get; set; }
		double BackoffDistance { get; set; }

        void SetDefaultDimensions();

        /// <summary>
        /// Takes the instrument so the gap volume can be updated for it.
        /// </summary>
        void UpdateGapVolume(IInstrument instrument);
    }
}
