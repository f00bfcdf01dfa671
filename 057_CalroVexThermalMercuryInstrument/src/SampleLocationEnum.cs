/*
 * Sample positions. A, B, C, R and NotSet take 0 to 4 by order, and Ruo continues at 5. Each
 * Sample_, SamplePan and PanPosition name reuses A to C.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum SampleLocationEnum
    {
        A,
        B,
        C,
        R,
        NotSet,
        Ruo = 5,
        Sample_A = A,
        Sample_B = B,
        Sample_C = C,
        /// <summary>
        /// SensorA to SensorC are 6 to 8, separate from A to C.
        /// </summary>
        SensorA = 6,
        SensorB = 7,
        SensorC = 8,
        SampleA = A,
        SampleB = B,
        SampleC = C,
        Left = 9,
        Right = 10,
        Middle = 11,
        ReferencePan = 12,
        SamplePanA = A,
        SamplePanB = B,
        SamplePanC = C,
        ABC = 13,
        Invalid = 14,
        PanPositionA = A,
        PanPositionB = B,
        PanPositionC = C,
        SampleT0 = 15,
        Top = 16,
    }
}
