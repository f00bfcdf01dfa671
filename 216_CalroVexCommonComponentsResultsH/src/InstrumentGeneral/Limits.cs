/*
 * Defines pools of limits keyed by Guid that check candidate values of several types and return a
 * LimitCheck, and that read, set and range-test individual limits. Pools can be cloned, disposed
 * and used in transactions. IGeneralLimits adds a current geometry, and IActiveInstrumentLimits
 * pairs connect and disconnect calls to an instrument.
 */
using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    public interface ILimitsPool : ICloneable, IDisposable, ITransactionable
    {
        LimitCheck CheckValue(Guid id, string valCheck);
        LimitCheck CheckValue(Guid id, double valCheck);
        LimitCheck CheckValue(Guid id, double valCheck, int overriddenFlags);
        LimitCheck CheckValue(Guid id, int valCheck);
        bool HasLimit(Guid id);
        ValueStorageType Vst(Guid id);
        LimitsRecord GetLimits(Guid id);
        void GetLimit(Guid id, LimitCheck limitType, out double value);
        void GetLimit(Guid id, LimitCheck limitType, out int value);
        bool SetLimit(Guid id, LimitCheck limitType, double dVal);
        bool SetLimit(Guid id, LimitCheck limitType, int iVal);
        /// <summary>
        /// Reports through an out flag whether zero is accepted, alongside the range itself;
        /// DoAllowZero asks the same question on its own.
        /// </summary>
        DoubleRange GetRange(Guid id, out bool zeroAllowed);
        bool IsLimit(Guid id, LimitCheck lc);
        bool DoAllowZero(Guid id);
        bool DoTestAbsolute(Guid id);
        ITransactionManager TransactionManager { get; }
        TransactedEventsManager Events { get; }
        void LoadLimitsDefinitions(string filePath);
    }

    public interface IGeneralLimits : ILimitsPool
    {
        IGeometry CurrentGeometry { get; set; }
    }

    public interface IActiveInstrumentLimits
    {
        void ConnectToInstrument();
        void DisconnectFromInstrument();
    }
}
