/*
 * Exposes the sample-shape enum values as uint constants, so code that keeps the shape as a raw
 * uint can compare it with named values without casting each time.
 */
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.InstrumentTriosTma
{
    /// <summary>
    /// Sample shape codes as TMASetupSectionData.SampleShape holds them (a raw uint), named for
    /// the shape; the values are those of SampleShapesEnum.
    /// </summary>
    internal static class TMASampleShape
    {
        public const uint TmaSampleShapeUnknown = (uint)SampleShapesEnum.kTmaSampleShapeUnknown;
        public const uint TmaSampleShapeRoundDisk = (uint)SampleShapesEnum.kTmaSampleShapeRoundDisk;
        public const uint TmaSampleShapeSquareDisk = (uint)SampleShapesEnum.kTmaSampleShapeSquareDisk;
        public const uint TmaSampleShapeRing = (uint)SampleShapesEnum.kTmaSampleShapeRing;
        public const uint TmaSampleShapeGeneric = (uint)SampleShapesEnum.kTmaSampleShapeGeneric;
        /// <summary>
        /// From here on, the constant names differ from the enum members they copy: Rectangle,
        /// Cylinder and Tube take Rectangular, Cyclindrical and Tubular.
        /// </summary>
        public const uint TmaSampleShapeRectangle = (uint)SampleShapesEnum.kTmaSampleShapeRectangular;
        public const uint TmaSampleShapeCylinder = (uint)SampleShapesEnum.kTmaSampleShapeCyclindrical;
        public const uint TmaSampleShapeTube = (uint)SampleShapesEnum.kTmaSampleShapeTubular;
        /// <summary>
        /// Other takes kTmaSampleShapeFFGeneric, not the kTmaSampleShapeGeneric that Generic takes.
        /// </summary>
        public const uint TmaSampleShapeOther = (uint)SampleShapesEnum.kTmaSampleShapeFFGeneric;
    }
}
