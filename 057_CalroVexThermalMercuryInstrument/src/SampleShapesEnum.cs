namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SampleShapesEnum
    {
        /// <summary>
        /// Unknown is 0. The shapes after it count up from 1 to 8.
        /// </summary>
        kTmaSampleShapeUnknown = 0,
        kTmaSampleShapeRoundDisk,
        kTmaSampleShapeSquareDisk,
        kTmaSampleShapeRing,
        kTmaSampleShapeGeneric,
        kTmaSampleShapeRectangular,
        kTmaSampleShapeCyclindrical,
        kTmaSampleShapeTubular,
        kTmaSampleShapeFFGeneric
    }
}
