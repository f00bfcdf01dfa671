global using FastSerializationLogEventType = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.FastSerializationLogEventType;
global using IFastSerializationLog = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLog;
global using IFastSerializationLogEntry = CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IFastSerializationLogEntry;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization
{
	/// <summary>
	/// Types of log entry events.
	/// </summary>
	public enum FastSerializationLogEventType
	{
		/// <summary>
		/// No event type was specified.
		/// </summary>
		None,
		/// <summary>
		/// A general note.
		/// </summary>
		Note,
		/// <summary>
		/// A warning.
		/// </summary>
		Warning,
		/// <summary>
		/// An error which occurred during serialization or deserialization.
		/// </summary>
		Error,
		/// <summary>
		/// A fatal error which occurred during serialization or deserialization.
		/// </summary>
		FatalError,
		/// <summary>
		/// An operation was cancelled during serialization or deserialization.
		/// </summary>
		Cancelled,
		/// <summary>
		/// A debug-level note.
		/// </summary>
		Debug3
	}
}

namespace CalroVex.CommonComponents.General.FastSerialization
{

	/// <summary>
	/// Represents an object which can be serialized and deserialized.
	/// </summary>
	public interface IFastSerializable : IVeryFastSerializable
	{
		/// <summary>
		/// When implemented in a derived class, provides the object type id defining the type.
		/// </summary>
		short ObjectTypeId { get; }

		/// <summary>
		/// Write the contents of the object to the writer.
		/// </summary>
		void FastWriteContent(System.IO.BinaryWriter writer, object o);

		/// <summary>
		/// Read the contents of the object from the reader.
		/// </summary>
		bool FastReadContent(System.IO.BinaryReader reader, IFastSerializationLog log, byte thisVersion, int thisByteCount, object o);
	}

	/// <summary>
	/// Provides static methods that assist in serialization.
	/// </summary>
	public interface IFastSerializationHelper
	{
		/// <summary>
		/// Reads the <see cref="IFastSerializable.ObjectTypeId"/> from the specified reader without advancing the position in the reader. 
		/// The position is reset to its original position, even if an exception occurs.
		/// </summary>
		/// <returns>The type id.  If the type id is not available, returns 0.</returns>
		short PeekObjectTypeId(System.IO.BinaryReader reader);

		/// <summary>
		/// Skips an object at the reader's position. Intended for use by FastSerialization readers.
		/// </summary>
		/// <param name="reader">The object containing the object to be skipped.</param>
		void SkipObject(System.IO.BinaryReader reader);
	}

	/// <summary>
	/// Supports the creation of instances of <see cref="IFastSerializationHelper"/>.
	/// </summary>
	/// <seealso cref="IFastSerializationHelper"/>
	public interface IFastSerializationHelperFactory
	{
		/// <summary>
		/// Creates an instance of <see cref="IFastSerializationHelper"/>. 
		/// This should only be done once (since <see cref="IFastSerializationHelper"/> is effectively a singleton).
		/// </summary>
		/// <remarks>
		/// The creator is ultimately responsible for controlling the life cycle of the <see cref="IFastSerializationHelper"/> object created.
		/// </remarks>
		IFastSerializationHelper CreateFastSerializationHelper();

		/// <summary>
		/// Creates an instance of <see cref="IFastSerializationReadHelper2"/> for on a object that implements IFastSerializable.
		/// </summary>
		/// <param name="objectTypeId">The object type id of the serializable object.</param>
		/// <param name="version">The version of the serializable object.</param>
		/// <param name="reader">The reader containing the serialized object.</param>
		/// <param name="log">The log.</param>
		/// <param name="o">Used to support the read process.</param>
		/// <remarks>
		/// The creator is ultimately responsible for controlling the life cycle of the <see cref="IFastSerializationReadHelper2"/> object created.
		/// </remarks>
		IFastSerializationReadHelper2 CreateFastSerializationReadHelper2(short objectTypeId, byte version, System.IO.BinaryReader reader, IFastSerializationLog log, object o);

		/// <summary>
		/// Creates an instance of <see cref="IFastSerializationWriteHelper2"/> for on a object that implements IFastSerializable.
		/// </summary>
		/// <param name="objectTypeId">The object type id of the serializable object.</param>
		/// <param name="version">The version of the serializable object.</param>
		/// <param name="writer">The writer containing the serialized object.</param>
		/// <remarks>
		/// The creator is ultimately responsible for controlling the life cycle of the <see cref="IFastSerializationWriteHelper2"/> object created.
		/// </remarks>
		IFastSerializationWriteHelper2 CreateFastSerializationWriteHelper2(short objectTypeId, byte version, System.IO.BinaryWriter writer);
	}

}

namespace CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization
{
	/// <summary>
	/// Represents a log with entries about serialization and deserialization.
	/// </summary>
	public interface IFastSerializationLog
	{
		/// <summary>
		/// Gets the the entry at the specified index.
		/// </summary>
		/// <param name="index">The index.</param>
		/// <returns>The log entry.</returns>
		IFastSerializationLogEntry this[int index] { get; }

		/// <summary>
		/// Gets a value indicating whether the operation was cancelled. It is the responsibility of each
		/// serializable object to check the <see cref="HasErrors"/> and <see cref="HasFatalErrors"/> periodically and
		/// abort the read or write it they're true, which should be reported to the log.
		/// </summary>
		bool Cancelled { get; }

		/// <summary>
		/// Gets a value indicating whether the log contains entries for which <see cref="IFastSerializationLogEntry.EntryType"/> is
		/// <see cref="FastSerializationLogEventType.Error"/>.
		/// </summary>
		bool HasErrors { get; }

