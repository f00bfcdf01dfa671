using System;
using System.Diagnostics.CodeAnalysis;
using CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using ValueStorageType = CalroVex.CommonComponents.General.ValueStorageType;

namespace CalroVex.Common.ResultsHandler
{
    /// <summary>
    /// Represents a Data Column wfor the current application, currently in use in the TRIOS MIC APP (post V5 heavily refactors and reworked).
    /// </summary>
    public interface IResultsColumn
    {
        /// <summary>
        /// Gets the total number of data values in this column
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Gets the Column's value storage data type. (Couuld be Double, Integer, Long, String etc.)
        /// </summary>
        ValueStorageType StorageType { get; }

        /// <summary>
        /// Gets the Column's Variable Guid. It is This ID combined with the Transaction Id that forms the key that
        /// 
        /// identified the data held in this object.
        /// </summary>
        Guid VariableId { get; }

        /// <summary>
        /// returns true if this result column (and thus corresponding variable) is visible by a user.
        /// </summary>
        bool VisibleToUser { get; }
    }
}
