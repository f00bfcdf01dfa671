/*
 * Stores one ushort behind the ValueBase set-and-get interface, casting every numeric or bool
 * input into the field and every read out to the requested numeric type, bool or DateTime.
 * Out-of-range and negative inputs wrap through the casts instead of failing. DateTime, string and
 * Guid writes and string and Guid reads throw NotImplementedException. CopyFrom takes the field
 * from another UShortValue.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class UShortValue : ValueBase
    {
        private ushort theValue;

        public override bool IsNumeric => true;

        /// <summary>
        /// Casting a double or float to ushort drops the fraction, so 12.6 becomes 12.
        /// </summary>
        public override void SetValue(double newValue) => theValue = (ushort)newValue;
        public override void SetValue(float newValue) => theValue = (ushort)newValue;
        /// <summary>
        /// Wider inputs keep only their low 16 bits when unchecked, so 70000 becomes 4464.
        /// </summary>
        public override void SetValue(long newValue) => theValue = (ushort)newValue;
        public override void SetValue(bool newValue) => theValue = (ushort)(newValue ? 1 : 0);
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(Guid newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int newValue) => theValue = (ushort)newValue;

        /// <summary>
        /// A negative short is reinterpreted, so -1 becomes 65535.
        /// </summary>
        public override void SetValue(short newValue) => theValue = (ushort)newValue;
        public override void SetValue(byte newValue) => theValue = newValue;
        public override void SetValue(ushort newValue) => theValue = newValue;
        public override void SetValue(uint newValue) => theValue = (ushort)newValue;
        public override void SetValue(ulong newValue) => theValue = (ushort)newValue;

        public override double GetDouble() => theValue;
        public override float GetFloat() => theValue;
        public override long GetLong() => theValue;
        public override bool GetBool() => theValue != 0;
        /// <summary>
        /// A ushort is never negative, so it is always a valid tick count for the DateTime
        /// constructor.
        /// </summary>
        public override DateTime GetDateTime() => new DateTime(theValue);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override Guid GetGuid() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the int.</summary>
        public override int GetInt() => theValue;

        /// <summary>
        /// Narrowing keeps the low bits: 40000 as short is -25536 and 300 as byte is 44.
        /// </summary>
        public override short GetShort() => (short)theValue;
        public override byte GetByte() => (byte)theValue;
        public override ushort GetUShort() => theValue;
        public override uint GetUInt() => theValue;
        public override ulong GetULong() => theValue;

        public override void MakeValueZero() => theValue = 0;

        public override void CopyFrom(object o)
        {
            // The as-cast gives null for null and for any non-UShortValue object, so the null
            // check runs first to tell the cases apart.
            CheckParameter.ForNull(o, null);

            var value = o as UShortValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }
}