		/// <summary>
		/// Gets a value indicating whether the log contains entries for which <see cref="IFastSerializationLogEntry.EntryType"/> is
		/// <see cref="FastSerializationLogEventType.Error"/> or <see cref="FastSerializationLogEventType.FatalError"/>.
		/// </summary>
		bool HasErrorsOrFatalErrors { get; }

		/// <summary>
		/// Gets a value indicating whether the log contains entries for which <see cref="IFastSerializationLogEntry.EntryType"/> is
		/// <see cref="FastSerializationLogEventType.FatalError"/>.
		/// </summary>
		bool HasFatalErrors { get; }

		/// <summary>
		/// Gets a value indicating whether the log contains entries for which <see cref="IFastSerializationLogEntry.EntryType"/> is
		/// <see cref="FastSerializationLogEventType.Note"/>.
		/// </summary>
		bool HasNotes { get; }

		/// <summary>
		/// Gets a value indicating whether the log contains entries for which <see cref="IFastSerializationLogEntry.EntryType"/> is
		/// <see cref="FastSerializationLogEventType.Warning"/>.
		/// </summary>
		bool HasWarnings { get; }

		/// <summary>
		/// Adds an entry to the log.
		/// </summary>
		/// <param name="text">The log text.  Leading "{" characters are not permitted : instead, an ObjectType will be added when a log is added.</param>
		/// <param name="eventType">The event type.</param>
		/// <param name="o">Used to support the read/write process.</param>
		/// <returns>The number of entries.</returns>
		/// <remarks>
		/// This method will throw an assertion and do nothing if serialization has been cancelled.
		/// </remarks>
		int Add(string text, FastSerializationLogEventType eventType, object o);

		/// <summary>
		/// Adds an entry to the log.
		/// </summary>
		/// <param name="text">The log text.  Leading "{" characters are not permitted : instead, an ObjectType will be added when a log is added.</param>
		/// <param name="eventType">The event type.</param>
		/// <param name="o">Used to support the read/write process.</param>
		/// <param name="englishText">English text that will be used by TriOS to augment the <paramref name="text"/>.</param>
		/// <returns>The number of entries.</returns>
		/// <remarks>
		/// This method will throw an assertion and do nothing if serialization has been cancelled.
		/// </remarks>
		int Add(string text, FastSerializationLogEventType eventType, object o, string englishText);

		/// <summary>
		/// Clears all entries.
		/// </summary>
		void Clear();

		/// <summary>
		/// Determines whether the log contains the specified <see cref="IFastSerializationLogEntry.Text"/>.
		/// </summary>
		/// <param name="text">The text.</param>
		bool ContainsText(string text);

		/// <summary>
		/// Gets the enumerator.
		/// </summary>
		IEnumerator GetEnumerator();

		/// <summary>
		/// Gets the text of all entries, with each entry on a separate line.
		/// </summary>
		/// <returns>The text of all entries, with each entry on a separate line.</returns>
		string ToString();
	}

	/// <summary>
	/// Represents an entry in a <see cref="IFastSerializationLog"/>.
	/// </summary>
	public interface IFastSerializationLogEntry
	{
		/// <summary>
		/// Gets the English text of the entry.
		/// </summary>
		string EnglishText { get; }

		/// <summary>
		/// Gets the event type of the entry.
		/// </summary>
		FastSerializationLogEventType EntryType { get; }

		/// <summary>
		/// Gets the type of the object the entry relates to.
		/// </summary>
		Type ObjectType { get; }

		/// <summary>
		/// Gets the text of the entry.
		/// </summary>
		string Text { get; }

		/// <summary>
		/// Gets the time the entry was added.
		/// </summary>
		DateTime Time { get; }
	}
}

namespace CalroVex.CommonComponents.General.FastSerialization
{

	/// <summary>
	/// Supports serialization and deserialization without the use of a <see cref="IFastSerializationHelper"/>.
	/// </summary>
	/// <seealso cref="IFastSerializationHelper"/>
	/// <seealso cref="IFastSerializable"/>
	public interface IFastSerializationReadHelper2
	{
		/// <summary>
		/// Preread the into this instance, returning <see langword="false"/> if the instance has been fully
		/// deserialized already. The return parameters have no meaning otherwise.
		/// </summary>
		/// <param name="thisVersion">The version.</param>
		/// <param name="thisByteCount">The byte count.</param>
		bool PreRead(out byte thisVersion, out int thisByteCount);

		/// <summary>
		/// Reads the post serialization data.
		/// </summary>
		void PostRead();
	}

	/// <summary>
	/// Supports serialization and deserialization without the use of a <see cref="IFastSerializationHelper"/>.
	/// </summary>
	/// <seealso cref="IFastSerializationHelper"/>
	/// <seealso cref="IFastSerializable"/>
	public interface IFastSerializationWriteHelper2
	{
		/// <summary>
		/// Writes the post serialization data to the stream.
		/// </summary>
		void PostWrite();

		/// <summary>
		/// Writes the pre serialization data to the stream.
		/// </summary>
		void PreWrite();
	}

	/// <summary>
	/// Represents an object with a high-speed, non-proprietary serialization system.
	/// </summary>
	public interface IVeryFastSerializable
	{
		/// <summary>
		/// Write the contents of the object to the stream.
		/// </summary>
		/// <remarks>
		/// The call to this method should be bounded via a call to <see cref="IFastSerializationWriteHelper2"/>.
		/// </remarks>
		void FastWrite(System.IO.BinaryWriter writer, object o);

		/// <summary>
		/// Read the contents of the object from the reader.
		/// </summary>
		/// <remarks>
		/// The call to this method should be bounded via a call to <see cref="IFastSerializationReadHelper2"/>.
		/// It is the ultimately responsible for advancing the stream past the end of the object,
		/// regardless of whether an exception occurs.
		/// </remarks>
		bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o);
	}
}
