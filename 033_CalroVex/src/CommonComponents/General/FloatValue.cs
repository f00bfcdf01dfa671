using System;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// float value with least data structure possible while adhering to our value 'interface' 
    /// (see ValueBase interface)
	/// </summary>
	public class FloatValue : ValueBase
    {
        #region class variables

        /// <summary>
        /// A float keeps only about 7 significant digits, so most of the integer setters round.
        /// </summary>
        private float theValue;

        #endregion

		#region ValueBase Members

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(double newValue)
        {
            // Doubles outside the float range become infinity, and extra precision is rounded
            // away.
            theValue = (float)newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(float newValue)
        {
            theValue = newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(long newValue)
        {
            // Implicit long-to-float conversion rounds: 16,777,217 (2^24 + 1) is stored as
            // 16,777,216.
            theValue = newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(bool newValue)
        {
            // true is stored as 1 and false as 0.
            theValue = newValue ? (float)1 : (float)0;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(DateTime newValue)
        {
            // Tick counts are far above 2^24, so the stored value loses its lower digits and
            // GetDateTime does not return the same instant.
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
            // An int above 2^24 loses its low bits in the same way.
            theValue = (int) newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(short newValue)
        {
            theValue = (short) newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(byte newValue)
        {
            theValue = (byte) newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ushort newValue)
        {
            theValue = (ushort) newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(uint newValue)
        {
            theValue = (uint) newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ulong newValue)
        {
            // The explicit cast rounds large ulongs to the nearest float.
            theValue = (float)newValue;
        }

        /// <summary>
        /// Gets the value if it's a double; else throws NotImplementedException
        /// </summary>
        /// <returns>double value</returns>
        public override double GetDouble()
        {
            // Widening to double is exact, but it shows float rounding: 0.1f reads back as
            // 0.100000001490116.
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a float; else throws NotImplementedException
        /// </summary>
        /// <returns>float value</returns>
        public override float GetFloat()
        {
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a long; else throws NotImplementedException
        /// </summary>
        /// <returns>long value</returns>
        public override long GetLong()
        {
            // Truncates toward zero; NaN or out-of-range values give an unspecified result in
            // unchecked code.
            return (long)theValue;
        }

        /// <summary>
        /// Gets the value if it's a bool; else throws NotImplementedException
        /// </summary>
        /// <returns>bool value</returns>
        public override bool GetBool()
        {
            // Any nonzero value, including NaN, is true.
            return (theValue == 0) ? false : true;
        }

        /// <summary>
        /// Gets the value if it's a DateTime; else throws NotImplementedException
        /// </summary>
        /// <returns>DateTime value</returns>
        public override DateTime GetDateTime()
        {
            // Negative or oversized tick counts make the DateTime constructor throw.
            return new DateTime((long)theValue);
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
            // Values outside 0 to 255 do not clamp; the result is unspecified.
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
            return (ulong)theValue;
        }

        /// <summary>
        /// Zero the value for the defined type
        /// </summary>
        public override void MakeValueZero()
        {
            // Zero, which GetBool reads as false.
            theValue = 0;
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// One item deep copy implementation.
        /// </summary>
        /// <param name="o">FloatValue object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            FloatValue sourceObject = o as FloatValue;
            // Only a FloatValue is accepted as the source.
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
            // Always numeric, whatever setter filled the value.
            get { return true; }
        }
        #endregion
    } // end class
}
