using System;
using System.Collections.Specialized;
using CalroVex.CommonComponents.General;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Common.LegacyTriFileFormat;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// This should not be accessed outside the assembly of ResultsFile.
	/// These values should be accessed through their (non-virtual) functions.
	/// 
	/// These flags are divided into stored and calculated.  Stored flags are
	/// to be stored in the DataFileSchema as an integer.  Calculated flags
	/// are dynamically calculated in the ResultsFile.  Typically these different
	/// types of flags are stored in different bit ranges of a single integer.
    /// </summary>
	public struct ResultsColumnFlags : ICloneable, IDeepCopyableFrom, IWritable, ILegacyFormatReadable
	{
		/// <summary>
		/// All three flag sections share this one 32-bit vector, and their layouts come from
		/// ResultsColumnFlagsSections. This is a mutable struct, so setting a flag on a copy leaves
		/// the original untouched.
		/// </summary>
		private BitVector32 _vector;
		private BitVector32.Section storedFlagsSection { get { return ResultsColumnFlagsSections.StoredFlags; } }
		private BitVector32.Section unstoredFlagsSection { get { return ResultsColumnFlagsSections.UnstoredFlags; } }
		private BitVector32.Section userFlagsSection { get { return ResultsColumnFlagsSections.UserFlags; } }
			
		/// <summary>
		/// These are the upper bounds for a flag argument in each section: 0x7FFF allows 15 bits
		/// and 0xFF allows 8. A value may combine several bits as long as it stays within its
		/// bound.
		/// </summary>
		private int StoredFlagsMaxValue { get { return 0x7FFF; } }
		private int UnstoredFlagsMaxValue { get { return 0xFF; } }
		private int UserFlagsMaxValue { get { return 0xFF; } }
		private int StoredFlags { get { return _vector[storedFlagsSection]; } }
		public bool HiddenFromUser { get { return GetFlag(ResultsColumnStoredFlags.HiddenFromUser); } set { if (value) SetFlag(ResultsColumnStoredFlags.HiddenFromUser); else ClearFlag(ResultsColumnStoredFlags.HiddenFromUser); } }
		/// <summary>
		/// VisibleToUser is the inverted view of the HiddenFromUser bit, and both properties write
		/// that same bit.
		/// </summary>
		public bool VisibleToUser { get { return !GetFlag(ResultsColumnStoredFlags.HiddenFromUser); } set { if (!value) SetFlag(ResultsColumnStoredFlags.HiddenFromUser); else ClearFlag(ResultsColumnStoredFlags.HiddenFromUser); } }
		public bool ModifiedSinceCreation { get { return GetFlag(ResultsColumnStoredFlags.ModifiedSinceCreation); } set { if (value) SetFlag(ResultsColumnStoredFlags.ModifiedSinceCreation); else ClearFlag(ResultsColumnStoredFlags.ModifiedSinceCreation); } }
		/// <summary>
		/// Only code in this assembly can change the comments bit, but anyone can read it.
		/// </summary>
		public bool HasComments { get { return GetFlag(ResultsColumnStoredFlags.HasComments); } internal set { if (value) SetFlag(ResultsColumnStoredFlags.HasComments); else ClearFlag(ResultsColumnStoredFlags.HasComments); } }
		private int UnstoredFlags { get { return _vector[unstoredFlagsSection]; } }
		public bool NotStoredWithFile { get { return GetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); } set { if (value) SetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); else ClearFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); } }
		/// <summary>
		/// StoredWithFile is the inverted view of NotStoredWithFile, and both write the same bit.
		/// </summary>
		public bool StoredWithFile { get { return !GetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); } set { if (!value) SetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); else ClearFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); } }
		public bool Calculated { get { return GetFlag(ResultsColumnUnstoredFlags.Calculated); } set { if (value) SetFlag(ResultsColumnUnstoredFlags.Calculated); else ClearFlag(ResultsColumnUnstoredFlags.Calculated); } }
		private int UserFlags { get { return _vector[userFlagsSection]; } }

		/// <summary>
		/// BitVector32 is a value type, so the new instance holds its own copy of the bits.
		/// </summary>
		internal ResultsColumnFlags(ResultsColumnFlags source)
		{
			_vector = new BitVector32(source._vector);
		}

		#region Stored Flags

		/// <summary>
		/// The argument is range-checked before any bit is read. A flag of 0 passes the check and
		/// always reads false.
		/// </summary>
		public bool GetFlag(ResultsColumnStoredFlags flag) { CheckParameter.ForOutOfRange((int)flag, 0, StoredFlagsMaxValue); bool ret = (_vector[storedFlagsSection] & (int)flag) != 0; return ret; }
		/// <summary>
		/// The cast to ushort drops no bits, because the check caps the value at 0x7FFF.
		/// </summary>
		public void SetFlag(ResultsColumnStoredFlags flag) { CheckParameter.ForOutOfRange((int)flag, 0, StoredFlagsMaxValue); _vector[storedFlagsSection] |= (ushort)flag; }
		public void ClearFlag(ResultsColumnStoredFlags flag) { CheckParameter.ForOutOfRange((int)flag, 0, StoredFlagsMaxValue); _vector[storedFlagsSection] &= ~(int)flag; }

		#endregion

		#region Unstored Flags

		public bool GetFlag(ResultsColumnUnstoredFlags flag) { CheckParameter.ForOutOfRange((int)flag, 0, UnstoredFlagsMaxValue); bool ret = (_vector[unstoredFlagsSection] & (int)flag) != 0; return ret; }
		public void SetFlag(ResultsColumnUnstoredFlags flag) { CheckParameter.ForOutOfRange((int)flag, 0, UnstoredFlagsMaxValue); _vector[unstoredFlagsSection] |= (ushort)flag; }
		public void ClearFlag(ResultsColumnUnstoredFlags flag) { CheckParameter.ForOutOfRange((int)flag, 0, UnstoredFlagsMaxValue); _vector[unstoredFlagsSection] &= ~(int)flag; }

		#endregion

		#region User Flags

		/// <summary>
		/// User flags are an 8-bit integer value that can be used for anything.
		/// They are used for surfacing data that should not appear in the UI
		/// but that should be displayed in spreadsheet-like displays that do not use this
		/// API to surface the data.  The values given to these flags are meaningless
		/// in this class.
		/// </summary>
		public bool GetFlag(Int32 flag) { CheckParameter.ForOutOfRange(flag, 0, UserFlagsMaxValue); bool ret = (_vector[userFlagsSection] & flag) != 0; return ret; }
		/// <summary>
		/// User flags get the same range check but are combined as plain ints.
		/// </summary>
		public void SetFlag(Int32 flag) { CheckParameter.ForOutOfRange(flag, 0, UserFlagsMaxValue); _vector[userFlagsSection] |= flag; }
		public void ClearFlag(Int32 flag) { CheckParameter.ForOutOfRange(flag, 0, UserFlagsMaxValue); _vector[userFlagsSection] &= ~flag; }

		#endregion

		/// <summary>
		/// Checks to see if any flags in other flag are set.  
		/// Used to see if anything has changed.
		/// </summary>
		public bool AnySet(ResultsColumnFlags other)
		{ return (UnstoredFlags & other.UnstoredFlags) != 0 || (StoredFlags & other.StoredFlags) != 0 || (UserFlags & other.UserFlags) != 0; }

		/// <summary>
		/// Checks to see if any flags in other flag are unset.
		/// Used to see if anything has changed.
		/// </summary>
		public bool AnyUnset(ResultsColumnFlags other)
		{ return (UnstoredFlags & ~other.UnstoredFlags & UnstoredFlags) != 0 || (StoredFlags & ~other.StoredFlags & StoredFlags) != 0 || (UserFlags & ~other.UserFlags & UserFlags) != 0; }


		#region ICloneable Members

		/// <summary>
		/// Returns a boxed copy that is independent of this instance.
		/// </summary>
		public object Clone()
		{
			ResultsColumnFlags o = new ResultsColumnFlags(this);
			return o;
		}

		#endregion

		#region object Members

		public override bool Equals(object o)
		{
			// Null or any other type gives false. Otherwise the raw 32-bit words are compared, so
			// stored, unstored and user bits all count.
			ResultsColumnFlags? typedO = o as ResultsColumnFlags?;
			if (typedO == null)
				return false;
			else
				return _vector.Data == typedO.Value._vector.Data;
		}

		/// <summary>
		/// Like Equals, this compares every section, not just the stored one.
		/// </summary>
		public static bool operator ==(ResultsColumnFlags a, ResultsColumnFlags b)
		{ return a._vector.Data == b._vector.Data; }

		public static bool operator !=(ResultsColumnFlags a, ResultsColumnFlags b)
		{ return !(a == b); }

		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		#endregion

		#region IDeepCopyableFrom Members

		public void CopyFrom(object o)
		{
			// Unboxing throws if o is null or is not a ResultsColumnFlags.
			ResultsColumnFlags typedO = (ResultsColumnFlags)o;
			_vector = typedO._vector;
		}

		#endregion

		#region IWritable Members

		public EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{ return Write(this, writer, context, entityIdToUse, elementKeyword); }

		public static EntityId? Write(ResultsColumnFlags instance, IWriter writer, object context, EntityId? entityIdToUse = null, Immutable2.Keyword elementKeyword = null)
		{
			EntityId id = writer.GetNextEntityId(entityIdToUse);
			// The whole vector is written, not just the stored section, so unstored and user bits
			// reach the file as well.
			writer.WriteField(id, Fields.FlagsInt32, instance._vector.Data);
			return id;
		}

		#endregion

		#region ILegacyFormatReadable Members

		public bool Read (System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Reads back the single Int32 that Write emits and replaces all three sections. The
			// log and context go unused, and the result is always true.
			_vector = new BitVector32(reader.ReadInt32());
			return true;
		}

		#endregion
	}
}
