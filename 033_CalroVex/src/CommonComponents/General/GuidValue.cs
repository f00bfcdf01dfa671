/*
 * Holds a single Guid behind the ValueBase set-and-get interface. Only SetValue(Guid), GetGuid,
 * MakeValueZero and CopyFrom touch the field. Every other typed setter and getter throws
 * NotImplementedException with the shared NotAppropriateForSpecificType resource message, so a
 * GuidValue cannot be filled from, or read as, a number, bool, DateTime or string. CopyFrom copies
 * the field from another GuidValue after the argument checks.
 */
using System;
using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
    public class GuidValue : ValueBase
    {
        private Guid theValue;

        /// <summary>
        /// Reports false, unlike the integer value classes beside it, which all return true.
        /// </summary>
        public override bool IsNumeric => false;

        /// <summary>
        /// None of these setters converts its argument; the number, bool, DateTime and string
        /// overloads, including the text one, all throw, and the numeric group continues after
        /// SetValue(Guid) below.
        /// </summary>
        public override void SetValue(double newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(float newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(long newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(bool newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(DateTime newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(string newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Sets the value.</summary>
        /// <param name="newValue">The new value.</param>
        public override void SetValue(Guid newValue) => theValue = newValue;

        public override void SetValue(int newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(short newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(byte newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(ushort newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(uint newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override void SetValue(ulong newValue) => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>
        /// Reading works the same way: every getter except GetGuid throws, GetString included, so
        /// the value cannot be turned into text through this interface.
        /// </summary>
        public override double GetDouble() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override float GetFloat() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override long GetLong() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override bool GetBool() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override DateTime GetDateTime() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override string GetString() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>Gets the Guid.</summary>
        public override Guid GetGuid() => theValue;

        public override int GetInt() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override short GetShort() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override byte GetByte() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override ushort GetUShort() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override uint GetUInt() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        public override ulong GetULong() => throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);

        /// <summary>
        /// Resets to Guid.Empty, which is also the field's default before any SetValue(Guid) call.
        /// </summary>
        public override void MakeValueZero() => theValue = Guid.Empty;

        public override void CopyFrom(object o)
        {
            // The as-cast below yields null for a null argument and for any object that is not a
            // GuidValue, so the null check comes first to keep the two failures apart before the
            // field is copied.
            CheckParameter.ForNull(o, null);

            var value = o as GuidValue;

            CheckParameter.ForAsFailure(value, null);

            theValue = value.theValue;
        }
    }

}
