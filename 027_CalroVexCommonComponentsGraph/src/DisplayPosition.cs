/*
 * Holds an immutable screen point with a validity flag and a relative-position value, all fixed at
 * construction and exposed read-only. Equals and the == and != operators compare the point and the
 * flag but not the relative position, so two instances that differ only in RelativePosition count
 * as equal.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;


namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// A structure to hold the Display position and whether the given position is valid 
    /// or not.
    /// </summary>
    internal class DisplayPosition
    {

        private readonly Point _position;

        private readonly bool _isValid;

        private readonly PointRelativePosition _relativePosition;

        public DisplayPosition(Point position, bool isValid, PointRelativePosition relativePosition)
        {
            _position = position;
            _isValid = isValid;
            _relativePosition = relativePosition;
        }

        public Point Position
        {
            get
            {
                return _position;
            }
        }

        public PointRelativePosition RelativePosition
        {
            get
            {
                return _relativePosition;
            }
        }

        public bool IsValid
        {
            get
            {
                return _isValid;
            }
        }

        #region Object Method Overrides
        [Localizable(false)]
        public override string ToString()
        {
            // The text shows only the point and the validity flag; RelativePosition is left out.
            return " DisplayPosition " + Position.ToString() + ", IsValid " + IsValid.ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>
        /// Two null references are equal, and a null and a non-null reference are not; otherwise
        /// the comparison goes to Equals.
        /// </summary>
        public static bool operator ==(DisplayPosition left, DisplayPosition right)
        {
            if (ReferenceEquals(left, null))
            {
                return ReferenceEquals(right, null);
            }

            return left.Equals(right);
        }

        public static bool operator !=(DisplayPosition left, DisplayPosition right)
        {
            if (ReferenceEquals(left, null))
            {
                return !ReferenceEquals(right, null);
            }

            return !left.Equals(right);
        }

        public override bool Equals(object obj)
        {
            DisplayPosition targetDisplayPosition = obj as DisplayPosition;

            if (targetDisplayPosition != null)
            {
                // Point coordinates are integers, so each absolute difference is a whole number
                // and is below the tiny threshold only when it is 0. For example, X values 5 and 5
                // pass, while 5 and 6 do not.
                return Math.Abs(targetDisplayPosition.Position.X - Position.X) < 1E-35f &&
                    Math.Abs(targetDisplayPosition.Position.Y - Position.Y) < 1E-35f &&
                    targetDisplayPosition.IsValid == IsValid;
            }

            // Reached for null or for any object that is not a DisplayPosition.
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion

    }
}
