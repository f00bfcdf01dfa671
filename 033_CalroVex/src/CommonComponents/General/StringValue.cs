using System;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// The string version of our general purpose 'value' object. Is rough basis for writing 
    /// other 'specific' type objects (see ValueBase interface for how they must adhere)
	/// </summary>
	public class StringValue : ValueBase
    {
        #region class variables

        /// <summary>
        /// Starts empty rather than null; note that SetValue(string) can still store null.
        /// </summary>
        private string theValue = string.Empty;

        #endregion

		#region ValueBase Members

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(double newValue)
        {
            // No number is ever formatted into text here; every non-string setter throws.
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(float newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(long newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(bool newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(DateTime newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(string newValue)
        {
            // Stores the reference as given, including null; strings are immutable, so sharing
            // them is harmless.
            theValue = newValue;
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
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(short newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(byte newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ushort newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(uint newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(ulong newValue)
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a double; else throws NotImplementedException
        /// </summary>
        /// <returns>double value</returns>
        public override double GetDouble()
        {
            // Text is never parsed; every non-string getter throws.
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a float; else throws NotImplementedException
        /// </summary>
        /// <returns>float value</returns>
        public override float GetFloat()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a long; else throws NotImplementedException
        /// </summary>
        /// <returns>long value</returns>
        public override long GetLong()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a bool; else throws NotImplementedException
        /// </summary>
        /// <returns>bool value</returns>
        public override bool GetBool()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a DateTime; else throws NotImplementedException
        /// </summary>
        /// <returns>DateTime value</returns>
        public override DateTime GetDateTime()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a string; else throws NotImplementedException
        /// </summary>
        /// <returns>string value</returns>
        public override string GetString()
        {
            // Can return null if null was set.
            return theValue;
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
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a short; else throws NotImplementedException
        /// </summary>
        /// <returns>short value</returns>
        public override short GetShort()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a byte; else throws NotImplementedException 
        /// </summary>
        /// <returns>byte value</returns>
        public override byte GetByte()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a ushort; else throws NotImplementedException
        /// </summary>
        /// <returns>ushort value</returns>
        public override ushort GetUShort()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a uint; else throws NotImplementedException
        /// </summary>
        /// <returns>uint value</returns>
        public override uint GetUInt()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Gets the value if it's a ulong; else throws NotImplementedException
        /// </summary>
        /// <returns>ulong value</returns>
        public override ulong GetULong()
        {
            throw new NotImplementedException(ExceptionResources.NotAppropriateForSpecificType);
        }

        /// <summary>
        /// Zero the value for the defined type
        /// </summary>
        public override void MakeValueZero()
        {
            // The zero value for text is the empty string.
            theValue = string.Empty;
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// One item deep copy implementation.
        /// </summary>
        /// <param name="o">StringValue object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            StringValue sourceObject = o as StringValue;
            CheckParameter.ForAsFailure(sourceObject, null);

            // Copying the reference is a full copy, because strings are immutable.
            this.theValue = sourceObject.theValue;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Simple boolean indicating whether this values type is numeric (i.e double, long, int etc.)
        /// </summary>
        public override bool IsNumeric
        {
            // Never numeric, even when the text holds digits.
            get { return false; }
        }
        #endregion
    } // end class
}
