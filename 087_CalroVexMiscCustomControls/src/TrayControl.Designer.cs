namespace CalroVex.Misc.CustomControls {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    public class TrayCheckChangedArgs : EventArgs {
        public PanState Item;
    }
    /// <summary>
    /// Round tray of pans that can be selected, started and stopped.
    /// </summary>
    public class TrayControl : System.Windows.Forms.UserControl {

        public TimeSpan TimeRemaining = TimeSpan.Zero;

        #region Constructor/Destructor
        public TrayControl() {
            DoubleBuffered = true;
            InitializeComponent();
            CreatePans();

        }
        #endregion

        #region Private Variables
        Rectangle SelectAllButton = new Rectangle(215, 140, 15, 15);
        Rectangle StopButtonRect = new Rectangle(110, 111, 82, 82);
        public PanState[] Pans = new PanState[25];
        StartButtonState buttonState = StartButtonState.Blank;
        Font TimeRemainingFont = new Font("Century Schoolbook", 10f, FontStyle.Bold);
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Public Properties
        public StartButtonState ButtonState {
            get {
                return buttonState;
            }

            set {
                if (InvokeRequired) { BeginInvoke((MethodInvoker)delegate { ButtonState = value; }); return; }
                if (value == buttonState) return;
                buttonState = value;
                switch (buttonState) {
                    case StartButtonState.Start:
                        BackgroundImage = Properties.Resources.StartTray;
                        break;
                    case StartButtonState.Stop:
                        BackgroundImage = Properties.Resources.StopTray;
                        break;
                    default:
                        BackgroundImage = Properties.Resources.EmptyTray;
                        break;
                }
                Refresh();
            }
        }
        #endregion

        #region Public Events
        public event ItemCheckStateChangedEventHandler ItemCheckStateChanged;
        public event EventHandler CenterButtonPressed;
        #endregion

        #region Public Methods
        /// <summary>
        /// SetCompleteStatus
        /// </summary>
        /// <param name="index"></param>
        /// <param name="complete"></param>
        public void SetCompleteStatus(int index, bool complete) {
            Pans[index].ActionState = (complete) ? PanState.Actionstate.Completed : PanState.Actionstate.UnCompleted;
        }
        /// <summary>
        /// SelectALL
        /// </summary>
        /// <param name="check"></param>
        public void SelectALL(bool check) {
            PanState.Selectedstate state = (check) ? PanState.Selectedstate.Selected : PanState.Selectedstate.UnSelected;
            foreach (PanState item in Pans) if (item.SelectedState != state) item.SelectedState = state;
            if (!check) ButtonState = StartButtonState.Blank;
            else ButtonState = StartButtonState.Start;
            Refresh();
        }
        /// <summary>
        /// SetALLSelected
        /// </summary>
        /// <param name="state"></param>
        public void SetALLSelected(PanState.Selectedstate state) {
            foreach (PanState item in Pans) if (item.SelectedState != state) item.SelectedState = state;
        }
        /// <summary>
        /// Indices of the selected pans
        /// </summary>
        public int[] SelectedItems {
            get {
                System.Collections.Generic.List<int> indices = new System.Collections.Generic.List<int>();
                for (int i = 0; i < Pans.Length; i++) {
                    PanState item = Pans[i];
                    if (item.SelectedState == PanState.Selectedstate.Selected) indices.Add(i);
                }
                return indices.ToArray();
            }
        }
        /// <summary>
        /// Number of selected pans
        /// </summary>
        public int CheckedItems {
            get { return SelectedItems.Length; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// CreatePans
        /// </summary>
        void CreatePans() {
            double step = (Math.PI * 2) / 25;
            double y = 133;

            for (int i = 0; i < 25; i++) {
                RectangleF area = new RectangleF(
                    (float)(y * Math.Cos((step * i)) + y + 2),
                    (float)(y * Math.Sin((step * i)) + y + 2),
                    32, 32
                );

                PanState state = new PanState {
                    rectArea = area,
                    SelectedState = PanState.Selectedstate.UnSelected,
                    ActionState = PanState.Actionstate.UnTared
                };

                state.PanStateChanged += new EventHandler(newPanState_PanStateChanged);

                Pans[(i + 12) % 25] = state;
            }
        }
        /// <summary>
        /// newPanState_PanStateChanged
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void newPanState_PanStateChanged(object sender, EventArgs e) {
            if (ButtonState == StartButtonState.Stop) return;
            ButtonState = (CheckedItems > 0) ? StartButtonState.Start : StartButtonState.Blank;
        }
        #endregion

        #region UserControl Overrides
        private void OnPaint(object sender, PaintEventArgs e) {
            foreach (PanState item in Pans) {
                if ((item.SelectedState != PanState.Selectedstate.Selected && item.ActionState == PanState.Actionstate.UnTared) ||
                    (item.SelectedState != PanState.Selectedstate.Selected && item.ActionState == PanState.Actionstate.UnPunched) ||
                    (item.SelectedState != PanState.Selectedstate.Selected && item.ActionState == PanState.Actionstate.UnPreweighed)) { }
                else e.Graphics.DrawImage(item.StateImage, item.rectArea);
                if (item == CurrentOver)
                    using (Image hoverImage = Properties.Resources.hover) e.Graphics.DrawImage(hoverImage, item.rectArea);
            }
            if (TimeRemaining.Ticks > 0) {
                using (Image timeSlotImage = Properties.Resources.TimeSlot) e.Graphics.DrawImage(timeSlotImage, new Rectangle(120, 220, 60, 22));
                e.Graphics.DrawString(String.Format("{0:D2}:{1:D2}:{2:D2}", TimeRemaining.Hours, TimeRemaining.Minutes, TimeRemaining.Seconds),
                    TimeRemainingFont, Brushes.White, new Point(120, 224));
            }
        }
        private void OnMouseLeave(object sender, EventArgs e) {
            CurrentOver = null;
        }
        private void OnMouseClick(object sender, MouseEventArgs e) {
            bool clicked = false;
            {
                if (ButtonState != StartButtonState.Stop) {
                    for (int i = 0; i < Pans.Length; i++) {
                        PanState item = Pans[i];
                        if (item.rectArea.Contains(e.Location)) {
                            PanState.Selectedstate state = (item.SelectedState == PanState.Selectedstate.Selected)
                                ? PanState.Selectedstate.UnSelected : PanState.Selectedstate.Selected;
                            if ((ModifierKeys & Keys.Shift) != Keys.Shift) item.SelectedState = state;
                            else SelectALL((item.SelectedState == PanState.Selectedstate.Selected) ? false : true);
                            clicked = true;
                            if (ItemCheckStateChanged != null) ItemCheckStateChanged(this, new TrayCheckChangedArgs { Item = item });
                            break;
                        }
                    }
                    if (SelectAllButton.Contains(e.Location)) { SelectALL(CheckedItems > 0 ? false : true); clicked = true; }
                }
                if ((int)ButtonState > 0) {
                    if (StopButtonRect.Contains(e.Location)) {
                        if (CenterButtonPressed != null) CenterButtonPressed(this, null);
                    }
                }
            }
            if (clicked) {
                Refresh();
            }
        }
        PanState currentover = null;
        PanState CurrentOver {
            get { return currentover; }
            set {
                currentover = value;
                Refresh();
            }
        }
        private void OnMouseMove(object sender, MouseEventArgs e) {
            bool changed = false;
            if (ButtonState != StartButtonState.Stop) {
                foreach (PanState item in Pans) {
                    if (item == CurrentOver && !item.rectArea.Contains(e.Location)) {
                        CurrentOver = null;
                        changed = true;
                    }
                    else {
                        if (item.rectArea.Contains(e.Location)) {
                            if (CurrentOver == item) continue;
                            if (e.Button == MouseButtons.Left) item.SelectedState = PanState.Selectedstate.Selected;
                            else if (e.Button == MouseButtons.Right) item.SelectedState = PanState.Selectedstate.UnSelected;
                            CurrentOver = item;
                            changed = true;
                            Cursor = Cursors.Hand;
                            break;
                        }
                    }
                }
            }
            if (CurrentOver != null || SelectAllButton.Contains(e.Location) && ButtonState != StartButtonState.Stop ||
                (StopButtonRect.Contains(e.Location) && (int)ButtonState > 0)) Cursor = Cursors.Hand;
            else Cursor = Cursors.Default;
            if (changed) Refresh();
        }
        #endregion

        public enum StartButtonState { Blank, Start, Stop };
        #region --- Preferences\part ---


        #region Windows Generated Code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing) TimeRemainingFont.Dispose();
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayControl));
            this.SuspendLayout();
            //
            // TrayControl
            //
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.BackgroundImage = CalroVex.Misc.CustomControls.Properties.Resources.EmptyTray;
            this.DoubleBuffered = true;
            this.Name = "TrayControl";
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.OnPaint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            this.MouseLeave += new System.EventHandler(this.OnMouseLeave);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.ResumeLayout(false);
        }
        #endregion
        #endregion
        #region EventHandler
        public delegate void ItemCheckStateChangedEventHandler(object sender, TrayCheckChangedArgs e);
        #endregion
    }

}
