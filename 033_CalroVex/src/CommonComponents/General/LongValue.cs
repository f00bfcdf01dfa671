using System;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// long value with least data structure possible while adhering to our value 'interface' 
    /// (see ValueBase interface)
	/// </summary>
	public class LongValue : ValueBase
    {
        #region class variables

        /// <summary>
        /// The integral setters all widen exactly into this long; the double, float and ulong
        /// setters may not.
        /// </summary>
        private long theValue;

        #endregion

		#region ValueBase Members

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(double newValue)
        {
            // Truncates toward zero: 2.9 becomes 2 and -2.9 becomes -2. NaN or out-of-range
            // doubles give an unspecified result in unchecked code.
            theValue = (long)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(float newValue)
        {
            theValue = (long)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(long newValue)
        {
            theValue = newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(bool newValue)
        {
            theValue = newValue ? (long)1 : (long)0;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(DateTime newValue)
        {
            // DateTime is kept as Ticks, so GetDateTime returns the same instant exactly, but not
            // its Kind.
            theValue = newValue.Ticks;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(string newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(Guid newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(int newValue)
        {
            theValue = (int)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(short newValue)
        {
            theValue = (short)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(byte newValue)
        {
            theValue = (byte)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ushort newValue)
        {
            theValue = (ushort)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(uint newValue)
        {
            theValue = (uint)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ulong newValue)
        {
            // A ulong above long.MaxValue wraps around to a negative number in unchecked code.
            theValue = (long)newValue;
        }

        /// <summary>
        /// Gets the value if it's a double; else throws NotImplementedException
        /// </summary>
        /// <returns>double value</returns>
        public override double GetDouble()
        {
            // Longs beyond 2^53 round when converted to double.
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a float; else throws NotImplementedException
        /// </summary>
        /// <returns>float value</returns>
        public override float GetFloat()
        {
            // Longs beyond 2^24 round when converted to float.
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a long; else throws NotImplementedException
        /// </summary>
        /// <returns>long value</returns>
        public override long GetLong()
        {
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a bool; else throws NotImplementedException
        /// </summary>
        /// <returns>bool value</returns>
        public override bool GetBool()
        {
            // Any nonzero value is true.
            return (theValue == 0) ? false : true;
        }

        /// <summary>
        /// Gets the value if it's a DateTime; else throws NotImplementedException
        /// </summary>
        /// <returns>DateTime value</returns>
        public override DateTime GetDateTime()
        {
            // Throws unless the value is a valid tick count between 0 and DateTime.MaxValue.Ticks.
            return new DateTime(theValue);
        }

        /// <summary>
        /// Gets the value if it's a string; else throws NotImplementedException
        /// </summary>
        /// <returns>string value</returns>
        public override string GetString()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a Guid; else throws NotImplementedException
        /// </summary>
        /// <returns>Guid value</returns>
        public override Guid GetGuid()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a int; else throws NotImplementedException
        /// </summary>
        /// <returns>int value</returns>
        public override int GetInt()
        {
            // Narrowing keeps only the low 32 bits in unchecked code: 2^32 + 5 gives 5.
            return (int)theValue;
        }

        /// <summary>
        /// Gets the value if it's a short; else throws NotImplementedException
        /// </summary>
        /// <returns>short value</returns>
        public override short GetShort()
        {
            return (short)theValue;
        }

        /// <summary>
        /// Gets the value if it's a byte; else throws NotImplementedException 
        /// </summary>
        /// <returns>byte value</returns>
        public override byte GetByte()
        {
            // Keeps the low 8 bits: 256 gives 0 and -1 gives 255.
            return (byte)theValue;
        }

        /// <summary>
        /// Gets the value if it's a ushort; else throws NotImplementedException
        /// </summary>
        /// <returns>ushort value</returns>
        public override ushort GetUShort()
        {
            return (ushort)theValue;
        }

        /// <summary>
        /// Gets the value if it's a uint; else throws NotImplementedException
        /// </summary>
        /// <returns>uint value</returns>
        public override uint GetUInt()
        {
            return (uint)theValue;
        }

        /// <summary>
        /// Gets the value if it's a ulong; else throws NotImplementedException
        /// </summary>
        /// <returns>ulong value</returns>
        public override ulong GetULong()
        {
            // A negative value reinterprets the bits: -1 gives ulong.MaxValue.
            return (ulong)theValue;
        }
        
        /// <summary>
        /// Zero the value for the defined type
        /// </summary>
        public override void MakeValueZero()
        {
            theValue = 0;
        }
        
        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// One item deep copy implementation.
        /// </summary>
        /// <param name="o">LongValue object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            LongValue sourceObject = o as LongValue;
            // Only a LongValue is accepted as the source.
            CheckParameter.ForAsFailure(sourceObject, null);

            this.theValue = sourceObject.theValue;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Simple boolean indicating whether this values type is numeric (i.e double, long, int etc.)
        /// </summary>
        public override bool IsNumeric
        {
            get { return true; }
        }
        #endregion
    } // end class
}
