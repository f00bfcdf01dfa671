using System;

using CalroVex.CommonComponents.General.Properties;

namespace CalroVex.CommonComponents.General
{
	/// <summary>
	/// DateTime value with least data structure possible while adhering to our value 'interface' 
    /// (see ValueBase interface)
	/// </summary>
	public class DateTimeValue : ValueBase
    {
        #region class variables

        /// <summary>
        /// Numeric setters treat their input as Ticks; only the double, float and long forms are
        /// accepted.
        /// </summary>
        private DateTime theValue;

        #endregion

		#region ValueBase Members

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(double newValue)
        {
            // Truncates to whole ticks; a negative value or one past DateTime.MaxValue.Ticks makes
            // the constructor throw.
            theValue = new DateTime((long)newValue);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(float newValue)
        {
            // A float cannot hold tick counts exactly, so the date comes out rounded.
            theValue = new DateTime((long)newValue);
        }

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public override void SetValue(long newValue)
        {
            // The result has DateTimeKind.Unspecified whatever Kind was used to produce the ticks.
            theValue = new DateTime(newValue);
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
            theValue = newValue;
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
            // Narrower integers are refused even though long is accepted; widen to long to set
            // ticks.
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
            // Ticks beyond 2^53 lose precision as a double.
            return theValue.Ticks;
        }

        /// <summary>
        /// Gets the value if it's a float; else throws NotImplementedException
        /// </summary>
        /// <returns>float value</returns>
        public override float GetFloat()
        {
            // As a float, only about 7 significant digits of the tick count survive.
            return theValue.Ticks;
        }

        /// <summary>
        /// Gets the value if it's a long; else throws NotImplementedException
        /// </summary>
        /// <returns>long value</returns>
        public override long GetLong()
        {
            // The only exact numeric way out; SetValue(long) restores the same instant.
            return theValue.Ticks;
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
            return theValue;
        }

        /// <summary>
        /// Gets the value if it's a string; else throws NotImplementedException
        /// </summary>
        /// <returns>string value</returns>
        public override string GetString()
        {
            // "G" uses the current culture, so the text differs between machines and cannot be
            // counted on to parse back.
            return theValue.ToString("G");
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
            // Narrower integer getters throw, since a tick count does not fit in them.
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
            // The zero value for a date is DateTime.MinValue, which is 0 ticks.
            theValue = DateTime.MinValue;
        }

        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// One item deep copy implementation.
        /// </summary>
        /// <param name="o">DateTimeValue object to be copied from</param>
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o, null);

            DateTimeValue sourceObject = o as DateTimeValue;
            // Only a DateTimeValue is accepted as the source.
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
            // Reported as numeric even though only some numeric getters work.
            get { return true; }
        }
        #endregion
    } // end class
}
