using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.ThermalResources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery
{
    /// <summary>
    /// Provides a <see cref="UserControl">Primary GUI</see> resource for selecting pans on the TGA Autosampler.
    /// </summary>
    public class TrayControl : UserControl
    {
        /// <summary>
        /// Radius of the circle on which the turret positions lie.
        /// </summary>
        protected const double panDiameter = 133;

        /// <summary>
        /// Horizontal offset of the turret positions.
        /// </summary>
        protected const double panOffSetX = 2;

        /// <summary>
        /// Vertical offset of the turret positions.
        /// </summary>
        protected const double panOffSetY = 2;

        /// <summary>
        /// Angle, in radians, between two neighbouring turret positions.
        /// </summary>
        private const double panSeparatorAngle = 0.2513274124;

        private IContainer components;

        /// <summary>
        /// Represents an array of <see cref="PanState">Pan</see> objects, with one entry for each turret position.
        /// </summary>
        public PanState[] Pans = new PanState[25]; // Supply a default of 25 panstates as this will be the most common

        /// <summary>
        /// Used to set and get a State flag on if <see cref="TrayControl">This Control</see> has been enabled or disbaled by a container.
        /// </summary>
        public bool InstrumentIsBusy { get; set; }

        /// <summary>
        /// Represents a System Font used to display Run/Ramp time when necessary.
        /// </summary>
        Font _timeRemainingFont = new Font("Century Schoolbook", 10, FontStyle.Bold);
        
        /// <summary>
        /// Sets or Gets the state of the central stop/start buttons. Will diplay the corresponding image.
        /// </summary>
        public enum StartButtonState
        {
            /// <summary>
            /// Represents an empty START button.
            /// </summary>
            Blank = 0,
            /// <summary>
            /// Represents an enabled START button.
            /// </summary>
            Start,
            /// <summary>
            /// Represents an enabled STOP button.
            /// </summary>
            Stop,
            /// <summary>
            /// Represents a disabled START button.
            /// </summary>
            DisabledStart,
            Disabled = 4,
            InstrumentIsBusy = 5,
            Running = 6,
            StartDisabled = 7,
            StartEnabled = 8,
            StopDisabled = 9,
            StopEnabled = 10,
            // The SA pre-weigh screen's button to reset the tray
            Reset = 11,
            // The names the SA tare screen uses for the same buttons
            start = Start,
            disabled = Disabled,
            hide = Blank,
            inprocess = Running,
        }

        /// <summary>
        /// Represents the current state of the Center buttons.
        /// </summary>
        private StartButtonState _buttonState;
        
        /// <summary>
        /// Represents an event that is fired if the Center button, which simulates a START/STOP functionality, was clicked.
        /// </summary>
        /// <remarks>
        /// The client code/container must determine whether the <see cref="StartButtonState">central button</see> was 
        /// clicked while in START or STOP state.
        /// </remarks>
        public event EventHandler CenterButtonPressed;

        /// <summary>
        /// Represents a <see cref="Rectangle">SystemUI rectangle</see> made of using Control x and y coordinates.
        /// </summary>
        private Rectangle _selectAllButton = new Rectangle(215, 140, 15, 15);

        /// <summary>
        /// Represents a <see cref="Rectangle">SystemUI rectangle</see> made of using Control x and y coordinates.
        /// </summary>
        private Rectangle _stopButtonRect = new Rectangle(110, 111, 82, 82);        
        
        /// <summary>
        /// Represents an event that is fired if any single <see cref="PanState">PanState</see> is checked, by path of user interaction.
        /// </summary>
        public event ItemCheckStateChangedEventHandler ItemCheckStateChanged;
        
        /// <summary>
        /// Specifies the stat of the Center button.
        /// </summary>
        /// <remarks>Sets a corresponding graphic to be displayed.</remarks>
        public virtual StartButtonState ButtonState
        {
            get { return _buttonState; }
            set
            {
                // Only an actual change swaps the background and repaints. When called from
                // another thread, the change is posted to the UI thread.
                if (InvokeRequired) { BeginInvoke((MethodInvoker)delegate { ButtonState = value; }); return; }
                if (value != _buttonState)
                {
                    _buttonState = value;
                    switch (_buttonState)
                    {
                        case StartButtonState.Start:
                            BackgroundImage = Resources.StartTray;
                            break;
                        case StartButtonState.Stop:
                            BackgroundImage = Resources.StopTray;
                            break;
                        case StartButtonState.DisabledStart:
                            BackgroundImage = Resources.DisabledStartTray;
                            break;
                        default:
                            BackgroundImage = Resources.EmptyTray;
                            break;
                    }

                    if (InvokeRequired) { BeginInvoke((MethodInvoker)Refresh); }
                    else { Refresh(); }
                }
            }
        }

        /// <summary>
        /// Represents the default consturctor of this class.
        /// </summary>
        /// <remarks>Sets the <see cref="Control.DoubleBuffered">DoubleBuffering</see> to true.</remarks>
        public TrayControl() : base()
        {
            this.DoubleBuffered = true;
            this.AutoScaleMode = AutoScaleMode.None;
           
            InitializeComponent();
            // CreatePans is virtual and runs here, before any derived constructor body. An
            // override therefore sees only fields set by field initializers, such as the
            // 25-element Pans.
            CreatePans();
            InstrumentIsBusy = false;
        }

        /// <summary>
        /// Used to set the <see cref="PanState.ActionState">Action State</see> caption to complete or not complete.
        /// </summary>
        /// <param name="index">Zero-based index indicating the turret position to set as complete or not.</param>
        /// <param name="complete">Boolean flag that will determine the <see cref="PanState.ActionState">Action State</see> caption to set.</param>
        /// <remarks>Complete = TRUE, Incomplete = FALSE</remarks>
        public void SetCompleteStatus(int index, bool complete)
        {
            // index is the zero-based array index, not TrayNumber, and a value outside Pans throws
            // IndexOutOfRangeException. Only Tared and UnTared are ever set here.
            Pans[index].ActionState = (complete) ? PanState.Actionstate.Tared : PanState.Actionstate.UnTared;
        }

       /// <summary>
        /// Used to programmatically select or unselect all PanState objects in the Pans collection.
        /// </summary>
        /// <param name="check">Boolean value to set the <see cref="PanState.SelectedState">Selected State</see> to, all panss in the collection.</param>
        /// <param name="notify">Determines if this control fires the <see cref="SelectAllStateChanged">SelectAll Event</see>.</param>
        public void SelectAll(bool check, bool notify = false)
        {
            // Null entries are skipped. Each pan that changes raises its own PanStateChanged, and
            // one repaint follows.
            PanState.Selectedstate state = (check) ? PanState.Selectedstate.Selected : PanState.Selectedstate.UnSelected;
            foreach (var p in Pans)
            {
                if ((p != null) && (p.SelectedState != state)) p.SelectedState = state;
            }
            if (InvokeRequired)
            {
                BeginInvoke((MethodInvoker)Refresh);
            }
            else
            {
                Refresh();
            }

            // The handler gets the new select-all value as its only argument. The select-all
            // button passes notify as true; other callers default to silent.
            if (notify && SelectAllStateChanged != null) SelectAllStateChanged(check);
        }

        /// <summary>
        /// Used to select all pans programmatically in one call, as long as the pan is not null.
        /// </summary>
        /// <param name="state">State to set all pans to.</param>
        public void SetAllSelected(PanState.Selectedstate state)
        {
            // Unlike SelectAll, this neither repaints nor raises SelectAllStateChanged, so the
            // caller must refresh.
            foreach (PanState curPan in Pans.Where(curPan => ((curPan != null) && (curPan.SelectedState != state))))
			{
			    curPan.SelectedState = state;
			}
       }

        /// <summary>
        /// Returns an array of pan indexes in the <see cref="Pans">panState array</see> that are selected.
        /// </summary>
        public int[] SelectedItems
        {
            get
            {
                var selectedItemsList = new List<int>();
                // Every Pans entry must be non-null here. The result holds array indexes; the
                // matching TrayNumber is index plus one.
                for (int index = 0; index < Pans.Length; index++)
                {
                    if (Pans[index].SelectedState == PanState.Selectedstate.Selected)
                    {
                        selectedItemsList.Add(index);
                    }
                }
                return selectedItemsList.ToArray();
            }
        }

        /// <summary>
        /// Returns the number of items that are checked.
        /// </summary>
        public int CheckedItems
        {
            // Rebuilds the SelectedItems array on every read.
            get { return SelectedItems.Length; }
        }

        /// <summary>
        /// Creates the 25 cells that represnet the turret positions on the tray.
        /// </summary>
        /// <remarks>
        /// In this method, each Pan element in the Pans array will initially be assigned an x,y coordinate using polar conversion. Next, the pan will be given 
        /// some initial state attributes. Having created the elements, they are assigned to shifted indexes in the Pans array.
        /// </remarks>
        protected virtual void CreatePans()
        {
            int totalPanCount = 25;
            // Positions are 14.4 degrees apart. For p = 0: x = 133 + 133 + 2 = 268 and y = 0 + 133
            // + 2 = 135, stored at index 12 as tray number 13. p = 13 lands at index 0 as tray
            // number 1, on the left near the horizontal middle.
            for (int p = 0; p < totalPanCount; p++)
            {
                // Get this individual pans current location on the grid
                float xpos = (float)(panDiameter * (Math.Cos(panSeparatorAngle * p)) + panDiameter + panOffSetY);
                float ypos = (float)(panDiameter * (Math.Sin(panSeparatorAngle * p)) + panDiameter + panOffSetX);

                // Create a rectangle that represents the exact location and size of the tray turret
                RectangleF rc = new RectangleF(xpos, ypos, 32, 32);

                // Create a new pan for this turret location
                PanState newPanState = new PanState();
                newPanState.rectArea = rc;
                newPanState.SelectedState = PanState.Selectedstate.UnSelected;
                newPanState.ActionState = PanState.Actionstate.UnTared;

                // This is a quick conversion thing...The point is to shift the matrix
                //
                Pans[((p + 12) % 25)] = newPanState;

                Pans[((p + 12) % 25)].TrayNumber = (((p + 12) % 25) + 1);
            }
        }

        /// <summary>
        /// The main delegate that handles the rendering of this control.
        /// </summary>
        /// <param name="sender">The control being painted.</param>
        /// <param name="e">The paint event data.</param>
        /// <remarks> Renders the tray with pans and therir states.</remarks>
        protected void OnPaint(object sender, PaintEventArgs e)
        {
            // && binds tighter than ||. A pan is drawn if it is selected, or if its action state
            // is none of the three whose unselected StateImage is null. The hover overlay is drawn
            // on top afterwards. Every entry must be non-null.
            foreach (var p in Pans)
            {
                if ((p.SelectedState != PanState.Selectedstate.UnSelected) || (p.ActionState != PanState.Actionstate.UnTared) && (p.ActionState != PanState.Actionstate.UnPunched) &&
                    (p.ActionState != PanState.Actionstate.UnPreweighed))
                {
                    e.Graphics.DrawImage(p.StateImage, p.rectArea);
                }

                if (p == CurrentOver)
                {
                    using (Image hoverImage = Resources.hover) e.Graphics.DrawImage(hoverImage, p.rectArea);
                }
            }

            // The time is hidden while zero or negative. Days are not shown: 26 h 3 min 4 s
            // renders as 02:03:04.
            if (TimeRemaining.Ticks > 0)
            {
                using (Image timeSlotImage = Resources.TimeSlot) e.Graphics.DrawImage(timeSlotImage, new Rectangle(120, 220, 60, 22));
                e.Graphics.DrawString(string.Format("{0:D2}:{1:D2}:{2:D2}", TimeRemaining.Hours, TimeRemaining.Minutes, TimeRemaining.Seconds), _timeRemainingFont, Brushes.White, new Point(120, 224));
            }
        }
        
        /// <summary>
        /// This is a public field, so assigning it does not repaint; the caller must refresh.
        /// </summary>
        public TimeSpan 
            TimeRemaining = new TimeSpan();

        /// <summary>
        /// Function that is executed after an onmouseleave event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnMouseLeave(object sender, EventArgs e)
        {
            CurrentOver = null;
        }

        /// <summary>
        /// Function that is executed after a mouseclick event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnMouseClick(object sender, MouseEventArgs e)
        {
            bool needToInvalidate = false;
            // While the button shows Stop, pans and select-all ignore clicks. The centre button
            // below still responds.
            if (ButtonState != StartButtonState.Stop)
            {
                for (int p = 0; p < Pans.Length; p++)
                {
                    if (Pans[p].rectArea.Contains(e.Location))
                    {
                        PanState.Selectedstate newState = 
                            (Pans[p].SelectedState == PanState.Selectedstate.Selected) 
                            ? PanState.Selectedstate.UnSelected 
                            : PanState.Selectedstate.Selected;
                        
                        // Shift-click applies to all pans the opposite of the clicked pan's
                        // current state. On a selected pan it clears the tray; on an unselected
                        // one it selects every pan. ItemCheckStateChanged still fires only for the
                        // clicked pan.
                        if ((ModifierKeys & Keys.Shift) != Keys.Shift)
                        {
                            Pans[p].SelectedState = newState;
                        }
                        else
                        {
                            this.SelectAll(Pans[p].SelectedState != PanState.Selectedstate.Selected);
                        }

                        needToInvalidate = true;
                        
                        if (ItemCheckStateChanged != null)
                        {
                            ItemCheckStateChanged(this, new TrayCheckChangedArgs { Item = Pans[p] });
                        }
                        // Only the first pan in array order whose rectangle holds the point is
                        // handled.
                        break;
                    }
                }
                if (_selectAllButton.Contains(e.Location))
                {
                    // Selects everything when nothing is checked, otherwise clears everything,
                    // then raises SelectAllStateChanged.
                    this.SelectAll(CheckedItems <= 0, true);
                    needToInvalidate = true;
                }
            }
            
            // Fires in Start, Stop and DisabledStart alike, with null EventArgs. The handler must
            // check ButtonState itself, since this control never changes ButtonState.
            if ((ButtonState != StartButtonState.Blank) && _stopButtonRect.Contains(e.Location))
            {
                if (CenterButtonPressed != null)
                {
                    CenterButtonPressed(this, null);
                }
            }

            if (needToInvalidate)
            {
                // Need to "sync / invoke" control on non UI thread
                if (InvokeRequired) { BeginInvoke((MethodInvoker)Refresh); }
                else { Refresh(); }
            }
        }

        /// <summary>
        /// A reference to the most recently hovered tray position.
        /// </summary>
        private PanState _currentover;

        /// <summary>
        /// Event fired when all pans are selected or unselected through the select-all button.
        /// </summary>
        public event SelectAllUnselectAllStateChangedEventHandler SelectAllStateChanged;

        /// <summary>
        /// Returns the <see cref="PanState">PanState</see> that indicates which tray turret was last highlighted/selected.
        /// </summary>
        protected PanState CurrentOver
        {
            get { return _currentover; }
            set
            {
                _currentover = value;

                // Need to "sync / invoke" control on non UI thread
                if (InvokeRequired) { BeginInvoke((MethodInvoker)Refresh); }
                else { Refresh(); }
            }
        }

        /// <summary>
        /// Function that is executed after a mousemove event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void OnMouseMove(object sender, MouseEventArgs e)
        {
            bool needToInvalidate = false;
            if (ButtonState != StartButtonState.Stop)
            {
                for (int p = 0; p < Pans.Length; p++)
                {
                    if (Pans[p] == CurrentOver)
                    {
                        if (!Pans[p].rectArea.Contains(e.Location))
                        {
                            CurrentOver = null;
                            needToInvalidate = true;
                            continue;
                        }
                    }

                    if (Pans[p].rectArea.Contains(e.Location) && (CurrentOver != Pans[p]))
                    {
                        // Dragging with the left button held selects each pan entered, and the
                        // right button clears it. Each pan changes once per entry, and no
                        // ItemCheckStateChanged is raised for these changes.
                        if (e.Button == MouseButtons.Left)
                        {
                            Pans[p].SelectedState = PanState.Selectedstate.Selected;
                        }
                        else if (e.Button == MouseButtons.Right)
                        {
                            Pans[p].SelectedState = PanState.Selectedstate.UnSelected;
                        }
                        CurrentOver = Pans[p];
                        needToInvalidate = true;
                        Cursor = Cursors.Hand;
                        break;
                    }
                }
            }
            
            // && binds tighter than ||. The hand cursor shows over a hovered pan, over select-all
            // unless in Stop, or over the centre button unless Blank.
            if (CurrentOver != null || _selectAllButton.Contains(e.Location) && ButtonState != StartButtonState.Stop ||
                _stopButtonRect.Contains(e.Location) && (ButtonState != StartButtonState.Blank))
            {
                Cursor = Cursors.Hand;
            }
            else
            {
                Cursor = Cursors.Default;
            }


            if (needToInvalidate)
            {
                // Need to "sync / invoke" control on non UI thread
                if (InvokeRequired) { BeginInvoke((MethodInvoker)Refresh); }
                else { Refresh(); }
            }
        }

        /// <summary>
        /// Represents the handler for an event fired if any single <see cref="PanState">PanState</see> is checked, by path of user interaction.
        /// </summary>
        /// <param name="sender">UserControl to which the event refers.</param>
        /// <param name="e">The pan whose state was changed.</param>
        public delegate void ItemCheckStateChangedEventHandler(object sender, TrayCheckChangedArgs e);

        /// <summary>
        /// Represents the handler for an event fired when all pans are selected or unselected.
        /// </summary>
        /// <param name="sender">The new select-all state.</param>
        public delegate void SelectAllUnselectAllStateChangedEventHandler(object sender);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing) _timeRemainingFont.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// OnPaint, OnMouseClick, OnMouseLeave and OnMouseMove take a sender parameter, so they are
        /// overloads, not overrides of Control's methods. They run only because of these
        /// subscriptions.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TrayControl));
            this.SuspendLayout();
            // 
            // TrayControl
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            this.BackgroundImage = Resources.EmptyTray;
            this.DoubleBuffered = true;
            this.Name = "TrayControl";
            this.Paint += new PaintEventHandler(this.OnPaint);
            this.MouseClick += new MouseEventHandler(this.OnMouseClick);
            this.MouseLeave += new EventHandler(this.OnMouseLeave);
            this.MouseMove += new MouseEventHandler(this.OnMouseMove);
            this.ResumeLayout(false);
        }
    }
}
