/*
 * Collects deserialization log entries in an untyped list and answers queries about them. Entries
 * enter only through the two Add overloads and leave only through Clear. Each entry records text,
 * an event type and the type of the supplied object. The Has* properties and Cancelled scan the
 * list in insertion order and stop at the first matching entry. Reading goes through the indexer,
 * the enumerator, ToString or ContainsText.
 */
using System;

namespace CalroVex.CommonComponents.General.FastSerialization;

/// <summary>
/// Contains the log information associated with our fast serialization reading (deserializing)
/// </summary>
public sealed class FastSerializationLog : System.Collections.IEnumerable,
                                                   IFastSerializationLog
{
    #region Interface IFastSerializationLog

    public IFastSerializationLogEntry this[int index]
    {
        get
        {
            // The index must lie in 0 to Count-1: with three entries, index 3 fails the range
            // check before the cast runs.
            CheckParameter.ForOutOfRange(index, 0, _entries.Count - 1);
            return (IFastSerializationLogEntry)_entries[index];
        }
    }

    public bool HasFatalErrors
    {
        get
        {
            var hasErrors = false;
            // The loop condition ends the scan at the first FatalError; an empty log returns
            // false.
            for (var iCnt = 0; iCnt < _entries.Count && !hasErrors; iCnt++)
                hasErrors = ((IFastSerializationLogEntry)_entries[iCnt])
                    .EntryType ==
                            FastSerializationLogEventType.FatalError;

            return hasErrors;
        }
    }

    public bool HasErrors
    {
        get
        {
            var hasErrors = false;
            // Matches Error only, so a log holding just a FatalError reports false here.
            // HasErrorsOrFatalErrors covers both cases.
            for (var iCnt = 0; iCnt < _entries.Count && !hasErrors; iCnt++)
                hasErrors = ((IFastSerializationLogEntry)_entries[iCnt]).EntryType ==
                            FastSerializationLogEventType.Error;

            return hasErrors;
        }
    }

    public bool HasErrorsOrFatalErrors
    {
        get
        {
            var hasErrors = false;
            for (var iCnt = 0; iCnt < _entries.Count && !hasErrors; iCnt++)
                hasErrors = ((IFastSerializationLogEntry)_entries[iCnt]).EntryType ==
                            FastSerializationLogEventType.Error ||
                            ((IFastSerializationLogEntry)_entries[iCnt]).EntryType ==
                            FastSerializationLogEventType.FatalError;

            return hasErrors;
        }
    }

    public bool HasWarnings
    {
        get
        {
            var hasErrors = false;
            for (var iCnt = 0; iCnt < _entries.Count && !hasErrors; iCnt++)
                hasErrors = ((IFastSerializationLogEntry)_entries[iCnt]).EntryType ==
                            FastSerializationLogEventType.Warning;

            return hasErrors;
        }
    }

    public bool HasNotes
    {
        get
        {
            var hasErrors = false;
            for (var iCnt = 0; iCnt < _entries.Count && !hasErrors; iCnt++)
            {
                hasErrors = ((IFastSerializationLogEntry)_entries[iCnt]).EntryType ==
                            FastSerializationLogEventType.Note;
            }

            return hasErrors;
        }
    }

    public bool Cancelled
    {
        get
        {
            var hasErrors = false;
            // Cancellation is stored as an ordinary entry of type Cancelled. This is therefore
            // true once such an entry is added, until Clear runs.
            for (var iCnt = 0; iCnt < _entries.Count && !hasErrors; iCnt++)
                hasErrors = ((IFastSerializationLogEntry)_entries[iCnt]).EntryType ==
                            FastSerializationLogEventType.Cancelled;

            return hasErrors;
        }
    }

    public void Clear()
    {
        _entries.Clear();
    }

    public int Add(string text, FastSerializationLogEventType eventType, object o,
        string englishText)
    {
        // Records the entry whatever its event type, including Error and FatalError. It returns
        // the entry's index in the list. A null o throws when GetType is called.
        return _entries.Add(new FastSerializationLogEntry(text, eventType, o.GetType(), englishText));
    }

    public int Add(string text, FastSerializationLogEventType eventType, object o)
    {
        // This overload never stores Error or FatalError. For those it throws ArgumentException
        // and leaves the log unchanged, so recording them needs the englishText overload.
        switch (eventType)
        {
            case FastSerializationLogEventType.FatalError:
            case FastSerializationLogEventType.Error:
                throw new ArgumentException("Error during deserialization");
            default:
                return _entries.Add(new FastSerializationLogEntry(text, eventType, o.GetType()));
        }
    }

    /// <summary>
    /// Converts the list of reading errors and notices to a single string,
    /// with new-line characters between all the errors.
    /// </summary>
    public override string ToString()
    {
        var sb = new System.Text.StringBuilder();
        for (var iCnt = 0; iCnt < _entries.Count; iCnt++)
        {
            // The separator goes before every entry but the first. Entries A and B yield A,
            // newline, B, and an empty log yields an empty string.
            if (iCnt > 0)
                sb.Append("\n");

            sb.Append(
                ((IFastSerializationLogEntry)_entries[iCnt]).Text);
        }

        return sb.ToString();
    }

    public bool ContainsText(string text)
    {
        var rval = false;
        // Checks every entry without stopping early, using ordinal string equality. The result is
        // true if any entry's Text matches exactly.
        foreach (IFastSerializationLogEntry entry in _entries)
        {
            if (entry.Text == text)
                rval = true;
        }

        return rval;
    }

    public System.Collections.IEnumerator GetEnumerator()
    {
        return _entries.GetEnumerator();
    }

    #endregion

    /// <summary>
    /// List of actual log entries.
    /// </summary>
    private readonly System.Collections.ArrayList _entries = new System.Collections.ArrayList();
}
