/*
 * Holds one immutable record of a serialization issue: its message, an optional English form of
 * the message, its severity, the type of object involved and the local time the entry was created.
 * The second constructor passes an empty English text to the first, so both paths share the range
 * check and the timestamp.
 */
using System;

using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

using PublicInterfaces = CalroVex.Common.PublicInterfaces;

namespace CalroVex.CommonComponents.General.FastSerialization
{
    /// <summary>
    /// An entry in the serialization log.
    /// </summary>
    public struct FastSerializationLogEntry : IFastSerializationLogEntry
    {
        private readonly string _text;
        private readonly string _englishText;
        private readonly FastSerializationLogEventType _entryType;
        private readonly Type _objectType;
        private readonly DateTime _time;

        /// <summary>
        /// Textual information.
        /// </summary>
        public string Text { get { return _text; } }

        public string EnglishText { get { return _englishText; } }

        /// <summary>
        /// Type of log entry.
        /// </summary>
        public FastSerializationLogEventType EntryType { get { return _entryType; } }

        /// <summary>
        /// Type of object being serialized.
        /// </summary>
        public Type ObjectType { get { return _objectType; } }

        /// <summary>
        /// Time that the entry was added.
        /// </summary>
        public DateTime Time { get { return _time; } }

        /// <summary>
        /// Rejects entry types whose integer value is outside 1 to 5 before any field is set. The
        /// time comes from DateTime.Now, so it is local time at construction. A default struct
        /// value skips this constructor, which leaves entry type 0 and null text.
        /// </summary>
        public FastSerializationLogEntry(string text, FastSerializationLogEventType entryType, Type objectType, string englishText)
        {
            CheckParameter.ForOutOfRange((int)entryType, 1, 5, "entryType");
            _text = text;
            _entryType = entryType;
            _objectType = objectType;
            _englishText = englishText;
            _time = DateTime.Now;
        }
        public FastSerializationLogEntry(string text, FastSerializationLogEventType entryType, Type objectType)
            : this(text, entryType, objectType, String.Empty)
        {
        }
    }
}
