using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
	/// <summary>Creates a tool tip..
	/// </summary>
	internal class GraphToolTip : ToolTip
	{
		#region TYPES

		/// <summary>Identifies the type of timer that has fired.
		/// </summary>
		private enum TimerType
		{

			/// <summary>Display the tool tip (the timer expired after the cursor had been missing).
			/// </summary>
			Show,

			/// <summary>Hide the tool tip (the timer expired after the cursor had been over the tip for a while).
			/// </summary>
			Hide,
		}

		#endregion

		/// <summary>Display the tool tip when the mouse hovers over the control.
		/// </summary>
		public GraphToolTip()
		{
			// Shares all set-up with the container constructor, so any state added to Initialize
			// applies to both ways of building the tip.
			Initialize();
		}

		/// <summary>Display the tool tip when the mouse hovers over the control.
		/// </summary>
		public GraphToolTip(IContainer container) :
			base(container)
		{
			Initialize();
		}

		private void Initialize()
		{
			// No timer exists yet on construction, so this only guards a re-entry; the timer
			// itself is created lazily by StartTimer.
			StopTimer();
		}

		private GraphDisplayObject _currentObject;
		private ISubSelection _subSelection;
		private string _toolTipText = string.Empty;
		private bool _hideOnMouseMove = true;
		private Control _control;

		/// <summary>Display the tool tip only once per mouse move.
		/// </summary>
		/// <remarks>
		/// Set to <b>true</b> to turn on.
		/// </remarks>
		[DefaultValue(true)]
		public bool HideOnMouseMove
		{
			get{return _hideOnMouseMove;}
			set{_hideOnMouseMove = value;}
		}

		private int _movePixelThreshold = 3;	// so the tip isn't shown if the mouse changes by one pixel during the wait

		/// <summary>The number of pixels the mouse has to move before the tip is shown.
		/// </summary>
		[DefaultValue(3)]
		public int MovePixelThreshold
		{
			get{return _movePixelThreshold;}
			set{_movePixelThreshold = value;}
		}

		/// <summary>The author control to display tool tips on.
		/// </summary>
		public Control Control
		{
			get {return _control;}
			set
			{
				// Detach from the old control first so a replaced control no longer drives this
				// tip through its mouse events.
				if(_control != null)
				{
					_control.MouseEnter      -= ControlMouseEnter;
					_control.MouseLeave      -= ControlMouseLeave;
					_control.MouseMove       -= ControlMouseMove;
				}
			
				_control = value;

				if(_control != null)
				{
					_control.MouseEnter      += ControlMouseEnter;
					_control.MouseLeave      += ControlMouseLeave;
					_control.MouseMove       += ControlMouseMove;
				}
			}
		}

		/// <summary>The object that the mouse is currently (or soon) over.
		/// </summary>
		private GraphDisplayObject CurrentObject
		{
			get{return _currentObject;}
		}

		/// <summary>Indicates that the tool tip is displayed.
		/// </summary>
		public bool IsDisplayed
		{
			get { return _toolTipDisplayed; }
		}

		/// <summary>Set the new display object the mouse is currently over.
		/// </summary>
		/// <remarks>
		/// Null(nothing) indicates that the mouse is no longer over an object.
		/// </remarks>
		public void SetCurrentObject(GraphDisplayObject displayObject, ISubSelection currentSubSelection)
		{
			if(displayObject == null)
			{
				ClearCurrentObject();
				return;
			}

			if(displayObject != _currentObject)
			{
				_currentObject = displayObject;
				_subSelection = currentSubSelection;
				// Null text makes ShowToolTip do nothing until the show timer fetches fresh text
				// for the new object.
				_toolTipText  = null;				// clear
					
				HideToolTip();

				// A new object restarts the full InitialDelay, so moving between items does not
				// flash the old tip.
				StartShowTimer();
			}
			else
			{
				if(_subSelection != currentSubSelection)
				{
					_subSelection = currentSubSelection;

					// The graph internally manages show/hide timers for each *indavidual* graph,
					// but for tool-tips associated with multiple graph descriptions, where a single graph is shared,
					// then the associations are in a list.
					// So when sharing graphs between descriptions we need to hide the current tool tips, clear the tip text but leave the timer as is, so we have a seamless transition to the next.
					_toolTipText = null;	// clear off so that we can reset it when we are ready to
					HideToolTip();
					StartShowTimer();
				}
				else
				{
					// Same object and same sub-selection: only refresh the tip when it is already
					// up, never start a new delay.
					if(_toolTipDisplayed)
					{
						// Update the displayed toolip
						ShowToolTip();
					}
				}
			}
		}

		/// <summary>Clears the current object and hides the tool tip.
		/// </summary>
		private void ClearCurrentObject()
		{
			StopShowHideTimer();
			_currentObject = null;
			_subSelection = null;
			_toolTipText = null;
			HideToolTip();
		}

		// stop show/hide timer
		private void StopShowHideTimer()
		{
			// Copied to a local so a concurrent DisposeTimer clearing the field cannot cause a
			// null dereference here.
			Timer timer = _timer;
			if(timer != null)
				timer.Stop();
		}

		// destroy timer
		private void DisposeTimer()
		{
			Timer timer = _timer;
			if(timer != null)
			{
				// The field is cleared before Stop and Dispose so no later call reuses a disposed
				// timer.
				_timer = null;
				timer.Stop();
				timer.Dispose();
			}
		}

		#region SHOW/HIDE TIMERS

		private Timer _timer;           // timer for show/hide
		private bool  _toolTipDisplayed; // tooltip currently showing
		private Point _mousePoint;       // mouse pos recorded during show
		private TimerType _timerType;	// current timer setting.
		private bool _alreadyDisposed;	// set once dispose has executed


		private void StartShowTimer()
		{
			StartTimer(TimerType.Show, InitialDelay);
		}

		private void StartHideTimer()
		{
			StartTimer(TimerType.Hide, AutoPopDelay);
		}

		private void StartTimer(TimerType type, int interval)
		{
			if(_timer == null)
			{
				_timer = new Timer();
				_timer.Tick += TimerTick;
			}
			else
				_timer.Stop();
			_timer.Interval = interval;
			
			// The type must be set before Start, because TimerTick reads it to decide between
			// showing and hiding.
			_timerType = type;	// set up the timer type before the gun goes off
				
			_timer.Start();
		}

		private void ControlMouseMove(object sender, MouseEventArgs e)
		{
			// if the mouse hasn't moved much it's just a jitter
			int ptDelt = Math.Abs(_mousePoint.X - e.Location.X) + Math.Abs(_mousePoint.Y - e.Location.Y);
			if(ptDelt >= MovePixelThreshold)
			{
				// hide the tip if it's up, otherwise just reset the timer
				if(HideOnMouseMove && _toolTipDisplayed && ! _mousePoint.Equals(e.Location))
				{
					// somebody else will reshow
					HideToolTip();
				}
				else
				{
					StartShowTimer();
				}
			}

		}

		private void ControlMouseLeave(object sender, EventArgs e)
		{
			HideToolTip();
			StopShowHideTimer();
		}

		private void ControlMouseEnter(object sender, EventArgs e)
		{
			// enter starts the timer to show the tip
			StartShowTimer();
		}

		private void TimerTick(object sender, EventArgs e)
		{
			// One-shot behaviour: the timer is stopped first so each show or hide fires only once
			// per start.
			StopShowHideTimer();

			switch(_timerType)
			{
				case TimerType.Show:	// init delay
					
					// get updated tool tip text
					if(CurrentObject != null)
					{
						// Text is fetched only when the delay expires, so the object is asked only
						// for the item the mouse rested on.
						_toolTipText = CurrentObject.GetToolTipText(_subSelection);
						ShowToolTip();
					}
					break;

				case TimerType.Hide:	// hide delay (timeout)
					HideToolTip();
					break;
			}

		}

		/// <summary>Show (re-show) tip (updated)
		/// </summary>
		public void ShowToolTip()
		{
			// All four must hold: Show needs a live control, non-empty text and a cursor to
			// measure the offset from.
			if(	! _alreadyDisposed          // should not happen as timers are removed, but added as a safeguard
				&& Control != null
				&& ! string.IsNullOrEmpty(_toolTipText)
				&& System.Windows.Forms.Cursor.Current != null)
			{
				// Y coordinate is moved just under current cursor, so cursor (or tooltip) doesn't obscure content.
				Show(_toolTipText, Control, Control.PointToClient(new Point(System.Windows.Forms.Cursor.Position.X, System.Windows.Forms.Cursor.Position.Y + System.Windows.Forms.Cursor.Current.Size.Height)), int.MaxValue);
				// The tip is shown with an int.MaxValue duration, so hiding is left entirely to
				// the AutoPopDelay hide timer started below.
				_toolTipDisplayed = true;
				// Recorded position is the reference point for the jitter threshold in
				// ControlMouseMove.
				_mousePoint = Control.PointToClient(System.Windows.Forms.Cursor.Position);

				StartHideTimer();
			}
		}

		/// <summary>Hide tool tip (asked for).
		/// </summary>
		public void HideToolTip()
		{
			if(Control != null)
			{
				Hide(Control);
				_toolTipDisplayed=false;
			}
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// Set first so any timer tick still queued during disposal cannot show the tip
				// again.
				_alreadyDisposed = true;	// set after dispose executed.

				ClearCurrentObject();
				DisposeTimer();
				// Setting Control to null unhooks the mouse event handlers from the control.
				Control = null;
			}

			// always pass same request to parent so base class can do it's parts
			base.Dispose(disposing);
		}

		#endregion
	}
}
