/*
 * Stores one short behind the ValueBase set-and-get interface, casting every numeric or bool input
 * into the field and every read out to the requested numeric type, bool or DateTime. Out-of-range
 * values wrap or truncate through the casts instead of failing. DateTime, string and Guid writes
 * and string and Guid reads throw NotImplementedException. CopyFrom takes the field from another
 * ShortValue.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class ShortValue : ValueBase
    {
        private short theValue;

        public override bool IsNumeric => true;

        /// <summary>
        /// Casting a double or float to short drops the fraction toward zero, so 5.8 becomes 5.
        /// </summary>
        public override void SetValue(double newValue) => theValue = (short)newValue;
        public override void SetValue(float newValue) => theValue = (short)newValue;
        /// <summary>
        /// Wider inputs keep only their low 16 bits when unchecked, so int 40000 or ushort 40000
        /// becomes -25536.
        /// </summary>
        public override void SetValue(long newValue) => theValue = (short)newValue;
        public override void SetValue(bool newValue) => theValue = (short)(newValue ? 1 : 0);
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(Guid newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int newValue) => theValue = (short)newValue;

        public override void SetValue(short newValue) => theValue = newValue;
        public override void SetValue(byte newValue) => theValue = newValue;
        public override void SetValue(ushort newValue) => theValue = (short)newValue;
        public override void SetValue(uint newValue) => theValue = (short)newValue;
        public override void SetValue(ulong newValue) => theValue = (short)newValue;

        public override double GetDouble() => theValue;
        public override float GetFloat() => theValue;
        public override long GetLong() => theValue;
        public override bool GetBool() => theValue != 0;
        /// <summary>
        /// The short is used as a tick count; a negative short gives negative ticks, and the
        /// DateTime constructor throws ArgumentOutOfRangeException.
        /// </summary>
        public override DateTime GetDateTime() => new DateTime(theValue);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override Guid GetGuid() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the int.</summary>
        public override int GetInt() => theValue;

        public override short GetShort() => theValue;
        /// <summary>
        /// Narrowing and sign changes keep the low bits: 300 as byte is 44, -1 as ushort is 65535,
        /// and -1 as ulong is 18446744073709551615.
        /// </summary>
        public override byte GetByte() => (byte)theValue;
        public override ushort GetUShort() => (ushort)theValue;
        public override uint GetUInt() => (uint)theValue;
        public override ulong GetULong() => (ulong)theValue;

        public override void MakeValueZero() => theValue = 0;

        public override void CopyFrom(object o)
        {
            // The as-cast gives null for null and for any other class, so the null check runs
            // first to distinguish the two before the field is copied.
            CheckParameter.ForNull(o, null);

            var value = o as ShortValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }
}
