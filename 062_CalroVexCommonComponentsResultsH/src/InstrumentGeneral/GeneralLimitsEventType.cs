/*
 * Holds two event codes. No member is 0, so default(GeneralLimitsEventType) matches no named
 * member.
 */
namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public enum GeneralLimitsEventType
    {
        LimitsGeometryChanged = 12289,
        InstrumentAccessoryChanged = 12290
    }
}
