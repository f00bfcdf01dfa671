using System.Drawing;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>The mouse position, used as part of tooltips display to
	/// ensure we put up a new tip as the item the mouse is over changes.
	/// </summary>
	internal class MousePosition : ISubSelection
	{
		#region CONSTRUCTION

		/// <summary>Construct an instance for the specific point.
		/// </summary>
		/// <param name="position">Pioint the mouse current resides.</param>
		public MousePosition(Point position)
		{
			_position = position;
		}

		/// <summary>Protected constructor to ensure mouse positon can only be built using one of the patterns specific constructors.
		/// </summary>
		protected MousePosition()
		{
			_position = Point.Empty;
		}

		#endregion

		#region PUBLIC PROPERTIES

		/// <summary>The mouse position that has been captured.
		/// </summary>
		public Point Position
		{ get{ return _position; } }

		#endregion

		#region OVERRIDES

		//
		// FxCop wants these methods to be implemented so that we can compare instances of the class.
		//
		public static bool operator ==(MousePosition left, MousePosition right)
		{
			// Casting to object avoids calling this operator recursively; two nulls compare equal
			// and null never equals an instance.
			if((object)left == null)	// note: when testing for null, cast to object to get a direct referance comparison. prevent stack overflow exception on recursive call to ==
			{
				return (object)right == null;
			}

			return left.Equals(right);
		}

		public static bool operator !=(MousePosition left, MousePosition right)
		{
			// Mirrors the equality operator, so null != instance is true and null != null is
			// false.
			if((object)left == null)	// note: when testing for null, cast to object to get a direct referance comparison. prevent stack overflow exception on recursive call to ==
			{
				return (object)right != null;
			}

			// If not the same object, then not equal
			return  ! left.Equals(right);
		}

		public override bool Equals(object obj)
		{
			// If null reference etc, not same value
			MousePosition comparee = obj as MousePosition;
			if(comparee != null)
			{
				// Equality is by captured point only, so two captures at the same pixel count as
				// the same sub-selection.
				return (comparee.Position == Position);
			}

			return false;		// no affirmitive comparison test found
		}

		public override int GetHashCode()
		{
			// The hash matches Equals because both depend only on the point.
			return _position.GetHashCode();
		}

		public override string ToString()
		{
			return "MousePosition " + _position.ToString();
		}
		#endregion

		#region DATA

		private readonly Point _position;

		#endregion
	}
}
