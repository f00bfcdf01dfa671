/*
 * Stores one byte behind the ValueBase set-and-get interface, so callers can write any integer or
 * floating type or a bool and read it back as any of those or as a DateTime. Every setter funnels
 * into the single field through a cast, and every getter widens or narrows from it. DateTime,
 * string and Guid writes, and string and Guid reads, throw NotImplementedException. CopyFrom moves
 * the field from another ByteValue.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class ByteValue : ValueBase
    {
        private byte theValue;

        public override bool IsNumeric => true;

        /// <summary>
        /// Casting a double or float to byte drops the fraction, so 3.9 becomes 3.
        /// </summary>
        public override void SetValue(double newValue) => theValue = (byte)newValue;
        public override void SetValue(float newValue) => theValue = (byte)newValue;
        /// <summary>
        /// In an unchecked context, integer narrowing keeps only the low 8 bits, so 300 becomes 44
        /// and -1 becomes 255; the int, short, uint, ulong and ushort setters below behave the same
        /// way.
        /// </summary>
        public override void SetValue(long newValue) => theValue = (byte)newValue;
        public override void SetValue(bool newValue) => theValue = (byte)(newValue ? 1 : 0);
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(Guid newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int newValue) => theValue = (byte)newValue;

        public override void SetValue(short newValue) => theValue = (byte)newValue;
        public override void SetValue(byte newValue) => theValue = newValue;
        public override void SetValue(ushort newValue) => theValue = (byte)newValue;
        public override void SetValue(uint newValue) => theValue = (byte)newValue;
        public override void SetValue(ulong newValue) => theValue = (byte)newValue;

        public override double GetDouble() => theValue;
        public override float GetFloat() => theValue;
        public override long GetLong() => theValue;
        public override bool GetBool() => theValue != 0;
        /// <summary>
        /// The byte is taken as a tick count of 100-nanosecond units after DateTime.MinValue, so 5
        /// gives 5 ticks; a byte is never negative, so the constructor never sees an out-of-range
        /// count here.
        /// </summary>
        public override DateTime GetDateTime() => new DateTime(theValue);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override Guid GetGuid() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the int.</summary>
        public override int GetInt() => theValue;

        public override short GetShort() => theValue;
        public override byte GetByte() => theValue;
        public override ushort GetUShort() => theValue;
        public override uint GetUInt() => theValue;
        public override ulong GetULong() => theValue;

        public override void MakeValueZero() => theValue = 0;

        public override void CopyFrom(object o)
        {
            // The as-cast below gives null both for a null argument and for an object of any other
            // class, so the null check runs first to tell the two cases apart.
            CheckParameter.ForNull(o, null);

            var value = o as ByteValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }
}
