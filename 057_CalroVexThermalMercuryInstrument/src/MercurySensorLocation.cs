/*
 * Names sensor positions. The first six take 0 to 5 by declaration order, the test-service names
 * reuse those values, and A through TwoB take 6 to 15.
 */
namespace CalroVex.Thermal.Mercury.InstrumentSupport
{
    public enum MercurySensorLocation
    {
        Sample,
        Reference,
        SampleB,
        SampleC,
        UnSet,
        Front,
        // Names the test services use for the same positions
        Top = Sample,
        Bottom = Reference,
        Upper = Sample,
        Lower = Reference,
        Left = SampleB,
        Right = SampleC,
        None = UnSet,
        A = 6,
        B = 7,
        C = 8,
        LocationDefault = 9,
        ReferenceAtFEP = 10,
        ReferenceSensor = 11,
        SampleAtFEP = 12,
        SamplePan = 13,
        TestSensor = 14,
        TwoB = 15,
        SampleSensor = Sample,
    }
}
