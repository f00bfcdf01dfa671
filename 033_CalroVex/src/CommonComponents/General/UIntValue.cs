/*
 * Stores one uint behind the ValueBase set-and-get interface, casting every numeric or bool input
 * into the field and every read out to the requested numeric type, bool or DateTime. Signed inputs
 * are reinterpreted and wider ones wrapped by the casts rather than rejected. DateTime, string and
 * Guid writes and string and Guid reads throw NotImplementedException. CopyFrom takes the field
 * from another UIntValue.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class UIntValue : ValueBase
    {
        private uint theValue;

        public override bool IsNumeric => true;

        /// <summary>
        /// Casting a double or float to uint drops the fraction, so 7.9 becomes 7.
        /// </summary>
        public override void SetValue(double newValue) => theValue = (uint)newValue;
        public override void SetValue(float newValue) => theValue = (uint)newValue;
        /// <summary>
        /// A long or ulong keeps only its low 32 bits when unchecked, so 4294967296 becomes 0.
        /// </summary>
        public override void SetValue(long newValue) => theValue = (uint)newValue;
        public override void SetValue(bool newValue) => theValue = (uint)(newValue ? 1 : 0);
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(Guid newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int newValue) => theValue = (uint)newValue;

        /// <summary>
        /// Negative signed inputs are reinterpreted, so short -1, like int -1, becomes 4294967295.
        /// </summary>
        public override void SetValue(short newValue) => theValue = (uint)newValue;
        public override void SetValue(byte newValue) => theValue = newValue;
        public override void SetValue(ushort newValue) => theValue = newValue;
        public override void SetValue(uint newValue) => theValue = newValue;
        public override void SetValue(ulong newValue) => theValue = (uint)newValue;

        public override double GetDouble() => theValue;
        /// <summary>
        /// A float holds 24 significant bits, so 16777217 reads back as 16777216.
        /// </summary>
        public override float GetFloat() => theValue;
        public override long GetLong() => theValue;
        public override bool GetBool() => theValue != 0;
        /// <summary>
        /// A uint is never negative, so it is always a valid tick count for the DateTime
        /// constructor.
        /// </summary>
        public override DateTime GetDateTime() => new DateTime(theValue);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override Guid GetGuid() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the int.</summary>
        public override int GetInt() => (int)theValue;

        /// <summary>
        /// Narrowing keeps the low bits: 70000 as short is 4464, and through GetInt 3000000000
        /// becomes -1294967296.
        /// </summary>
        public override short GetShort() => (short)theValue;
        public override byte GetByte() => (byte)theValue;
        public override ushort GetUShort() => (ushort)theValue;
        public override uint GetUInt() => theValue;
        public override ulong GetULong() => theValue;

        public override void MakeValueZero() => theValue = 0;

        public override void CopyFrom(object o)
        {
            // The as-cast gives null for null and for any non-UIntValue object, so the null check
            // runs first to keep those failures apart.
            CheckParameter.ForNull(o, null);

            var value = o as UIntValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }
}
