/*
 * Event data telling listeners whether an object needs resizing and whether its visibility
 * changed, optionally carrying a GraphCommand through the base class. NeedsResizing can be set
 * only by a constructor. VisibilityChanged has a public setter and keeps its default when the
 * constructor used does not take it.
 */
namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Represents the event data for object setting events.
	/// </summary>
	public class ObjectSettingsEventArgs : GraphCommandEventArgs
	{
		/// <summary>
		/// Return whether we need resizing.
		/// </summary>
		public ObjectNeedsResizing NeedsResizing { get; private set; }


		public ObjectSettingsEventArgs(ObjectNeedsResizing needsResizing)
		{
			NeedsResizing = needsResizing;
		}

		public ObjectSettingsEventArgs(ObjectNeedsResizing needsResizing, GraphCommand command)
			: base(command)
		{
			NeedsResizing = needsResizing;
		}

		public ObjectSettingsEventArgs(ObjectNeedsResizing needsResizing, ObjectVisibilityChanged visibilityChanged)
		{
			NeedsResizing = needsResizing;
			VisibilityChanged = visibilityChanged;
		}

		public ObjectSettingsEventArgs(ObjectNeedsResizing needsResizing, ObjectVisibilityChanged visibilityChanged, GraphCommand command)
			: base(command)
		{
			NeedsResizing = needsResizing;
			VisibilityChanged = visibilityChanged;
		}

		/// <summary>
		/// One shared instance that asks for a resize. Because VisibilityChanged is settable, a
		/// change made through it reaches every user of this instance.
		/// </summary>
		public static readonly ObjectSettingsEventArgs WithResize = new ObjectSettingsEventArgs(ObjectNeedsResizing.Yes);

		/// <summary>
		/// Leaves both values at their defaults.
		/// </summary>
		protected ObjectSettingsEventArgs()
		{
		}

		public ObjectVisibilityChanged VisibilityChanged { get; set; }

		[System.ComponentModel.Localizable(false)]
		public override string ToString()
		{
			// Gives a fixed, non-localized debug string such as NeedsResizing=Yes followed by the
			// visibility value.
			return "NeedsResizing=" + NeedsResizing.ToString() + ",VisibilityChanged=" + VisibilityChanged.ToString();
		}
	}
}
