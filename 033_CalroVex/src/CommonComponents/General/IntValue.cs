/*
 * Stores one int behind the ValueBase set-and-get interface, converting every numeric or bool
 * input to int and every read back out to the requested numeric type, bool or DateTime. Setters
 * cast into the single field and getters cast out of it, so values outside the target range wrap
 * or truncate rather than fail. DateTime, string and Guid writes and string and Guid reads throw
 * NotImplementedException. CopyFrom accepts only another IntValue.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class IntValue : ValueBase
    {
        private int theValue;

        public override bool IsNumeric => true;

        /// <summary>
        /// Casting a double or float to int drops the fraction toward zero, so 2.7 gives 2 and -2.7
        /// gives -2.
        /// </summary>
        public override void SetValue(double newValue) => theValue = (int)newValue;
        public override void SetValue(float newValue) => theValue = (int)newValue;
        /// <summary>
        /// Long, uint and ulong inputs keep only their low 32 bits when unchecked, so uint
        /// 3000000000 becomes -1294967296.
        /// </summary>
        public override void SetValue(long newValue) => theValue = (int)newValue;
        public override void SetValue(bool newValue) => theValue = newValue ? 1 : 0;
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(Guid newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(int newValue) => theValue = newValue;

        public override void SetValue(short newValue) => theValue = newValue;
        public override void SetValue(byte newValue) => theValue = newValue;
        public override void SetValue(ushort newValue) => theValue = newValue;
        public override void SetValue(uint newValue) => theValue = (int)newValue;
        public override void SetValue(ulong newValue) => theValue = (int)newValue;

        public override double GetDouble() => theValue;
        /// <summary>
        /// A float holds 24 significant bits, so 16777217 reads back as 16777216.
        /// </summary>
        public override float GetFloat() => theValue;
        public override long GetLong() => theValue;
        public override bool GetBool() => theValue != 0;
        /// <summary>
        /// The int becomes a tick count; a negative value reaches the DateTime constructor as
        /// negative ticks, which throws ArgumentOutOfRangeException.
        /// </summary>
        public override DateTime GetDateTime() => new DateTime(theValue);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override Guid GetGuid() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the int.</summary>
        public override int GetInt() => theValue;

        /// <summary>
        /// Narrowing getters keep the low bits: 70000 as short is 4464, 300 as byte is 44, and -1
        /// as uint is 4294967295.
        /// </summary>
        public override short GetShort() => (short)theValue;
        public override byte GetByte() => (byte)theValue;
        public override ushort GetUShort() => (ushort)theValue;
        public override uint GetUInt() => (uint)theValue;
        public override ulong GetULong() => (ulong)theValue;

        public override void MakeValueZero() => theValue = 0;

        public override void CopyFrom(object o)
        {
            // The as-cast yields null for null and for any non-IntValue object, so the null check
            // runs first to separate those two failures.
            CheckParameter.ForNull(o, null);

            var value = o as IntValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }
}
