using CalroVex.ThermalResources.Properties;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.MercuryCommonViewModels.WinFormControlsFromDiscovery
{
    /// <summary>
    /// Represents a Tray pan's position and state.
    /// </summary>
    public class PanState
    {
        /// <summary>
        /// Represents the position and size of a space for a pan.
        /// </summary>
        public RectangleF rectArea { get; set; }

        /// <summary>
        /// Represents the current state of a pan.
        /// </summary>
        /// <remarks>
        /// A pan will be in exactly one of these states at any given time. The colors suggested here are merely a suggestion and not 
        /// required to be used as they appear here. Follow GUI standards for actual implementation.
        /// </remarks>
        public enum Actionstate
        {
            /// <summary>
            /// Pan has not been tared. Suggested color = white.
            /// </summary>
            UnTared = 0,
            /// <summary>
            /// Pant has been tared. Suggested color = red.
            /// </summary>
            Tared,
            /// <summary>
            /// Pan is not punched
            /// </summary>
            UnPunched,
            /// <summary>
            /// Pan is a reference
            /// </summary>
            Preweighed,
            /// <summary>
            /// Pan is not a reference.
            /// </summary>
            UnPreweighed,
            /// <summary>
            /// Pan has been punched.
            /// </summary>
            Punched,
            /// <summary>
            /// Error
            /// </summary>
            Error,
            /// <summary>
            /// Running
            /// </summary>
            Running,
            /// <summary>
            /// Sample is dirty, needs cleaning.
            /// </summary>
            Dirty,
            Cancelled = 9,
            Empty = 10,
            None = 11,
            Passed = 12,
            PreWeighFail = 13,
            PreWeighing = 14,
            Processing = 15,
            Unknown = 16,
            // States the SA pre-weigh screen uses
            Ready = 17,
            NotAvailable = 18,
            Taring = 19,
            // States the SA tare screen uses; values of our own choosing
            InCycle = 20,
            Done = 21,
            WaitingToStart = 22,
        }
        /// <summary>
        /// No initializer, so a new pan starts at the enum's zero value, UnTared.
        /// </summary>
        private Actionstate tareState; // Default

        /// <summary>
        /// Fires when the <see cref="Actionstate">State</see> property is changed.
        /// </summary>
        public event EventHandler PanStateChanged;

        /// <summary>
        /// Represents the current state of a pan.
        /// </summary>
        public Actionstate ActionState
        {
            get { return tareState; }
            set
            {
                // The event fires only on a real change, so setting the current value again is
                // silent. Handlers receive null as the EventArgs and must not dereference it.
                if (tareState != value)
                {
                    tareState = value;
                    if (PanStateChanged != null) PanStateChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Represents an enumeration of all the possible states for a pan.
        /// </summary>
        /// <remarks>
        /// A pan will be one of exactly two states at any given time. The colors suggested here are merely a suggestion and not 
        /// required to be used as they appear here. Follow GUI standards for actual implementation.
        /// </remarks>
        public enum Selectedstate
        {
            /// <summary>
            /// Pan is unselected (should always be unselected unless *tarred*). Suggested color = blue.
            /// </summary>
            UnSelected = 0,
            /// <summary>
            /// Pan is selected. Suggested color = greenish
            /// </summary>
            Selected,
            Checked = 2,
            Unchecked = 3,
        }
        /// <summary>
        /// Starts at UnSelected, the enum's zero value.
        /// </summary>
        private Selectedstate selectedState; // Default
        /// <summary>
        /// Represents the current state of a pan.
        /// </summary>
        public Selectedstate SelectedState
        {
            get { return selectedState; }
            set
            {
                if (selectedState != value)
                {
                    selectedState = value;
                    // Both properties raise the same PanStateChanged. A handler cannot tell from
                    // the event whether selection or action state changed, so it has to read both.
                    if (PanStateChanged != null) PanStateChanged(this, null);
                }
            }
        }

        /// <summary>
        /// Maps the selection status of a pan to a <see cref="CheckState">value.</see>
        /// </summary>
        /// <remarks>
        /// Default value is Unchecked.
        /// </remarks>
        public CheckState CheckState
        {
            get
            {
                // Indeterminate is never returned; the getter only ever gives Checked or
                // Unchecked.
                CheckState result = CheckState.Unchecked;
                if (SelectedState == Selectedstate.Selected)
                {
                    result = CheckState.Checked;
                }
                return result;
            }
            set
            {
                // Any value other than Unchecked selects the pan, including Indeterminate.
                Selectedstate newState = Selectedstate.Selected;
                if (value == CheckState.Unchecked)
                {
                    newState = Selectedstate.UnSelected;
                }

                if (this.SelectedState != newState)
                {
                    SelectedState = newState;
                }
            }
        }

        /// <summary>
        /// Maps an appropriate image to the pan's <see cref="Actionstate">ActionState (tareState)</see> and <see cref="Selectedstate"> SelectedState</see>
        /// </summary>
        public Image StateImage
        {
            get
            {
                Image imageToReturn = null;
                // The order matters. Running wins over selection, and selection wins over every
                // other action state, so a selected Error pan shows the selected image.
                if (ActionState == Actionstate.Running)
                {
                    // If the state is "Running",
                    // display the pan image.
                    imageToReturn = Resources.pan;
                }
                else if (SelectedState == Selectedstate.Selected)
                {
                    // If the "SelectedState" = selected
                    // display the dull greenish check
                    imageToReturn = Resources.pandull;
                }
                else
                {
                    // Map remaining tare image states
                    switch (ActionState)
                    {
                        // UnTared, UnPunched and UnPreweighed (the last two via default) return
                        // null. TrayControl.OnPaint skips unselected pans in exactly those states,
                        // so a new state without an image must be added to that check too.
                        case Actionstate.UnTared:
                            {
                                break;
                            }
                        case Actionstate.Error:
                            {
                                imageToReturn = Resources.panerror;
                                break;
                            }
                        case Actionstate.Tared:
                            {
                                imageToReturn = Resources.pantared;
                                break;
                            }
                        case Actionstate.Punched:
                            {
                                imageToReturn = Resources.panpunched;
                                break;
                            }
                        case Actionstate.Preweighed:
                            {
                                imageToReturn = Resources.panpreweighed;
                                break;
                            }
                        case Actionstate.Dirty:
                            {
                                imageToReturn = Resources.pandirty;
                                break;
                            }
                        default:
                            {

                                break;
                            }
                    }
                }
                return imageToReturn;
            }
        }
        private int _trayNumber;
        /// <summary>
        /// This is a one-based position number. The tray CreatePans methods set it to the array
        /// index plus one.
        /// </summary>
        public int TrayNumber
        {
            get { return _trayNumber; }
            set { _trayNumber = value; }
        }
    }
}
