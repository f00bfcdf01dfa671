using System;
using CalroVex.Common.RenmeDor;
using CalroVex.Common.PublicInterfaces.Utils.Enums;

namespace CalroVex.Utils
{
    /// <summary>
    /// Specifies a progress change event argument that accompanies a ProgressChange event.
    /// This object is immutable.
    /// </summary>
	public class ProgressChangeEventArgs : EventArgs
    {
        #region fields

        //Progress change event's args
        private readonly int _minimum;
        /// <summary>
        /// No range check is made. Value is not kept between Minimum and Maximum, and Minimum is
        /// not kept at or below Maximum.
        /// </summary>
        private readonly int _maximum;
        private readonly int _value;
        #endregion

        #region constructors
        /// <summary>
        /// This is the one and ONLY overloaded constructor.
        /// All information must be supplied on creation to SUPPORT IMMUTABILITY.
        /// </summary>
        public ProgressChangeEventArgs(int minimum, int maximum, int value)
        {
            _minimum = minimum;
            _maximum = maximum;
            _value = value;
        }

        /// <summary>
        /// Required for serialization.
        /// </summary>
        protected ProgressChangeEventArgs() { }

        #endregion

        #region properties
        /// <summary>
        /// Read-only accessors. An instance built through the protected parameterless constructor
        /// reports zero for all three.
        /// </summary>
        public int Minimum
        {
            get { return _minimum; }
        }
        public int Maximum
        {
            get { return _maximum; }
        }
        public int Value
        {
            get { return _value; }
        }
        #endregion
    }
}
