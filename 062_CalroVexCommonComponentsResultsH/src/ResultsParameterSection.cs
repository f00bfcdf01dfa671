/*
 * Numbers the sections of results parameters explicitly from 0 to 13 without gaps; the default
 * value 0 is Sample.
 */
namespace CalroVex.CommonComponents.ResultsHandler
{
    public enum ResultsParameterSection
    {
        Sample = 0,
        Geometry = 1,
        Procedure = 2,
        General = 3,
        SampleInformation = 4,
        Test = 5,
        TestSettings = 6,
        Results = 7,
        Analyses = 8,
        Preferences = 9,
        Identification = 10,
        UserData = 11,
        TestInformation = 12,
        GeometryParameters = 13,
    }
}
