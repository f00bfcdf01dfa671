/*
 * Axis members for file writing, menu commands, resetting and applying defaults, and interactive
 * zoom, scroll and pan of an axis's scaling. FastWriteContent writes the axis's sub-objects into
 * the writer in a fixed order, and which groups it writes depends on the parts requested in the
 * context. The menu methods pair up: IsCommandSupported and TweakMenuItem report and update item
 * state, and HandleCommand and SelectedItemChanged carry out the command. Interactive scaling
 * relies on call order: OnManualScaleBegin stores the starting cached min, range and label style,
 * which OnScroll, OnRelativeRangeChange and OnManualScaleEnd then read. Scale-type setters record
 * an undo memento through StartChangeAxisSettings before they change _scaling.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.PropertyHandling;
using CalroVex.CommonComponents.Graph.SciTech.UI.Plots;
using CalroVex.CommonComponents.Graph.Text;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.Variables.Graph;
using Fields = CalroVex.Common.LegacyTriFileFormat.Fields;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Immutable2;
using CalroVex.Common.GraphAxisConvert;
using static CalroVex.CommonComponents.General.DoubleFormatter;
using CalroVex.Utils;
using CalroVex.Utils.PropertyHandling;
using CalroVex.CommonComponents.Graph.Properties;

namespace CalroVex.CommonComponents.Graph.Axis
{
	public partial class AxisDefinition : GraphBaseObject,
		IAxis
	{
		#region ComponentModel Methods
		/// <summary>
		/// Writes the axis into the writer, and the order of the writes must stay as it is because
		/// legacy-only values are interleaved with the fields. A null context means every part is
		/// stored. A non-null context must be a boxed GraphPartsToStore, because the unboxing cast
		/// fails on any other type.
		/// </summary>
		private void FastWriteContent(IWriter writer, EntityId entityId, object context)
		{
			if (!AlreadyDisposed)
			{
				GraphPartsToStore what = GraphPartsToStore.All;
				if (context != null)
				{
					what = (GraphPartsToStore)context;
				}

				//We store the old 'SizeFlags' bitfield as a number versus bit fields.
				writer.WriteLegacyFormatOnly((int)what);

				// Presentation groups are written when any Presentation bit is set. Displayed
				// variables are written only when all of their bits are set.
				if ((what & GraphPartsToStore.Presentation) != GraphPartsToStore.None)
				{
					// Legacy-only marker written ahead of the presentation group.
					writer.WriteLegacyFormatOnly(true);
					//Store the axis line.
					EntityId? axisLineEntity = _line.Write(writer, context);
					writer.WriteField(entityId, Fields.AxisLine, axisLineEntity);

					//Store the axis color.
					EntityId? axisColorEntity = _color.Write(writer, context);
					writer.WriteField(entityId, Fields.ColorEntity, axisColorEntity);

					//Save tick marks.
					_tickMarkPresentation.MajorTickFont = AxesCommonSettings.MajorTickFont;
					_tickMarkPresentation.MinorTickFontSize = AxesCommonSettings.MinorTickFontSize;
					EntityId? tickMarksEntity = _tickMarkPresentation.Write(writer, context);
					writer.WriteField(entityId, Fields.TickPresentation, tickMarksEntity);

					//Legacy TickMarkSettings entity serialization.
					writer.WriteLegacyFormatOnly(string.Empty);

					//Add the 'tick mark styles' group.
					//Save the tick mark styles.
					EntityId? tickMarkStylesEntity = _tickMarkCalculation.Write(writer, context);
					writer.WriteField(entityId, Fields.TickCalculation, tickMarkStylesEntity);
				}

				//Save the scaling data for the axis.
				EntityId? axisScalingEntity = _scaling.Write(writer, context);
				writer.WriteField(entityId, Fields.AxisScaling, axisScalingEntity);

				if ((what & GraphPartsToStore.Presentation) != GraphPartsToStore.None)
				{
					writer.WriteEnumField(entityId, Fields.AxisLinePosition, typeof(AxisLinePosition),
						typeof(CalroVex.Common.LegacyTriFileFormat.AxisLinePosition), (int)_linePosition);

					// The label is built fresh from the current text and the shared label font. It
					// is not held as a field.
					AxisLabel axisLabel = new AxisLabel { Text = this.AxisLabelText, Font = AxesCommonSettings.LabelFont };
					EntityId? axisLabelEntityId = axisLabel.Write(writer, context);
					writer.WriteField(entityId, Fields.AxisLabel, axisLabelEntityId);

					EntityId? gridEntity = _grid.Write(writer, context);
					writer.WriteField(entityId, Fields.GridSettings, gridEntity);
				}

				//Save the displayed variables...
				if ((what & GraphPartsToStore.DisplayedVariables) == GraphPartsToStore.DisplayedVariables)
				{
					SuperList.WriteGuids<IImmutableValueTypeList<Guid>>(
						writer, entityId, context, Fields.DisplayedVariableIds, _displayedVariables.Ids, 8197);
				}

				if ((what & GraphPartsToStore.Presentation) != GraphPartsToStore.None)
				{
					EntityId? labelColorEntity = _labelColor.Write(writer, context);
					writer.WriteField(entityId, Fields.LabelColor, labelColorEntity);

					EntityId? tickColorEntity = _tickColor.Write(writer, context);
					writer.WriteField(entityId, Fields.TickColor, tickColorEntity);

					EntityId? tickLabelColorEntity = _tickLabelColor.Write(writer, context);
					writer.WriteField(entityId, Fields.TickLabelColor, tickLabelColorEntity);

					writer.WriteEnumField(entityId, Fields.TickDisplayNumberFormat, typeof(DoubleFormat),
						typeof(CalroVex.Common.LegacyTriFileFormat.DoubleFormat), (int)_tickDisplayNumberFormat);

					writer.WriteField(entityId, Fields.TickDisplayPrecision,
						_tickDisplayPrecision);
					// The legacy-only flag tells a legacy reader whether the units block and
					// multiplier list follow.
					writer.WriteLegacyFormatOnly(IsUnitsOverridden);

					if (IsUnitsOverridden)
					{
						writer.WriteField(entityId, Fields.OverriddenUnits, _overriddenUnits.Units);
						writer.WriteField(entityId, Fields.OverriddenUnitsPreference,
							_overriddenUnits.Preference);

						MultiplierType[] multiplierTypes =
							_overriddenUnits.UnitSettings.MultiplierTypes;
						// The legacy format writes the count first. Each multiplier then becomes
						// its own entity with its type and index, and the axis entity links to it
						// through one MultiplierTypeEntity field per multiplier. With two
						// multipliers, entities A and B are written with positions 0 and 1, and
						// the axis gets two MultiplierTypeEntity fields.
						int numMultipliers = multiplierTypes.Length;
						writer.WriteLegacyFormatOnly(numMultipliers);
						for (int index = 0; index < numMultipliers; index++)
						{
							EntityId newGroupEntity = writer.GetNextEntityId();

							//Field kTypeField
							writer.WriteEnumField(newGroupEntity, Fields.MultiplierType, typeof(MultiplierType),
								typeof(CalroVex.Common.LegacyTriFileFormat.MultiplierType), (int)multiplierTypes[index]);

							//Field kPositionInParentField
							writer.WriteField(newGroupEntity, Fields.PositionInParent, index,
								TargetFormatFlags.NewFormat);

							writer.WriteField(entityId, Fields.MultiplierTypeEntity, newGroupEntity);
						}
					}
				}
			}
		}
		#endregion //ComponentModel Methods

		#region Menu Handling
		/// <summary>
		/// Claims the six axis commands itself and asks the base class only for the rest.
		/// </summary>
		public override bool IsCommandSupported(string command, IGraphSelectionCollection selection)
		{
			bool isCommandSupported = false;

			switch (command)
			{
				case GraphMenuCommands.GraphAxisLog:
				case GraphMenuCommands.GraphAxisAbsolute:
				case GraphMenuCommands.GraphAxisNormalize:
				case GraphMenuCommands.GraphAxisGrid:
				case GraphMenuCommands.GraphAxisTickMarkSettingsToAllAxes:
				case GraphMenuCommands.GraphAxisInvert:
				{
					isCommandSupported = true;
				}
				break;

				default:
					break;
			}

			if (!isCommandSupported)
			{
				isCommandSupported = base.IsCommandSupported(command, selection);
			}

			return isCommandSupported;
		}

		/// <summary>
		/// Sets the enabled and checked state of menu items for this axis, and passes any command
		/// not listed to the base class.
		/// </summary>
		public override bool TweakMenuItem(CalroVex.Utils.MenuItemWrapper mi, IGraphSelectionCollection selection)
		{
			bool handled = true;

			switch (mi.MenuCmd)
			{
				case GraphMenuCommands.GraphAxisLog:
				{
					mi.Enabled = true;
					mi.Checked = LogScale;
				}
				break;

				case GraphMenuCommands.GraphAxisAbsolute:
				{
					mi.Enabled = true;
					mi.Checked = AbsoluteScale;
				}
				break;

				case GraphMenuCommands.GraphAxisNormalize:
				{
					// Normalize is enabled only while no zoom is running. With no parent or zoom
					// handler the item is left unchanged, but it still counts as handled.
					if (Parent != null && Parent.ZoomHandler != null)
					{
						mi.Enabled = (!Parent.ZoomHandler.IsZooming);
						mi.Checked = NormalizedScale;
					}
				}
				break;

				case GraphMenuCommands.GraphAxisInvert:
				{
					mi.Enabled = true;
					mi.Checked = InvertedScale;
				}
				break;

				case GraphMenuCommands.GraphAxisTickMarkSettingsToAllAxes:
				{
					mi.Enabled = true;
				}
				break;

				case GraphMenuCommands.GraphAxisGrid:
				{
					mi.Enabled = true;
					mi.Checked = _grid.MajorGridLine;
				}
				break;

				// Font items act on the axis label when it is selected, and otherwise on all major
				// tick labels, which matches GetActiveFontSettings.
				case GraphMenuCommands.FontFamily:
				{
					FontHandler.TweakFontName(mi, this, Parent, true);
					mi.FeatureName = this.AxisDisplay.IsLabelSelected ?
						Resources.FontAxisLabel : Resources.FontAllMajorTickLabels;
					mi.Enabled = !IsInlineEditing;
				}
				break;

				case GraphMenuCommands.FontSize:
				{
					FontHandler.TweakFontSize(mi, this, true);
					mi.FeatureName = this.AxisDisplay.IsLabelSelected ?
						Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels;
					mi.Enabled = true;
				}
				break;

				case GraphMenuCommands.FontLarger:
				case GraphMenuCommands.FontSmaller:
				case GraphMenuCommands.FontFamilyItem:
				{
					mi.Enabled = true;
				}
				break;

				case GraphMenuCommands.FontFamilyItems:
				{
					FontHandler.TweakFontFamilyItems(mi, Parent);
					mi.Enabled = true;
				}
				break;

				case GraphMenuCommands.FontBold:
				{
					FontHandler.TweakFontStyle(mi, GetActiveFontSettings(), FontStyle.Bold,
						InlineEditSupport.GetToolTipTitle(mi,
							this.AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels));
				}
				break;

				case GraphMenuCommands.FontItalic:
				{
					FontHandler.TweakFontStyle(mi, GetActiveFontSettings(),
						FontStyle.Italic,
						InlineEditSupport.GetToolTipTitle(mi,
							this.AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels));
				}
				break;

				case GraphMenuCommands.FontUnderline:
				{
					FontHandler.TweakFontStyle(mi, GetActiveFontSettings(), FontStyle.Underline,
						InlineEditSupport.GetToolTipTitle(mi,
							this.AxisDisplay.IsLabelSelected ? Resources.FontSizeAxisLabel : Resources.FontSizeAllMajorTickLabels));
				}
				break;

				default:
				{
					handled = false;
				}
				break;
			}

			if (!handled)
			{
				handled = base.TweakMenuItem(mi, selection);
			}

			return handled;
		}

		/// <summary>
		/// Runs a menu command. The four scale commands share ChangeScaleType, which receives the
		/// command string to pick the scale type. FontSize is absent here because
		/// SelectedItemChanged handles it.
		/// </summary>
		public override bool HandleCommand(CalroVex.Utils.MenuItemWrapper mi, IGraphSelectionCollection selection)
		{
			bool handled = true;

			string menuCommand = mi.MenuCmd;
			switch (menuCommand)
			{
				case GraphMenuCommands.GraphAxisLog:
				case GraphMenuCommands.GraphAxisAbsolute:
				case GraphMenuCommands.GraphAxisNormalize:
				case GraphMenuCommands.GraphAxisInvert:
				{
					ChangeScaleType(menuCommand);
				}
				break;

				case GraphMenuCommands.GraphAxisGrid:
				{
					MajorGridLine = !MajorGridLine;
				}
				break;

				case GraphMenuCommands.GraphAxisTickMarkSettingsToAllAxes:
				{
					if (Parent != null)
					{
						// Copying tick settings goes through the parent collection, so on an axis
						// with no parent the command does nothing but is still reported as
						// handled.
						Parent.CopyTickMarkSettingsToAllAxes(this);
					}
				}
				break;

				case GraphMenuCommands.FontFamilyItem:
				{
					FontHandler.ChangeFontName(mi, this, false);
				}
				break;

				case GraphMenuCommands.FontLarger:
				{
					IncreaseFontSize();
				}
				break;
				case GraphMenuCommands.FontSmaller:
				{
					DecreaseFontSize();
				}
				break;

				case GraphMenuCommands.FontBold:
				{
					// Toggles one style bit on whichever font is active (label or major ticks) and
					// writes the result back.
					UpdateActiveFontSettings(FontHandler.ToggleStyle(GetActiveFontSettings(),
						FontStyle.Bold));
				}
				break;

				case GraphMenuCommands.FontItalic:
				{
					UpdateActiveFontSettings(FontHandler.ToggleStyle(GetActiveFontSettings(),
						FontStyle.Italic));
				}
				break;

				case GraphMenuCommands.FontUnderline:
				{
					UpdateActiveFontSettings(FontHandler.ToggleStyle(GetActiveFontSettings(),
						FontStyle.Underline));
				}
				break;

				default:
				{
					handled = base.HandleCommand(mi, selection);
				}
				break;
			}
			return handled;
		}

		/// <summary>
		/// Only the FontSize item is handled here. A null item or any other command returns false,
		/// and the base class is not consulted.
		/// </summary>
		public override bool SelectedItemChanged(CalroVex.Utils.MenuItemWrapper mi, IGraphSelectionCollection selection)
		{
			bool handled = false;
			if (mi != null)
			{
				switch (mi.MenuCmd)
				{
					case GraphMenuCommands.FontSize:
					{
						FontHandler.SelectedItemChangedFontSize(mi.ContainedClass, this);
						handled = true;
					}
					break;
				}
			}
			return handled;
		}

		#endregion // Menu Handling

		#region IResettable Members

		/// <summary>
		/// Resets between the before and after reset events, which share one event-args object. The
		/// base reset runs first, and then the axis fields go back to their defaults. Nothing
		/// happens once the axis is disposed.
		/// </summary>
		public override void ResetToDefaults()
		{
			if (!AlreadyDisposed)
			{
				GraphObjectResetEventArgs eventArgs = new GraphObjectResetEventArgs(this);
				OnBeforeResetToDefaults(eventArgs, GraphAction.AxisSettingsChanged, @"Axis_Reset");

				base.ResetToDefaults();

				Visible = true;
				_line = new AxisLine();

				_color = new TAColor(Color.Empty);
				_labelColor = new TAColor(Color.Black);
				_tickColor = new TAColor(Color.Black);
				_tickLabelColor = new TAColor(Color.Black);

				_tickMarkPresentation.ResetToDefaults();

				_tickDisplayNumberFormat = DoubleFormat.Auto;
				// A precision of -1 together with DoubleFormat.Auto is the default tick number
				// display.
				_tickDisplayPrecision = -1;
				_overriddenUnits = null;
				_labelOverride = null;

				_grid = new GridSettings();

				_zoomed = false;

				// Rebuilds the variable override after the units and label overrides have been
				// cleared.
				MakeVariableOverride();

				OnAfterResetToDefaults(eventArgs);
			}
		}
		#endregion //IResettable Members

		#region Axis manipulation commands

		/// <summary>
		/// Creates an undoable command and stores a memento of the axis before any change. The
		/// caller then makes the change and completes the command, as SetLogScale does.
		/// </summary>
		public AxisCommand StartChangeAxisSettings([Localizable(false)] string propertyName)
		{
			AxisCommand command = new AxisCommand(this,
				GraphAction.AxisSettingsChanged, GraphStringPool.Instance.GetUndoString(propertyName));
			command.StoreMementoPrevious(this);
			return command;
		}

		/// <summary>
		/// Same as StartChangeAxisSettings, except the memento is taken from the variables wrapper
		/// and the action is a variables change.
		/// </summary>
		public AxisCommand StartChangeVariables(AxisVariablesWrapper variablesWrapper,
			[Localizable(false)] string propertyName)
		{
			AxisCommand command = new AxisCommand(this,
				GraphAction.AxisVariablesChanged, GraphStringPool.Instance.GetUndoString(propertyName));
			command.StoreMementoPrevious(variablesWrapper);
			return command;
		}

		/// <summary>
		/// Keeps the line-at-value property read-only unless line-at-value display is turned on.
		/// </summary>
		public void LineAtValueAttributesProvider(PropertyDescriptionAttributes attributes)
		{
			attributes.IsReadOnly = !AxisDisplayLineAtValue;
		}


		/// <summary>
		/// Setting the same id list again makes the displayed-variable list recompute its dependent
		/// statistics.
		/// </summary>
		public void UpdateDisplayedVariables()
		{
			//Call the set routine with current list of variables to have all the
			//statistics updated.
			_displayedVariables.Set(_displayedVariables.Ids);
		}

		/// <summary>
		/// Applies axis defaults to this axis and returns the variable ids the displayed-variable
		/// list did not recognize. The list is empty when the axis is disposed or nothing changed.
		/// Variables, scaling and units are replaced only when a difference is found. Number format
		/// and precision are always applied.
		/// </summary>
		public List<Guid> SetToDefaults(GraphAxisDefaults axisDefaults)
		{
			List<Guid> unknownVariables = new List<Guid>();
			if (!AlreadyDisposed)
			{
				CheckParameter.ForNull(axisDefaults, null);
				// Works on a clone, so that later changes to the caller's defaults cannot reach
				// this axis.
				GraphAxisDefaults newSettings = axisDefaults.Clone();

				bool settingsChanged = false;

				// A different scale type or log base counts as a change at once, and the finer
				// comparisons are skipped.
				if ((_scaling.ScaleType != newSettings.ScaleType) ||
					(_scaling.LogBase != newSettings.LogBase))
				{
					settingsChanged = true;
				}
				else
				{
					// Manual range, modes and tick definition are compared only when the defaults
					// carry scaling. The range and modes are compared only for a manual scale.
					if (newSettings.IncludesScaling)
					{
						settingsChanged = (newSettings.IsManualScale != _scaling.IsManualScale);
						if (!settingsChanged)
						{
							if (newSettings.IsManualScale)
							{
								settingsChanged = ((newSettings.ManualRange != _scaling.ManualRange) ||
									(newSettings.AutoScalingMode != _scaling.AutoScalingMode) ||
									(newSettings.ManualScalingMode != _scaling.ManualScalingMode));
							}
						}

						if (!settingsChanged)
						{
							settingsChanged = (
								_tickMarkCalculation.LinearTickIntervalCountSpecified !=
								newSettings.TickDefinition.LinearTickIntervalCountSpecified ||

								_tickMarkCalculation.LinearTickIntervalCount !=
								newSettings.TickDefinition.LinearTickIntervalCount ||

								!DoubleRange.AreValuesEqual(_tickMarkCalculation.LinearTickInterval,
									newSettings.TickDefinition.LinearTickInterval) ||

								_tickMarkCalculation.LinearSubTickIntervalCount !=
								newSettings.TickDefinition.LinearSubTickIntervalCount ||

								!DoubleRange.AreValuesEqual(
									_tickMarkCalculation.LinearSubTickInterval,
									newSettings.TickDefinition.LinearSubTickInterval) ||

								_tickMarkCalculation.LogSubTicksDisplayed !=
								newSettings.TickDefinition.LogSubTicksDisplayed ||

								!DoubleRange.AreValuesEqual(_tickMarkCalculation.LabelOffset,
									newSettings.TickDefinition.LabelOffset));
						}
					}

					if (!settingsChanged)
					{
						// The comparison depends on order: the same ids in a different order count
						// as a change.
						if (_displayedVariables.Count == newSettings.Variables.Count)
						{
							for (int guidIndex = 0; guidIndex < _displayedVariables.Count;
								guidIndex++)
							{
								if (_displayedVariables[guidIndex].Id != newSettings.Variables[guidIndex])
								{
									settingsChanged = true;
									break;
								}
							}
						}
						else
						{
							settingsChanged = true;
						}
					}
				}

				if (settingsChanged)
				{
					//We derefernce the display prefernces changed event and then
					//reinsert it when this call has completed.
					_ignoreVariablesChanged = true;

					//Call the templte-only method because we want to suppress
					//zooming etc...
					_displayedVariables.Set(newSettings.Variables, out unknownVariables);
					_scaling.ScaleType = newSettings.ScaleType;
					_scaling.LogBase = newSettings.LogBase;
					if (newSettings.IncludesScaling)
					{
						_scaling.IsManualScale = newSettings.IsManualScale;
						if (newSettings.IsManualScale)
						{
							_scaling.ManualRange = newSettings.ManualRange;
							_scaling.AutoScalingMode = newSettings.AutoScalingMode;
							_scaling.ManualScalingMode = newSettings.ManualScalingMode;

							// The tick definition is applied only for a manual scale. An automatic
							// scale keeps its current tick calculation.
							_tickMarkCalculation.Set(newSettings.TickDefinition);
						}
					}
					_ignoreVariablesChanged = false;
					// Lifts suppression just long enough for the forced notification to run, then
					// sets it again until the format and override have been rebuilt below.
					_displayedVariables.ForceVariablesChanged();
					_ignoreVariablesChanged = true;
					_overriddenUnits = ((newSettings.OverriddenUnits != null) ?
						newSettings.OverriddenUnits.Clone() : null);
				}

				_tickDisplayNumberFormat = newSettings.NumberFormat;
				_tickDisplayPrecision = newSettings.Precision;
				MakeVariableOverride();

				if (settingsChanged)
				{
					_ignoreVariablesChanged = false;
				}
			}
			return unknownVariables;
		}

		/// <summary>
		/// Returns only the displayed variable ids, scale type and log base. A disposed axis
		/// triggers a debug assertion and returns default settings.
		/// </summary>
		public GraphAxisDefaults GetSettings()
		{
			if (!AlreadyDisposed)
			{
				CheckParameter.ForNull(_displayedVariables, null);
				CheckParameter.ForNull(_scaling, null);
				return new GraphAxisDefaults((IEnumerable<Guid>)_displayedVariables.Ids,
					_scaling.ScaleType, _scaling.LogBase);
			}
			else
			{
				Debug.Assert(false, "Trying to access settings from an already disposed axis object???");
				return new GraphAxisDefaults();
			}
		}

		/// <summary>
		/// Pans a calculated scale by converting the pixel span from the axis origin into a value
		/// span, and switches the axis to manual scale. Returns the signed pixel count, or 0 if the
		/// axis is disposed, the scale is not calculated, or the direction does not match the axis
		/// orientation. For example, if X maps to 10 and X+20 maps to 15, a left pan gives a range
		/// of -5 and returns -20.
		/// </summary>
		public double Pan(SizingAction direction, int pixelCount)
		{
			double panRange = 0;
			double panValue = 0;

			if (!AlreadyDisposed)
			{
				if (ScaleCalculated)
				{
					_scaling.IsManualScale = true;
					if (Horizontal)
					{
						double startValue = DisplayPositionToDisplayValue(
							Location.X, AxisValueType.ActualValue);
						double endValue = DisplayPositionToDisplayValue(
							Location.X + pixelCount, AxisValueType.ActualValue);
						if (direction == SizingAction.Left)
						{
							panRange = startValue - endValue;
							panValue = -pixelCount;
						}
						else if (direction == SizingAction.Right)
						{
							panRange = endValue - startValue;
							panValue = pixelCount;
						}
					}
					else
					{
						double startValue = DisplayPositionToDisplayValue(
							Location.Y, AxisValueType.ActualValue);
						double endValue = DisplayPositionToDisplayValue(
							Location.Y + pixelCount, AxisValueType.ActualValue);
						if (direction == SizingAction.Top)
						{
							panRange = startValue - endValue;
							panValue = -pixelCount;
						}
						else if (direction == SizingAction.Bottom)
						{
							panRange = endValue - startValue;
							panValue = pixelCount;
						}
					}
					// A value span of 1e-35 or smaller counts as no movement and leaves the manual
					// range as it is.
					if (Math.Abs(panRange) > 1e-35)
					{
						OffsetManualRange(panRange);
					}
				}
			}
			return panValue;
		}

		#endregion //Conventional axis manipulation commands

		#region Axis Format Attributes

		/// <summary>
		/// Shows precision only for the Auto, Fixed, Exponential and General formats. Both
		/// precision and format stay read-only unless the tick display is overridden.
		/// </summary>
		public void PrecisionAttributesProvider(PropertyDescriptionAttributes attributes)
		{
			CheckParameter.ForNull(attributes, null);
			switch (AxisFormat)
			{
				case DoubleFormatForDisplay.Auto:
				case DoubleFormatForDisplay.Fixed:
				case DoubleFormatForDisplay.Exponential:
				case DoubleFormatForDisplay.General:
				{
					attributes.IsBrowsable = true;
				}
				break;

				default:
				{
					attributes.IsBrowsable = false;
				}
				break;
			}
			attributes.IsReadOnly = !IsTickDisplayOverridden;
		}

		public void FormatAttributesProvider(PropertyDescriptionAttributes attributes)
		{
			CheckParameter.ForNull(attributes, null);
			attributes.IsReadOnly = !IsTickDisplayOverridden;
		}

		#endregion // Axis Format Attributes

		#region Zooming Scaling Support

		//** This method was moved from AxisShell. **/
		public void OnManualScaleBegin()
		{
			// Stores the starting min (with offset), range and label style. OnScroll,
			// OnRelativeRangeChange and OnManualScaleEnd all measure from these values.
			if (!AlreadyDisposed)
			{
				_initialCachedMin = _scaling.CalculatedScaling.GetCachedMin(IncludeOffset.Yes);
				_initialCachedRange = _scaling.CalculatedScaling.CachedRange;

				_initialLabelStyle = TickMarkPresentation.LabelStyle;
				_inManualScaling = true;
			}
		}

		//** This method was moved from AxisShell. **/
		public void OnManualScaleEnd(ManualScaleEventArgs e)
		{
			if (!AlreadyDisposed)
			{
				// Acts only after a matching OnManualScaleBegin. The flag is cleared whether or
				// not the range changed.
				if (_inManualScaling)
				{
					// Zoom work is skipped unless the cached range moved by more than 1e-35 since
					// the drag began.
					if (Math.Abs(_initialCachedRange - _scaling.CalculatedScaling.CachedRange) >
						1e-35)
					{
						//Reset the scaling to manual and manual range has changed.
						double newMin = _scaling.MinManualRange;
						double newMax = _scaling.MaxManualRange;

						//Compute the "new" (zoom) scaling.
						AxisScaling newManualScaling = new AxisScaling(_scaling);
						// A temporary copy is auto-scaled over the new min and max to get tick
						// intervals, and then turned back to manual with that range. This way the
						// real scaling is not normalized against the temporary range.
						newManualScaling.IsManualScale = false;
						newManualScaling.CalculateScale(
							new DoubleRange(newMin, newMax),
							1e-35, false, false, false);

						//At this point we should copy everything from the real scaling,
						//and then overwrite the min/max with the new ones.
						//Consider NormalValue - the real scaling hasn't been normalized
						//but the temporary scaling below will be normalized against the
						//temporary scale.
						newManualScaling.IsManualScale = true;
						newManualScaling.ManualRange = new DoubleRange(newMin, newMax);

						TickMarkCalculation.LabelOffset = ZoomHandler.FixZoomScaling(newManualScaling);
						// Restores the label style saved at the start, which
						// OnManualRangeChangeBegin may have changed during the drag.
						TickMarkPresentation.LabelStyle = _initialLabelStyle;
						FixTickIntervals(true, newManualScaling);

						_scaling.Zoom(newMin, newMax, newManualScaling);

						if (Parent != null)
						{
							Parent.SwitchZoomToSelectedAxes(this);
							Parent.OnScaleRangeChanged(this);
						}
					}
					_inManualScaling = false;
				}
			}
		}

		public void OnManualRangeChangeBegin()
		{
			// Best to use predefined TickLabelStyle.OuterTicksOnly since
			//we can stop the compiler from stripping out the other tick
			//label styles as it will treat it as a free-standing static field.
			if (!LogScale)
			{
				TickMarkPresentation.LabelStyle = TickLabelStyle.OuterTicksOnly;
			}
		}

		public void OnScroll(ScaleScrollEventArgs e)
		{
			if ((Math.Abs(e.ScrollAmount) > 1e-35) && (Parent != null))
			{
				// The ScrollAmount is actually not a true scroll amount, but the difference in
				// slider position since last time.  Hence need to take the initial axis range
				// and multiple by the scroll amount to derive the true scroll range...
				double scrollRange = _initialCachedRange * e.ScrollAmount / 10.0;

				// Inform the parent collection that we need to scroll this axis
				Parent.OffsetManualRange(this, scrollRange);
			}
		}

		/// <summary>
		/// Sets the range relative to the range stored by OnManualScaleBegin. For example, an
		/// initial min of 0 and a range of 100 give a midpoint of 50, and a relative range of -0.25
		/// to 0.25 then gives 25 to 75.
		/// </summary>
		public void OnRelativeRangeChange(RangeChangeEventArgs e)
		{
			if (!AlreadyDisposed)
			{
				//  Disable events so the OnManualScaleEnd() isn't called.
				bool oldDisableEvents = DisableEvents;
				DisableEvents = true;
				_scaling.IsManualScale = true;
				DisableEvents = oldDisableEvents;

				// Determine mid point of user/initial (same thing) Manual scale range
				double rangeMidpoint = _initialCachedMin + (_initialCachedRange / 2.0);

				// Set the range of the axis relative to this initial range
				double newMinRange = rangeMidpoint + (_initialCachedRange *
					e.Range.Min);
				double newMaxRange = rangeMidpoint + (_initialCachedRange *
					e.Range.Max);

				// On log axes the bounds are clamped to MinLogRange and MaxLogRange in log space,
				// then converted back to real values before they are stored.
				if (LogScale)
				{
					// Constrain to log range bounds if required
					DoubleRange logBounds =
						new DoubleRange(MinLogRange, MaxLogRange);
					newMinRange = logBounds.LimitValue(newMinRange);
					newMaxRange = logBounds.LimitValue(newMaxRange);

					// Transform the user range back to antilog (real) values
					newMinRange = Antilog(newMinRange);
					newMaxRange = Antilog(newMaxRange);

					_scaling.ManualRange = new DoubleRange(newMinRange, newMaxRange);
				}
				else
				{
					DoubleRange requestedManualRange = new DoubleRange(
						newMinRange, newMaxRange);

					// Calculate a tentative scale value for the new range
					// Note that this is a temporary AxisScaling object jjust for this calculation
					AxisScaling manualScale = new AxisScaling(_scaling);
					manualScale.IsManualScale = false;
					manualScale.CalculateScale(
						requestedManualRange,
						1e-35, false,
						true, true);

					//Create temporary tick calculation object and set intervals so we can
					//find the actual range.
					TickCalculation tickCalc = new TickCalculation(TickMarkCalculation,
						Parent, manualScale);
					tickCalc.SetIntervals(false,
						manualScale.CalculatedScaling.TickInterval,
						manualScale.CalculatedScaling.NumberOfTickIntervals);

					tickCalc.FixSubTickInterval();

					//The label offset is the min of the calculated tick range
					//if it's different than the manual range.
					if (!manualScale.CalculatedScaling.Min.EqualishTo(newMinRange))
					{
						double newLabelOffset = manualScale.CalculatedScaling.Min +
							tickCalc.LinearTickInterval - newMinRange;
						newLabelOffset = FixLabelOffset(newLabelOffset,
							tickCalc.LinearTickInterval);
						tickCalc.LabelOffset = newLabelOffset;
					}

					manualScale.IsManualScale = true;
					manualScale.ManualRange = requestedManualRange;
					ScalingProperties = new AxisScalingProperties(manualScale, tickCalc);
				}
				Parent.OnScaleRangeChanged(this);
			}
		}

		public void OnStartCurveMove()
		{
			if (!AlreadyDisposed)
			{
				// Switches to manual scale only if the scale is still automatic, with events off,
				// and then notifies the parent once. A scale that is already manual is left alone.
				if (!_scaling.IsManualScale)
				{
					//We must disable events to suppress the 'scale range changing' event
					//from occuring - if we let them occur, we will change the scaling to
					//'manual' etc. and the normalized curve will not be horizontal.
					bool oldDisableEvents = DisableEvents;
					DisableEvents = true;
					_scaling.IsManualScale = true;
					DisableEvents = oldDisableEvents;
					Parent.OnScaleRangeChanged(this);
				}
			}
		}

		#endregion //Zooming Scaling Support

		#region IGraphAxisConvert Members

		/// <summary>
		/// Uses the shared label font at the current font ratio, and falls back to the outer tick
		/// label font when no label font is set.
		/// </summary>
		public Font GetAxisLabelFont()
		{
			FontSettings fontSettings = AxesCommonSettings.LabelFont;
			return ((fontSettings != null) ? fontSettings.GetFont(FontRatio) :
				AxesCommonSettings.GetTickLabelFont(true));
		}

		public Font GetAxisTickFont(bool isOuterTick)
		{
			return AxesCommonSettings.GetTickLabelFont(isOuterTick);
		}
		#endregion

		#region Font menu support

		/// <summary>
		/// Returns the label font when the axis label is selected, falling back to the major tick
		/// font when no label font is set. Otherwise it returns the major tick font.
		/// </summary>
		public FontSettings GetActiveFontSettings()
		{
			if (AxisDisplay.IsLabelSelected)
			{
				FontSettings settings = AxesCommonSettings.LabelFont;
				return ((settings != null) ? settings : AxesCommonSettings.MajorTickFont);
			}
			else
			{
				return AxesCommonSettings.MajorTickFont;
			}
		}

		#endregion //Font menu support

		#region Scale type handling

		/// <summary>
		/// Returns null when the axis is disposed or the value is unchanged, so no undo entry is
		/// created. Otherwise it records the state before the change, sets the flag and completes
		/// the command.
		/// </summary>
		public AxisCommand SetLogScale(bool isLogScale)
		{
			AxisCommand command = null;

			if (!AlreadyDisposed)
			{
				if (_scaling.LogScale != isLogScale)
				{
					command = StartChangeAxisSettings(@"LogScale");
					_scaling.LogScale = isLogScale;

					CompleteScaleTypeChange(command);
				}
			}

			return command;
		}
		
		/// <summary>
		/// Same pattern as SetLogScale, applied to the inverted-scale flag.
		/// </summary>
		public AxisCommand SetInvertedScale(bool isInvertedScale)
		{
			AxisCommand command = null;

			if (!AlreadyDisposed)
			{
				if (_scaling.InvertedScale != isInvertedScale)
				{
					command = StartChangeAxisSettings(@"InvertedScale");
					_scaling.InvertedScale = isInvertedScale;

					CompleteScaleTypeChange(command);
				}
			}

			return command;
		}
		#endregion
	}
}
