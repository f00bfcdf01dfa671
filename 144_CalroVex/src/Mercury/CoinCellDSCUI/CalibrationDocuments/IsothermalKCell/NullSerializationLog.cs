using System.Collections;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

namespace CalroVex.Mercury.CoinCellDSCUI.CalibrationDocuments.IsothermalKCell
{
    /// <summary>
    /// A no-op <see cref="IFastSerializationLog"/> implementation that silently discards all log entries while tracking
    /// cancellation state.
    /// </summary>
    internal class NullSerializationLog : IFastSerializationLog
    {
        /// <summary>Always returns null — no log entries are stored.</summary>
        public IFastSerializationLogEntry this[int index] => null;

        /// <summary>Tracks whether any cancellation event was logged.</summary>
        public bool Cancelled { get; private set; }

        /// <summary>Always false — no errors are ever tracked.</summary>
        public bool HasErrors => false;

        /// <summary>Always false — no errors are ever tracked.</summary>
        public bool HasErrorsOrFatalErrors => false;

        /// <summary>Always false — no errors are ever tracked.</summary>
        public bool HasFatalErrors => false;

        /// <summary>Always false — no notes are ever tracked.</summary>
        public bool HasNotes => false;

        /// <summary>Always false — no warnings are ever tracked.</summary>
        public bool HasWarnings => false;

        /// <summary>
        /// Silently discards the log entry. Sets the <see cref="Cancelled"/> flag when a cancellation event is logged.
        /// </summary>
        public int Add(string text, FastSerializationLogEventType eventType, object o)
        {
            // Only cancellation is tracked. Everything else, including errors, is dropped, so
            // HasErrors stays false even after errors are logged.
            if (eventType == FastSerializationLogEventType.Cancelled)
            {
                Cancelled = true;
            }

            // The return value is always 0, whatever was logged, because no entry is kept.
            return 0;
        }

        /// <summary>
        /// Silently discards the log entry. Sets the <see cref="Cancelled"/> flag when a cancellation event is logged.
        /// </summary>
        public int Add(string text, FastSerializationLogEventType eventType, object o, string englishText)
        {
            // This overload behaves the same way: only the cancellation flag is kept, and
            // englishText is ignored.
            if (eventType == FastSerializationLogEventType.Cancelled)
            {
                Cancelled = true;
            }

            return 0;
        }

        /// <summary>No-op.</summary>
        public void Clear()
        {
            // No-op — nothing stored
        }

        /// <summary>Always returns false — nothing is stored for search.</summary>
        public bool ContainsText(string text)
        {
            return false;
        }

        /// <summary>Always returns an empty enumerator since nothing is stored.</summary>
        public IEnumerator GetEnumerator()
        {
            return new object[0].GetEnumerator();
        }
    }
}
