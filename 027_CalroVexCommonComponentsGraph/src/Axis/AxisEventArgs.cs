using System;

using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.Graph.Axis
{
	public class AxisEventArgs : EventArgs
	{
		/// <summary>
		/// The protected parameterless constructor leaves Axis null; the public one rejects a null
		/// axis.
		/// </summary>
		protected AxisEventArgs(){}
		public AxisEventArgs(IAxis axis, ChangeSource changeMadeBy)
		{
			CheckParameter.ForNull(axis, null);
            this.Axis = axis;
			ChangeMadeBy = changeMadeBy;
		}

		public IAxis Axis { get; private set; }
		public ChangeSource ChangeMadeBy { get; private set; }

	}

	/// <summary>
	/// ScaleType event arguments
	/// </summary>
	public class AxisScaleTypeEventArgs : EventArgs
	{
		/// <summary>
		/// The values are fixed at construction and cannot be changed by handlers.
		/// </summary>
		public AxisScaleTypeEventArgs(AxisScaleTypes scaleType, LogBase logBase)
		{
			ScaleType = scaleType;
			LogBase = logBase;
		}
		/// <summary>
		///  default constructor (should not be used usually)
		/// </summary>
		protected AxisScaleTypeEventArgs() {}
		
		/// <summary>
		/// Scale type property for instance of this class
		/// </summary>
		public AxisScaleTypes ScaleType { get; private set; }
		/// <summary>
		/// Log base property for instance of this class
		/// </summary>
		public LogBase LogBase { get; private set; }
	}

	/// <summary>
	/// Event arguments for an Axis
	/// </summary>
	public class LocalAxisEventArgs : GraphCommandEventArgs
	{
		private readonly AxisAction _action;
		private readonly AxisPartChanged _partChanged;

		/// <summary>
		/// Protected parameterless constructor
		/// </summary>
		protected LocalAxisEventArgs(){}

		/// <summary>
		/// Constructor for a change with no command to undo it.
		/// </summary>
		public LocalAxisEventArgs(AxisAction action, AxisPartChanged partChanged)
			: this(action, partChanged, null)
		{
		}

		/// <summary>
		/// Constructor for instances
		/// </summary>
		/// <param name="action">Action to cause this event</param>
		/// <param name="partChanged">What part of the axis changed to cause this event</param>
		/// <param name="command">Associated command to undo or redo the change</param>
		public LocalAxisEventArgs(AxisAction action, AxisPartChanged partChanged, GraphCommand command)
			: base(command)
		{
			// The action and changed part are read-only, so every handler sees the values the
			// event was raised with.
			_action = action;
			_partChanged = partChanged;
		}

		/// <summary>
		/// Get the action that caused this event
		/// </summary>
		public AxisAction Action
		{
			get { return _action; }
		}
		/// <summary>
		/// Get the part of the axis that was changed to cause this event
		/// </summary>
		public AxisPartChanged PartChanged
		{
			get { return _partChanged; }
		}
	}
}
