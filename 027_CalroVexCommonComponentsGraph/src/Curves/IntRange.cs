namespace CalroVex.CommonComponents.Graph.Curves
{
    /// <summary>
    /// An inclusive range of ints (point indices, pixels). Undefined (and the default value) is
    /// not Valid until Update gives it a first value.
    /// </summary>
    public struct IntRange
    {
        public static readonly IntRange Undefined = new IntRange();

        private int _min;
        private int _max;
        private bool _valid;

        public IntRange(int min, int max)
        {
            _min = min;
            _max = max;
            _valid = true;
        }

        public int Min
        {
            get { return _min; }
        }

        public int Max
        {
            get { return _max; }
        }

        public bool Valid
        {
            get { return _valid; }
        }

        /// <summary>
        /// Swaps Min and Max when Min is the greater, so Min comes first.
        /// </summary>
        public void Order()
        {
            if (_min > _max)
            {
                int min = _min;
                _min = _max;
                _max = min;
            }
        }

        /// <summary>
        /// The value clamped to Min..Max.
        /// </summary>
        public int LimitValue(int value)
        {
            return value < _min ? _min : (value > _max ? _max : value);
        }

        /// <summary>
        /// Max - Min; 0 while undefined.
        /// </summary>
        public int Range
        {
            get { return _valid ? _max - _min : 0; }
        }

        /// <summary>
        /// Widens the range to take in value; the first value of an undefined range becomes both
        /// ends.
        /// </summary>
        public void Update(int value)
        {
            if (!_valid)
            {
                _min = value;
                _max = value;
                _valid = true;
            }
            else if (value < _min)
            {
                _min = value;
            }
            else if (value > _max)
            {
                _max = value;
            }
        }
    }
}
