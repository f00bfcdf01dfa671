/*
 * Stores one ulong behind the ValueBase set-and-get interface, casting numeric or bool input into
 * the field and reads out to the requested numeric type or bool. Unlike the smaller integer value
 * classes, it refuses DateTime reads as well as DateTime, string and Guid writes and string and
 * Guid reads, all with NotImplementedException. Signed inputs are reinterpreted by the casts.
 * CopyFrom takes the field from another ULongValue.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class ULongValue : ValueBase
    {
        private ulong theValue;

        public override bool IsNumeric => true;

        /// <summary>
        /// Casting a double or float to ulong drops the fraction, so 9.99 becomes 9.
        /// </summary>
        public override void SetValue(double newValue) => theValue = (ulong)newValue;
        public override void SetValue(float newValue) => theValue = (ulong)newValue;
        /// <summary>
        /// A negative long is reinterpreted when unchecked, so -1 becomes 18446744073709551615; the
        /// int and short setters below do the same.
        /// </summary>
        public override void SetValue(long newValue) => theValue = (ulong)newValue;
        public override void SetValue(bool newValue) => theValue = (ulong)(newValue ? 1 : 0);
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(Guid newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int newValue) => theValue = (ulong)newValue;

        public override void SetValue(short newValue) => theValue = (ulong)newValue;
        public override void SetValue(byte newValue) => theValue = newValue;
        public override void SetValue(ushort newValue) => theValue = newValue;
        public override void SetValue(uint newValue) => theValue = newValue;
        public override void SetValue(ulong newValue) => theValue = newValue;

        /// <summary>
        /// A double is exact only up to 2^53, so 9007199254740993 reads back as 9007199254740992;
        /// GetFloat loses more.
        /// </summary>
        public override double GetDouble() => theValue;
        public override float GetFloat() => theValue;
        /// <summary>
        /// Values above long.MaxValue come back negative, so ulong.MaxValue reads as -1.
        /// </summary>
        public override long GetLong() => (long)theValue;
        public override bool GetBool() => theValue != 0;
        /// <summary>
        /// Throws instead of converting, unlike the other integer value classes.
        /// </summary>
        public override DateTime GetDateTime() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override Guid GetGuid() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the int.</summary>
        public override int GetInt() => (int)theValue;

        /// <summary>
        /// Narrowing keeps the low bits, so 65537 as short or ushort is 1.
        /// </summary>
        public override short GetShort() => (short)theValue;
        public override byte GetByte() => (byte)theValue;
        public override ushort GetUShort() => (ushort)theValue;
        public override uint GetUInt() => (uint)theValue;
        public override ulong GetULong() => theValue;

        public override void MakeValueZero() => theValue = 0;

        public override void CopyFrom(object o)
        {
            // The as-cast gives null for null and for any non-ULongValue object, so the null check
            // comes first.
            CheckParameter.ForNull(o, null);

            var value = o as ULongValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }
}
