using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph.Axis;
using CalroVex.CommonComponents.Graph.Interfaces;
using CalroVex.CommonComponents.Graph.Properties;
using CalroVex.CommonComponents.Graph.SciTech.UI;
using CalroVex.CommonComponents.Graph.SciTech.UI.Plots;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>
	/// This class allows to handle the scroll bars of a graph.
	/// </summary>
	public class GraphScrollBars : IDisposable
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="GraphScrollBars"/> class.
		/// </summary>
		/// <param name="mainGraph">The object that contains this object.</param>
		/// <param name="axes">The axis collection.</param>
		/// <exception cref="CheckParameter.ParameterNullException">Thrown if <paramref name="mainGraph"/> == null</exception>
		/// <exception cref="CheckParameter.ParameterNullException">Thrown if <paramref name="axes"/> == null</exception>
		public GraphScrollBars(MainGraph mainGraph, GraphAxes axes)
		{
			// Both dependencies are required for the whole lifetime. Every layout and event path
			// reads them without checking for null again.
			CheckParameter.ForNull(mainGraph, nameof(mainGraph));
			CheckParameter.ForNull(axes, nameof(axes));

			_mainGraph = mainGraph;
			_axes = axes;
		}

		#region IDisposable Members

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		#endregion

		/// <summary>
		/// Gets the scroll bar according to the specified type.
		/// </summary>
		/// <param name="type">The type of scroll bar.</param>
		/// <returns>The scroll bar of the specified type.</returns>
		public ScaleScroller GetScroller(ScrollerType type)
		{
			// Throws if the type is outside the range 0 to NumberOfScrollers - 1. Returns null
			// before CreateScrollBars has run.
			return _scrollers[(int)type];
		}

		/// <summary>
		/// Remove the scroll bars from the specified bounding rectangle.
		/// </summary>
		/// <returns>The remaining bounding rectangle after subtracting the scroll bars.</returns>
		public RectangleF RemoveScrollBarsFromBounds(RectangleF bounds, RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
		{
			// Reserves room for each visible scroll bar and returns the bounds that are left for
			// the plot. Each bar takes its thickness plus one pixel of gap.
			CheckParameter.ForNull(whatToDraw, nameof(whatToDraw));
			RectangleF updateBounds = bounds;

			if (whatToDraw.Enabled(DrawingPart.AxisScrollBars))
			{
				CreateScrollBars();

				bool xScrollBarVisible = true;

				if (_axes.IsXAxisDefined())
				{
					int height = GetScrollerHeight(ScrollerType.X);

					// An empty graph rectangle means the plot size is not known yet. In that case
					// the bar stays visible, and the size rule is applied on a later pass.
					if (!graphRectangle.IsEmpty)
					{
						xScrollBarVisible = graphRectangle.Width > height * NumberOfScrollers;
					}

					if (xScrollBarVisible)
					{
						// The horizontal bar sits on the bottom edge. For example, with bounds
						// bottom 400 and height 17, its top is at 383 and the height left is
						// reduced by 18.
						SetScrollerTop(ScrollerType.X, (int)bounds.Bottom - height);
						updateBounds.Height -= height + 1;
					}

				}
				else
				{
					xScrollBarVisible = false;
				}

				SetScrollerVisible(ScrollerType.X, xScrollBarVisible);

				bool y1ScrollBarVisible = true;

				if (_axes.IsLeftHandYAxisDefined())
				{
					int width = GetScrollerWidth(ScrollerType.Y1);

					if (!graphRectangle.IsEmpty)
					{
						y1ScrollBarVisible = graphRectangle.Height > width * NumberOfScrollers;
					}

					if (y1ScrollBarVisible)
					{
						// The left bar sits at x = 0, so the remaining bounds start after it. With
						// a width of 17, X grows by 17 and Width shrinks by 18.
						SetScrollerLeft(ScrollerType.Y1, 0);
						updateBounds.X += width;
						updateBounds.Width -= width + 1;
					}
				}
				else
				{
					y1ScrollBarVisible = false;
				}

				SetScrollerVisible(ScrollerType.Y1, y1ScrollBarVisible);

				bool y2ScrollBarVisible = true;

				if (_axes.IsRightHandYAxisDefined())
				{
					int width = GetScrollerWidth(ScrollerType.Y2);

					if (!graphRectangle.IsEmpty)
					{
						y2ScrollBarVisible = graphRectangle.Height > width * NumberOfScrollers;
					}

					if (y2ScrollBarVisible)
					{
						// The right bar sits against the right edge. Only Width shrinks here,
						// because X has already been adjusted for the left bar.
						SetScrollerLeft(ScrollerType.Y2, (int)bounds.Right - width);
						updateBounds.Width -= width + 1;
					}
				}
				else
				{
					y2ScrollBarVisible = false;
				}

				SetScrollerVisible(ScrollerType.Y2, y2ScrollBarVisible);
			}

			return updateBounds;
		}

		/// <summary>
		/// This function returns the scroller visible size
		/// </summary>
		/// <returns></returns>
		public SizeF GetVisibleScrollBarSize()
		{
			// Sums the reserved thickness from the cached flags: height for the horizontal bar,
			// and width for the left and right bars combined.
			float width  = 0;
			float height = 0;

			if (_scrollers[(int)ScrollerType.X] != null)
			{
				if (_scrollersVisible[(int)ScrollerType.X])
				{
					height += _scrollers[(int)ScrollerType.X].Height;
				}
			}

			if (_scrollers[(int)ScrollerType.Y1] != null)
			{
				if (_scrollersVisible[(int)ScrollerType.Y1])
				{
					width += _scrollers[(int)ScrollerType.Y1].Width;
				}
			}

			if (_scrollers[(int)ScrollerType.Y2] != null)
			{
				if (_scrollersVisible[(int)ScrollerType.Y2])
				{
					width += _scrollers[(int)ScrollerType.Y2].Width;
				}
			}

			return new SizeF(width, height);
		}

		/// <summary>
		/// This function updates the scrollers on the UI with the data from the UpdateInformation object.
		/// </summary>
		/// <param name="updateInformation">An update information object</param>
		public void UpdateScrollBars(GraphUpdateInformation updateInformation)
		{
			// A null argument is ignored. Otherwise every scroll bar must already exist, and
			// location and size are applied only to bars that end up visible.
			if (updateInformation != null)
			{
				for(int index=0; index < NumberOfScrollers; index ++)
				{
					CheckParameter.ForNull(_scrollers[index], nameof(_scrollers) + index.ToString());
					_scrollersVisible[index]   = updateInformation.GetScrollerVisible((ScrollerType)index);
					_scrollers[index].Visible  = _scrollersVisible[index];
					if (_scrollers[index].Visible)
					{
						_scrollers[index].Location = updateInformation.GetScrollerLocation((ScrollerType)index);
						_scrollers[index].Size     = updateInformation.GetScrollerSize((ScrollerType)index);
					}
				}
			}
		}

		/// <summary>
		/// Check if there is sufficient space to show the scroll bars.
		/// </summary>
		/// <returns>Returns true if there is sufficient space, false otherwise.</returns>
		internal bool CheckScrollBars(RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
		{
			CheckParameter.ForNull(whatToDraw, nameof(whatToDraw));
			// Returns false as soon as a visible bar is longer than its side can hold. All three
			// bars must exist when scroll bars are enabled.
			bool returnedValue = true;

			if (whatToDraw.Enabled(DrawingPart.AxisScrollBars))
			{
				CheckParameter.ForNull(_scrollers[(int)ScrollerType.X], nameof(_scrollers) + nameof(ScrollerType.X));

				if (_scrollers[(int)ScrollerType.X].Visible)
				{
					if (graphRectangle.Width < _scrollers[(int)ScrollerType.X].Height * NumberOfScrollers)
					{
						returnedValue = false;
					}
				}

				CheckParameter.ForNull(_scrollers[(int)ScrollerType.Y1], nameof(_scrollers) + nameof(ScrollerType.Y1));

				if (_scrollers[(int)ScrollerType.Y1].Visible)
				{
					if (graphRectangle.Height < _scrollers[(int)ScrollerType.Y1].Width * NumberOfScrollers)
					{
						returnedValue = false;
					}
				}

				CheckParameter.ForNull(_scrollers[(int)ScrollerType.Y2], nameof(_scrollers) + nameof(ScrollerType.Y2));

				if (_scrollers[(int)ScrollerType.Y2].Visible)
				{
					if (graphRectangle.Height < _scrollers[(int)ScrollerType.Y2].Width * NumberOfScrollers)
					{
						returnedValue = false;
					}
				}

			}

			return returnedValue;
		}

		/// <summary>
		/// Position the scroll bars on the control.
		/// </summary>
		internal void PositionScrollBars(RectangleF graphRectangle, IGraphObjectsEnabled whatToDraw)
		{
			CheckParameter.ForNull(whatToDraw, nameof(whatToDraw));

			if (whatToDraw.Enabled(DrawingPart.AxisScrollBars))
			{
				CheckParameter.ForNull(_scrollers[(int)ScrollerType.X], nameof(_scrollers) + nameof(ScrollerType.X));

				// The horizontal bar is placed only when at least one Y axis exists as well.
				// Otherwise it is hidden.
				if (_axes.IsXAxisDefined() && (_axes.IsLeftHandYAxisDefined() || _axes.IsRightHandYAxisDefined()))
				{
					PositionHorizontalScrollBar(graphRectangle);
				}
				else
				{
					SetScrollerVisible(ScrollerType.X, false);
				}

				if (_axes.IsLeftHandYAxisDefined())
				{
					PositionVerticalScrollBar(ScrollerType.Y1, graphRectangle);
				}
				else
				{
					SetScrollerVisible(ScrollerType.Y1, false);
				}

				if (_axes.IsRightHandYAxisDefined())
				{
					PositionVerticalScrollBar(ScrollerType.Y2, graphRectangle);
				}
				else
				{
					SetScrollerVisible(ScrollerType.Y2, false);
				}
			}
			else
			{
				SetScrollerVisible(ScrollerType.X, false);
				SetScrollerVisible(ScrollerType.Y1, false);
				SetScrollerVisible(ScrollerType.Y2, false);
			}
		}

		 /// <summary>
		/// Attaches the specified axis to the specified scroll bar.
		/// </summary>
		/// <param name="type">The type of scroller to assign the axis to.</param>
		/// <param name="axis">The axis to attach to the scroll bar.</param>
		public void AttachAxisToScrollBar(ScrollerType type, AxisDefinition axis)
		{
			if (_scrollers[(int)type] != null)
			{
				_scrollers[(int)type].Tag = axis;
			}
		}

		/// <summary>
		/// Updates the specified scroll bar to point to the right axis.
		/// </summary>
		/// <param name="scroller">The scroll bar to update.</param>
		public void UpdateScroller(CalroVex.CommonComponents.Graph.SciTech.UI.Plots.ScaleScroller scroller)
		{
			// Y1 alternates between axes 0 and 2, and Y2 between axes 1 and 3. Any other scroller,
			// such as X, is left unchanged.
			CheckParameter.ForNull(_scrollers, nameof(_scrollers));

			if (scroller != null)
			{
				if (scroller == _scrollers[(int)ScrollerType.Y1])
				{
					UpdateScroller(_scrollers[(int)ScrollerType.Y1], 0, 2);
				}
				else if (scroller == _scrollers[(int)ScrollerType.Y2])
				{
					UpdateScroller(_scrollers[(int)ScrollerType.Y2], 1, 3);
				}
			}
		}

		/// <summary>
		/// Updates the specified scroll bar to point to the right axis.
		/// </summary>
		/// <param name="type">The index for the scroll bar to update.</param>
		/// <param name="axisIndex1">One of the indexes of the axis to point the scroll bar to if the axis is not empty.</param>
		/// <param name="axisIndex2">One of the indexes of the axis to point the scroll bar to if the first axis is empty.</param>
		public void UpdateScroller(ScrollerType type, int axisIndex1, int axisIndex2)
		{
			UpdateScroller(_scrollers[(int)type], axisIndex1, axisIndex2);
		}

		/// <summary>
		/// Creates the scroll bars for the control.
		/// </summary>
		public void CreateScrollBars()
		{
			// All three bars are created together, so the X slot alone shows whether creation has
			// happened. Later calls do nothing.
			if (_scrollers[(int)ScrollerType.X] == null)
			{
				// Create the scroll bars.
				_scrollers[(int)ScrollerType.X] = CreateHorizontalScrollBar(0);
				_scrollers[(int)ScrollerType.X].Tag = _mainGraph.AxisX1;

				_scrollers[(int)ScrollerType.Y1] = CreateVerticalScrollBar(1);
				_scrollers[(int)ScrollerType.Y1].Tag = _mainGraph.AxisY1;

				// When the primary Y axis shows no variables but its partner axis does, the bar is
				// tied to the partner from the start.
				if (_mainGraph.AxisY1.DisplayedVariables != null && _mainGraph.AxisY1.DisplayedVariablesCount == 0)
				{
					// Axis 1 does not have a variable, but Axis 3 does.
					// Use Axis 3 - the calibration code will take this into account.
					if (_mainGraph.AxisY3.DisplayedVariables != null && _mainGraph.AxisY3.DisplayedVariablesCount > 0)
					{
						_scrollers[(int)ScrollerType.Y1].Tag = _mainGraph.AxisY3;
					}
				}

				_scrollers[(int)ScrollerType.Y2] = CreateVerticalScrollBar(2);
				_scrollers[(int)ScrollerType.Y2].Tag = _mainGraph.AxisY2;

				if (_mainGraph.AxisY2.DisplayedVariables != null && _mainGraph.AxisY2.DisplayedVariablesCount == 0)
				{
					// Axis 2 does not have a variable, but Axis 4 does.
					// Use Axis 4 - the calibration code will take this into account.
					if (_mainGraph.AxisY4.DisplayedVariables != null && _mainGraph.AxisY4.DisplayedVariablesCount > 0)
					{
						_scrollers[(int)ScrollerType.Y2].Tag = _mainGraph.AxisY4;
					}
				}
			}
		}

		/// <summary>
		/// Hides the scroll bars for the control.
		/// </summary>
		public void HideScrollBars()
		{
			// Remove the scroll bars.
			HideScrollBar(_scrollers[(int)ScrollerType.X]);
			// Each cache entry is cleared at once, even though hiding the control may be queued
			// for the UI thread.
			_scrollersVisible[(int)ScrollerType.X] = false;
			HideScrollBar(_scrollers[(int)ScrollerType.Y1]);
			_scrollersVisible[(int)ScrollerType.Y1] = false;
			HideScrollBar(_scrollers[(int)ScrollerType.Y2]);
			_scrollersVisible[(int)ScrollerType.Y2] = false;
		}

		/// <summary>
		/// <para>Called when a scroll bar begins a manual scale action.</para>
		/// </summary> 
		private void ScrollerManualScaleBegin(object sender, EventArgs e)
		{
			CheckParameter.ForNull(_mainGraph.ZoomHandler, nameof(_mainGraph) + nameof(_mainGraph.ZoomHandler));

			// All four handlers do nothing while zooming on the selected axes is not allowed. The
			// sender's tag is refreshed through UpdateScroller first, so the event acts on an axis
			// that has variables.
			if (_mainGraph.ZoomHandler.ZoomingAllowedSelectedAxes)
			{
				ScaleScroller sb = sender as ScaleScroller;

				if (sb != null)
				{
					UpdateScroller(sb);

					AxisDefinition axis = sb.Tag as AxisDefinition;

					if (axis != null)
					{
						// The active axis is switched before the zoom starts, so the zoom command
						// records the axis the user is actually dragging.
						_scrollCommandStarted = false;

						if (axis.Horizontal)
						{
							_mainGraph.SetActiveXAxis(axis);
						}
						else
						{
							_mainGraph.SetActiveYAxis(axis);
						}

						// Opens an undo command named "Zoom". A scroll or range change during the
						// same gesture renames it to the scroll action.
						_zoomCommand = _mainGraph.ZoomHandler.StartZoom(axis, "Zoom");
						axis.OnManualScaleBegin();
					}
				}
			}
		}

		/// <summary>
		/// <para>Called when a scroll bar ends a manual scale action.</para>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollerManualScaleEnd(object sender, ManualScaleEventArgs e)
		{
			CheckParameter.ForNull(_mainGraph.ZoomHandler, nameof(_mainGraph) + nameof(_mainGraph.ZoomHandler));

			if (_mainGraph.ZoomHandler.ZoomingAllowedSelectedAxes)
			{
				ScaleScroller sb = sender as ScaleScroller;

				if (sb != null)
				{
					UpdateScroller(sb);

					AxisDefinition axis = sb.Tag as AxisDefinition;

					if (axis != null)
					{
						axis.OnManualScaleEnd(e);

						// The command is completed only if one was started. _zoomCommand is
						// cleared whichever path is taken, so a stale command is never reused.
						if (_zoomCommand != null)
						{
							_mainGraph.ZoomHandler.CompleteZoom(_zoomCommand, false);
						}
					}
				}
			}

			_zoomCommand = null;
		}

		/// <summary>
		/// <para>Called when a scroll bar scrolls.</para>
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ScrollerScroll(object sender, ScaleScrollEventArgs e)
		{
			CheckParameter.ForNull(_mainGraph.ZoomHandler, nameof(_mainGraph) + nameof(_mainGraph.ZoomHandler));

			if (_mainGraph.ZoomHandler.ZoomingAllowedSelectedAxes)
			{
				ScaleScroller sb = sender as ScaleScroller;

				if (sb != null)
				{
					UpdateScroller(sb);

					AxisDefinition axis = sb.Tag as AxisDefinition;

					if (axis != null)
					{
						if (_scrollCommandStarted == false)
						{
							// Uses the command opened by ScrollerManualScaleBegin, which must have
							// run earlier in the same gesture.
							_zoomCommand.ActionName   = Resources.AxisScroll_Undo;
							_scrollCommandStarted = true;
						}

						axis.OnScroll(e);
					}
				}
			}
		}

		/// <summary>
		/// <para>Called when the range of a scroll bar changes.</para>
		/// </summary>
		private void ScrollerRelativeRangeChange(object sender, RangeChangeEventArgs e)
		{
			CheckParameter.ForNull(_mainGraph.ZoomHandler, nameof(_mainGraph) + nameof(_mainGraph.ZoomHandler));

			if (_mainGraph.ZoomHandler.ZoomingAllowedSelectedAxes)
			{
				ScaleScroller sb = sender as ScaleScroller;

				if (sb != null)
				{
					UpdateScroller(sb);

					AxisDefinition axis = sb.Tag as AxisDefinition;

					if (axis != null)
					{
						if (_scrollCommandStarted == false)
						{
							_zoomCommand.ActionName   = Resources.AxisScroll_Undo;
							_scrollCommandStarted     = true;
							// The axis is told that a range change begins once per gesture, before
							// the first relative change is applied.
							axis.OnManualRangeChangeBegin();
						}

						axis.OnRelativeRangeChange(e);
					}
				}
			}
		}

		private int GetScrollerLeft(ScrollerType scrollerType)
		{
			// When update information is present, all geometry reads and writes go to that object
			// instead of the controls. UpdateScrollBars later copies it onto the real scroll bars.
			if (_mainGraph.UpdateInformation == null)
			{
				return _scrollers[(int)scrollerType] != null ? _scrollers[(int)scrollerType].Left : 0;
			}
			else
				return _mainGraph.UpdateInformation.GetScrollerLeft(scrollerType);
		}

		private void SetScrollerLeft(ScrollerType scrollerType, int value)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				if (_scrollers[(int)scrollerType] != null)
				{
					ScaleScroller scroller = _scrollers[(int)scrollerType];
					// Controls may only be touched on their UI thread. From any other thread the
					// same call is re-queued asynchronously, so the new value is not applied yet
					// when this method returns.
					if (scroller.InvokeRequired)
						scroller.BeginInvoke(new MethodInvoker(() => SetScrollerLeft(scrollerType, value)));
					else
						scroller.Left = value;
				}
			}
			else
			{
				_mainGraph.UpdateInformation.SetScrollerLeft(scrollerType, value);
			}
		}

		private int GetScrollerTop(ScrollerType scrollerType)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				return _scrollers[(int)scrollerType] != null ? _scrollers[(int)scrollerType].Top : 0;
			}
			else
				return _mainGraph.UpdateInformation.GetScrollerTop(scrollerType);
		}

		private void SetScrollerTop(ScrollerType scrollerType, int value)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				if (_scrollers[(int)scrollerType] != null)
				{
					ScaleScroller scroller = _scrollers[(int)scrollerType];
					if (scroller.InvokeRequired)
						scroller.BeginInvoke(new MethodInvoker(() => SetScrollerTop(scrollerType, value)));
					else
						scroller.Top = value;
				}
			}
			else
			{
				_mainGraph.UpdateInformation.SetScrollerTop(scrollerType, value);
			}
		}

		private int GetScrollerHeight(ScrollerType scrollerType)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				return _scrollers[(int)scrollerType] != null ? _scrollers[(int)scrollerType].Height : 0;
			}
			else
				return _mainGraph.UpdateInformation.GetScrollerHeight(scrollerType);
		}

		private void SetScrollerHeight(ScrollerType scrollerType, int value)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				if (_scrollers[(int)scrollerType] != null)
				{
					ScaleScroller scroller = _scrollers[(int)scrollerType];
					if (scroller.InvokeRequired)
						scroller.BeginInvoke(new MethodInvoker(() => SetScrollerHeight(scrollerType, value)));
					else
						scroller.Height = value;
				}
			}
			else
			{
				_mainGraph.UpdateInformation.SetScrollerHeight(scrollerType, value);
			}
		}

		private int GetScrollerWidth(ScrollerType scrollerType)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				return _scrollers[(int)scrollerType] != null ? _scrollers[(int)scrollerType].Width : 0;
			}
			else
				return _mainGraph.UpdateInformation.GetScrollerWidth(scrollerType);
		}

		private void SetScrollerWidth(ScrollerType scrollerType, int value)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				if (_scrollers[(int)scrollerType] != null)
				{
					ScaleScroller scroller = _scrollers[(int)scrollerType];
					if (scroller.InvokeRequired)
						scroller.BeginInvoke(new MethodInvoker(() => SetScrollerWidth(scrollerType, value)));
					else
						scroller.Width = value;
				}
			}
			else
			{
				_mainGraph.UpdateInformation.SetScrollerWidth(scrollerType, value);
			}
		}

		private void SetScrollerVisible(ScrollerType scrollerType, bool value)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				if (_scrollers[(int)scrollerType] != null)
				{
					ScaleScroller scroller = _scrollers[(int)scrollerType];
					// The cached flag is written together with the control, on the UI thread. A
					// call from another thread therefore leaves the cache unchanged until the
					// queued call runs.
					if (scroller.InvokeRequired)
						scroller.BeginInvoke(new MethodInvoker(() => SetScrollerVisible(scrollerType, value)));
					else
					{
						scroller.Visible = value;
						_scrollersVisible[(int)scrollerType] = value;
					}
				}
			}
			else
			{
				_mainGraph.UpdateInformation.SetScrollerVisible(scrollerType, value);
			}
		}

		private void SetScrollerLocation(ScrollerType scrollerType, Point value)
		{
			if (_mainGraph.UpdateInformation == null)
			{
				if (_scrollers[(int)scrollerType] != null)
				{
					ScaleScroller scroller = _scrollers[(int)scrollerType];
					if (scroller.InvokeRequired)
						scroller.BeginInvoke(new MethodInvoker(() => SetScrollerLocation(scrollerType, value)));
					else
						scroller.Location = value;
				}
			}
			else
			{
				_mainGraph.UpdateInformation.SetScrollerLocation(scrollerType, value);
			}
		}

		/// <summary>
		/// Updates the specified scroll bar to point to the right axis.
		/// </summary>
		/// <param name="scroller">The scroll bar to update.</param>
		/// <param name="axisIndex1">One of the indexes of the axis to point the scroll bar to if the axis is not empty.</param>
		/// <param name="axisIndex2">One of the indexes of the axis to point the scroll bar to if the first axis is empty.</param>
		private void UpdateScroller(ScaleScroller scroller, int axisIndex1, int axisIndex2)
		{
			if (scroller != null)
			{
				AxisDefinition axis = scroller.Tag as AxisDefinition;

				if (axis != null)
				{
					// An axis that still shows variables keeps the bar. An empty axis hands the
					// bar to its partner if the partner has variables. Otherwise the tag becomes
					// null and the event handlers ignore the bar.
					if (axis.DisplayedVariablesCount == 0)
					{
						if ((int) axis.Index == axisIndex1)
						{
							scroller.Tag = _axes.GetYAxis(axisIndex2).DisplayedVariablesCount > 0 ? _axes.GetYAxis(axisIndex2) : null;
						}
						else
						{
							scroller.Tag = _axes.GetYAxis(axisIndex1).DisplayedVariablesCount > 0 ? _axes.GetYAxis(axisIndex1) : null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Positions the horizontal scroll bar.
		/// </summary>
		/// <param name="graphRectangle">The rectangle that defines the graph.</param>
		private void PositionHorizontalScrollBar(RectangleF graphRectangle)
		{
			CheckParameter.ForNull(_mainGraph.ZoomHandler, nameof(_mainGraph) + nameof(_mainGraph.ZoomHandler));

			// Only the horizontal extent is taken from the graph rectangle. The top keeps whatever
			// RemoveScrollBarsFromBounds set earlier.
			Point location       = new Point((int)graphRectangle.Left, GetScrollerTop(ScrollerType.X));
			int   width          = (int)graphRectangle.Width;
			Rectangle thisBounds = new Rectangle(location, new Size(width, GetScrollerHeight(ScrollerType.X)));

			// While a zoom is in progress, the bar is shortened so that it does not run under the
			// zoom control.
			if (_mainGraph.ZoomHandler.IsZooming)
			{
				// There is a chance that we are zooming on the graph. In that case, we need to ask the zoom handler where
				// it is if it is in the middle of zooming. Otherwise, its position will not be right until the zoom command
				// actually occurs.
				Control zoomControl = _mainGraph.ZoomHandler.ZoomControl;

				if (zoomControl != null && zoomControl.Visible)
				{
					Rectangle zoomBounds = new Rectangle(zoomControl.Location, zoomControl.Size);

					if (zoomBounds.IntersectsWith(thisBounds))
					{
						// If the zoom control starts inside the bar, the bar ends one pixel before
						// it. For example, a bar from 100 to 500 with the control at x = 300 gets
						// a width of 199.
						if (zoomBounds.Left < thisBounds.Right && zoomBounds.Left > thisBounds.Left)
						{
							width = (int)(zoomBounds.Left - thisBounds.Left - 1);
						}
						else if (zoomBounds.Right > thisBounds.Left && zoomBounds.Right < thisBounds.Right)
						{
							// If the zoom control ends inside the bar, the bar starts one pixel
							// after it. For example, with the control's right edge at 300, the bar
							// starts at 301 with a width of 199.
							location.X = zoomBounds.Right + 1;
							width      = (int)(thisBounds.Right - (int)zoomBounds.Right - 1);
						}
					}
				}
			}

			// The size rule is applied again after clipping, so a bar cut down too far is hidden
			// rather than drawn with a tiny length.
			if (width > GetScrollerHeight(ScrollerType.X) * NumberOfScrollers)
			{
				SetScrollerLocation(ScrollerType.X, location);
				SetScrollerWidth(ScrollerType.X, width);
				SetScrollerVisible(ScrollerType.X, true);
			}
			else
			{
				SetScrollerVisible(ScrollerType.X, false);
			}
		}

		/// <summary>
		/// Positions the vertical scroll bar.
		/// </summary>
		/// <param name="scrollerType">Specify the type of vertical scrollbar to draw.</param>
		/// <param name="graphRectangle">The rectangle that defines the graph.</param>
		private void PositionVerticalScrollBar(ScrollerType scrollerType, RectangleF graphRectangle)
		{
			CheckParameter.ForNull(_mainGraph.ZoomHandler, nameof(_mainGraph) + nameof(_mainGraph.ZoomHandler));

			// Only the vertical extent is taken from the graph rectangle. The left edge keeps the
			// position set in RemoveScrollBarsFromBounds.
			Point location       = new Point(GetScrollerLeft(scrollerType), (int)graphRectangle.Top);
			int   height         = (int)graphRectangle.Height;
			Rectangle thisBounds = new Rectangle(location, new Size(GetScrollerWidth(scrollerType), height));

			if (_mainGraph.ZoomHandler.IsZooming)
			{
				// There is a chance that we are zooming on the graph. In that case, we need to ask the zoom handler where
				// it is if it is in the middle of zooming. Otherwise, its position will not be right until the zoom command
				// actually occurs.
				Control zoomControl = _mainGraph.ZoomHandler.ZoomControl;

				if (zoomControl != null && zoomControl.Visible)
				{
					Rectangle zoomBounds = new Rectangle(zoomControl.Location, zoomControl.Size);

					if (zoomBounds.IntersectsWith(thisBounds))
					{
						if (zoomBounds.Bottom > thisBounds.Top && zoomBounds.Bottom < thisBounds.Bottom)
						{
							// If the zoom control ends inside the bar, the bar starts one pixel
							// after the control's bottom and runs to the original bottom
							// edge.
							location.Y = (int)zoomBounds.Bottom + 1;
							height     = (int)(thisBounds.Bottom - location.Y);
						}
						else if (zoomBounds.Top < thisBounds.Bottom && zoomBounds.Top > thisBounds.Top)
						{
							// If the zoom control starts inside the bar, the bar ends one pixel
							// above it.
							height = (int)(zoomBounds.Top - thisBounds.Top - 1);
						}
					}
				}
			}

			if (height > GetScrollerWidth(scrollerType) * NumberOfScrollers)
			{
				SetScrollerLocation(scrollerType, location);
				SetScrollerHeight(scrollerType, height);
				SetScrollerVisible(scrollerType, true);
			}
			else
			{
				SetScrollerVisible(scrollerType, false);
			}
		}

		/// <summary>
		/// Creates a horizontal (lower) scroll bar.
		/// </summary>
		private ScaleScroller CreateHorizontalScrollBar(int tabIndex)
		{
			CheckParameter.ForNull(_mainGraph.ParentControl, nameof(_mainGraph) + nameof(_mainGraph.ParentControl));

			// Create a scroll bar and handle its events.
			ScaleScroller scroller = new ScaleScroller {Visible = false};
			// Each bar is created hidden and added to the parent before its size is set. Its
			// thickness follows the system scroll bar metrics.
			_mainGraph.ParentControl.Controls.Add(scroller);
			scroller.ScrollDirection = ScrollDirection.Horizontal;
			scroller.Height = SystemInformation.HorizontalScrollBarHeight;

			ConnectScrollBarEvents(scroller);
			// The tab indexes 0, 1 and 2 match the X, Y1 and Y2 slots.
			scroller.TabIndex = tabIndex;

			return scroller;
		}

		/// <summary>
		/// Creates a vertical (left/right) scroll bar.
		/// </summary>
		private ScaleScroller CreateVerticalScrollBar(int tabIndex)
		{
			CheckParameter.ForNull(_mainGraph.ParentControl, nameof(_mainGraph) + nameof(_mainGraph.ParentControl));

			// Create a scroll bar and handle its events.
			ScaleScroller scroller = new ScaleScroller {Visible = false};
			_mainGraph.ParentControl.Controls.Add(scroller);
			scroller.ScrollDirection = ScrollDirection.Vertical;
			scroller.Width = SystemInformation.VerticalScrollBarWidth;
			ConnectScrollBarEvents(scroller);
			scroller.TabIndex = tabIndex;

			return scroller;
		}

		private void HideScrollBar(ScaleScroller scroller)
		{
			if (scroller != null)
			{
				if (scroller.InvokeRequired)
					scroller.BeginInvoke(new MethodInvoker(() => HideScrollBar(scroller)));
				else
					scroller.Visible = false;
			}
		}

		/// <summary>
		/// These handlers are removed again in DisconnectScrollBarEvents. Each connect must be
		/// paired with one disconnect, or events reach the handlers twice.
		/// </summary>
		public void ConnectScrollBarEvents(ScaleScroller scroller)
		{
			CheckParameter.ForNull(scroller, nameof(scroller));

			scroller.ManualScaleBegin += ScrollerManualScaleBegin;
			scroller.ManualScaleEnd += ScrollerManualScaleEnd;
			scroller.RelativeRangeChange += ScrollerRelativeRangeChange;
			scroller.Scroll += ScrollerScroll;
		}

		public void DisconnectScrollBarEvents(ScaleScroller scroller)
		{
			CheckParameter.ForNull(scroller, nameof(scroller));

			scroller.ManualScaleBegin -= ScrollerManualScaleBegin;
			scroller.ManualScaleEnd -= ScrollerManualScaleEnd;
			scroller.RelativeRangeChange -= ScrollerRelativeRangeChange;
			scroller.Scroll -= ScrollerScroll;
		}

		#region Private methods

		/// <summary>
		/// Disposes of objects used by this class.
		/// </summary>
		/// <param name="isDisposing"></param>
		private void Dispose(bool isDisposing)
		{
			if (isDisposing)
			{
				for(int index= 0; index < NumberOfScrollers; index ++)
				{
					if (_scrollers[index] != null)
					{
						// Events are detached before disposing, and the slot is set to null, so a
						// second Dispose call does nothing.
						DisconnectScrollBarEvents(_scrollers[index]);
						_scrollers[index].Dispose();
						_scrollers[index] = null;
					}
				}
			}
		}

		#endregion

		#region private members

		/// <summary>
		/// Serves two purposes: the size of the per-type arrays, indexed by (int)ScrollerType, and
		/// the factor in the minimum-span rule. A scroll bar is shown only if the side it runs
		/// along is longer than this many times its own thickness. For example, a 17-pixel-high
		/// horizontal bar needs more than 51 pixels of width.
		/// </summary>
		private const    int NumberOfScrollers = 3;
		private readonly MainGraph _mainGraph;
		private readonly ScaleScroller[] _scrollers = new ScaleScroller[NumberOfScrollers];
		/// <summary>
		/// Cached visibility for each scroll bar, kept apart from the controls' Visible flags. A
		/// change marshalled through BeginInvoke reaches the control later, so this cache can be
		/// read without waiting for that.
		/// </summary>
		private readonly bool[] _scrollersVisible = new bool[NumberOfScrollers];
		private readonly GraphAxes _axes;
		/// <summary>
		/// Set when a manual scale begins and cleared when it ends. The scroll and range-change
		/// handlers between those two points rename this command rather than starting a new one.
		/// </summary>
		private          ZoomCommand _zoomCommand;
		/// <summary>
		/// Reset at each manual scale begin, so only the first scroll or range change of a gesture
		/// renames the undo action.
		/// </summary>
		private          bool _scrollCommandStarted;

		#endregion
	}
}
