/*
 * Keeps a results column's flags packed into one 32-bit BitVector32, split into three sections:
 * one for ResultsColumnStoredFlags, one for ResultsColumnUnstoredFlags and one for plain integer
 * user flags. The named boolean properties read and write single bits through the GetFlag, SetFlag
 * and ClearFlag overloads, and each overload works only on its own section. AnySet and AnyUnset
 * compare two instances section by section. Equality, copying and fast serialization all use the
 * raw 32-bit Data, so the bits of every section are written and read together.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Security;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.ResultsDataAccess.IO;
using TAUtils.Utils;

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// This section is so fast serializable
	/// </summary>
	// Items in this section can change size and position, 
	// the BitVector32 will take care of those calculations
	public struct ResultsColumnFlags: ICloneable, IDeepCopyableFrom, IVeryFastSerializable
    {
		#region <Definitions>

		/// <summary>
		/// The only state; every property, comparison and the serialized form come from this one
		/// value.
		/// </summary>
		private BitVector32 _vector;
		private BitVector32.Section storedFlagsSection
		{
			get { return ResultsColumnFlagsSections.StoredFlags; }
		}
		private BitVector32.Section unstoredFlagsSection
		{
			get { return ResultsColumnFlagsSections.UnstoredFlags; }
		}
		private BitVector32.Section userFlagsSection
		{
			get { return ResultsColumnFlagsSections.UserFlags; }
		}

		/// <summary>
		/// Upper bound for the stored-flag range check: 65535 / 2 = 32767 under integer division.
		/// </summary>
		private int StoredFlagsMaxValue { get { return ushort.MaxValue / 2; } } // 15 bits is 32,767
		private int UnstoredFlagsMaxValue { get { return 255; } } // 8 bits is 255
		private int UserFlagsMaxValue { get { return 255; } } // 8 bits is 255

		private int StoredFlags { get { return _vector[storedFlagsSection]; } }

		#endregion

		#region <Properties>

		/// <summary>True if any point in this channel should be marked as Hidden</summary>
		public bool HiddenFromUser
		{
			get { return GetFlag(ResultsColumnStoredFlags.HiddenFromUser); }
			set
			{
				if (value) SetFlag(ResultsColumnStoredFlags.HiddenFromUser);
				else ClearFlag(ResultsColumnStoredFlags.HiddenFromUser);
			}
		}

		/// <summary>
		/// Inverse view of HiddenFromUser that shares the same bit, so setting VisibleToUser to
		/// false sets HiddenFromUser to true.
		/// </summary>
		public bool VisibleToUser { get { return !GetFlag(ResultsColumnStoredFlags.HiddenFromUser); } set { if (!value) SetFlag(ResultsColumnStoredFlags.HiddenFromUser); else ClearFlag(ResultsColumnStoredFlags.HiddenFromUser); } }

		public bool ModifiedSinceCreation
		{
			get { return GetFlag(ResultsColumnStoredFlags.ModifiedSinceCreation); }
			set
			{
				if (value) SetFlag(ResultsColumnStoredFlags.ModifiedSinceCreation);
				else ClearFlag(ResultsColumnStoredFlags.ModifiedSinceCreation);
			}
		}

		public bool HasComments
		{
			get { return GetFlag(ResultsColumnStoredFlags.HasComments); }
			internal set
			{
				if (value) SetFlag(ResultsColumnStoredFlags.HasComments);
				else ClearFlag(ResultsColumnStoredFlags.HasComments);
			}
		}


		private int UnstoredFlags { get { return _vector[unstoredFlagsSection]; } }
		public bool NotStoredWithFile
		{
			get { return GetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); }
			set
			{
				if (value) SetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile);
				else ClearFlag(ResultsColumnUnstoredFlags.NotStoredWithFile);
			}
		}

		/// <summary>
		/// Inverse view of NotStoredWithFile that shares the same bit.
		/// </summary>
		public bool StoredWithFile { get { return !GetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); } set { if (!value) SetFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); else ClearFlag(ResultsColumnUnstoredFlags.NotStoredWithFile); } }

		public bool Calculated
		{
			get { return GetFlag(ResultsColumnUnstoredFlags.Calculated); }
			set
			{
				if (value) SetFlag(ResultsColumnUnstoredFlags.Calculated);
				else ClearFlag(ResultsColumnUnstoredFlags.Calculated);
			}
		}

		#endregion

		private int UserFlags { get { return _vector[userFlagsSection]; } }

		/// <summary>
		/// Copies the 32-bit Data, so Clone gets a separate vector with the same bits.
		/// </summary>
		internal ResultsColumnFlags(ResultsColumnFlags source)
		{
			_vector = new BitVector32(source._vector);
		}

		#region <Get and Set Flags>

		public bool GetFlag(ResultsColumnStoredFlags flag)
		{
			// Passes the flag to the range check with the bounds 0 and 32767 before the stored
			// section is read.
			CheckParameter.ForOutOfRange((int) flag, 0, StoredFlagsMaxValue);

			bool returnBit = (_vector[storedFlagsSection] & (int) flag) != 0;
			return returnBit;
		}

		public void SetFlag(ResultsColumnStoredFlags flag)
		{
			CheckParameter.ForOutOfRange((int) flag, 0, StoredFlagsMaxValue);

			_vector[storedFlagsSection] = (int) (_vector[storedFlagsSection] | (ushort) flag);
		}

		public void ClearFlag(ResultsColumnStoredFlags flag)
		{
			CheckParameter.ForOutOfRange((int) flag, 0, StoredFlagsMaxValue);

			// The complement is negative, but the BitVector32 section setter masks the value to
			// the section width, so bits outside the stored section stay as they are.
			_vector[storedFlagsSection] &= ~(int) flag;
		}

		public bool GetFlag(ResultsColumnUnstoredFlags flag)
		{
			CheckParameter.ForOutOfRange((int) flag, 0, UnstoredFlagsMaxValue);

			bool returnBit = (_vector[unstoredFlagsSection] & (int) flag) != 0;
			return returnBit;
		}

		public void SetFlag(ResultsColumnUnstoredFlags flag)
		{
			CheckParameter.ForOutOfRange((int) flag, 0, UnstoredFlagsMaxValue);

			_vector[unstoredFlagsSection] = _vector[unstoredFlagsSection] | (int) (ushort) flag;
		}

		public void ClearFlag(ResultsColumnUnstoredFlags flag)
		{
			CheckParameter.ForOutOfRange((int) flag, 0, UnstoredFlagsMaxValue);

			_vector[unstoredFlagsSection] &= ~(int) flag;
		}

		/// <summary>
		/// User flags are plain ints checked against 0..255, so a caller may pass several bits at
		/// once; the get returns true if any of them is set.
		/// </summary>
		public bool GetFlag(int flag)
		{
			CheckParameter.ForOutOfRange(flag, 0, UserFlagsMaxValue);

			bool returnBit = (_vector[userFlagsSection] & flag) != 0;
			return returnBit;
		}

		public void SetFlag(int flag)
		{
			CheckParameter.ForOutOfRange(flag, 0, UserFlagsMaxValue);

			_vector[userFlagsSection] = _vector[userFlagsSection] | flag;
		}

		public void ClearFlag(int flag)
		{
			CheckParameter.ForOutOfRange(flag, 0, UserFlagsMaxValue);

			_vector[userFlagsSection] &= ~flag;
		}

		#endregion

		// Returns true if any of the flags in the other [that are set] are set in this
		public bool AnySet(ResultsColumnFlags other)
		{
			// True when at least one bit is set in both instances in the same section; for
			// example, stored bits 0b011 here and 0b110 in other share 0b010, so the result is
			// true.
			return (((UnstoredFlags & other.UnstoredFlags) == 0) && ((StoredFlags & other.StoredFlags) == 0) && ((UserFlags & other.UserFlags) == 0)) == false;
		}

		// Returns true if any of the flags in the other [that are not set] are set in this
		public bool AnyUnset(ResultsColumnFlags other)
		{
			// True when this instance has a bit that other lacks; for example, stored bits 0b101
			// here and 0b001 in other give 0b101 & ~0b001 = 0b100, so the result is true.
			return (((UnstoredFlags & ~other.UnstoredFlags & UnstoredFlags) == 0) && ((StoredFlags & ~other.StoredFlags & StoredFlags) == 0) && ((UserFlags & ~other.UserFlags & UserFlags) == 0)) == false;
		}

		#region <Equals and Clone Operators>

		public static bool operator ==(ResultsColumnFlags a, ResultsColumnFlags b)
		{
			// Compares all 32 bits, including any bits that lie outside the three sections.
			return a._vector.Data == b._vector.Data;
		}

		public static bool operator !=(ResultsColumnFlags a, ResultsColumnFlags b)
		{
			return !(a == b);
		}

		#endregion

		public void CopyFrom(object o)
		{
			// Unboxing throws if o is null or is not a boxed ResultsColumnFlags.
			var other = (ResultsColumnFlags)o;
			_vector = other._vector;
		}

		public void FastWrite(BinaryWriter writer, object o)
		{
			// Writes exactly four bytes, which FastRead must read back in the same order.
			writer.Write(_vector.Data);
		}

		public bool FastRead(BinaryReader reader, IFastSerializationLog log, object o)
		{
			// Replaces every section at once from the stored integer, and the method reports
			// success unconditionally.
			_vector = new BitVector32(reader.ReadInt32());
			return true;
		}

		public object Clone()
		{
			var clone = new ResultsColumnFlags(this);
			return clone;
		}

		public override bool Equals(object o)
		{
			// Null and values of other types are never equal; otherwise the raw Data decides, as
			// with the == operator.
			if (!(o is ResultsColumnFlags))
			{
				return false;
			}
			var other = (ResultsColumnFlags)o;
			return this._vector.Data == other._vector.Data;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
