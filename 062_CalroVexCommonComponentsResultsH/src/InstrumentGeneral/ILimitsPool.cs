using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Implementations must be cloneable, disposable and transactable. Dispose a clone when done
    /// with it.
    /// </summary>
    public interface ILimitsPool : ICloneable, IDisposable, ITransactionable
    {
        // Check to see that the value about to be set does not exceed the limits
        // Assumes the value and id passed in are valid.
        LimitCheck CheckValue(Guid id, string valCheck);
        /// <summary>
        /// overriddenFlags replaces the stored limit flags for this one check.
        /// </summary>
        LimitCheck CheckValue(Guid id, double valCheck);
        LimitCheck CheckValue(Guid id, double valCheck, int overriddenFlags);
        LimitCheck CheckValue(Guid id, int valCheck);

        // Check to see if a limit already exists for a given id
        bool HasLimit(Guid id);

        /// <summary>
        /// Returns how the value for the id is stored. Use it to choose between the double and int
        /// GetLimit overloads.
        /// </summary>
        ValueStorageType Vst(Guid id);
                
        /// <summary>
        /// Returns a limits record.
        /// </summary>
        /// <param name="id">variable id to get value for</param>
        /// <returns>Limits record for the limit</returns>
        LimitsRecord GetLimits(Guid id);

        /// <summary>
        /// Gets the value of a specific limit. Not checked for type validity. If the
        /// record's vst is not double, this could return the wrong value in out parameter.
        /// </summary>
        /// <param name="id">variable id to get value for</param>
        /// <param name="limitType">Upper/Lower enum</param>
        /// <param name="value">Double value output</param>
        /// <returns></returns>
        void GetLimit(Guid id, LimitCheck limitType, out double value);

        /// <summary>
        /// Gets the value of a specific limit. Not checked for type validity. If the
        /// record's vst is not the correct type, this could return the wrong value in out parameter.
        /// </summary>
        /// <param name="id">variable id to get value for</param>
        /// <param name="limitType">Upper/Lower enum</param>
        /// <param name="value">Int value output</param>
        /// <returns></returns>
        void GetLimit(Guid id, LimitCheck limitType, out int value);

        /// <summary>
        /// Sets the double limit values.
        /// </summary>
        /// <param name="id">variable id set the limit for</param>
        /// <param name="limitType">upper/lower limit</param>
        /// <param name="dVal">limit value</param>
        /// <returns></returns>
        bool SetLimit(Guid id, LimitCheck limitType, double dVal);

        /// <summary>
        /// Sets the int limit values.
        /// </summary>
        /// <param name="id">variable id set the limit for</param>
        /// <param name="limitType">upper/lower limit</param>
        /// <param name="iVal">limit value</param>
        /// <returns></returns>
        bool SetLimit(Guid id, LimitCheck limitType, int iVal);

        /// <summary>
        /// Sets the limit flags.
        /// </summary>
        /// <param name="id">variable id to set the limit for</param>
        /// <param name="flags">limit flags</param>
        /// <returns></returns>
        bool SetLimitFlags(Guid id, LimitsRecord.LimitsFlags flags);

        // Get the range of allowable values - the test when ths argument is true is INCLUSIVE
        DoubleRange GetRange(Guid id, out bool zeroAllowed);

        /// <summary>
        /// IsLimit checks one limit kind, chosen by lc, for the id.
        /// </summary>
        bool IsLimit(Guid id, LimitCheck lc);
        /// <summary>
        /// DoAllowZero reports whether zero is allowed for the id, matching the zeroAllowed output
        /// of GetRange.
        /// </summary>
        bool DoAllowZero(Guid id);
        bool DoTestAbsolute(Guid id);

        /// <summary>
        /// Limit changes go through this transaction manager and raise their events through Events.
        /// </summary>
        ITransactionManager TransactionManager { get; }
        TransactedEventsManager Events { get; }

        /// <summary>
        /// Limit definitions are loaded from a file path.
        /// </summary>
        void LoadLimitsDefinitions(string filePath);
	}
}
