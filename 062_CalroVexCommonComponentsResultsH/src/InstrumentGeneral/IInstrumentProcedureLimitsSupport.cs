namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// A caller must handle a null result, which means no limits are available.
    /// </summary>
    public interface IInstrumentProcedureLimitsSupport
    {
        /// <summary>
        /// Returns the limit settings for a procedure. The returned object may or may
        /// not be the type family of the limits object on the procedure object if
        /// the procedure supports sharing of limits with the instrument.
        /// </summary>
        /// <param name="step">Procedure whose limits are needed.</param>
        /// <returns>Limits settings object or null if none are available.</returns>
        ILimitsPool GetProcedureLimits(IProcedure step);
    }
}
