/*
 * Packs the flags of a results point into one 32-bit BitVector32, split into a stored section
 * (bits 0 to 14), an unstored section (bits 15 to 22) and a user section (bits 23 to 30). A static
 * class builds that layout once, and every value shares it. Named bool properties and the GetFlag,
 * SetFlag and ClearFlag overloads test or change bits, and the type of the overload's parameter
 * chooses the section. Copies, equality and binary reads take all 32 bits, while FastWrite keeps
 * only the stored section.
 */
#region NameSpaces

using System;
using System.Collections.Specialized;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;

#endregion NameSpaces

namespace CalroVex.CommonComponents.ResultsHandler
{
	/// <summary>
	/// Client area decorator (representation) flags for results values.
	/// Translated from the VB code.
	/// </summary>
	internal static class ResultsPointFlagsSections
	{
		public static readonly BitVector32.Section StoredFlags;
		public static readonly BitVector32.Section UnstoredFlags;
		public static readonly BitVector32.Section UserFlags;

		public const short StoredFlagsMaxValue = 32767;
		public const short UnstoredFlagsMaxValue = 255;
		public const short UserFlagsMaxValue = 255;

		/// <summary>
		/// Each section is placed directly after the one passed in, so this order fixes the bit
		/// positions, including which bits FastWrite keeps.
		/// </summary>
		static ResultsPointFlagsSections()
		{
			StoredFlags = BitVector32.CreateSection(StoredFlagsMaxValue);
			UnstoredFlags = BitVector32.CreateSection(UnstoredFlagsMaxValue, StoredFlags);
			UserFlags = BitVector32.CreateSection(UserFlagsMaxValue, UnstoredFlags);
		}
	}

	public struct ResultsPointFlags : ICloneable, IDeepCopyableFrom, IVeryFastSerializable
	{
		#region Attributes

		/// <summary>
		/// The default struct has every bit clear, so all flags start unset.
		/// </summary>
		private BitVector32 _vector;

		/// <summary>
		/// Section lookups go to the shared static layout, not to per-instance data.
		/// </summary>
		private BitVector32.Section storedFlagsSection =>
			ResultsPointFlagsSections.StoredFlags;

		private BitVector32.Section unstoredFlagsSection =>
			ResultsPointFlagsSections.UnstoredFlags;

		private BitVector32.Section userFlagsSection =>
			ResultsPointFlagsSections.UserFlags;

		#endregion

		#region Properties

		public int StoredFlags
		{
			get => _vector[storedFlagsSection];
			set => _vector[storedFlagsSection] = value;
		}

		/// <summary>
		/// Invalid and Valid read and write the same MarkedInvalid bit, so setting either one flips
		/// the other.
		/// </summary>
		public bool Invalid
		{
			get => GetFlag(ResultsPointStoredFlags.MarkedInvalid)
				;
			set
			{
				if (value)
				{
					SetFlag(ResultsPointStoredFlags.MarkedInvalid);
				}
				else
				{
					ClearFlag(ResultsPointStoredFlags.MarkedInvalid);
				}
			}
		}

		public bool Valid
		{
			get => !GetFlag(ResultsPointStoredFlags.MarkedInvalid);
			set
			{
				if (value)
				{
					ClearFlag(ResultsPointStoredFlags.MarkedInvalid);
				}
				else
				{
					SetFlag(ResultsPointStoredFlags.MarkedInvalid);
				}
			}
		}

		public bool Bookmarked
		{
			get => GetFlag(ResultsPointStoredFlags.Bookmarked);
			set
			{
				if (value)
				{
					SetFlag(ResultsPointStoredFlags.Bookmarked);
				}
				else
				{
					ClearFlag(ResultsPointStoredFlags.Bookmarked);
				}
			}
		}

		public bool Hidden
		{
			get => GetFlag(ResultsPointStoredFlags.MarkedHidden);
			set
			{
				if (value)
				{
					SetFlag(ResultsPointStoredFlags.MarkedHidden);
				}
				else
				{
					ClearFlag(ResultsPointStoredFlags.MarkedHidden);
				}
			}
		}

		public bool ModifiedSinceCreation
		{
			get => GetFlag(ResultsPointStoredFlags.ModifiedSinceCreation);
			set
			{
				if (value)
				{
					SetFlag(ResultsPointStoredFlags.ModifiedSinceCreation);
				}
				else
				{
					ClearFlag(ResultsPointStoredFlags.ModifiedSinceCreation);
				}
			}
		}

		public bool HasComments
		{
			get => GetFlag(ResultsPointStoredFlags.HasComments);
			set
			{
				if (value)
				{
					SetFlag(ResultsPointStoredFlags.HasComments);
				}
				else
				{
					ClearFlag(ResultsPointStoredFlags.HasComments);
				}
			}
		}

		public bool HasAttachments
		{
			get => GetFlag(ResultsPointStoredFlags.HasAttachments);
			set
			{
				if (value)
				{
					SetFlag(ResultsPointStoredFlags.HasAttachments);
				}
				else
				{
					ClearFlag(ResultsPointStoredFlags.HasAttachments);
				}
			}
		}

		public int UnstoredFlags
		{
			get => _vector[unstoredFlagsSection];
			set => _vector[unstoredFlagsSection] = value;
		}

		public int UserFlags
		{
			get => _vector[userFlagsSection];
			set => _vector[userFlagsSection] = value;
		}

