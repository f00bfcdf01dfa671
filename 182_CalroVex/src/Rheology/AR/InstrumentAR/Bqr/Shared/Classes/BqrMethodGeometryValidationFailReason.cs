/*
 * Reasons a method's geometry validation can fail; None is 0, the default.
 */
namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Classes
{
    public enum BqrMethodGeometryValidationFailReason
    {
        None = 0,
        InvalidSerialNumber = 1,
        CriteriaParsingError = 2,
        UnmetCriteria = 3,
        NotSupported = 4
    }
}
