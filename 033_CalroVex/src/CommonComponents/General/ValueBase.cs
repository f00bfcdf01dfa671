#region Using Directives

using System;

using CalroVex.CommonComponents.General.Properties;
#endregion

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// Abstract base class for our value objects. They are basically a replacement for a .NET built-in 
    /// type (e.g. int, double, string) and are 'self-describing', meaning they know their own value and type;
    /// they strongly implement deep copy (so one can clone any value regardless of type). In addition,
    /// they know how to 'get' their value and 'set' their value with different types.
    /// 
    /// Example:
    ///     DoubleValue doubleValue1 = new DoubleValue();
    ///     doubleValue1.SetValue(2.2);
    ///     doubleValue1.GetLong(); // returns 2
    ///     StringValue stringValue1 = new StringValue();
    ///     stringValue1.SetValue("T-3");
    ///     stringValue1.GetString(); // returns "T-3"
    ///     stringValue1.CopyFrom(doubleValue1); // throws exception -type mismatch
    ///     stringValue1.SetValue(doubleValue1.GetDouble());
    ///     stringValue1.GetString() // returns "2.2"
    ///     
    /// </summary>
    public abstract class ValueBase : IDeepCopyableFrom
    {
        #region Public Methods

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(double newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(float newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(long newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(bool newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(DateTime newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(string newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(Guid newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(int newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(short newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(byte newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(ushort newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(uint newValue);

        /// <summary>
        /// Sets the value with the passed value.
        /// </summary>
        /// <param name="newValue">value to set</param>
        public abstract void SetValue(ulong newValue);

        /// <summary>
        /// Gets the value if it's a double; else throws NotImplementedException
        /// </summary>
        /// <returns>double value</returns>
        public abstract double GetDouble();

        /// <summary>
        /// Gets the value if it's a float; else throws NotImplementedException
        /// </summary>
        /// <returns>float value</returns>
        public abstract float GetFloat();

        /// <summary>
        /// Gets the value if it's a long; else throws NotImplementedException
        /// </summary>
        /// <returns>long value</returns>
        public abstract long GetLong();

        /// <summary>
        /// Gets the value if it's a bool; else throws NotImplementedException
        /// </summary>
        /// <returns>bool value</returns>
        public abstract bool GetBool();

        /// <summary>
        /// Gets the value if it's a DateTime; else throws NotImplementedException
        /// </summary>
        /// <returns>DateTime value</returns>
        public abstract DateTime GetDateTime();

        /// <summary>
        /// Gets the value if it's a string; else throws NotImplementedException
        /// </summary>
        /// <returns>string value</returns>
        public abstract string GetString();

        /// <summary>
        /// Gets the value if it's a Guid; else throws NotImplementedException
        /// </summary>
        /// <returns>Guid value</returns>
        public abstract Guid GetGuid();

        /// <summary>
        /// Gets the value if it's a int; else throws NotImplementedException
        /// </summary>
        /// <returns>int value</returns>
        public abstract int GetInt();

        /// <summary>
        /// Gets the value if it's a short; else throws NotImplementedException
        /// </summary>
        /// <returns>short value</returns>
        public abstract short GetShort();

        /// <summary>
        /// Gets the value if it's a byte; else throws NotImplementedException 
        /// </summary>
        /// <returns>byte value</returns>
        public abstract byte GetByte();

        /// <summary>
        /// Gets the value if it's a ushort; else throws NotImplementedException
        /// </summary>
        /// <returns>ushort value</returns>
        public abstract ushort GetUShort();

        /// <summary>
        /// Gets the value if it's a uint; else throws NotImplementedException
        /// </summary>
        /// <returns>uint value</returns>
        public abstract uint GetUInt();

        /// <summary>
        /// Gets the value if it's a ulong; else throws NotImplementedException
        /// </summary>
        /// <returns>ulong value</returns>
        public abstract ulong GetULong();

        /// <summary>
        /// Zero the value for the defined type
        /// </summary>
        public abstract void MakeValueZero();
        #endregion

        #region IDeepCopyableFrom Members

        /// <summary>
        /// One item deep copy implementation.
        /// </summary>
        /// <param name="o">value object to be copied from</param>
        public abstract void CopyFrom(object o);

        #endregion

        #region Public Properties

        /// <summary>
        /// Simple boolean indicating whether this values type is numeric (i.e double, long, int etc.)
        /// </summary>
        public abstract bool IsNumeric { get; }
        #endregion

    }
}
