using System;
using System.Collections.Generic;
using System.ComponentModel;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// Represents a style scheme.
    /// </summary>
    public class StyleScheme<T> : IEnumerable<T> where T : new()
    {
        #region Fields
        /// <summary>
        /// Indicates the number of values repeated when the scheme had no initial values.
        /// </summary>
        private const int DefaultRepeatCount = 16;

        private string _name;

        private List<T> _values;

        /// <summary>
        /// Indicates the initial size.
        /// </summary>
        private readonly int _initialSize;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the StyleScheme class.
        /// </summary>
        public StyleScheme([Localizable(false)] string schemeName, IEnumerable<T> schemeValues)
            : this(schemeName, schemeValues, Guid.NewGuid())
        {
        }

        /// <summary>
        /// Initializes a new instance of the StyleScheme class.
        /// </summary>
        public StyleScheme(string schemeName, IEnumerable<T> schemeValues, Guid schemeId)
        {
            CheckParameter.ForNullOrEmpty(schemeName);
            CheckParameter.ForNull(schemeValues);

            _name = schemeName;
            _values = new List<T>(schemeValues);
            Id = schemeId;

            // Recorded once here. Add, SetValue, the Values setter and Set never change it, so
            // Extend keeps repeating this many leading values.
            _initialSize = _values.Count;
        }

        /// <summary>
        /// Initializes a new instance of the StyleScheme class.
        /// </summary>
        protected StyleScheme()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets the identifier.
        /// </summary>
        public Guid Id { get; private set; }

        /// <summary>
        /// Gets the values.
        /// </summary>
        public T[] Values
        {
            get
            {
                // Returns a copy; changing the array does not change the scheme.
                return _values.ToArray();
            }
            set
            {
                CheckParameter.ForNull(value);
                // The input is copied, so later changes to the caller's array do not reach the
                // scheme.
                _values = new List<T>(value);
            }
        }

        /// <summary>
        /// Gets the value count.
        /// </summary>
        public int Count
        {
            get
            {
                return _values.Count;
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Gets the value at the specified index.
        /// </summary>
        /// <param name="index">
        /// Zero-based index in the range 0&lt;=index&lt;Count.
        /// </param>
        /// <returns>The value at the specified index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when the index is negative or greater than Count - 1 (inclusive).
        /// </exception>
        public T GetValue(int index)
        {
            CheckParameter.ForOutOfRange(index, 0, _values.Count - 1);
            return _values[index];
        }

        /// <summary>
        /// Gets the value at the specified index. If the current index exceeds the max value,
        /// the values are repeated.
        /// </summary>
        /// <param name="index">
        /// Zero-based non-negative index.
        /// </param>
        /// <returns>The value at the specified index.</returns>
        /// <exception cref="ArgumentOutOfRangeException">
        /// Thrown when the index is negative.
        /// </exception>
        /// <example>
        /// If the scheme consists of MarkerStyles.Circle, MarkerStyles.Square and
        /// MarkerStyles.Star; the markers Circle, Square and Star (respectively) will be 
        /// returned for 0, 1 and 2 (respectively) indices. This method will continue to 
        /// return Circle, Square and Star for 3, 4 and 5 (respectively) indices.
        /// </example>
        public T GetValueWrapped(int index)
        {
            CheckParameter.ForMinimum(index, 0);
            // For example, with three values index 7 gives the value at 1. An empty scheme makes
            // the modulo throw DivideByZeroException.
            return _values[index % Count];
        }

        /// <summary>
        /// Sets the value of the scheme at the specified index.
        /// </summary>
        /// <param name="index">
        /// Zero-based non-negative index.
        /// </param>
        /// <param name="value">
        /// New value for the specified index.
        /// </param>
        /// <remarks>
        /// If the specified index lies beyond the end of the scheme; the scheme is padded
        /// with the new value up to and including the index.
        /// </remarks>
        /// <example>
        /// If the scheme consists of MarkerStyles.Circle, MarkerStyles.Square; the first 
        /// two elements are accessible in this style scheme. SetValue(4, MarkerStyles.Star) 
        /// sets the fifth (4 + 1) element of the scheme to MarkerStyles.Star. Repeated
        /// elements MarkerStyles.Star will be added to the scheme.
        /// </example>
        public void SetValue(int index, T value)
        {
            // A negative index passes this test, and the list indexer then throws. For example,
            // with Count 2, SetValue(4, v) appends v at 2, 3 and 4, giving Count 5.
            if (index < Count)
            {
                _values[index] = value;
            }
            else
            {
                while (_values.Count < index)
                {
                    _values.Add(value);
                }
                _values.Add(value);
            }
        }

        /// <summary>
        /// Adds a value to the end of the scheme.
        /// </summary>
        public void Add(T value)
        {
            _values.Add(value);
        }

        /// <summary>
        /// Returns a new <see cref="StyleScheme&lt;T&gt;"/> by cloning this instance.
        /// </summary>
        public StyleScheme<T> Clone()
        {
            // The clone keeps the same Id, but its initial size becomes the current count, not
            // this instance's initial size.
            return new StyleScheme<T>(_name, _values.ToArray(), Id);
        }

        /// <summary>
        /// Extends the size of the style scheme, so that the value at <paramref name="index"/>
        /// is valid.
        /// </summary>
        /// <param name="index">
        /// Non-negative index
        /// </param>
        public void Extend(int index)
        {
            // Appends copies of the first repeatCount values until index is valid. For example,
            // with 3 initial values, Extend(7) grows 3 to 6 to 9. On an empty scheme, reading
            // _values[0] throws ArgumentOutOfRangeException.
            while (index >= Count)
            {
                int repeatCount = (_initialSize > 0) ? _initialSize : DefaultRepeatCount;
                for (int i = 0; i < repeatCount; ++i)
                {
                    _values.Add(_values[i]);
                }
            }
        }

        /// <summary>
        /// Returns true if the source scheme is same as this scheme.
        /// </summary>
        /// <param name="source">
        /// The scheme to be matched against this scheme.
        /// </param>
        /// <returns>
        /// True if the source scheme is same as this scheme.
        /// </returns>
        public bool Matches(StyleScheme<T> source)
        {
            bool matches = false;
            if (source != null)
            {
                matches = true;

                // Only the values are compared, in order, using Equals; Name and Id are ignored. A
                // null source gives false.
                if (source.Count == Count)
                {
                    for (int i = 0; i < Count; i++)
                    {
                        if (!_values[i].Equals(source._values[i]))
                        {
                            matches = false;
                            break;
                        }
                    }
                }
                else
                {
                    matches = false;
                }
            }

            return matches;
        }

        /// <summary>
        /// Copies the values in the specified scheme to this scheme.
        /// </summary>
        /// <param name="source">
        /// The scheme to be copied.
        /// </param>
        public void Set(StyleScheme<T> source)
        {
            // Only the values are copied; Name, Id and the initial size stay as they were. A null
            // source makes the List constructor throw.
            _values = new List<T>(source);
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents the current object.
        /// </returns>
        public override string ToString()
        {
            return _name;
        }
        #endregion

        public IEnumerator<T> GetEnumerator()
        {
            // The list enumerator throws InvalidOperationException if the scheme is modified while
            // enumerating.
            return _values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }
}
