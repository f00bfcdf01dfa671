using System;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// Base class for Value Helper classes
	/// </summary>
	public abstract class ValueBase : IDeepCopyableFrom
	{
		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public abstract bool IsNumeric { get; }

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Double newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Single newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Int64 newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Boolean newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( DateTime newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( String newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Guid newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Int32 newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Int16 newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( Byte newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( UInt16 newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( UInt32 newValue );

		/// <summary>
		/// Sets the value.
		/// </summary>
		/// <param name="newValue">New value.</param>
		public abstract void SetValue( UInt64 newValue );

		/// <summary>
		/// Gets the Value as Double.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract double GetDouble();

		/// <summary>
		/// Gets the Value as Float.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract float GetFloat();

		/// <summary>
		/// Gets the Value as Int64.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract Int64 GetLong();

		/// <summary>
		/// Gets the Value as Boolean.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract bool GetBool();

		/// <summary>
		/// Gets the Value as DateTime.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract DateTime GetDateTime();

		/// <summary>
		/// Gets the Value as String.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract string GetString();

		/// <summary>
		/// Gets the Value as Guid.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract Guid GetGuid();

		/// <summary>
		/// Gets the Value as Int32.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract Int32 GetInt();

		/// <summary>
		/// Gets the Value as Int16.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract Int16 GetShort();

		/// <summary>
		/// Gets the Value as Byte.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract Byte GetByte();

		/// <summary>
		/// Gets the Value as UInt16.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract UInt16 GetUShort();

		/// <summary>
		/// Gets the Value as UIn32.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract UInt32 GetUInt();

		/// <summary>
		/// Gets the Value as UInt64.
		/// </summary>
		/// <returns>The Value</returns>
		public abstract UInt64 GetULong();

		/// <summary>
		/// Makes the value zero.
		/// </summary>
		public abstract void MakeValueZero();

		/// <summary>
		/// Copies from.
		/// </summary>
		/// <param name="o">The copied from.</param>
		public abstract void CopyFrom( object o );
	}

	/// <summary>
	/// Helper class for holding and retrieving Double Values
	/// </summary>
	public class DoubleValue : ValueBase
	{
		/// <summary>
		/// Every setter below converts its argument to double. String and Guid are rejected with
		/// NotImplementedException.
		/// </summary>
		private Double theValue;

		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public override bool IsNumeric
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Double</param>
		public override void SetValue( Double newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Single</param>
		public override void SetValue( Single newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Int64</param>
		public override void SetValue( Int64 newValue )
		{
			// A double holds whole numbers exactly only up to 2^53 (9,007,199,254,740,992). Larger
			// Int64 magnitudes are rounded to the nearest representable value.
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Boolean</param>
		public override void SetValue( Boolean newValue )
		{
			// True is stored as 1 and false as 0.
			theValue = newValue ? 1 : 0;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type DateTime</param>
		public override void SetValue( DateTime newValue )
		{
			// The date is stored as its tick count. Ticks of present-day dates are around 6.3e17,
			// which is above 2^53, so converting back can differ from the original by some ticks.
			theValue = newValue.Ticks;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type String</param>
		public override void SetValue( String newValue )
		{
			// Text is not converted; this holder accepts numeric input only.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Guid</param>
		public override void SetValue( Guid newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Int32</param>
		public override void SetValue( Int32 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Int16</param>
		public override void SetValue( Int16 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type Byte</param>
		public override void SetValue( Byte newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type UInt16</param>
		public override void SetValue( UInt16 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type UInt32</param>
		public override void SetValue( UInt32 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Double value
		/// </summary>
		/// <param name="newValue">A value of type UInt64</param>
		public override void SetValue( UInt64 newValue )
		{
			// UInt64 values above 2^53 lose their lowest bits when stored as double.
			theValue = newValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Double</returns>
		public override double GetDouble()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Float</returns>
		public override float GetFloat()
		{
			// The narrowing to float keeps about 7 significant digits. A magnitude beyond the
			// float range becomes infinity.
			return (float)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Int64</returns>
		public override Int64 GetLong()
		{
			// Casting to an integer truncates toward zero: 2.9 gives 2 and -2.9 gives -2. Values
			// outside the target range give an unspecified result in an unchecked context, and the
			// same holds for the other integer getters here.
			return (Int64)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Boolean</returns>
		public override bool GetBool()
		{
			// Any nonzero value, including NaN, reads as true. Only 0 and -0 read as false.
			return ( theValue != 0 );
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type DateTime</returns>
		public override DateTime GetDateTime()
		{
			// The value is truncated to whole ticks. The DateTime constructor throws
			// ArgumentOutOfRangeException for negative ticks or ticks beyond DateTime.MaxValue.
			return new DateTime( (long)theValue );
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type String</returns>
		public override string GetString()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Guid</returns>
		public override Guid GetGuid()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Int32</returns>
		public override Int32 GetInt()
		{
			return (Int32)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Int16</returns>
		public override Int16 GetShort()
		{
			return (Int16)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type Byte</returns>
		public override Byte GetByte()
		{
			// Byte covers only 0 to 255, so for example 300.0 does not fit.
			return (Byte)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type UInt16</returns>
		public override UInt16 GetUShort()
		{
			return (UInt16)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type UInt32</returns>
		public override UInt32 GetUInt()
		{
			return (UInt32)theValue;
		}
		/// <summary>
		/// Gets the Double value
		/// </summary>
		/// <returns>A value of type UInt64</returns>
		public override UInt64 GetULong()
		{
			return (UInt64)theValue;
		}
		/// <summary>
		/// Makes the value zero
		/// </summary>
		public override void MakeValueZero()
		{
			// Zero here reads back as false, as 0 from every integer getter, and as
			// DateTime.MinValue from GetDateTime.
			theValue = 0;
		}
		/// <summary>
		/// Copies the Double value from the specified object.
		/// </summary>
		/// <param name="o">The object to be copied.</param>
		public override void CopyFrom( object o )
		{
			// Only another DoubleValue is accepted; other ValueBase kinds are not converted here.
			CheckParameter.ForNull( o, "o" );
			DoubleValue temp = o as DoubleValue;
			CheckParameter.ForAsFailure( temp, "o" );
			theValue = temp.theValue;
		}
	}

	/// <summary>
	/// Helper class for holding and retrieving Float values
	/// </summary>
	public class FloatValue : ValueBase
	{
		/// <summary>
		/// Every setter below converts its argument to float, with about 7 significant digits.
		/// Integers above 2^24 (16,777,216) can be rounded, so 16,777,217 is stored as 16,777,216.
		/// </summary>
		private Single theValue;
		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public override bool IsNumeric
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Double</param>
		public override void SetValue( Double newValue )
		{
			// A double beyond the float range becomes infinity, and small values can round to
			// zero.
			theValue = (float)newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Single</param>
		public override void SetValue( Single newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Int64</param>
		public override void SetValue( Int64 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Boolean</param>
		public override void SetValue( Boolean newValue )
		{
			theValue = newValue ? 1 : 0;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type DateTime</param>
		public override void SetValue( DateTime newValue )
		{
			// Tick counts near 6.3e17 are far above 2^24, so a date stored here keeps only its
			// leading digits. Converting back with GetDateTime can shift the time noticeably.
			theValue = newValue.Ticks;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type String</param>
		public override void SetValue( String newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Guid</param>
		public override void SetValue( Guid newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Int32</param>
		public override void SetValue( Int32 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Int16</param>
		public override void SetValue( Int16 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type Byte</param>
		public override void SetValue( Byte newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type UInt16</param>
		public override void SetValue( UInt16 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type UInt32</param>
		public override void SetValue( UInt32 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Float value
		/// </summary>
		/// <param name="newValue">A value of type UInt64</param>
		public override void SetValue( UInt64 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Double</returns>
		public override double GetDouble()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Float</returns>
		public override float GetFloat()
		{
			// The value is returned unchanged. GetDouble widens it exactly, so no further
			// precision is lost.
			return theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Int64</returns>
		public override Int64 GetLong()
		{
			// The conversion truncates toward zero, and the other integer getters below do the
			// same.
			return (Int64)theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Boolean</returns>
		public override bool GetBool()
		{
			// NaN compares unequal to 0 and therefore reads as true.
			return ( theValue != 0 );
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type DateTime</returns>
		public override DateTime GetDateTime()
		{
			// Negative values, or values beyond DateTime.MaxValue ticks, make the DateTime
			// constructor throw.
			return new DateTime( (long)theValue );
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type String</returns>
		public override string GetString()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Guid</returns>
		public override Guid GetGuid()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Int32</returns>
		public override Int32 GetInt()
		{
			return (Int32)theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Int16</returns>
		public override Int16 GetShort()
		{
			return (Int16)theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type Byte</returns>
		public override Byte GetByte()
		{
			return (Byte)theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type UInt16</returns>
		public override UInt16 GetUShort()
		{
			return (UInt16)theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type UInt32</returns>
		public override UInt32 GetUInt()
		{
			return (UInt32)theValue;
		}
		/// <summary>
		/// Gets the Float value
		/// </summary>
		/// <returns>A value of type UInt64</returns>
		public override UInt64 GetULong()
		{
			return (UInt64)theValue;
		}
		/// <summary>
		/// Makes the value zero
		/// </summary>
		public override void MakeValueZero()
		{
			theValue = 0;
		}
		/// <summary>
		/// Copies the Float value from the object
		/// </summary>
		/// <param name="o">The object to be copied</param>
		public override void CopyFrom( object o )
		{
			// Only another FloatValue is accepted.
			CheckParameter.ForNull( o, "o" );
			FloatValue temp = o as FloatValue;
			CheckParameter.ForAsFailure( temp, "o" );
			theValue = temp.theValue;
		}
	}

	/// <summary>
	/// Helper class for holding and retrieving Int64 values
	/// </summary>
	public class LongValue : ValueBase
	{
		/// <summary>
		/// This holder keeps an exact Int64. Fractions from floating-point input are dropped on the
		/// way in.
		/// </summary>
		private Int64 theValue;
		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public override bool IsNumeric
		{
			get
			{
				return true;
			}
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Double</param>
		public override void SetValue( Double newValue )
		{
			// The conversion truncates toward zero, so 3.7 is stored as 3. NaN, infinity or
			// magnitudes beyond Int64 give an unspecified result in an unchecked context.
			theValue = (Int64)newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Single</param>
		public override void SetValue( Single newValue )
		{
			theValue = (Int64)newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Int64</param>
		public override void SetValue( Int64 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Boolean</param>
		public override void SetValue( Boolean newValue )
		{
			theValue = newValue ? 1 : 0;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type DateTime</param>
		public override void SetValue( DateTime newValue )
		{
			// Ticks are stored exactly, so GetDateTime gives the same instant back. DateTimeKind
			// is not kept.
			theValue = newValue.Ticks;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type String</param>
		public override void SetValue( String newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Guid</param>
		public override void SetValue( Guid newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Int32</param>
		public override void SetValue( Int32 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Int16</param>
		public override void SetValue( Int16 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type Byte</param>
		public override void SetValue( Byte newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type UInt16</param>
		public override void SetValue( UInt16 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type UInt32</param>
		public override void SetValue( UInt32 newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Int64 value
		/// </summary>
		/// <param name="newValue">A value of type UInt64</param>
		public override void SetValue( UInt64 newValue )
		{
			// Values above Int64.MaxValue wrap in an unchecked context: 2^63 becomes
			// Int64.MinValue.
			theValue = (Int64)newValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Double</returns>
		public override double GetDouble()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Float</returns>
		public override float GetFloat()
		{
			// Float keeps about 7 significant digits, so large counts come back rounded.
			return theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Int64</returns>
		public override Int64 GetLong()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Boolean</returns>
		public override bool GetBool()
		{
			return ( theValue != 0 );
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type DateTime</returns>
		public override DateTime GetDateTime()
		{
			// The DateTime constructor throws ArgumentOutOfRangeException for a negative value or
			// one above DateTime.MaxValue.Ticks.
			return new DateTime( theValue );
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type String</returns>
		public override string GetString()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Guid</returns>
		public override Guid GetGuid()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Int32</returns>
		public override Int32 GetInt()
		{
			// The narrowing keeps only the low 32 bits in an unchecked context: 4,294,967,296
			// gives 0 and 2,147,483,648 gives Int32.MinValue.
			return (Int32)theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Int16</returns>
		public override Int16 GetShort()
		{
			return (Int16)theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type Byte</returns>
		public override Byte GetByte()
		{
			// Only the low 8 bits are kept in an unchecked context, so 300 gives 44 and -1 gives
			// 255.
			return (Byte)theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type UInt16</returns>
		public override UInt16 GetUShort()
		{
			return (UInt16)theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type UInt32</returns>
		public override UInt32 GetUInt()
		{
			// Negative values wrap in an unchecked context: -1 gives 4,294,967,295.
			return (UInt32)theValue;
		}
		/// <summary>
		/// Gets the Int64 value
		/// </summary>
		/// <returns>A value of type UInt64</returns>
		public override UInt64 GetULong()
		{
			// Negative values wrap in an unchecked context: -1 gives UInt64.MaxValue.
			return (UInt64)theValue;
		}
		/// <summary>
		/// Makes the value zero
		/// </summary>
		public override void MakeValueZero()
		{
			theValue = 0;
		}
		/// <summary>
		/// Copies the Int64 value
		/// </summary>
		/// <param name="o">The object to be copied</param>
		public override void CopyFrom( object o )
		{
			CheckParameter.ForNull( o, "o" );
			LongValue temp = o as LongValue;
			CheckParameter.ForAsFailure( temp, "o" );
			// Only another LongValue is accepted.
			theValue = temp.theValue;
		}
	}

	/// <summary>
	/// Helper class for holding and retrieving Boolean Values
	/// </summary>
	public class BoolValue : ValueBase
	{
		/// <summary>
		/// The setters below map any nonzero number to true. Dates, text and Guids are rejected.
		/// </summary>
		private Boolean theValue;

		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public override bool IsNumeric
		{
			get
			{
				// A flag converts to and from numbers, yet this holder reports itself as not
				// numeric, so callers testing IsNumeric skip it.
				return false;
			}
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Double</param>
		public override void SetValue( Double newValue )
		{
			// NaN is unequal to 0, so it sets true.
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Single</param>
		public override void SetValue( Single newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Int64</param>
		public override void SetValue( Int64 newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Boolean</param>
		public override void SetValue( Boolean newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type DateTime</param>
		public override void SetValue( DateTime newValue )
		{
			// A date has no mapping to a flag, so this holder rejects it.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type String</param>
		public override void SetValue( String newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Guid</param>
		public override void SetValue( Guid newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Int32</param>
		public override void SetValue( Int32 newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Int16</param>
		public override void SetValue( Int16 newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type Byte</param>
		public override void SetValue( Byte newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type UInt16</param>
		public override void SetValue( UInt16 newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type UInt32</param>
		public override void SetValue( UInt32 newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Sets the Boolean value
		/// </summary>
		/// <param name="newValue">A value of type UInt64</param>
		public override void SetValue( UInt64 newValue )
		{
			theValue = ( newValue != 0 );
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Double</returns>
		public override double GetDouble()
		{
			// The number getters return 1 for true and 0 for false, so SetValue(GetX()) on a
			// numeric holder gives 1 or 0 back.
			return theValue ? 1 : 0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Float</returns>
		public override float GetFloat()
		{
			return theValue ? 1 : 0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Int64</returns>
		public override Int64 GetLong()
		{
			return theValue ? 1 : 0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Boolean</returns>
		public override bool GetBool()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type DateTime</returns>
		public override DateTime GetDateTime()
		{
			// A flag has no date form, and asking for one throws.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type String</returns>
		public override string GetString()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Guid</returns>
		public override Guid GetGuid()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Int32</returns>
		public override Int32 GetInt()
		{
			return theValue ? 1 : 0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Int16</returns>
		public override Int16 GetShort()
		{
			return theValue ? (Int16)1 : (Int16)0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type Byte</returns>
		public override Byte GetByte()
		{
			return theValue ? (Byte)1 : (Byte)0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type UInt16</returns>
		public override UInt16 GetUShort()
		{
			return theValue ? (UInt16)1 : (UInt16)0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type UInt32</returns>
		public override UInt32 GetUInt()
		{
			return theValue ? (UInt32)1 : (UInt32)0;
		}
		/// <summary>
		/// Gets the Boolean value
		/// </summary>
		/// <returns>A value of type UInt64</returns>
		public override UInt64 GetULong()
		{
			return theValue ? (UInt64)1 : (UInt64)0;
		}
		/// <summary>
		/// Makes the value zero
		/// </summary>
		public override void MakeValueZero()
		{
			// Zero for a flag is false, and false reads back as 0 from every number getter.
			theValue = false;
		}
		/// <summary>
		/// Copies the Boolean value
		/// </summary>
		/// <param name="o">The object to be copied</param>
		public override void CopyFrom( object o )
		{
			CheckParameter.ForNull( o, "o" );
			BoolValue temp = o as BoolValue;
			CheckParameter.ForAsFailure( temp, "o" );
			// Only another BoolValue is accepted.
			theValue = temp.theValue;
		}
	} //end class BoolValue

	/// <summary>
	/// Helper class for holding and retrieving DateTime values
	/// </summary>
	public class DateTimeValue : ValueBase
	{
		/// <summary>
		/// This holder converts only through tick counts. Int64 and the floating-point types are
		/// accepted as input, and every narrower integer type is rejected.
		/// </summary>
		private DateTime theValue;

		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public override bool IsNumeric
		{
			get
			{
				// The holder reports itself as numeric because its tick count is exposed through
				// GetDouble, GetFloat and GetLong.
				return true;
			}
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Double</param>
		public override void SetValue( Double newValue )
		{
			// The double is truncated to whole ticks. A negative value, or one beyond
			// DateTime.MaxValue ticks, makes the constructor throw.
			theValue = new DateTime( (long)newValue );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Single</param>
		public override void SetValue( Single newValue )
		{
			theValue = new DateTime( (long)newValue );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Int64</param>
		public override void SetValue( Int64 newValue )
		{
			// The result always has DateTimeKind.Unspecified, whatever kind the ticks came from.
			theValue = new DateTime( newValue );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Boolean</param>
		public override void SetValue( Boolean newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type DateTime</param>
		public override void SetValue( DateTime newValue )
		{
			theValue = newValue;
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type String</param>
		public override void SetValue( String newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Guid</param>
		public override void SetValue( Guid newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Int32</param>
		public override void SetValue( Int32 newValue )
		{
			// Int32 and the smaller integer types are rejected, even though Int64 ticks are
			// accepted.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Int16</param>
		public override void SetValue( Int16 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type Byte</param>
		public override void SetValue( Byte newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type UInt16</param>
		public override void SetValue( UInt16 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type UInt32</param>
		public override void SetValue( UInt32 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the DateTime value
		/// </summary>
		/// <param name="newValue">A value of type UInt64</param>
		public override void SetValue( UInt64 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Double</returns>
		public override double GetDouble()
		{
			// Present-day tick counts are above 2^53, so the double can differ from the exact
			// count by some ticks. GetLong gives the exact value.
			return theValue.Ticks;
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Float</returns>
		public override float GetFloat()
		{
			// Float keeps about 7 significant digits, so only the leading digits of the tick count
			// survive.
			return theValue.Ticks;
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Int64</returns>
		public override Int64 GetLong()
		{
			return theValue.Ticks;
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Boolean</returns>
		public override bool GetBool()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type DateTime</returns>
		public override DateTime GetDateTime()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type String</returns>
		public override string GetString()
		{
			// The "G" format uses the current culture, so the same date gives different text on
			// machines with different culture settings.
			return theValue.ToString( "G" );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Guid</returns>
		public override Guid GetGuid()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Int32</returns>
		public override Int32 GetInt()
		{
			// Tick counts do not fit 32 bits or less, so the narrower integer getters throw
			// instead of truncating.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Int16</returns>
		public override Int16 GetShort()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type Byte</returns>
		public override Byte GetByte()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type UInt16</returns>
		public override UInt16 GetUShort()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type UInt32</returns>
		public override UInt32 GetUInt()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the DateTime value
		/// </summary>
		/// <returns>A value of type UInt64</returns>
		public override UInt64 GetULong()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Makes the value zero
		/// </summary>
		public override void MakeValueZero()
		{
			// Zero for a date is DateTime.MinValue, whose tick count is 0, so GetLong then returns
			// 0.
			theValue = DateTime.MinValue;
		}
		/// <summary>
		/// Copies the DateTime value
		/// </summary>
		/// <param name="o">The value to be copied</param>
		public override void CopyFrom( object o )
		{
			CheckParameter.ForNull( o, "o" );
			DateTimeValue temp = o as DateTimeValue;
			CheckParameter.ForAsFailure( temp, "o" );
			// Only another DateTimeValue is accepted.
			theValue = temp.theValue;
		}
	}

	/// <summary>
	/// Helper class for holding and retrieving String values
	/// </summary>
	public class StringValue : ValueBase
	{
		/// <summary>
		/// The value
		/// </summary>
		private String theValue = String.Empty;

		/// <summary>
		/// Gets a value indicating whether this instance is numeric.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is numeric; otherwise, <c>false</c>.
		/// </value>
		public override bool IsNumeric
		{
			get
			{
				// Text is never treated as numeric, and no number is parsed from it or formatted
				// into it.
				return false;
			}
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Double</param>
		public override void SetValue( Double newValue )
		{
			// Numbers, flags and dates are rejected here instead of being formatted as text.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Float</param>
		public override void SetValue( Single newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Int64</param>
		public override void SetValue( Int64 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Boolean</param>
		public override void SetValue( Boolean newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type DateTime</param>
		public override void SetValue( DateTime newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type String</param>
		public override void SetValue( String newValue )
		{
			// Null is stored as given, so GetString can return null after this call.
			theValue = newValue;
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Guid</param>
		public override void SetValue( Guid newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Int32</param>
		public override void SetValue( Int32 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Int16</param>
		public override void SetValue( Int16 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type Byte</param>
		public override void SetValue( Byte newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type UInt16</param>
		public override void SetValue( UInt16 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type UInt32</param>
		public override void SetValue( UInt32 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Sets the String value
		/// </summary>
		/// <param name="newValue">A value of type UInt64</param>
		public override void SetValue( UInt64 newValue )
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Double</returns>
		public override double GetDouble()
		{
			// Text is not parsed, so every non-string getter throws.
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Float</returns>
		public override float GetFloat()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Int64</returns>
		public override Int64 GetLong()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Boolean</returns>
		public override bool GetBool()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type DateTime</returns>
		public override DateTime GetDateTime()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type String</returns>
		public override string GetString()
		{
			return theValue;
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Guid</returns>
		public override Guid GetGuid()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Int32</returns>
		public override Int32 GetInt()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Int16</returns>
		public override Int16 GetShort()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type Byte</returns>
		public override Byte GetByte()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type UInt16</returns>
		public override UInt16 GetUShort()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type UInt32</returns>
		public override UInt32 GetUInt()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Gets the String value
		/// </summary>
		/// <returns>A value of type UInt64</returns>
		public override UInt64 GetULong()
		{
			throw new NotImplementedException( ExceptionResources.NotAppropriateForSpecificType );
		}
		/// <summary>
		/// Makes the value zero
		/// </summary>
		public override void MakeValueZero()
		{
			theValue = String.Empty;
		}
		/// <summary>
		/// Copies the String value
		/// </summary>
		/// <param name="o">The object to be copied</param>
		public override void CopyFrom( object o )
		{
			CheckParameter.ForNull( o, "o" );
			StringValue temp = o as StringValue;
			CheckParameter.ForAsFailure( temp, "o" );
			// Only another StringValue is accepted. Strings are immutable, so sharing the
			// reference does not tie the two holders together.
			theValue = temp.theValue;
		}
	}
}
