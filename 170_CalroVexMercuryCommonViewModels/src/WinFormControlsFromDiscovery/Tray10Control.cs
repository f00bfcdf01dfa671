using CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery;
using CalroVex.ThermalResources.Properties;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery
{
    public class Tray10Control : TrayControl
    {
        /// <summary>
        /// Angle, in radians, between two neighbouring turret positions.
        /// </summary>
        private const double panSeparatorAngle = 0.628318531;

        /// <summary>
        /// Half of the angle between two neighbouring turret positions.
        /// </summary>
        private const double halfPanSeparatorAngle = 0.3141592655;

        private IContainer components;

        public Tray10Control():base()
        {
            // The base constructor has already called this override against the base class's
            // 25-element array. Replacing Pans and calling CreatePans again below leaves exactly
            // ten entries, all non-null.
            Pans = new PanState[10];

            this.DoubleBuffered = true;
            this.AutoScaleMode = AutoScaleMode.None;

            InitializeComponent();
            CreatePans();
            InstrumentIsBusy = false;
        }

        private StartButtonState _buttonState;
        /// <summary>
        /// Same as the base setter but with the ten-sample images. Only a change of state swaps the
        /// image and repaints.
        /// </summary>
        public override StartButtonState ButtonState
        {
            get { return _buttonState; }
            set
            {
                if (InvokeRequired) { BeginInvoke((MethodInvoker)delegate { ButtonState = value; }); return; }
                if (value != _buttonState)
                {
                    _buttonState = value;
                    switch (_buttonState)
                    {
                        case StartButtonState.Start:
                            BackgroundImage = Resources.Sample10StartTray;
                            break;
                        case StartButtonState.Stop:
                            BackgroundImage = Resources.Sample10StopTray;
                            break;
                        case StartButtonState.DisabledStart:
                            BackgroundImage = Resources.Sample10DisabledStartTray;
                            break;
                        default:
                            BackgroundImage = Resources.Sample10EmptyTray;
                            break;
                    }

                    if (InvokeRequired) { BeginInvoke((MethodInvoker)Refresh); }
                    else { Refresh(); }
                }
            }
        }
        
        /// <summary>
        /// Creates the 10 cells that represnet the turret positions on the ten-sample tray.
        /// </summary>
        /// <remarks>
        /// In this method, each Pan element in the Pans array will initially be assigned an x,y coordinate using polar conversion. Next, the pan will be given 
        /// some initial state attributes. Having created the elements, they are assigned to shifted indexes in the Pans array.
        /// </remarks>
        protected override void CreatePans()
        {
            // Positions are 36 degrees apart, shifted by 18 degrees. For p = 0: x ≈ 133·cos18° +
            // 135 ≈ 261.5 and y ≈ 133·sin18° + 135 ≈ 176.1.
            for (int p = 0; p < 10; p++)
            {
                // Get this individual pans current location on the grid
                float xpos = (float)(panDiameter * (Math.Cos(panSeparatorAngle * p + halfPanSeparatorAngle)) + panDiameter + panOffSetY);
                float ypos = (float)(panDiameter * (Math.Sin(panSeparatorAngle * p + halfPanSeparatorAngle)) + panDiameter + panOffSetX);

                // Create a rectangle that represents the exact location and size of the tray turret
                RectangleF rc = new RectangleF(xpos, ypos, 32, 32);

                // Create a new pan for this turret location
                PanState newPanState = new PanState();
                newPanState.rectArea = rc;
                newPanState.SelectedState = PanState.Selectedstate.UnSelected;
                newPanState.ActionState = PanState.Actionstate.UnTared;

                // Shift the matrix so the positions match the tray layout
                Pans[((p + 5) % 10)] = newPanState;

                // Index (p + 5) % 10 rotates the numbering. p = 0 lands at index 5 as tray number
                // 6, and p = 5 lands at index 0 as tray number 1.
                Pans[((p + 5) % 10)].TrayNumber = ((((p + 5) % 10)) + 1);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } 

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Tray10Control));
            this.SuspendLayout();
            // 
            // Tray10Control
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.BackColor = Color.Transparent;
            resources.ApplyResources(this, "$this");
            this.Name = "Tray10Control";
            this.ResumeLayout(false);
        }
    }
}
