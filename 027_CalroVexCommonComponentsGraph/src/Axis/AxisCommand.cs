using System;
using System.IO;

using CalroVex.CommonComponents.General;
using CalroVex.Common.GraphAxisConvert;

namespace CalroVex.CommonComponents.Graph.Axis
{
	/// <summary>
	/// This is the base class for graph actions that affect just an axis mapping. Undo
	/// and Redo are designed to work in an environment where each action generates only
	/// one command, and where each action is reversible. For these reasons, the point
	/// assignment commands do not extend this class. Undo and Redo do the same thing
	/// (but for one or two axes).
	/// </summary>
	public class AxisCommand : GraphCommand
	{
		/// <summary>
		/// The axis and its parent are checked again in Redo and Undo because both methods call the
		/// parent to suspend and resume redrawing.
		/// </summary>
		private readonly AxisDefinition _axis;

		public AxisCommand(AxisDefinition axis, GraphAction action, string actionName)
			: base(action)
		{
			CheckParameter.ForNull(axis, "axis in AxisCommand");
			CheckParameter.ForNull(axis.Parent, "axis.Parent in AxisCommand");
			_axis = axis;
			this.ActionName = actionName;
		}

		/// <summary>
		/// This function redoes the command.
		/// </summary>
		public override bool Redo()
		{
			CheckParameter.ForNull(_axis, "axis in AxisCommand");
			CheckParameter.ForNull(_axis.Parent, "axis.Parent in AxisCommand");

			bool OK = true;

			// If we don't do this, we get recursive undos.
			_axis.Undoing = true;

			// Flag to suspend redrawing.
			_axis.Parent.SuspendRedraw();

			try
			{
				// Update the axis from the new settings.
				switch (Action)
				{
					case GraphAction.AxisSettingsChanged:
						LoadNewMemento(_axis);
						_axis.Rescale();
						break;

					case GraphAction.GridSettingsChanged:
						_axis.LoadGridMemento(NewValue as MemoryStream);
						break;

					case GraphAction.TickMarkSettingsChanged:
						_axis.LoadTickSettingsMemento(NewValue as MemoryStream);
						break;

					case GraphAction.AxisVariablesChanged:
						_axis.LoadVariablesMemento(NewValue as MemoryStream);
						break;

					default:
						// Actions not handled here fall through to the base class, which decides
						// the result.
						OK = base.Redo();
						break;
				}
			}
			finally
			{
				// Start redrawing.
				_axis.Parent.ResumeRedraw();
				
				// Allow undoing again.
				_axis.Undoing = false;
			}

			// Listeners are notified only after redrawing has resumed and only when the command
			// succeeded.
			if (OK)
				_axis.OnPropertiesChanged();

			return OK;
		}


		/// <summary>
		/// This function undoes the command.
		/// </summary>
		public override bool Undo()
		{
			CheckParameter.ForNull(_axis, "axis in AxisCommand");
			CheckParameter.ForNull(_axis.Parent, "axis.Parent in AxisCommand");

			bool OK = true;

			// If we don't do this, we get recursive undos.
			_axis.Undoing = true;

			// Flag to suspend redrawing.
			_axis.Parent.SuspendRedraw();
						
			try
			{
				// Update the graph from the previous settings.
				switch (Action)
				{
					case GraphAction.AxisSettingsChanged:
						LoadPreviousMemento(_axis);
						// Only undoing axis settings restores point stamps and shading; redo does
						// not.
						_axis.Parent.ReinstatePointStampsAndShading(false);
						_axis.Rescale();
						break;

					case GraphAction.GridSettingsChanged:
						_axis.LoadGridMemento(PreviousValue as MemoryStream);
						break;

					case GraphAction.TickMarkSettingsChanged:
						_axis.LoadTickSettingsMemento(PreviousValue as MemoryStream);
						break;

					case GraphAction.AxisVariablesChanged:
						_axis.LoadVariablesMemento(PreviousValue as MemoryStream);
						break;

					default:
						OK = base.Undo();
						break;
				}
				
			}
			finally
			{
				// Start redrawing.
				_axis.Parent.ResumeRedraw();
				
				// Allow undoing again.
				_axis.Undoing = false;
			}

			if (OK)
				_axis.OnPropertiesChanged();

			return OK;
		}
	}
}
