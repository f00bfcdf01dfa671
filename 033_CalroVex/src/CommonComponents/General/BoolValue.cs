using System;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// bool value with least data structure possible while adhering to our value 'interface' 
    /// (see ValueBase interface)
	/// </summary>
	public class BoolValue : ValueBase
    {
        #region class variables

        /// <summary>
        /// Numeric setters store true for any nonzero value; DateTime, string and Guid are refused.
        /// </summary>
        private bool theValue;

        #endregion

		#region ValueBase Members

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(double newValue)
        {
            // NaN is not equal to 0, so it becomes true; both -0.0 and 0.0 become false.
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(float newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(long newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(bool newValue)
        {
            theValue = newValue;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(DateTime newValue)
        {
           // A date has no true or false meaning here, so the setter throws rather than guess.
           throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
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
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(short newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(byte newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ushort newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(uint newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ulong newValue)
        {
            theValue = (newValue == 0) ? false : true;
        }

        /// <summary>
        /// Gets the value if it's a double; else throws NotImplementedException
        /// </summary>
        /// <returns>double value</returns>
        public override double GetDouble()
        {
            // Every numeric getter returns 1 for true and 0 for false.
            return (theValue) ? 1 : 0;
        }

        /// <summary>
        /// Gets the value if it's a float; else throws NotImplementedException
        /// </summary>
        /// <returns>float value</returns>
        public override float GetFloat()
        {
            return (theValue) ? 1 : 0;
        }

        /// <summary>
        /// Gets the value if it's a long; else throws NotImplementedException
        /// </summary>
        /// <returns>long value</returns>
        public override long GetLong()
        {
            return (theValue) ? 1 : 0;
        }

        /// <summary>
        /// Gets the value if it's a bool; else throws NotImplementedException
        /// </summary>
        /// <returns>bool value</returns>
        public override bool GetBool()
        {
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a DateTime; else throws NotImplementedException
        /// </summary>
        /// <returns>DateTime value</returns>
        public override DateTime GetDateTime()
        {
            // Not convertible, matching the refused DateTime setter.
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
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
            return (theValue) ? 1 : 0;
        }

        /// <summary>
        /// Gets the value if it's a short; else throws NotImplementedException
        /// </summary>
        /// <returns>short value</returns>
        public override short GetShort()
        {
            return (theValue) ? (short)1 : (short)0;
        }

        /// <summary>
        /// Gets the value if it's a byte; else throws NotImplementedException 
        /// </summary>
        /// <returns>byte value</returns>
        public override byte GetByte()
        {
            return (theValue) ? (byte)1 : (byte)0;
        }

        /// <summary>
        /// Gets the value if it's a ushort; else throws NotImplementedException
        /// </summary>
        /// <returns>ushort value</returns>
        public override ushort GetUShort()
        {
            return (theValue) ? (ushort)1 : (ushort)0;
        }

        /// <summary>
        /// Gets the value if it's a uint; else throws NotImplementedException
        /// </summary>
        /// <returns>uint value</returns>
        public override uint GetUInt()
        {
            return (theValue) ? (uint)1 : (uint)0;
        }

        /// <summary>
        /// Gets the value if it's a ulong; else throws NotImplementedException
        /// </summary>
        /// <returns>ulong value</returns>
        public override ulong GetULong()
        {
            return (theValue) ? (ulong)1 : (ulong)0;
        }

        /// <summary>
        /// Zero the value for the defined type
        /// </summary>
        public override void MakeValueZero()
        {
            // The zero value for a flag is false.
            theValue = false;
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// One item deep copy implementation.
        /// </summary>
        /// <param name="o">BoolValue object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            BoolValue sourceObject = o as BoolValue;
            // Only a BoolValue is accepted, even though the numeric types can convert to a flag.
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
            // Not numeric, although the numeric getters and setters still work through 1 and 0.
            get { return false; }
        }
        #endregion
    } // end class
}
