/*
 * Wraps a List<double> as a resizable numeric vector with element access, Min/Max, sorting,
 * padding, a dot product and element-wise or scalar arithmetic. Every operator, like Pad, builds a
 * new TAVector and leaves its operands unchanged. Operators taking two vectors first pass both
 * counts to CheckParameter.ForEquality. Copying, whether through the copy constructor or CopyFrom,
 * clears the list and re-adds each value read through the source's enumerator.
 */
using System.Collections.Generic;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    public class TAVector : IDeepCopyableFrom, System.Collections.Generic.IEnumerable<double>
    {
        private List<double> _values = new List<double>();

        public double this[int index]
        {
            get { return _values[index]; }
            set { _values[index] = value; }
        }

        public int Count
        {
            get { return _values.Count; }
            set
            {
                // Growing appends 0.0 values and shrinking drops the tail: a Count of 3 set to 5
                // adds two zeros, and set to 1 calls RemoveRange(1, 2).
                CheckParameter.ForMinimum(value, 0);
                if (value > _values.Count)
                {
                    int padCount = value - _values.Count;
                    for (int i = 0; i < padCount; i++)
                        _values.Add(0.0);
                }
                else
                    if (value < _values.Count)
                        _values.RemoveRange(value, _values.Count - value);
            }
        }

        public double Max
        {
            get
            {
                // On an empty vector the loop never runs and double.MinValue is returned; NaN
                // entries never compare greater, so they are skipped.
                double result = double.MinValue;
                foreach (double value in _values)
                    if (value > result)
                        result = value;

                return result;
            }
        }

        public double Min
        {
            get
            {
                // This mirrors Max: an empty vector gives double.MaxValue and NaN entries are
                // skipped.
                double result = double.MaxValue;
                foreach (double value in _values)
                    if (value < result)
                        result = value;

                return result;
            }
        }

        public TAVector() { }

        /// <summary>
        /// Calling new TAVector(v1) with a TAVector argument binds here rather than to the
        /// IEnumerable overload, so the operators copy through CopyFrom.
        /// </summary>
        public TAVector(TAVector source)
        {
            CopyFrom(source);
        }

        public TAVector(IEnumerable<double> source)
        {
            foreach (double item in source)
                _values.Add(item);
        }

        public TAVector(int count)
        {
            for (int i = 0; i < count; i++)
                _values.Add(0.0);
        }

        public void Clear()
        {
            _values.Clear();
        }

        public void Add(double newValue)
        {
            _values.Add(newValue);
        }

        public void Sort()
        {
            _values.Sort();
        }

        public List<double> ToList()
        {
            return new List<double>(this);
        }

        public double[] ToArray()
        {
            return _values.ToArray();
        }

        public TAVector Pad(int atStart, int atEnd, double newValue = double.NaN)
        {
            // Source values land at indexes atStart through count - atEnd - 1 and the rest take
            // newValue: for example, [a, b] padded with 1 and 2 gives [NaN, a, b, NaN, NaN].
            int count = atStart + Count + atEnd;
            TAVector result = new TAVector(count);

            for (int i = 0; i < count; i++)
            {
                double x = (i >= atStart && i <= count - atEnd - 1) ? _values[i - atStart] : newValue;
                result[i] = x;
            }

            return result;
        }

        /// <summary>
        /// Only multiplication with the scalar on the left is defined.
        /// </summary>
        public static TAVector operator *(double multiplier, TAVector v1)
        {
            TAVector result = new TAVector(v1);
            int count = result.Count;
            for (int i = 0; i < count; i++)
                result[i] = result[i] * multiplier;

            return result;
        }

        /// <summary>
        /// This is the dot product; two empty vectors give 0.0.
        /// </summary>
        public static double operator *(TAVector v1, TAVector v2)
        {
            CheckParameter.ForEquality(v1.Count, v2.Count);
            double result = 0.0;
            for (int i = 0; i < v1.Count; i++)
                result += v1[i] * v2[i];

            return result;
        }

        /// <summary>
        /// Division by zero follows double rules and gives infinities or NaN rather than throwing.
        /// </summary>
        public static TAVector operator /(TAVector v1, double divisor)
        {
            TAVector result = new TAVector(v1);
            int count = result.Count;
            for (int i = 0; i < count; i++)
                result[i] = result[i] / divisor;

            return result;
        }

        public static TAVector operator +(TAVector v1, TAVector v2)
        {
            CheckParameter.ForEquality(v1.Count, v2.Count);
            // The copy of v1 only sets the result's size; every element is then overwritten.
            TAVector result = new TAVector(v1);
            for (int n = 0; n < v1.Count; n++)
                result[n] = (v1[n] + v2[n]);

            return result;
        }

        public static TAVector operator +(TAVector v1, double shift)
        {
            TAVector result = new TAVector(v1);
            for (int n = 0; n < v1.Count; n++)
                result[n] = (v1[n] + shift);

            return result;
        }

        public static TAVector operator -(TAVector v1, TAVector v2)
        {
            CheckParameter.ForEquality(v1.Count, v2.Count);
            TAVector result = new TAVector(v1);
            for (int n = 0; n < v1.Count; n++)
                result[n] = (v1[n] - v2[n]);

            return result;
        }

        public static TAVector operator /(TAVector v1, TAVector v2)
        {
            CheckParameter.ForEquality(v1.Count, v2.Count);
            TAVector result = new TAVector(v1.Count);
            for (int n = 0; n < v1.Count; n++)
                result[n] = (v1[n] / v2[n]);

            return result;
        }

        public void CopyFrom(object o)
        {
            // The argument is checked for null and then for being a TAVector before the current
            // values are cleared.
            CheckParameter.ForNull(o);
            TAVector source = o as TAVector;
            CheckParameter.ForAsFailure(source);
            _values.Clear();
            foreach (double value in source)
                _values.Add(value);
        }

        public IEnumerator<double> GetEnumerator()
        {
            // This returns the List enumerator, so changing the vector during a foreach over it
            // throws InvalidOperationException.
            return _values.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _values.GetEnumerator();
        }
    }
}
