/*
 * Exposes the state of the sequence view to callers: the active sequence name, the current
 * accessor, the shared table of procedure-list forms keyed by sequence guid, and the sliding
 * orientation and speed. Setting ActiveSeqName raises ProcFormChanged, and the Direction and
 * orientation enums steer the panel-sliding code in the designer part.
 */
#pragma warning disable IDE0071
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CalroVex.UIComponents;
using CalroVex.Common.PublicInterfaces;
using System.ComponentModel;

namespace CalroVex.ThermalGeneral
{
    public sealed partial class TASequenceViewForm : Form
    {
        #region Properties
        [Localizable(false)]
        public string ActiveSeqName
        {
            get { return _activeSeqName; }
            set
            {
                // Assigning the same name does nothing, so ProcFormChanged fires only on a real
                // change.
                if (_activeSeqName != value)
                {
                    if (ProcFormChanged != null)
                    {
                        // The args are built before the field is overwritten so that handlers get
                        // both the old and the new name; the current accessor is passed as the
                        // sender.
                        GUIDChangedEventArgs args = new GUIDChangedEventArgs(_activeSeqName, value);
                        _activeSeqName = value;
                        this.ProcFormChanged.Invoke(_accessor, args);
                    }
                    else _activeSeqName = value;
                }
            }
        }

        public iiAccessor Accessor
        {
            get { return _accessor; }
            // A value is taken only when an accessor is already held, so this setter cannot set
            // the first accessor.
            set { if (_accessor != null && _accessor != value) _accessor = value; }
        }
        /// <summary>
        /// Returns the static dictionary itself, so additions and removals are shared by every
        /// instance of the view.
        /// </summary>
        public static Dictionary<string, TAProcedureListForm> DicSequenceForms
        {
            get { return dicSequenceForms; }
        }

        //The only place to use this property is in TAStaticComboBox
        //when in a ControlView. It will point to the static toolStrip.
        public Utils.ToolStripNoDrag toolStripExperiments
        {
            get
            {
                return this.toolStrip1;
            }
            set
            {
                this.toolStrip1 = value;
            }
        }

        public orientation MovingOrientation
        {
            get { return _movingOrientation; }
        }

        [Browsable(true)]
        [EditorBrowsable]
        [DefaultValue(6)]
        [Description("The acceleration of the expanding and collapsing 1-10")]
        [Category(@"TA Control Settings")]
        public int Accelerator
        {
            get { return _accelerator; }
            set
            {
                // The value is clamped to 1..20, so 25 becomes 20 and 0 becomes 1.
                _accelerator = value > 20 ? 20 : value;
                if (_accelerator < 1)
                    _accelerator = 1;
            }
        }
        #endregion

        #region Events
        public delegate void CurProcedureFormChanged(object sender, GUIDChangedEventArgs e);
        public event CurProcedureFormChanged ProcFormChanged;
        #endregion Events

        #region Enum
        /// <summary>
        /// NoMove marks that no slide is in progress; OnTimer sets it back once the slide ends.
        /// </summary>
        private enum Direction
        {
            NoMove = 0,
            SlideUp = 1,
            SlideDown = 2,
            SlideLeft = 3,
            SlideRight = 4
        }

        public enum orientation
        {
            NotSpecified,
            Vertical, /// Used for vertical movement of the sequences along the bottom of the forms
            Horizontal /// Used for horizontal movement of the sequences along the right of the forms
        }
        #endregion Enum
    }
}
