/*
 * Implements a panel that animates between a full height and a collapsed height, and can stretch
 * the lowest visible sibling panel to fill its parent. A title bar click sets the label's Tag to
 * "up" or "down" and starts a timer whose ticks grow or shrink Height by a rising step until
 * orgBounds.Height or collapsedHeight is reached. The embedded FormButton toggles Expanded
 * directly, without the timer, and passes its numbered action buttons on as ButtonClicked and
 * ButtonHover events. Setting ParentControl hooks Move and the parent's Resize so the last panel
 * takes up the leftover parent height. An optional sizing bar lets the user drag the height of a
 * top-docked panel.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Misc.CustomControls;
using CalroVex.UIComponents.Properties;
using CalroVex.Utils;

namespace CalroVex.UIComponents
{
    [Docking(DockingBehavior.Never)]
    public sealed class TACollapsiblePanel : Panel
    {
        /// <summary>
        /// True only when this panel is the lowest visible panel among ParentControl's children;
        /// false when ParentControl is null, because the search then returns null.
        /// </summary>
        public bool LastPanel
        {
            get
            {
                return GetLastCollapsiblePanel() == this;
            }
        }

        /// <summary>
        /// Set on the tick where factor is 0, which is the first tick of an animation, and read
        /// once to tune the accelerator.
        /// </summary>
        private DateTime beginExecTime;
        public Timer expandTimer;
        private FormButton btnExpand;
        /// <summary>
        /// Extra pixels per tick: it grows by accelerator on every tick and goes back to 0 when an
        /// animation ends, so the next tick counts as a first tick again.
        /// </summary>
        private int factor;
        /// <summary>
        /// Height to expand back to; copied from Bounds on first use while still empty, and taken
        /// again by PanelCollap before each collapse.
        /// </summary>
        private Rectangle orgBounds;
        public int Factor => factor;

        [Browsable(true)]
        [EditorBrowsable]
        [Description("Image of the Open button in static title bar.")]
        [Category("TA Control Settings")]
        public Image TitleBarOpenButtonImage { get; set; }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("Image of the Close button in static title bar.")]
        [Category("TA Control Settings")]
        public Image TitleBarCloseButtonImage { get; set; }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("Background image of active title bar.")]
        [Category("TA Control Settings")]
        public Image TitleBarBackgroundImageActive { get; set; }

        [Browsable(true)]
        [EditorBrowsable]
        [Description("Background image of inactive title bar.")]
        [Category("TA Control Settings")]
        public Image TitleBarBackgroundImageInactive { get; set; }

        PictureBox sizingBar;

        [Browsable(true)]
        [EditorBrowsable]
        [Description("Embedded sizing bar")]
        [Category("TA Control Settings")]
        public PictureBox SizingBar
        {
            get
            {
                return sizingBar;
            }
            set
            {
                sizingBar = value;
                // The handler is removed before it is added again, so repeated assignments don't
                // stack duplicate subscriptions; a null bar leaves it detached.
                SizeChanged -= new EventHandler(OnSizeChanged);
                if (value == null)
                    return;
                Controls.Add(sizingBar);
                sizingBar.MouseMove += new MouseEventHandler(OnMouseMoveOnSizingBar);
                sizingBar.MouseDown += new MouseEventHandler(OnMouseDownOnSizingBar);
                SizeChanged += new EventHandler(OnSizeChanged);
            }
        }

        Label titleBar = new Label();
        public Form WatchedForm = null;
        
        [Browsable(true)]
        [EditorBrowsable]
        [Description("Embedded title bar")]
        [Category("TA Control Settings")]
        public Label TitleBar 
        {
            get
            {
                return titleBar;
            }
            set
            {
                titleBar = value;
                if (value == null)
                    return;
                // Each assignment adds a new set of click and hover handlers to the label that was
                // passed in.
                titleBar.Click += new EventHandler(OnTitleBarClick);
                titleBar.MouseEnter += new EventHandler(OnMouseEnterTitleBar);
                titleBar.MouseLeave += new EventHandler(OnMouseLeaveTitleBar);

                titleBar.BackgroundImageLayout = ImageLayout.Stretch;
                titleBar.BackgroundImage = TitleBarBackgroundImageInactive;

                titleBar.Image = TitleBarOpenButtonImage;
                // Tag "up" marks the panel as open; OnTitleBarClick reads it to choose collapse or
                // open, and ResizeLastCollapsiblePanel skips panels tagged "down".
                titleBar.Tag = "up";
            }
        }
        public bool Expanding
        {
            get { return expanding; }
        }

        bool hideEmbededExpandButton;

        [Browsable(true)]
        [EditorBrowsable]
        [DefaultValue(false)]
        [Description("Hide or show the embedded expand button")]
        [Category("TA Control Settings")]
        public bool HideEmbededExpandButton
        {
            get
            {
                return hideEmbededExpandButton;
            }
            set
            {
                hideEmbededExpandButton = value;
                // btnExpand is created in the constructor, so it already exists when the designer
                // sets this property.
                btnExpand.Visible = !hideEmbededExpandButton;
            }
        }

        int accelerator = 1;
        [Browsable(true)]
        [EditorBrowsable]
        [DefaultValue(1)]
        [Description("The acceleration of the expanding and collapsing 1-10")]
        [Category("TA Control Settings")]
        public int Accelerator
        {
            get
            {
                return accelerator;
            }
            set
            {
                // Clamps the value to 1..20, so 0 becomes 1 and 35 becomes 20.
                accelerator = value > 20 ? 20 : value;
                if (accelerator < 1)
                    accelerator = 1;
            }
        }

        int collapsedHeight = 80;
        [Browsable(true)]
        [EditorBrowsable]
        [DefaultValue(80)]
        [Description("The height of the collaped panel")]
        [Category("TA Control Settings")]
        public int CollapsedHeight
        {
            get
            {
                return collapsedHeight;
            }
            set
            {
                collapsedHeight = value;
            }
        }

        /// <summary>
        /// Cleared by each title bar click so that the next timer tick can tune Accelerator once
        /// from the elapsed time.
        /// </summary>
        bool acceleratorAdjuested = false;
        Control parentControl;
        [Browsable(true)]
        [EditorBrowsable]
        [DefaultValue(null)]
        [Description("The parent form who holds this panel")]
        [Category("TA Control Settings")]
        public Control ParentControl
        {
            get
            {
                return parentControl;
            }
            set
            {
                // Move is unhooked and hooked again on every assignment so at most one Move
                // subscription exists; the old parent's Resize is unhooked before the switch.
                Move -= new EventHandler(TACollapsiblePanel_Move);
                if (parentControl != null)
                    parentControl.Resize -= new EventHandler(parentControl_Resize);
                parentControl = value;
                Move += new EventHandler(TACollapsiblePanel_Move);
                if(parentControl!=null)
                    parentControl.Resize += new EventHandler(parentControl_Resize);
            }
        }

        /// <summary>
        /// Mouse position inside the sizing bar at button press, used as the drag origin.
        /// </summary>
        Point downPos;

        public TACollapsiblePanel()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor, true);
            DoubleBuffered = true;
            // A 25 ms interval drives the animation, about 40 height steps per second.
            expandTimer = new System.Windows.Forms.Timer{ Interval = 25};
            expandTimer.Tick += new EventHandler(OnTimer);

            // The Bar* properties and HideEmbededExpandButton pass their values to btnExpand, so
            // it is built here before any of them can be set.
            createEmbeddedExpandButton();
        }

        public void SetReadOnly(int actionButtonToDisable, bool readOnly)
        {
            btnExpand.DisableActionButtons(actionButtonToDisable, readOnly);
        }

        public TACollapsiblePanel GetLastCollapsiblePanel()
        {
            TACollapsiblePanel lastPanel = null;
            if (parentControl == null)
                return null;
            // Keeps the visible TACollapsiblePanel with the greatest Y. Because the check uses <=,
            // a tie goes to the panel found first: for panels at Y 0, 100 and 100, the first one
            // at 100 is returned.
            foreach (Control ctrl in parentControl.Controls)
            {
                if (!ctrl.Visible || ctrl as TACollapsiblePanel == null)
                    continue;
                lastPanel = lastPanel != null && ctrl.Location.Y <= lastPanel.Location.Y ? lastPanel : ctrl as TACollapsiblePanel;
            }
            return lastPanel;
        }
        
        private void InitializeComponent()
        {
            SuspendLayout();
            ResumeLayout(false);            
        }

        private void createEmbeddedExpandButton()
        {
            btnExpand = new FormButton();

            Controls.Add(btnExpand);
            btnExpand.Location = new System.Drawing.Point(20, 12);
            btnExpand.Name = "btnExec";
            btnExpand.TabIndex = 1;
            btnExpand.UseVisualStyleBackColor = true;
            btnExpand.FormButtonClick += new FormButton.FormClickHandler(btnExpand_FormButtonClick);
            btnExpand.FormButtonTip += new FormButton.FormClickHandler(btnExpand_FormButtonTip);
            btnExpand.BringToFront();

            btnExpand.SizeToLabel = false;
            btnExpand.Width = 600;
            btnExpand.Text = Resources.PanelText;
        }

        public void WatchSize(Form childForm)
        {
            // Only a form already hosted in this panel's Controls is watched; any other form is
            // ignored.
            if (Controls.Contains(childForm))
            {
                WatchedForm = childForm;
                childForm.SizeChanged += new EventHandler(childForm_SizeChanged);
            }
        }

        void childForm_SizeChanged(object sender, EventArgs e)
        {
            Form formSender;
            if ((formSender = sender as Form) != null)
            {
                // Height follows the form: with the button at Y 12 and a form 300 high, the panel
                // becomes 312 high.
                Size = new Size(Width, btnExpand.Location.Y + formSender.Height);
            }
        }

        public bool Expanded
        {
            get
            {
                if (orgBounds == Rectangle.Empty)
                    orgBounds = Bounds;
                // Collapsed means exactly the button's bottom edge. With the button at Y 12 and 30
                // high, Height 42 reads as collapsed and any other height as expanded. The first
                // read also records orgBounds.
                return !((Bounds.Height == btnExpand.Location.Y + btnExpand.Height));
            }
            set
            {
                if (orgBounds == Rectangle.Empty)
                    orgBounds = Bounds;
                // Expanding restores orgBounds.Height, or fits the watched form below the button;
                // collapsing shrinks the panel to the button's bottom. The size changes at once,
                // without the timer.
                Size = value ? new Size(Width, WatchedForm == null ? orgBounds.Height : btnExpand.Location.Y + WatchedForm.Height)
                    : new Size(Width, btnExpand.Location.Y + btnExpand.Height);
            }
        }

        bool expanding = true;
        
        void btnExpand_FormButtonTip(object sender, FormButtonClickArgs e)
        {
            // Index -1 stands for the expand area itself, which raises no hover event.
            if (e.ButtonClicked != -1)
            {
                OnButtonHover(sender, new FormButtonClickEventArgs(e.ButtonClicked));
            }
        }

        void btnExpand_FormButtonClick(object sender, FormButtonClickArgs e)
        {
            // -1 toggles the panel; any other index is an action button and goes to ButtonClicked
            // subscribers.
            if (e.ButtonClicked == -1)
            {
                Expanded = !Expanded;
            }
            else
            {
                OnButtonClicked(new FormButtonClickEventArgs(e.ButtonClicked));
            }
        }

        private void OnTimer(object sender, EventArgs e)
        {
            if (factor == 0)
                beginExecTime = System.DateTime.Now;
            if (orgBounds == Rectangle.Empty)
                orgBounds = Bounds;
            // The step grows by accelerator on each tick, so with accelerator 1 the height changes
            // by 3, 4, 5, ... pixels per tick (2 plus factor).
            factor += accelerator;
            if (expanding)
            {
                //expanding
                Size s = new Size(Width, Height + 2 + factor);
                // An overshoot is snapped to the target height and the timer stops; factor is
                // reset so the next animation starts with small steps again.
                if (s.Height >= orgBounds.Height)
                {
                    Size = new Size(Width, orgBounds.Height);
                    expandTimer.Enabled = false;
                    factor = 0;
                }
                else
                    Size = s;
            }
            else
            {
                //collapsing
                Size s = new Size(Width, Height - 2 - factor);
                // Collapsing stops at collapsedHeight and never goes below it.
                if (s.Height <= collapsedHeight)
                {
                    Size = new Size(Width, collapsedHeight);
                    expandTimer.Enabled = false;
                    factor = 0;
                }
                else
                    Size = s;
            }
            // Runs once per title bar click. It sets Accelerator to twice the milliseconds elapsed
            // since beginExecTime when that is larger than the current value, and the setter caps
            // the result at 20.
            if (!acceleratorAdjuested)
            {
                TimeSpan ts = DateTime.Now - beginExecTime;
                acceleratorAdjuested = true;
                if ((int)ts.TotalMilliseconds * 2 > accelerator)
                    Accelerator = (int)ts.TotalMilliseconds * 2;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The Tick handler is detached whether or not disposing is true.
            expandTimer.Tick -= new EventHandler(OnTimer);
            if (disposing)
            {
                expandTimer.Stop();
                expandTimer.Dispose();
            }
            if (LastPanel && sizingBar != null)
                Move -= new EventHandler(TACollapsiblePanel_Move);
            if (parentControl != null)
                parentControl.Resize -= new EventHandler(parentControl_Resize);

            // Removes every handler on btnExpand, including the click and tip handlers that point
            // back at this panel.
            EventFreeHelper.RemoveAllEventHandlers(btnExpand);
            base.Dispose(disposing);
        }

        public event EventHandler<FormButtonClickEventArgs> ButtonClicked;
        public event EventHandler<FormButtonClickEventArgs> ButtonHover;

        private void OnButtonClicked(FormButtonClickEventArgs e)
        {
            EventHandler<FormButtonClickEventArgs> handler = ButtonClicked;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        private void OnButtonHover(object sender, FormButtonClickEventArgs e)
        {
            // Hover events pass the originating FormButton as sender, not this panel.
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            EventHandler<FormButtonClickEventArgs> handler = ButtonHover;
            if (handler != null)
            {
                handler(sender, e);
            }
        }

        void TACollapsiblePanel_Move(object sender, EventArgs e)
        {
            TACollapsiblePanel lastPanel = GetLastCollapsiblePanel();
            // Only moves of the lowest panel trigger a refit; moves of other panels do nothing
            // here.
            if (lastPanel == sender)
                ResizeLastCollapsiblePanel(lastPanel);
        }

        void parentControl_Resize(object sender, EventArgs e)
        {
            ResizeLastCollapsiblePanel(GetLastCollapsiblePanel());
        }

        void ResizeLastCollapsiblePanel(TACollapsiblePanel lastPanelIn)
        {
            // A last panel tagged "down" (collapsed) keeps its height.
            if (lastPanelIn == null || parentControl == null || lastPanelIn.TitleBar.Tag as string == "down")
                return;
            int heightInfluence = GetCollapsiblePanelHeights(lastPanelIn);
            // The last panel gets the height the other visible panels leave: a 600-high parent
            // with other panels of 150 and 200 gives it 250.
            lastPanelIn.Height = parentControl.Height - heightInfluence;
        }

        int GetCollapsiblePanelHeights(TACollapsiblePanel exludeMe)
        {
            int heightAll = 0;
            foreach (Control ctrl in parentControl.Controls)
            {
                if (ctrl != exludeMe && ctrl.Visible && ctrl is TACollapsiblePanel)
                    heightAll += ctrl.Height;
            }
            return heightAll;
        }

        void OnMouseDownOnSizingBar(object sender, MouseEventArgs e)
        {
            downPos = e.Location;
        }

        void OnMouseMoveOnSizingBar(object sender, MouseEventArgs e)
        {
            // Dragging works only when the embedded expand button is hidden, a title bar exists
            // and the panel is docked to the top.
            if (titleBar == null || !hideEmbededExpandButton)
                return;
            if (this.Dock == DockStyle.Top && sizingBar != null)
            {
                if (e.Button == MouseButtons.Left)
                {
                    // The offset is measured from the press position inside the bar, and the bar
                    // is then moved by that offset.
                    Point moveDist = new Point(e.X - downPos.X, e.Y - downPos.Y);
                    if (moveDist.Y == 0)
                        return;
                    sizingBar.Location = new Point(sizingBar.Location.X, sizingBar.Location.Y + moveDist.Y);
                    // The panel's height becomes the bar's bottom edge, so dragging the bar down
                    // 10 pixels makes the panel 10 pixels taller.
                    Bounds = new Rectangle(Bounds.X, Bounds.Top, Bounds.Width, sizingBar.Bottom);
                }
            }
        }

        void OnMouseLeaveTitleBar(object sender, EventArgs e)
        {
            Label label = sender as Label;
            if (label != null)
            {
                label.BackgroundImage = TitleBarBackgroundImageInactive;
            }
        }

        void OnMouseEnterTitleBar(object sender, EventArgs e)
        {
            Label label = sender as Label;
            if (label != null)
            {
                label.BackgroundImage = TitleBarBackgroundImageActive;
            }
        }

        void OnTitleBarClick(object sender, EventArgs e)
        {
            acceleratorAdjuested = false;
            Label lblTitle = sender as Label;
            // A Tag that is null, empty or "up" means open, so the click collapses the panel;
            // "down" means collapsed, so the click opens it.
            if (lblTitle != null && (string.IsNullOrEmpty((string)lblTitle.Tag) || (string)lblTitle.Tag == "up"))
            {
                PanelCollap(lblTitle);
            }
            else if (lblTitle != null && (string)lblTitle.Tag == "down")
            {
                PanelOpen(lblTitle);
            }
        }

        public void PanelOpen(Label lblTitle)
        {
            lblTitle.Image = TitleBarOpenButtonImage;
            lblTitle.Tag = "up";
            expanding = true;
            expandTimer.Enabled = true;
        }

        public void PanelCollap(Label lblTitle)
        {
            // At or below collapsedHeight there is nothing to animate, and orgBounds stays as it
            // was.
            if (Bounds.Height <= collapsedHeight)
                return;
            // Saves the current bounds so the next open returns to this height.
            orgBounds = Bounds;
            lblTitle.Image = TitleBarCloseButtonImage;
            lblTitle.Tag = "down";
            expanding = false;
            expandTimer.Enabled = true;
            lblTitle.ForeColor = Color.FromArgb(21, 66, 139);
        }

        private void OnSizeChanged(object sender, EventArgs e)
        {
            // Keeps the sizing bar pinned to the bottom edge after every resize.
            sizingBar.Location = new Point(0, this.Height - sizingBar.Height);
        }

        #region SetFormbar properties

        [Description("Hue Color of the FormBar."), Category("Appearance")]
        [DefaultValue(null)]
        public Color BarHue
        {
            get { return btnExpand.Hue; }
            set { btnExpand.Hue = value; }
        }

        [Description("FormBar Text"), Category("Appearance")]
        [DefaultValue(null)]
        [Localizable(true)]
        public string BarText
        {
            get { return btnExpand.Text; }
            set { btnExpand.Text = value; }
        }

        [Description("FormBar Font"), Category("Appearance")]
        [DefaultValue(null)]
        public Font BarFont
        {
            get { return btnExpand.Font; }
            set { btnExpand.Font = value; }
        }

        [Description("FormBar Font Color"), Category("Appearance")]
        [DefaultValue(null)]
        public Color BarFontColor
        {
            get { return btnExpand.ForeColor; }
            set { btnExpand.ForeColor = value; }
        }

        [Description("FormBar Action Buttons"), Category("Appearance")]
        [DefaultValue(null)]
        public ImageList ActionButtons
        {
            get { return btnExpand.ActionButtons; }
            set { btnExpand.ActionButtons = value; }
        }

        #endregion
    }

    public class FormButtonClickEventArgs : EventArgs
    {
        /// <summary>
        /// Index of the action button; -1 by default, which the panel handlers treat as the expand
        /// area.
        /// </summary>
        int buttonClicked = -1;

        public int ButtonClicked
        {
            get { return buttonClicked; }
            set { buttonClicked = value; }
        }

        public FormButtonClickEventArgs(int buttonClicked)
        {
            this.ButtonClicked = buttonClicked;
        }
    }
}
