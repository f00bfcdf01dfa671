using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;

using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Curves;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CommonAppProperties = CalroVex.CommonComponents.Graph.Properties.Resources;
using CommonGraphProperties = CalroVex.CommonComponents.Graph.Properties.Resources;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Converters;
using NotifyMsg = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationMessage;
using NotifyLevel = CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.General.FastSerialization;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.Common.GraphAxisConvert;
using CalroVex.CommonComponents.General;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;

namespace CalroVex.CommonComponents.Graph.Axis
{
	
	/// <summary>
	/// Defines the display of an axis within the graph control.
	/// </summary>
	/// <remarks>Each axis defines its appearance through presentation classes.  Even the line used to denote the
	/// axis within the control is separated from the AxisDefinition to allow new and changed styles to be implemented
	/// as required.</remarks>
	public partial class AxisDefinition : GraphBaseObject, IAxis, IAnalyseableViewAxis, IGridSettings,
		IVersionable, IAxisConvert, IFontMenuHandler, IAxisRange, IAxisFont,
		CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.IWritable,
		CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization.ILegacyFormatReadable
	{
		#region Method - to allow code sharing between AxisDisplayObject and GraphWindow

		/// <summary>
		/// Gets a new creation of VariableWrapper for this axis.
		/// </summary>
		/// <param name="index">The index of the variable.</param>
		/// <returns>The new VariableWrapper</returns>
		public VariableWrapper GetVariableForDisplay(int index)
		{
			VariableWrapper variable = null;

			// Returns null for an index outside the displayed variables.
			if (index >= 0 && index < _displayedVariables.Count)
			{
				variable = new VariableWrapper(_displayedVariables[index], this.Preferences,
					null);
			}

			return variable;
		}


		#endregion

		#region Methods - Convert between units

		/// <summary>
		/// Converts a value from the units in use by the instrument to the units in use by the selected strategy for the axis,
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the instrument units (as displayed within the collection)</param>
		/// <param name="variableId">The variableId to use to get the override.</param>
		/// <returns>The value converted to the strategy units</returns>
		public double BaseValueToAxisValue(double value, Guid variableId)
		{
			return BaseValueToAxisValue(value, FindVariableWithOverride(variableId));
		}

		/// <summary>
		/// Converts a value from the strategy units in use by the axis to the units in use by the instrument.
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the strategy units (as displayed within the axis)</param>
		/// <param name="variableId">The variableId to use to get the override.</param>
		/// <returns>The value converted to the instrument units</returns>
		public double AxisValueToBaseValue(double value, Guid variableId)
		{
			return AxisValueToBaseValue(value, FindVariableWithOverride(variableId));
		}

		/// <summary>
		/// Converts a value from the units in use by the instrument to the units in use by the selected strategy for the axis,
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the instrument units (as displayed within the collection)</param>
		/// <param name="index">The index of the variable to lookup the override in.</param>
		/// <returns>The value converted to the strategy units</returns>
		public double BaseValueToAxisValue(double value, int index)
		{
			return BaseValueToAxisValue(value, GetFullDisplayVariable(index));
		}

		/// <summary>
		/// Converts a value from the strategy units in use by the axis to the units in use by the instrument.
		/// </summary>
		/// <param name="value">Value to convert from the strategy units (as displayed within the axis)</param>
		/// <param name="index">The index of the variable to lookup the override in.</param>
		/// <returns>The value converted to the instrument units</returns>
		public double AxisValueToBaseValue(double value, int index)
		{
			return AxisValueToBaseValue(value, GetFullDisplayVariable(index));
		}


		/// <summary>
		/// Converts a value from the display units in use by the axis to be in the units in use by the selected strategy.
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the axis display units</param>
		/// <param name="variableId">The variableId to use to get the override.</param>
		/// <returns>The value converted to the strategy units</returns>
		public double DisplayValueToAxisValue(double value, Guid variableId)
		{
			return DisplayValueToAxisValue(value, FindVariableWithOverride(variableId));
		}

		/// <summary>
		/// Converts a value from the strategy units in use by the axis to the axis display units.
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the strategy units (as displayed within the axis)</param>
		/// <param name="variableId">The variableId to use to get the override.</param>
		/// <returns>The value converted to the axis units</returns>
		public double AxisValueToDisplayValue(double value, Guid variableId)
		{
			return AxisValueToDisplayValue(value, FindVariableWithOverride(variableId));
		}

		/// <summary>
		/// Converts a value from the axis display units in use by the axis to the strategy units for the axis,
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the axis display units</param>
		/// <param name="index">The index of the variable to lookup the override in.</param>
		/// <returns>The value converted to the strategy units</returns>
		public double DisplayValueToAxisValue(double value, int index)
		{
			return DisplayValueToAxisValue(value, GetFullDisplayVariable(index));
		}

		/// <summary>
		/// Converts a value from the axis strategy units in use by the axis to the axis display units.
		/// </summary>
		/// <param name="value">Value to convert from the strategy units (as displayed within the axis)</param>
		/// <param name="index">The index of the variable to lookup the override in.</param>
		/// <returns>The value converted to the axis units</returns>
		public double AxisValueToDisplayValue(double value, int index)
		{
			return AxisValueToDisplayValue(value, GetFullDisplayVariable(index));
		}


		/// <summary>
		/// Converts a scale value from the strategy units in use by the axis to the value on the scale location,
		/// using the override 
		/// </summary>
		/// <param name="value">Value to convert from the strategy units (as displayed within the axis scale)</param>
		/// <param name="variableId">The variableId to use to get the override.</param>
		/// <returns>The value converted to the axis units</returns>
		public double DisplayPositionToBaseValue(double value, Guid variableId)
		{
			//Skip GetOverride, DisplayPositionToBaseValue ignores Override
			return DisplayPositionToBaseValue((float) value, AxisValueType.ActualValue);
		}

		/// <summary>
		/// Converts a value from the strategy units in use by the axis to the location within the axis scale.
		/// using the override
		/// </summary>
		/// <param name="value">Value to convert from the strategy units (as displayed within the axis scale).</param>
		/// <param name="variableId">The variableId to use to get the override</param>
		/// <returns>The value converted to the axis units</returns>
		public double BaseValueToDisplayPosition(double value, Guid variableId)
		{
			return BaseValueToDisplayPosition(value, FindVariableWithOverride(variableId));
		}

		/// <summary>
		/// Converts a scale value from the base units in use by the axis to the value on the scale location,
		/// using the override from the index.
		/// </summary>
		/// <param name="value">Value to convert (which is already in the base units)</param>
		/// <param name="index">The index of the variable to lookup the override in.</param>
		/// <returns>The value converted to the axis units</returns>
		public double DisplayPositionToBaseValue(double value, int index)
		{
			//Skip GetOverride, DisplayPositionToBaseValue ignores Override
			return DisplayPositionToBaseValue((float) value, AxisValueType.ActualValue);
		}

		/// <summary>
		/// Converts a value from the strategy units in use by the axis to the location within the axis scale.
		/// </summary>
		/// <param name="value">Value to convert into the strategy units as displayed with the axis scale.</param>
		/// <param name="index">The index of the variable to lookup the override in.</param>
		/// <returns>The value converted to the axis units</returns>
		public double BaseValueToDisplayPosition(double value, int index)
		{
			return BaseValueToDisplayPosition(value, GetFullDisplayVariable(index));
		}

		#endregion

		#region Methods - IAxisRange interface functions

		/// <summary>
		/// Gets the DoubleFormat of the first variable used on the axis
		/// </summary>
		/// <returns>The DoubleFormat of the first variable, this may be the default if the axis has no variables</returns>
		public DoubleFormatter.DoubleFormat GetVariableNumberFormat()
		{
			IVariableSettings variable = FirstDisplayVariable as IVariableSettings;
			// With no variables displayed, this falls back to DoubleFormat.Normal.
			return variable != null ? variable.GetOutputStyle(this._preferences, null) : DoubleFormatter.DoubleFormat.Normal;
		}

		/// <summary>
		/// Gets the precision of the first variable used on the axis
		/// </summary>
		/// <returns>The precision of the first variable, this may be the default if the axis has no variables</returns>
		public int GetVariablePrecision()
		{
			IVariableSettings variable = FirstDisplayVariable as IVariableSettings;
			// With no variables displayed, this falls back to precision 0.
			return variable != null ? variable.GetPrecision(this._preferences, null) : 0;
		}

		#endregion

		#region Method - OnAxesCommonSettingsChanged

		/// <summary>
		/// Called back from parent, to notify axis to update when shared settings change.
		/// </summary>
		/// <param name="e">Contains details about the change</param>
		public void OnAxesCommonSettingsChanged(LocalAxisEventArgs e)
		{
			OnAxisSettingsChanged(e.Action);
		}

		#endregion

		#region Method - SetRangeAsStacked

		/// <summary>
		/// Sets up the axis to be stacked with others.
		/// </summary>
		/// <param name="axisIndex">The axis index.</param>
		/// <param name="axisCount">The total axis count.</param>
		public void SetRangeAsStacked(int axisIndex, int axisCount)
		{
			if (Parent != null)
			{
				DoubleRange newScalingRange = _scaling.GetRangeForStacking(axisIndex, axisCount);

				// An invalid stacking range leaves the current scaling untouched.
				if (newScalingRange.Valid)
				{
					// A new scaling is built and assigned through ScalingProperties instead of
					// changing _scaling in place, so the property setter applies the change.
					AxisScaling newAxisScaling = new AxisScaling(_scaling);

					newAxisScaling.IsManualScale = true;
					newAxisScaling.ManualRange = newScalingRange;

					ScalingProperties = new AxisScalingProperties(newAxisScaling,
						new TickCalculation(TickMarkCalculation, Parent, newAxisScaling));
				}
			}
		}

		#endregion

		#region Methods - Contains and Find methods to check against displayed variables

		/// <summary>
		/// Determines if this axis contains the specified variable
		/// </summary>
		/// <param name="variableId">The variableId</param>
		/// <returns>true if present, false otherwise</returns>
		public bool ContainsVariable(Guid variableId)
		{
			if (Horizontal)
			{
				// A horizontal axis also matches the variable at index 0 from the override list.
				// That variable can come from an expanded variable list and be missing from the
				// displayed ids.
				IVariableDisplay var = GetDisplayedVariableWithOverride(0);
				if ((var != null) && (var.Id == variableId))
				{
					return true;
				}
			}
			return _displayedVariables.Contains(variableId);
		}

		/// <summary>
		/// Determines if this axis contains the specified variable and
		/// returns the variable
		/// </summary>
		/// <param name="variableId">The variableId</param>
		/// <returns>the variable if present, null otherwise</returns>
		public IVariableDisplay FindVariable(Guid variableId)
		{
			if (Horizontal)
			{
				IVariableDisplay var = GetDisplayedVariableWithOverride(0);
				if ((var != null) && (var.Id == variableId))
				{
					return var;
				}
			}
			return _displayedVariables.Find(variableId);
		}

		#endregion

		#region Methods - Axis Scaling methods

		/// <summary>
		/// Creates a shallow copy of the axis scaling system.
		/// </summary>
		/// <returns>The shallow copy of the axis scaling system.</returns>
		public AxisScaling ShallowCopyAxisScaling()
		{
			CheckParameter.ForNull(this._scaling, null);
			return new AxisScaling(this, this._scaling);
		}

		/// <summary>
		/// Creates a shallow copy of the axis scaling system.
		/// </summary>
		/// <returns>The shallow copy of the axis scaling system.</returns>
		/// <param name="source">The scaling to take from when creating the new copy.</param>
		public AxisScaling ShallowCopyAxisScaling(AxisScaling source)
		{
			CheckParameter.ForNull(source, null);
			return new AxisScaling(this, source);
		}


		/// <summary>
		/// Copies the alternative scaling to this axis.  No error is thrown if not copied.
		/// </summary>
		/// <param name="axis">The axis to take the new scaling from.</param>
		public void CopyAlternativeScaling(AxisDefinition axis)
		{
			if (axis.AlternativeScaling != null && axis.AlternativeScaling.ScaleCalculated)
			{
				lock (ScalingKey)
				{
					// A copy of the alternative scaling is taken under the scaling lock, so
					// readers never see a partly replaced scaling. It is copied only once it has
					// been calculated.
					this._scaling = new AxisScaling(axis._alternativeScaling);
				}
			}
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether all parts of the axis are sized.
		/// </summary>
		[Browsable(false)]
		public bool SizeAllParts
		{
			get;
			set;
		}

		#endregion


		#region Method - Static Methods

		/// <summary>
		/// Wraps a label offset into the span of one linear tick interval so tick labels keep their
		/// phase while the range scrolls. The interval must be non-zero; with zero the division
		/// yields infinity or NaN.
		/// </summary>
		internal static double FixLabelOffset(double labelOffset, double linearTickInterval)
		{
			if (labelOffset < 0.0)
			{
				// A negative offset is shifted up by whole tick intervals past zero, then one
				// more, so it lands in the range 0..interval. Example: offset -2.5, interval 1
				// gives busNumber 2 and result (2+1)*1 - 2.5 = 0.5.
				int busNumber = -(int) (labelOffset / linearTickInterval);
				labelOffset = (busNumber + 1) * linearTickInterval + labelOffset;
			}
			else if (labelOffset > linearTickInterval)
			{
				// An offset above one interval is reduced by whole intervals. Example: offset
				// 3.25, interval 1 gives 0.25. An offset exactly equal to the interval is left
				// unchanged.
				labelOffset -= Math.Truncate(labelOffset / linearTickInterval) * linearTickInterval;
			}

			// Clamps any result that is still negative after wrapping to zero.
			if (labelOffset < 0.0)
			{
				labelOffset = 0.0;
			}
			return labelOffset;
		}

		#endregion

		#region Methods - Commands


		/// <summary>
		/// Loads the Grid MementoObject from the memento stream.
		/// </summary>
		/// <param name="memoryStream">The stream to load the memento from.</param>
		internal void LoadGridMemento(MemoryStream memoryStream)
		{
			GraphCommand.LoadMemento(memoryStream, this._grid, null); //no need to get the next memento
			// The grid presentation is recalculated before the redraw, so the restored settings
			// are the ones drawn.
			this.MatchAllGridPresentationToThis(); //force calc
			if (Parent != null)
			{
				Parent.Invalidate(ForceUpdate.No);
			}
		}

		/// <summary>
		/// Loads the Tick MementoObject from the memento stream.
		/// </summary>
		/// <param name="memoryStream">The stream to load the memento from.</param>
		internal void LoadTickSettingsMemento(MemoryStream memoryStream)
		{
			if (!AlreadyDisposed)
			{
				GraphCommand.LoadMemento(memoryStream,
					this._tickMarkPresentation,
					null); //no need to get the next memento

				if (Parent != null)
				{
					Parent.Invalidate(ForceUpdate.No);
				}
			}
		}


		/// <summary>
		/// Loads the displayed variables from the memento stream.
		/// </summary>
		/// <param name="memoryStream">The stream to load the memento from.</param>
		internal void LoadVariablesMemento(MemoryStream memoryStream)
		{
			AxisVariablesWrapper variablesWrapper = new AxisVariablesWrapper(this, null);

			GraphCommand.LoadMemento(memoryStream,
				variablesWrapper,
				null); //no need to get the next memento

			// The displayed variables are replaced by the ids from the memento. Only the ids are
			// kept, not the wrapper objects.
			this._displayedVariables.Set(variablesWrapper.DisplayedVariables.Ids);
		}

		/// <summary>
		/// Loads the scaling settings from the memento stream.
		/// </summary>
		/// <param name="memoryStream">The stream to load the memento from.</param>
		internal void LoadScalingMemento(MemoryStream memoryStream)
		{
			if (!AlreadyDisposed)
			{
				GraphCommand.LoadMemento(memoryStream, this._scaling, null); //no need to get the next memento
			}
		}

		/// <summary>
		/// Loads the tick calculation settings from the memento stream.
		/// </summary>
		/// <param name="memoryStream">The stream to load the memento from.</param>
		internal void LoadTickCalculationMemento(MemoryStream memoryStream)
		{
			if (!AlreadyDisposed)
			{
				GraphCommand.LoadMemento(memoryStream,
					this._tickMarkCalculation,
					null); //no need to get the next memento
			}
		}

		#endregion


		#region Methods - Zooming

		/// <summary>
		/// Gets the axis scaling to zoom into the specified value range
		/// </summary>
		/// <param name="valueRange">The value range.</param>
		/// <param name="exactScaling">if set to <c>true</c> the specified scaling (initially used for range tool).</param>
		/// <returns>The new axis scaling</returns>
		internal AxisScaling CalculateZoomRange(DoubleRange valueRange, bool exactScaling)
		{
			if (!AlreadyDisposed && ScaleCalculated)
			{
				// A log scale always asks for the exact requested range, because rounding the
				// limits to tick values would change the view by whole decades.
				bool exactScale = (exactScaling || LogScale); //if log scale, then need to get the exact range requested
				return this._scaling.CalculateZoomRange(valueRange, exactScale);
			}
			else
				return null;
		}

		/// <summary>
		/// Gets the axis scaling to zoom into the specified value range, whilst keeping the tick spacing the same
		/// </summary>
		/// <param name="valueRange">The value range that we want to zoom into.</param>
		/// <param name="exactScaling">if set to <c>true</c> the specified scaling (initially used for range tool).</param>
		/// <returns>The new axis scaling</returns>
		internal AxisScaling CalculateZoomRangeOriginalTickInterval(DoubleRange valueRange, bool exactScaling)
		{
			if (!AlreadyDisposed && ScaleCalculated)
			{
				return this._scaling.CalculateZoomRangeOriginalTickInterval(valueRange, exactScaling);
			}
			else
				return null;
		}

		/// <summary>
		/// Gets the axis scaling to zoom out one level.
		/// </summary>
		/// <returns>The new axis scaling</returns>
		internal AxisScaling CalculateZoomOutRange()
		{
			if (!AlreadyDisposed && ScaleCalculated)
			{
				return this._scaling.CalculateZoomOutRange();
			}
			else
				return null;
		}

		/// <summary>
		/// Gets the axis scaling to zoom in one level
		/// </summary>
		/// <returns>The new axis scaling</returns>
		internal AxisScaling CalculateZoomInRange()
		{
			if (!AlreadyDisposed && ScaleCalculated)
			{
				return this._scaling.CalculateZoomInRange();
			}
			else
				return null;
		}

		/// <summary>
		/// Applies the axes new scaling.
		/// </summary>
		/// <param name="newAxisScaling">The new axis scaling.</param>
		internal void Zoom(AxisScaling newAxisScaling)
		{
			Zoom(newAxisScaling, 0.0);
		}

		/// <summary>
		/// Applies the axes new scaling, and the labelOffset needed to move it to the correct location
		/// </summary>
		/// <param name="newAxisScaling">The new axis scaling.</param>
		/// <param name="labelOffset">The new label offset</param>
		internal void Zoom(AxisScaling newAxisScaling, double labelOffset)
		{
			if (!AlreadyDisposed)
			{
				CheckParameter.ForNull(newAxisScaling, "newAxisScaling");
				// The linear tick settings are captured only on the first zoom, so that nested
				// zooms still restore to the settings from before any zoom.
				if (!InitialLinearSettingsStored)
				{
					InitialLinearTickIntervalCountSpecified = TickMarkCalculation.LinearTickIntervalCountSpecified;
					InitialLinearTickIntervalCount = TickMarkCalculation.LinearTickIntervalCount;
					InitialLinearTickInterval = TickMarkCalculation.LinearTickInterval;
					InitialLinearSubTickIntervalCount = TickMarkCalculation.LinearSubTickIntervalCount;
					InitialLinearSubTickInterval = TickMarkCalculation.LinearSubTickInterval;
					InitialLinearSettingsStored = true;
				}
				this._scaling.Zoom(newAxisScaling);
				this._tickMarkCalculation.LabelOffset = labelOffset;
				Zoomed = true;
			}
		}

		/// <summary>
		/// Clears the zoom and restores initial axis scaling for all axis if necessary.
		/// </summary>
		internal void ClearZoom()
		{
			if (Zoomed)
			{
				if (InitialLinearSettingsStored)
				{
          // Puts back the tick settings captured by the first Zoom. The stored flag is then
          // cleared, so the next Zoom captures fresh values.
          TickMarkCalculation.LinearTickIntervalCountSpecified = InitialLinearTickIntervalCountSpecified;
					TickMarkCalculation.LinearTickIntervalCount = InitialLinearTickIntervalCount;
					TickMarkCalculation.LinearTickInterval = InitialLinearTickInterval;
					TickMarkCalculation.LinearSubTickIntervalCount = InitialLinearSubTickIntervalCount;
					TickMarkCalculation.LinearSubTickInterval = InitialLinearSubTickInterval;
				}
				InitialLinearSettingsStored = false;
				Zoomed = false;
			}
		}

		/// <summary>
		/// Offsets the manual range
		/// Note: This used to be as documented below, but it was too restrictive.
		/// The positions used on scrolling should be the same as used for plotting
		/// Offsets the manual range, while keeping constant the number of tick marks mapped on the drwing area.
		/// Restricts the manual range for log scales to avoid crossing the bounds and simplify the twiking
		/// </summary>
		/// <param name="newRange">New range.</param>
		/// <returns></returns>
		internal double OffsetManualRange(DoubleRange newRange)
		{
			if (!AlreadyDisposed)
			{
				// Events are suppressed while the range is moved, so that intermediate changes do
				// not each raise a notification. The previous flag is restored in the finally
				// block, so nested calls keep the outer caller's state.
				bool storedEnableEvents = _disableEvents;
				try
				{
					_disableEvents = true;
					this._scaling.IsManualScale = true;
					// The pixel position of the old minimum is captured before the range moves, so
					// the method can return how far the plot shifted on screen.
					double oldZero = DisplayValueToDisplayPositionNoConvert(this._scaling.MinManualRange);
					double newZero;

					DoubleRange temp = newRange;

					if (!LogScale)
					{
						// Infinite limits are replaced by the largest finite doubles so the
						// position and offset arithmetic below stays finite.
						if (double.IsNegativeInfinity(newRange.Min))
						{
							temp.Min = double.MinValue;
						}
						if (double.IsPositiveInfinity(newRange.Max))
						{
							temp.Max = double.MaxValue;
						}
						newZero = ScaleValueToPositionNoConvert(temp.Min);
						// The label offset moves by the same amount the minimum moved, so tick
						// labels scroll with the data instead of snapping to new tick positions.
						double labelOffset = TickMarkCalculation.LabelOffset + (this._scaling.MinManualRange - temp.Min);
						labelOffset = FixLabelOffset(labelOffset, TickMarkCalculation.LinearTickInterval);
						TickMarkCalculation.LabelOffset = labelOffset;
					}
					else
					{
						// On a log scale the window keeps its width but is slid back inside
						// MinLogRange..MaxLogRange. Only one bound is enforced: when the minimum
						// is below the lower limit, the maximum is not checked again.
						if (newRange.Min < MinLogRange)
						{
							temp = new DoubleRange(MinLogRange, MinLogRange + newRange.Range);
						}
						else if (newRange.Max > MaxLogRange)
						{
							temp = new DoubleRange(MaxLogRange - newRange.Range, MaxLogRange);
						}

						newZero = ScaleValueToPositionNoConvert(temp.Min);
					}
					this._scaling.OffsetManualRange(temp);
					// Returns the screen shift in position units: the new minimum's position minus
					// the old one. It is 0 when the axis is disposed.
					return newZero - oldZero;
				}
				finally
				{
					_disableEvents = storedEnableEvents;
				}
			}
			else
				return 0.0;
		}

		/// <summary>
		/// Offsets the manual range by the specified number of pixels.
		/// </summary>
		/// <param name="displayValueOffset">The number of pixels to offset by.</param>
		/// <returns></returns>
		internal double OffsetManualRange(double displayValueOffset)
		{
			if (!AlreadyDisposed)
			{
				this._scaling.IsManualScale = true;

				// On a log scale the pixel offset is added in log space, which keeps the visible
				// decade span constant. On a linear scale it is added to the raw bounds.
				return OffsetManualRange(LogScale ?
					new DoubleRange(Log(this._scaling.MinManualRange) + displayValueOffset, Log(this._scaling.MaxManualRange) + displayValueOffset) :
					new DoubleRange(this._scaling.MinManualRange + displayValueOffset, this._scaling.MaxManualRange + displayValueOffset));
			}
			else
				return 0.0;
		}

		#endregion

		#region Methods - Tooltip helper routines

		/// <summary>
		/// Formats the values.
		/// </summary>
		/// <param name="position">The position.</param>
		/// <returns></returns>
		internal string FormatValue(int position)
		{
			if (!AlreadyDisposed)
			{
				// The position is converted to a display value already in display units, so the
				// value is formatted without a further unit conversion.
				double value = DisplayPositionToDisplayValue(position, AxisValueType.ActualValue);
				VariableWrapper variableDisplay = this.VariableForDisplay;
				if (variableDisplay != null)
				{
					string formatted = variableDisplay.Variable.FormatWithoutConvert(value,
						variableDisplay.Preferences, variableDisplay.VariableOverrides, false, 0, false);
					// Units are left off normalized scales, because the value shown there is not
					// in the variable's units.
					if (!this._scaling.NormalizedScale)
					{
						string units = variableDisplay.Variable.GetCurrentUnits(
							variableDisplay.Preferences,
							variableDisplay.VariableOverrides);
						if (units.Length > 0)
						{
							return formatted + " " + units;
						}
						else
							return formatted;
					}
					else
						return formatted;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Called when the selection state has changed.
		/// </summary>
		protected override void OnSelectionStateChanged()
		{
			ClearCache();
		}

		#endregion

		#region Method - Dispose methods

		/// <summary>
		/// Release any resources prior to garbage collection
		/// </summary>
		/// <param name="isDisposing">True when called from Dispose, false when running as the
		/// finalizer thread.</param>
		protected override void Dispose(bool isDisposing)
		{
			if (this.AlreadyDisposed)
			{
				return;
			}

			if (isDisposing)
			{
				DisconnectEvents();
				this.AlreadyDisposed = true;

				// The scaling is released under ScalingKey, which is the same lock
				// CopyAlternativeScaling uses when replacing it.
				lock (this.ScalingKey)
				{
					if (this._scaling != null)
					{
						this._scaling.ResetScaling();
						this._scaling = null;
					}
				}

				if (this._alternativeScaling != null)
				{
					this._alternativeScaling.ResetScaling();
					this._alternativeScaling = null;
				}

				if (this._displayedVariables != null)
				{
					this._displayedVariables.Dispose();
				}
				ClearVariablesWithOverride();
				this._availableVariables = null;
				this._tickMarkPresentation = null;
				this._tickMarkCalculation = null;

				if (this._axisDisplay != null)
				{
					this._axisDisplay.Dispose();
					this._axisDisplay = null;
				}
			}

			// The base call runs even on the finalizer path, where managed members are left
			// untouched.
			base.Dispose(isDisposing); //this will remove the reference from the parent.
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Checks if NumberFormat contains a valid value.
		/// Throws a Property Exception if not.
		/// </summary>
		/// <param name="value">Value to check.</param>
		private void CheckNumberFormat(DoubleFormat value)
		{
			// Only the listed formats are accepted. Any other enum value, including an undefined
			// cast integer, is rejected.
			if (!(value == DoubleFormat.Normal ||
					value == DoubleFormat.Scientific ||
					value == DoubleFormat.Engineering ||
					value == DoubleFormat.NormalNoSpace ||
					value == DoubleFormat.ScientificNoSpace ||
					value == DoubleFormat.EngineeringNoSpace ||
					value == DoubleFormat.Auto ||
					value == DoubleFormat.AutoNoSpace ||
					value == DoubleFormat.Eformat ||
					value == DoubleFormat.EformatNoSpace ||
					value == DoubleFormat.General ||
					value == DoubleFormat.GeneralNoSpace))
			{
			throw new PropertyValueOutOfRangeException("OveriddenFormat", value,
				CommonGraphProperties.DoubleFormatInvalidValue,
				CommonGraphProperties.Axis_ObjectTitle);
			}
		}

		private void CheckNumberFormat(DoubleFormatForDisplay value)
		{
			if (!(value == DoubleFormatForDisplay.Short ||
				value == DoubleFormatForDisplay.Scientific ||
				value == DoubleFormatForDisplay.Engineering ||
				value == DoubleFormatForDisplay.ShortNoSpace ||
				value == DoubleFormatForDisplay.ShortStandard ||
				value == DoubleFormatForDisplay.ScientificNoSpace ||
				value == DoubleFormatForDisplay.EngineeringNoSpace ||
				value == DoubleFormatForDisplay.Auto ||
				value == DoubleFormatForDisplay.AutoNoSpace ||
				value == DoubleFormatForDisplay.E ||
				value == DoubleFormatForDisplay.ENoSpace))
			{
				throw new PropertyValueOutOfRangeException("OveriddenFormat", value,
					CommonGraphProperties.DoubleFormatInvalidValue,
					CommonGraphProperties.Axis_ObjectTitle);
			}
		}

		private void CheckPrecision(int value, int minValue, [Localizable(false)] string name)
		{
			// Precision must lie in minValue..15. The upper limit 15 matches the significant
			// decimal digits a double holds.
			if (value < minValue || value > 15)
			{
				string errorMessage = string.Format(
					CultureInfo.CurrentCulture, CommonGraphProperties.AxisPrecision_OutOfRange,
					minValue, 15);
				throw new PropertyValueOutOfRangeException(name, value, errorMessage,
					CommonGraphProperties.Axis_ObjectTitle);
			}
		}

		private void ClearVariablesWithOverride()
		{
			if (this._variablesWithOverride != null)
			{
				foreach (IVariableWithOverride i in this._variablesWithOverride)
				{
					// Only concrete VariableWithOverride entries are disposed. Other
					// implementations are simply dropped from the list.
					VariableWithOverride iDispose = i as VariableWithOverride;
					if (iDispose != null)
					{
						iDispose.Dispose();
					}
				}
				this._variablesWithOverride.Clear();
			}
		}

		private void MakeVariableOverride()
		{
			if (this._displayedVariables != null && this._displayedVariables.Count > 0 &&
				   Parent != null && Parent.ParentControl != null)
			{
				ClearVariablesWithOverride();

				for (int i = 0; i < this._displayedVariables.Count; i++)
				{
					IVariableDisplay currentVariable = this._displayedVariables[i];
					// A variable list on the first horizontal axis is expanded into its member
					// variables by the dual-axis path, and no other displayed variable is
					// processed after it.
					if (currentVariable.IsVariableList && i == 0 && Horizontal && Index == 0)
					{
						MakeVariableOverridesDualAxis(currentVariable);
						break;
					}

					VariableWithOverride variableWithOverride = new VariableWithOverride(this._displayedVariables[i] as VariableWithOverride);

					CheckParameter.ForNull(variableWithOverride, "variableWithOverride");

					//the units of all variables must all be the same to allow unit overrides
					bool canOverrideUnits = false;
					if (i == 0)
					{
						canOverrideUnits = true;
					}
					else if (this._displayedVariables[0].GetCurrentUnits(this._preferences, null) ==
						this._displayedVariables[i].GetCurrentUnits(this._preferences, null))
					{
						canOverrideUnits = true;
					}

					if ((this.IsUnitsOverridden || this.IsTickDisplayOverridden) ||
						this.IsPrecisionOverridden)
					{
						Variable overriddenVariable = variableWithOverride.Variable as Variable;
						CheckParameter.ForNull(overriddenVariable, null);

						if (overriddenVariable != null)
						{
							AddOverridesToVariable(overriddenVariable, variableWithOverride, canOverrideUnits);
						}
					}
					else
					{
						// With no override flags set, any earlier axis override is cleared
						// explicitly.
						variableWithOverride.SetOverride(VariableOverrideType.Local, null);
					}

					this._variablesWithOverride.Add(variableWithOverride);
				}
			}
			else
			{
				ClearVariablesWithOverride();
			}
		}

		private void AddOverridesToVariable(Variable overriddenVariable, VariableWithOverride variableWithOverride,
			bool canOverrideUnits)
		{
			bool overrideFound = false;
			VariableOverride variableOverride = new VariableOverride();

			if (this.IsUnitsOverridden && canOverrideUnits && this._overriddenUnits != null)
			{
				//check to see if the preference results in a valid unit found
				bool validOverride = true;

				ReadOnlyCollection<ConverterData> converters = overriddenVariable.UnitType.Converters;
				if (converters != null && converters.Count > 0)
				{
					for (int i = 0; i < converters.Count; i++)
					{
						ConverterData specificConverter = converters[i];
						// A preference index at or above any converter's MaximumIndex has no
						// matching unit, so the whole unit override is rejected.
						if (specificConverter.Converter != null &&
							this._overriddenUnits.Preference >= specificConverter.Converter.MaximumIndex)
						{
							validOverride = false;
							break;
						}
					}
				}
				else
				{
					// A unit type without converters cannot be overridden.
					validOverride = false;
				}

				if (validOverride)
				{
					ValueSettings values;
					if (!overriddenVariable.UnitType.MatchingUnits(this._overriddenUnits.Units, out values))
					{
						validOverride = false;
					}
				}

				if (validOverride)
				{
					//if the preference matches an item in a list, then we need to also set the subindex of that item in the range
					//used to see if something overrides for CO2 - it has listed set for units in its ranges.
					variableOverride.AddSetting(
						OverrideSetting.Units,
						new VariablePreferences(),
						this._overriddenUnits.Units);
					variableOverride.AddSetting(
						OverrideSetting.UnitsIndex,
						new VariablePreferences(),
						this._overriddenUnits.Preference);
					// Each multiplier type is stored under consecutive setting ids starting at
					// OverrideSetting.UnitsMultiplier. The order in MultiplierTypes therefore sets which id
					// each value takes.
					for (int i = 0; i < this._overriddenUnits.MultiplierTypes.Length; i++)
					{
						variableOverride.AddSetting((OverrideSetting)(OverrideSetting.UnitsMultiplier + i),
							(int)this._overriddenUnits.MultiplierTypes[i]);
					}
					overrideFound = true;
				}
				else
				{
					// An invalid unit override is reported once and then discarded by nulling
					// _overriddenUnits, so later rebuilds do not report it again.
					string msg = string.Format(CommonGraphProperties.InvalidUnitsOverrideFound,
						AxisName, this._overriddenUnits.Units, this._overriddenUnits.Preference);
					MainAppNotify.NotifyNoDialog(NotifyLevel.Critical,
						(ushort)NotifyMsg.InvalidUnitOverrideFound, msg, null, false);
					this._overriddenUnits = null;
				}
			}

			if (this.IsTickDisplayOverridden)
			{
				variableOverride.AddSetting(OverrideSetting.OutputStyle,
					new VariablePreferences(), (int)this.TickDisplayNumberFormat);
				overrideFound = true;
			}

			if (this.IsPrecisionOverridden)
			{
				variableOverride.AddSetting(OverrideSetting.Precision,
					new VariablePreferences(), this.TickDisplayPrecision);
				overrideFound = true;
			}

			// The override is attached only when at least one setting was added, so a variable
			// never carries an empty axis override.
			if (overrideFound)
			{
				variableWithOverride.SetOverride(VariableOverrideType.Local, variableOverride);
			}
		}

		private void MakeVariableOverridesDualAxis(IVariableDisplay axisVariable)
		{
			List<Guid> mvardisplayList = axisVariable.GetVariableIds();
			bool firstVariable = true;
			foreach (Guid mvardisplay in mvardisplayList)
			{
				// Ids that do not resolve to a VariableWithOverride are skipped, and firstVariable
				// stays set until one resolves.
				VariableWithOverride variableWithOverride = Parent.GetVariable(mvardisplay) as VariableWithOverride;

				if (variableWithOverride != null)
				{
					VariableWithOverride newVariable = new VariableWithOverride(variableWithOverride);
					// Only the first variable of the list takes the axis overrides. Later members
					// get no override, except temperature, which is fixed at one decimal place.
					if (firstVariable)
					{
						Variable overriddenVariable = variableWithOverride.Variable as Variable;
						CheckParameter.ForNull(overriddenVariable, null);
						if (overriddenVariable != null)
						{
							AddOverridesToVariable(overriddenVariable, newVariable, true);
						}
						else
						{
							newVariable.SetOverride(VariableOverrideType.Local, null);
						}
					}
					else
					{
						if (mvardisplay == VariableConstants.Temperature)
						{
							Variable overriddenVariable = newVariable.Variable as Variable;
							if (overriddenVariable != null)
							{
								VariableOverride variableOverride = new VariableOverride();
								variableOverride.AddSetting(OverrideSetting.Precision,
									new VariablePreferences(), 1);
								newVariable.SetOverride(VariableOverrideType.Local, variableOverride);
							}
						}
						else
						{
							newVariable.SetOverride(VariableOverrideType.Local, null);
						}
					}

					this._variablesWithOverride.Add(newVariable);
					firstVariable = false;
				}
			}
		}

		private void CompleteScaleTypeChange(AxisCommand command)
		{
			// The memento is stored before rescaling, so the command records the state right after
			// the scale type change. Listeners are notified only after the rescale.
			command.StoreMementoNew(this, null);
			ForceRescale();

			//trigger GraphScale event to notify that it is changed
			if (this.Parent != null && !_disableEvents)
			{
				this.Parent.OnAxisSettingsChanged(this, GraphPartsToStore.AxisScaling);
			}
			OnPropertiesChanged();
			OnScaleTypeChanged();
		}

		/// <summary>
		/// Iterates through the curves to access the cache for the point count for this axis needed to force scaling of the axis
		/// </summary>
		private void RememberPointCounts()
		{
			if (Parent != null && Parent.Curves != null)
			{
				GraphCurvesCollection curves = Parent.Curves as GraphCurvesCollection;
				if (curves != null)
				{
					foreach (IGraphResultsMatrix matrix in curves)
					{
						for (int i = 0; i < this._displayedVariables.Count; i++)
						{
							IVariableDisplay variableDisplay = GetDisplayedVariableWithOverride(i);
							if (variableDisplay != null)
							{
								int symbolIndex;
								if (matrix.ContainsVariable(variableDisplay.Id, out symbolIndex))
								{
									GraphResultsMatrix graphMatrix = matrix as GraphResultsMatrix;
									if (graphMatrix != null)
									{
										graphMatrix.Cache.RememberScaleRangePointCount();
									}
									// Each matrix is asked to remember its point count at most
									// once, for the first displayed variable it contains.
									break;
								}
							}
						}
					}
				}
			}
		}

		#region Events Handling

		private void ConnectEvents()
		{
			this._tickMarkCalculation.SettingsChanged += AxisSettingsChanged;
			//Need this for Axis to update
			this._tickMarkPresentation.SettingsChanged += TickPresentationSettingsChanged;
			this._scaling.SettingsChanged += AxisSettingsChanged;
			this._grid.SettingsChanged += AxisSettingsChanged;
			this._line.SettingsChanged += AxisSettingsChanged;
			this._scaling.ManualRangeChanged += ScalingManualRangeChanged;
		}

		private void ScalingManualRangeChanged(object sender, EventArgs e)
		{
			if (Parent != null)
			{
				Parent.OnManualRangeChanged(this);
			}
		}

		private void DisconnectEvents()
		{
			this._tickMarkCalculation.SettingsChanged -= AxisSettingsChanged;
			this._tickMarkPresentation.SettingsChanged -= TickPresentationSettingsChanged;
			this._scaling.SettingsChanged -= AxisSettingsChanged;
			this._grid.SettingsChanged -= AxisSettingsChanged;
			this._line.SettingsChanged -= AxisSettingsChanged;
			this._scaling.ManualRangeChanged -= ScalingManualRangeChanged;
		}

		private bool SizeChanged()
		{
			// Reports no change when nothing is displayed or the scale cannot be calculated,
			// because the size cannot be measured then.
			if (!AnyVariablesDisplayed || (CalculateScaleIfRequired().Item1 == false))
			{
				return false;
			}
			else if ((this.AxisDisplay != null) && (Parent != null) && (Parent.ParentControl != null))
			{
				bool changed;
				using (Graphics graphics = Parent.ParentControl.CreateGraphics())
				{
					AxisSizes sizes = this.AxisDisplay.GetSize(graphics, Parent.GraphRectangle,
						Parent.ParentControl.WhatToDraw);
					if (this.Horizontal)
					{
						// A horizontal axis grows in height and a vertical axis grows in width, so
						// only that dimension is compared.
						changed = !FloatRange.AreValuesEqual(sizes.AxisSize.Height, this.DisplayObject.Location.Height);
					}
					else
					{
						changed = !FloatRange.AreValuesEqual(sizes.AxisSize.Width, this.DisplayObject.Location.Width);
					}
				}
				return changed;
			}
			return false;
		}

		#endregion

		private string AddAbsolute(string text)
		{
			CheckParameter.ForNull(text, null);

			// On an absolute scale the text is wrapped in bars, as in |5.0|. Empty text is never
			// wrapped.
			if (text.Length > 0 && AbsoluteScale)
			{
				return "|" + text + "|";
			}
			else
				return text;
		}

		#endregion
	}
}
