/*
 * Packs the flags of one results value into a BitVector32 with a stored section (bits 0 to 14), an
 * unstored section (bits 15 to 22), a user section (bits 23 to 26) and a special-value section
 * (bits 27 to 30). A static class lays these sections out once. Named properties wrap single bits
 * or the special value, several of them in inverse pairs over one bit, and the GetFlag, SetFlag
 * and ClearFlag overloads pick their section by parameter type. Copying, equality, cloning and the
 * binary FastWrite and FastRead all carry the full 32 bits, so unstored flags such as Dirty
 * survive a write and read.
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
	internal static class ResultsValueFlagsSections
	{
		public static readonly BitVector32.Section StoredFlags;
		public static readonly BitVector32.Section UnstoredFlags;
		public static readonly BitVector32.Section SpecialValue;
		public static readonly BitVector32.Section UserFlags;

		public const short StoredFlagsMaxValue = 32767;
		public const short UnstoredFlagsMaxValue = 255;
		public const short SpecialValueMaxValue = 1;
		public const short SpecialValueMaxFutureValue = 15;
		public const short UserFlagsMaxValue = 15;

		static ResultsValueFlagsSections()
		{
			// The order of creation here, not the order of the declarations above, fixes the
			// layout. The special-value section comes after the user section and is sized by
			// SpecialValueMaxFutureValue, which gives it 4 bits even though SpecialValueMaxValue
			// is 1.
			StoredFlags = BitVector32.CreateSection(StoredFlagsMaxValue);
			UnstoredFlags = BitVector32.CreateSection(UnstoredFlagsMaxValue, StoredFlags);
			UserFlags = BitVector32.CreateSection(UserFlagsMaxValue, UnstoredFlags);
			SpecialValue = BitVector32.CreateSection(SpecialValueMaxFutureValue, UserFlags);
		}
	}

	public struct ResultsValueFlags : ICloneable, IDeepCopyableFrom, IVeryFastSerializable
	{
		#region Attributes

		/// <summary>
		/// Equals 1 &lt;&lt; 27, the lowest bit of the special-value section, as a mask over the
		/// whole vector.
		/// </summary>
		public static readonly int UndefinedFlagBitMask =
			(1 << ResultsValueFlagsSections.SpecialValue.Offset);

		/// <summary>
		/// Internal rather than private, so other types in the assembly can read or set the raw
		/// bits directly.
		/// </summary>
		internal BitVector32 Vector;

		private static BitVector32.Section storedFlagsSection =>
			ResultsValueFlagsSections.StoredFlags;

		private static BitVector32.Section unstoredFlagsSection =>
			ResultsValueFlagsSections.UnstoredFlags;

		private static BitVector32.Section specialValueSection =>
			ResultsValueFlagsSections.SpecialValue;

		private static BitVector32.Section userFlagsSection =>
			ResultsValueFlagsSections.UserFlags;

		#endregion

		#region Properties

		public int StoredFlags
		{
			get => Vector[storedFlagsSection];
			set => Vector[storedFlagsSection] = value;
		}

		public ResultsValueSpecialValue SpecialValue
		{
			// The section value, 0 to 15, is cast to the enum without a range check.
			get => (ResultsValueSpecialValue)Vector[specialValueSection];
			set => Vector[specialValueSection] = (int)value;
		}

		public int UnstoredFlags
		{
			get => Vector[unstoredFlagsSection];
			set => Vector[unstoredFlagsSection] = value;
		}

		public bool Undefined
		{
			// Setting false writes None and replaces whatever special value was there; any special
			// value other than None and Undefined makes both Undefined and Defined read false.
			get => SpecialValue == ResultsValueSpecialValue.Undefined;
			set => SpecialValue = value ? ResultsValueSpecialValue.Undefined : ResultsValueSpecialValue.None;
		}

		public bool Defined
		{
			get => SpecialValue == ResultsValueSpecialValue.None;
			set => SpecialValue = value ?  ResultsValueSpecialValue.None : ResultsValueSpecialValue.Undefined;
		}

		/// <summary>
		/// True if InsufficientDataToCalculate or ErrorDuringCalculation.
		/// </summary>
		public bool Invalid => GetFlag(ResultsValueStoredFlags.InsufficientDataToCalculate)
				   || GetFlag(ResultsValueStoredFlags.ErrorDuringCalculation)
				;

		/// <summary>
		/// False if InsufficientDataToCalculate or ErrorDuringCalculation.
		/// </summary>
		public bool Valid => !(GetFlag(ResultsValueStoredFlags.InsufficientDataToCalculate)
					   || GetFlag(ResultsValueStoredFlags.ErrorDuringCalculation));

		public bool ModifiedSinceCreation
		{
			get => GetFlag(ResultsValueStoredFlags.ModifiedSinceCreation);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueStoredFlags.ModifiedSinceCreation);
				}
				else
				{
					ClearFlag(ResultsValueStoredFlags.ModifiedSinceCreation);
				}
			}
		}

		public bool UnmodifiedSinceCreation
		{
			// Inverse view of the same ModifiedSinceCreation bit, so setting true clears it.
			get => !GetFlag(ResultsValueStoredFlags.ModifiedSinceCreation);
			set
			{
				if (value)
				{
					ClearFlag(ResultsValueStoredFlags.ModifiedSinceCreation);
				}
				else
				{
					SetFlag(ResultsValueStoredFlags.ModifiedSinceCreation);
				}
			}
		}

		public bool Hidden
		{
			get => GetFlag(ResultsValueStoredFlags.Hidden);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueStoredFlags.Hidden);
				}
				else
				{
					ClearFlag(ResultsValueStoredFlags.Hidden);
				}
			}
		}

		public bool Dirty
		{
			// Dirty lives in the unstored section, and Clean below is its inverse over the same
			// bit.
			get => GetFlag(ResultsValueUnstoredFlags.Dirty);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueUnstoredFlags.Dirty);
				}
				else
				{
					ClearFlag(ResultsValueUnstoredFlags.Dirty);
				}
			}
		}

		public bool Clean
		{
			get => !GetFlag(ResultsValueUnstoredFlags.Dirty);
			set
			{
				if (value)
				{
					ClearFlag(ResultsValueUnstoredFlags.Dirty);
				}
				else
				{
					SetFlag(ResultsValueUnstoredFlags.Dirty);
				}
			}
		}

		public bool CloseToMachineLimits
		{
			get => GetFlag(ResultsValueStoredFlags.CloseToMachineLimits);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueStoredFlags.CloseToMachineLimits);
				}
				else
				{
					ClearFlag(ResultsValueStoredFlags.CloseToMachineLimits);
				}
			}
		}

		public bool RequestedValueNotAttained
		{
			get => GetFlag(ResultsValueStoredFlags.RequestedValueNotAttained);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueStoredFlags.RequestedValueNotAttained);
				}
				else
				{
					ClearFlag(ResultsValueStoredFlags.RequestedValueNotAttained);
				}
			}
		}

		/// <summary>
		/// Not enough data available to calculate values in the calculation range
		/// </summary>
		public bool InsufficientDataToCalculate
		{
			get => GetFlag(ResultsValueStoredFlags.InsufficientDataToCalculate);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueStoredFlags.InsufficientDataToCalculate);
				}
				else
				{
					ClearFlag(ResultsValueStoredFlags.InsufficientDataToCalculate);
				}
			}
		}

		public bool ErrorDuringCalculation
		{
			get => GetFlag(ResultsValueStoredFlags.ErrorDuringCalculation);
			set
			{
				if (value)
				{
					SetFlag(ResultsValueStoredFlags.ErrorDuringCalculation);
				}
				else
				{
					ClearFlag(ResultsValueStoredFlags.ErrorDuringCalculation);
				}
			}
		}

		#endregion Attributes

		/// <summary>
		/// Zeroes the struct through this(), then copies every bit from the source.
		/// </summary>
		internal ResultsValueFlags(ResultsValueFlags source) : this()
		{
			Vector = new BitVector32(0);
			CopyFrom(source);
		}

		#region Methods

		public bool GetFlag(ResultsValueStoredFlags flag)
		{
			// Masks are relative to the stored section; any overlap with its set bits makes the
			// result true.
			bool flagSet = (Vector[storedFlagsSection] & (int)flag) != 0;
			return flagSet;
		}

		public void SetFlag(ResultsValueStoredFlags flag)
		{
			// Saves some error checking/throwing in the vector
			Vector[storedFlagsSection] = Vector[storedFlagsSection] | (ushort)flag;
		}

		public void ClearFlag(ResultsValueStoredFlags flag)
		{
			Vector[storedFlagsSection] &= ~(int)flag;
		}

		public bool GetFlag(ResultsValueUnstoredFlags flag)
		{
			bool flagSet = (Vector[unstoredFlagsSection] & (int)flag) != 0;
			return flagSet;
		}

		public void SetFlag(ResultsValueUnstoredFlags flag)
		{
			// Saves some error checking/throwing in the vector
			Vector[unstoredFlagsSection] = Vector[unstoredFlagsSection] | (ushort)flag;
		}

		public void ClearFlag(ResultsValueUnstoredFlags flag)
		{
			Vector[unstoredFlagsSection] &= ~(int)flag;
		}

		/// <summary>
		/// The int overloads use the user section, which is only 4 bits wide here, so flags 1, 2, 4
		/// and 8 map to bits 23 to 26 of the vector.
		/// </summary>
		public bool GetFlag(int flag)
		{
			bool flagSet = (Vector[userFlagsSection] & flag) != 0;
			return flagSet;
		}

		public void SetFlag(int flag)
		{
			Vector[userFlagsSection] |= flag;
		}

		public void ClearFlag(int flag)
		{
			Vector[userFlagsSection] &= ~flag;
		}

		#endregion Methods

		#region Operators

		public static bool operator ==(ResultsValueFlags a, ResultsValueFlags b)
		{
			// Compares all 32 bits, so the unstored, user and special-value bits all take part.
			return a.Vector.Data == b.Vector.Data;
		}

		public static bool operator !=(ResultsValueFlags a, ResultsValueFlags b)
		{
			return !(a == b);
		}

		#endregion Operators

		#region IDeepCopyableFrom

		public void CopyFrom(object o)
		{
			// Unboxing cast: null or another type throws; the vector is copied by value.
			ResultsValueFlags other = (ResultsValueFlags)o;
			Vector = other.Vector;
		}

		#endregion

		#region IVeryFastSerializable

		public void FastWrite(System.IO.BinaryWriter writer, object context)
		{
			// Writes the whole vector, including unstored and user bits, as one Int32.
			writer.Write(Vector.Data);
		}

		public bool FastRead(System.IO.BinaryReader reader, IFastSerializationLog log, object o)
		{
			// The Int32 read becomes the vector unchanged, and the method always reports success.
			Vector = new BitVector32(reader.ReadInt32());
			return true;
		}

		#endregion

		#region ICloneable Members

		public object Clone()
		{
			// Returns a boxed copy built through the copy constructor.
			ResultsValueFlags newObj = new ResultsValueFlags(this);
			return newObj;
		}

		#endregion ICloneable Members

		#region object Members

		public override bool Equals(object o)
		{
			// Matches == for ResultsValueFlags arguments and returns false for anything else, null
			// included.
			if (o is ResultsValueFlags)
			{
				ResultsValueFlags other = (ResultsValueFlags)o;
				return other.Vector.Data == Vector.Data;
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

		public override string ToString()
		{
			// Shows the raw bits in BitVector32's own text form.
			return Vector.ToString();
		}

		#endregion object Members
	}
}
