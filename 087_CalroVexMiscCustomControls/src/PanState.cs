/*
 * Tracks one pan's action state and selection, raising PanStateChanged whenever either actually
 * changes, and maps them to a check state and a status image. CheckState is a view over
 * SelectedState, so setting it goes through the same change notification.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CalroVex.Misc.CustomControls
{
    public class PanState
    {
        #region Inner Classes
        public enum Actionstate { UnTared, Tared, UnPunched, Preweighed, UnPreweighed, Punched, Error, Running, Completed, UnCompleted };
        public enum Selectedstate { UnSelected, Selected };
        #endregion

        #region Events
        /// <summary>
        /// Raised with the PanState as sender and a null EventArgs, so handlers must not
        /// dereference e.
        /// </summary>
        public event EventHandler PanStateChanged;
        #endregion

        #region Private Members
        private Actionstate tareState;
        private Selectedstate selectedState;
        #endregion

        /// <summary>
        /// Unlike the two state properties, changing this raises no event.
        /// </summary>
        public RectangleF rectArea { get; set; }

        public Actionstate ActionState
        {
            get { return tareState; }
            set
            {
                // Assigning the current value again raises nothing.
                if (tareState != value)
                {
                    tareState = value;
                    if (PanStateChanged != null) PanStateChanged(this, null);
                }
            }
        }

        public Selectedstate SelectedState
        {
            get { return selectedState; }
            set
            {
                if (selectedState != value)
                {
                    selectedState = value;
                    if (PanStateChanged != null) PanStateChanged(this, null);
                }
            }
        }

        public CheckState CheckState
        {
            get 
            {
                CheckState chs = CheckState.Unchecked;
                if (SelectedState == Selectedstate.Selected) chs = CheckState.Checked;
                return chs;                
            }
            set 
            {
                // Only Unchecked maps to UnSelected; Checked and Indeterminate both select the
                // pan.
                Selectedstate st = Selectedstate.Selected;
                if (value == CheckState.Unchecked) st = Selectedstate.UnSelected;
                if (SelectedState != st) SelectedState = st;
            }
        }

        public Image StateImage
        {
            get
            {
                // Priority: Running wins over selection, and selection over the other action
                // states; an unselected pan in UnTared, UnPunched, UnPreweighed, Completed or
                // UnCompleted gets null, so callers must allow for no image.
                Image img = null;
                if (ActionState == Actionstate.Running) img = CalroVex.Misc.CustomControls.Properties.Resources.pan;
                else if (SelectedState == Selectedstate.Selected) img = CalroVex.Misc.CustomControls.Properties.Resources.pandull;
                else
                {
                    // Error, Tared, Punched and Preweighed images show only when the pan is
                    // neither running nor selected.
                    switch (ActionState)
                    {
                        case Actionstate.Error:
                            img = CalroVex.Misc.CustomControls.Properties.Resources.panerror;
                            break;
                        case Actionstate.Tared:
                            img = CalroVex.Misc.CustomControls.Properties.Resources.pantared;
                            break;
                        case Actionstate.Punched:
                            img = CalroVex.Misc.CustomControls.Properties.Resources.panpunched;
                            break;
                        case Actionstate.Preweighed:
                            img = CalroVex.Misc.CustomControls.Properties.Resources.panpreweighed;
                            break;
                        default:
                            break;
                    }
                }
                return img;
            }
        }
    }
}