		#endregion Attributes

		/// <summary>
		/// Runs this() so all fields are zeroed first, then copies the whole vector, unstored and
		/// user bits included.
		/// </summary>
		internal ResultsPointFlags(ResultsPointFlags source) : this()
		{
			_vector = new BitVector32(0);
			CopyFrom(source);
		}

		#region Methods

		public bool GetFlag(ResultsPointStoredFlags flag)
		{
			// Flag values are masks relative to the start of the stored section; a non-zero AND
			// with the section value means at least one of the mask's bits is set.
			bool flagSet = (_vector[storedFlagsSection] & (int)flag) != 0;
			return flagSet;
		}

		public void SetFlag(ResultsPointStoredFlags flag)
		{
			// Saves some error checking/throwing in the vector
			_vector[storedFlagsSection] = _vector[storedFlagsSection] | (ushort)flag;
		}

		public void ClearFlag(ResultsPointStoredFlags flag)
		{
			_vector[storedFlagsSection] &= ~(int)flag;
		}

		public bool GetFlag(ResultsPointUnstoredFlags flag)
		{
			bool flagSet = (_vector[unstoredFlagsSection] & (int)flag) != 0;
			return flagSet;
		}

		public void SetFlag(ResultsPointUnstoredFlags flag)
		{
			// Saves some error checking/throwing in the vector
			_vector[unstoredFlagsSection] = _vector[unstoredFlagsSection] | (ushort)flag;
		}

		public void ClearFlag(ResultsPointUnstoredFlags flag)
		{
			_vector[unstoredFlagsSection] &= ~(int)flag;
		}

		public bool GetFlag(int flag)
		{
			bool flagSet = (_vector[userFlagsSection] & flag) != 0;
			return flagSet;
		}

		/// <summary>
		/// The int overloads act on the user section, where flag 1 is bit 23 of the whole vector.
		/// </summary>
		public void SetFlag(int flag)
		{
			_vector[userFlagsSection] |= flag;
		}

		public void ClearFlag(int flag)
		{
			_vector[userFlagsSection] &= ~flag;
		}

		/// <summary>
		/// True when this and other share at least one set bit in any section; for stored flags
		/// 0b10 and 0b11 the AND is 0b10, so the result is true.
		/// </summary>
		public bool AnySet(ResultsPointFlags other)
		{
			return ((UnstoredFlags & other.UnstoredFlags) != 0) || ((StoredFlags & other.StoredFlags) != 0)
				|| ((UserFlags & other.UserFlags) != 0);
		}

		/// <summary>
		/// True when this has a bit set that other lacks, in any section; for unstored flags 0b101
		/// against 0b001 the masked result is 0b100, so the result is true.
		/// </summary>
		public bool AnyUnset(ResultsPointFlags other)
		{
			return ((UnstoredFlags & ~other.UnstoredFlags & UnstoredFlags) != 0)
				|| ((StoredFlags & ~other.StoredFlags & StoredFlags) != 0)
				|| ((UserFlags & ~other.UserFlags & UserFlags) != 0);
		}

		#endregion Methods

		#region Operators

		/// <summary>
		/// Every one of the 32 bits takes part, so flags that differ only in an unstored or user
		/// bit are not equal.
		/// </summary>
		public static bool operator ==(ResultsPointFlags a, ResultsPointFlags b)
		{
			// In the VB code, the vectors are only ever compared to find if one includes any flag set in the other (not if they are identical) to see it this point was flagged in any way, 
			// hence the name (AvlValueConvert::HasAnyFlags). But since one is usually 0, in this implementation the identity works for both.
			return a._vector.Data == b._vector.Data;
		}

		public static bool operator !=(ResultsPointFlags a, ResultsPointFlags b)
		{
			return !(a == b);
		}

		#endregion Operators

		#region IDeepCopyableFrom

		public void CopyFrom(object o)
		{
			// Unboxing cast, so null or any other type throws; the vector is a value and is copied
			// whole.
			ResultsPointFlags other = (ResultsPointFlags)o;
			_vector = other._vector;
		}

		#endregion

		#region IVeryFastSerializable

		public void FastWrite(System.IO.BinaryWriter writer, object context)
		{
			// Flags marked as unstored should not be saved, so save a copy with those out of the way
			ResultsPointFlags copy = new ResultsPointFlags(this) { UnstoredFlags = 0, UserFlags = 0 };
			// User flags are cleared as well, so only the stored section reaches the stream as one
			// Int32, and reading it back leaves the unstored and user flags clear.
			writer.Write(copy._vector.Data);
		}

		public bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			// The whole Int32 becomes the vector without masking, so bits in the unstored or user
			// range of the stream are kept.
			_vector = new BitVector32(reader.ReadInt32());
			return true;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// Returns a boxed copy built through the copy constructor.
			ResultsPointFlags newObj = new ResultsPointFlags(this);
			return newObj;
		}

		#endregion ICloneable Members

		#region object Members

		public override bool Equals(object o)
		{
			// Same test as ==, but any argument that is not a ResultsPointFlags, null included,
			// gives false.
			if (o is ResultsPointFlags)
			{
				ResultsPointFlags other = (ResultsPointFlags)o;
				return other._vector.Data == _vector.Data;
			}
			else
			{
				return false;
			}
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		#endregion object Members
	}
}
