using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Graph.Axis;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// Displayed Variables.
	/// 
	/// <remarks>
	/// Should only be used for Graph.Axis.Axis.DisplayedVariables.
	/// </remarks>
	/// </summary>
	public class DisplayedVariables : AxisVariables
	{
		/// <summary>
		/// Default constructor.
		/// </summary>
		public DisplayedVariables(AxisDefinition axis)
			:base(axis)
		{
		}

		/// <summary>
		/// Changes are forwarded to the owning axis, which does the real work.
		/// </summary>
		protected override void OnVariablesChanging(VariableDisplayCollection variables, ChangeSource changeMadeBy)
		{
			Axis.OnDisplayedVariablesChanging(variables, changeMadeBy);
		}

		protected override void OnVariablesChanged(VariableDisplayCollection variables, ChangeSource changeMadeBy)
		{
			Axis.OnDisplayedVariablesChanged(variables, changeMadeBy);
		}

		protected override void OnVariableAdded(IVariableDisplay variableAdded)
		{
			// Every added variable gets this handler. OnVariableRemoved must detach it, or the
			// variable keeps this object alive and keeps raising axis events.
			variableAdded.VariableChanged += VariableWithOverrideVariableChanged;
		}

		private void VariableWithOverrideVariableChanged(object sender, VariableEventArgs e)
		{
			// The sender cast gives null if the sender is not an IVariableDisplay.
			Axis.OnVariableChanged(sender as IVariableDisplay, e);
		}

		protected override void OnVariableRemoved(IVariableDisplay variableRemoved)
		{
			variableRemoved.VariableChanged -= VariableWithOverrideVariableChanged;
		}

		private bool _alreadyDisposed = false;

		protected override void Dispose(bool isDisposing)
		{
			if(_alreadyDisposed)
			{
				return;
			}

			if(isDisposing)
			{
				// The OnVariablexxx events are not called once we are disposed so during disposal we need
				// to cleanup the by-product that OnVariableAdded(variable) does and unbind the event handlers.
				for (int i = 0; i < Count; i++)
				{
					this[i].VariableChanged -= VariableWithOverrideVariableChanged;
				}
			}
			
			// Set before base.Dispose so a second call returns early and does not detach twice.
			_alreadyDisposed = true;

			base.Dispose(isDisposing);
		}
	}
}
