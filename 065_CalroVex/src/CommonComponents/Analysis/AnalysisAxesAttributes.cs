using System;
using System.Collections.Generic;
using System.Collections;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Analysis
{
    /// <summary>
    /// The index of each axis in an axes container: X first, then Y1 and Y2.
    /// </summary>
    public enum AxisName
    {
        X = 0,
        Y1 = 1,
        Y2 = 2
    }

    /// <summary>
    /// <para>Template class for graph axes attribute classifiers</para>
    /// <para>This container implementation class stores an attribute value corresponding to each axis, according to graph variants.</para>
    /// </summary>
    /// <typeparam name="T">The attribute type that this container class will handle</typeparam>
    public abstract class AnalysisAxesAttributes<T> : IDeepCopyableFrom, IEnumerable<T> where T : new()
    {
        #region Properties
        /// <summary>
        /// Graph variant controlling how axes data can be accessed through this container.
        /// <para>Only downsizing access (<code>SingleY</code> injected to <code>DoubleY</code>) is allowed.</para>
        /// </summary>
        public AnalysisAxesType Type
        {
            get { return _type; }
            // Setting the type always throws away the current values and fills new defaults. Set
            // Type first, and only then fill the items.
            protected set
            {
                // The raw enum value must lie in the range 0..3.
                CheckParameter.ForOutOfRange((int)value, 0, 3);
                _type = value;
                // Any type other than SingleY or DoubleY leaves the list empty, which includes
                // Arbitrary. Items are then added by the indexer or by the constructors.
                TheItems.Clear();
                int maxSize = 0;
                if (_type == AnalysisAxesType.SingleY)
                {
                    // X plus one Y, so indices 0 and 1.
                    maxSize = 2;
                }
                else if (_type == AnalysisAxesType.DoubleY)
                {
                    // X plus two Y axes, so indices 0, 1 and 2.
                    maxSize = 3;
                }

                for (int i = 0; i < maxSize; i++)
                {
                    TheItems.Add(new T());
                }
            }
        }
        
        /// <summary>
        /// Returns the total count of Y axes held by this container
        /// </summary>
        public int YCount
        {
            // For the fixed variants this is the enum's numeric value, so SingleY and DoubleY must
            // keep their numbering. Arbitrary counts the items after X.
            get { return _type == AnalysisAxesType.Arbitrary ? Math.Max(0, TheItems.Count - 1) : (int)_type; }
        }
        
        /// <summary>
        /// Array index operator, returns the attribute value of an axis on demand
        /// </summary>
        /// <param name="axis">Required axis index</param>
        /// <returns>The requested attribute value</returns>
        public T this[int axis]
        {
            get
            {
                // The valid range is X (0) up to the last allocated axis.
                CheckParameter.ForOutOfRange(axis, AnalysisAxis.X, TheItems.Count - 1);
                return TheItems[axis];
            }
            set
            {
                // Fixed variants only allow the allocated slots to be replaced.
                if (Type != AnalysisAxesType.Arbitrary)
                {
                    CheckParameter.ForOutOfRange(axis, AnalysisAxis.X, TheItems.Count - 1);
                    TheItems[axis] = value;
                }
                else
                {
                    // Arbitrary grows the list by padding up to the index with defaults, then
                    // stores value at the index.
                    while (TheItems.Count < axis + 1)
                    {
                        TheItems.Add(new T());
                    }
                    TheItems[axis] = value;
                }
            }
        }
        
        /// <summary>
        /// Returns the total count of axes in use in this implementation, including X-axis range (x-axis is always index 0)
        /// </summary>
        public int AxisCount
        {
            get { return TheItems.Count; }
        }

        public List<T> Items
        {
            get
            {
                // Returns a copy, so a caller that changes the list does not change this
                // container.
                return new List<T>(TheItems);
            }
        }
        #endregion

        #region Construction
        /// <summary>
        /// <para>Default constructor</para>
        /// <para>Creates default graph variant type - <code>SingleY</code> and allocates the corresponding axes</para>
        /// </summary>
        protected AnalysisAxesAttributes() : this(AnalysisAxesType.SingleY) { }

        /// <summary>
        /// Creates the given graph variant type and allocates the corresponding axes
        /// </summary>
        /// <param name="type">Graph variant</param>
        protected AnalysisAxesAttributes(AnalysisAxesType type)
        {
            // Goes through the setter, so the default items are allocated.
            Type = type;
        }
        
        /// <summary>
        /// <para>Constructor from Javascript-friendly array argument</para>
        /// <para>Sets internal container to the provided argument values. Argument array size controls the graph variant</para>
        /// </summary>
        /// <param name="values">Axes values to set internally</param>
        protected AnalysisAxesAttributes(T[] values)
        {
            // For a one-dimensional array this is the length.
            int valueCount = values.GetUpperBound(0) + 1;
            AnalysisAxesType type = AnalysisAxesType.SingleY;
            // Only exactly three values give DoubleY. Any other length gives SingleY, which has
            // two slots.
            if (valueCount == 3)
            {
                type = AnalysisAxesType.DoubleY;
            }
            Type = type;
            for (int i = 0; i < valueCount; ++i)
            {
                // The array must not be longer than the slots of the chosen variant. For example,
                // with SingleY a four-value array fails at index 2.
                TheItems[i] = values[i];
            }
        }
        
        /// <summary>
        /// <para>Constructor from Javascript-friendly array plus axes type</para>
        /// <para>Allocates graph variant type provided and sets internal container to the provided argument values.</para>
        /// <para>Argument array must match the required graph variant.</para>
        /// </summary>
        /// <param name="values">Axes values to set internally</param>
        /// <param name="type">Graph variant</param>
        protected AnalysisAxesAttributes(T[] values, AnalysisAxesType type)
        {
            int valueCount = values.GetUpperBound(0) + 1;
            // Values are copied over the type's default slots, and any further values are added
            // after them. For example, SingleY with 2 values gives 2 items.
            Type = type;
            for (int i = 0; i < valueCount; ++i)
            {
                if (i < TheItems.Count)
                {
                    TheItems[i] = values[i];
                }
                else
                {
                    TheItems.Add(values[i]);
                }
            }
        }
        
        /// <summary>
        /// Copy-constructor
        /// </summary>
        /// <param name="source">Source container to construct from</param>
        protected AnalysisAxesAttributes(AnalysisAxesAttributes<T> source)
        {
            // Uses CopyFrom, which sets _type directly, so no default slots are allocated first.
            CopyFrom(source);
        }
        
        /// <summary>
        /// Constructor from X and Y axis attribute values
        /// </summary>
        /// <param name="x">X-axis attribute</param>
        /// <param name="y">Y-axes attribute(s)</param>
        protected AnalysisAxesAttributes(T x, List<T> y)
        {
            AnalysisAxesType type = AnalysisAxesType.SingleY;
            // Two Y values give DoubleY. Any other count gives SingleY, and y must hold at least
            // YCount values.
            if (y.Count == 2)
            {
                type = AnalysisAxesType.DoubleY;
            }
            Type = type;

            TheItems[AnalysisAxis.X] = x;
            for (int i = 0; i < YCount; ++i)
            {
                TheItems[AnalysisAxis.Y1 + i] = y[i];
            }
        }
        
        /// <summary>
        /// Constructor from X and Y axis attribute values plus axes type
        /// </summary>
        /// <param name="x">X-axis attribute</param>
        /// <param name="y">Y-axes attribute(s)</param>
        /// <param name="type">Graph variant</param>
        protected AnalysisAxesAttributes(T x, List<T> y, AnalysisAxesType type)
        {
            Type = type;
            int yCount = YCount;
            // Arbitrary starts empty, so slots for X plus every Y are padded first.
            if (type == AnalysisAxesType.Arbitrary)
            {
                while (TheItems.Count < y.Count + 1)
                {
                    TheItems.Add(new T());
                }
                yCount = y.Count;
            }
            TheItems[AnalysisAxis.X] = x;
            for (int i = 0; i < yCount; ++i)
            {
                TheItems[AnalysisAxis.Y1 + i] = y[i];
            }
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// <para>Evaluates an untyped object as of this container's type and uses its values to effectively copy its state into current container.</para>
        /// <para>The source's graph variant and values are both taken over.</para>
        /// <para>If evaluated object is not of this container's type, nothing is copied.</para>
        /// </summary>
        /// <param name="o">Object to copy from</param>
        public void CopyFrom(object o)
        {
            // A source of another type is silently ignored, and the container keeps its current
            // state.
            AnalysisAxesAttributes<T> source = o as AnalysisAxesAttributes<T>;
            if (source != null)
            {
                // Sets the field rather than the property, so the source's item count is copied
                // exactly and the list is not reset.
                _type = source._type;
                TheItems.Clear();
                foreach (T item in source.TheItems)
                {
                    // The items are copied by assignment, so reference-type items end up shared
                    // with the source.
                    TheItems.Add(item);
                }
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return TheItems.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return TheItems.GetEnumerator();
        }
        #endregion

        #region Private Fields
        /// <summary>
        /// Container data
        /// </summary>
        protected List<T> TheItems = new List<T>();

        /// <summary>
        /// Graph variant type
        /// </summary>
        private AnalysisAxesType _type = AnalysisAxesType.None;
        #endregion
    }
}
