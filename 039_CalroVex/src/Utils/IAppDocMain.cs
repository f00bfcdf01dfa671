using System;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.General;

namespace CalroVex.Utils
{
    /// <summary>
    /// Minimal interface required by the .NET code.  Gives access to the ITransactionable facility.
    /// Also allows construction of, and renderering of native trikaya App document.
    /// Note that the legacyGetSGDoc is moved here but not on the IAppDoc interface.
    /// </summary>
    public interface IAppDocMain :
        ITransactionable,                   //for COW support
        // --- interface for reading / writing files ---
        CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable, //--- read old file format (pointer)
        IWritable
    {
        /// <summary>
        /// Identity of the document, independent of FileName, which can change.
        /// </summary>
        Guid Id { get; }

        /// <summary>
        /// Settable, so do not use it as a key. Use Id instead.
        /// </summary>
        string FileName { get; set; }                               // pointer may require this

        // The IsDisposed flag should be considered indeterminant and shouldn't be used as anything other than an indicator..
        // Besides, it's rarely used.
        bool IsDisposed { get; }

        // This should be considered no longer effective.  Keeping around for classes that support it but shouldn't
        // have implementation code depending on it
        bool DeferDispose { get; set; }
    }
}
