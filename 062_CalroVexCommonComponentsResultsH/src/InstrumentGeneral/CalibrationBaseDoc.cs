/*
 * Provides the shared base for calibration documents, which have no backing file and cannot have
 * their views removed. IsCalibrating is a thin wrapper over the base running flag that raises a
 * change event, and MakeFullImage uses the same flag to decide how to render a document icon. Each
 * instance owns one undo helper; the Do, Undo and Redo overrides and the EditUndo and EditRedo
 * menu commands are all routed to it, so they share one history.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

using CalroVex.Common.ResultsHandler.Properties;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.GeneralUI;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Application data container that handles an online test document. Holds results and online status.
    /// </summary>
    public abstract class CalibrationBaseDoc : AppDocBase
    {
        #region "Properties"
        public bool IsCalibrating
        {
            get
            {
                return IsRunning;
            }
            // Writes through to IsRunning and raises AppDocRunningStateChangedEventArgs only when
            // the value actually changes, so setting true twice raises a single event.
            set
            {
                if (IsRunning != value)
                {
                    IsRunning = value;
                    Events.Changed(new AppDocRunningStateChangedEventArgs());
                }
            }
        }
        #endregion
        #region "AppDocBase Overrides"
        public virtual string DocumentMessageTitle
        {
            get { return string.Empty; }
        }

        public override int Type
        {
            get { return (int)AppDocType.Calibration; }
        }

        /// <summary>
        /// Calibration documents produce no file name, default extension or message title, so every
        /// name-related override here yields an empty string.
        /// </summary>
        public override string NewFileName(string directoryName)
        {
            return string.Empty;
        }

        public override string Context
        {
            get
            {
                return "Calibration";
            }
        }

        public override string NewFileName(string directoryName, string fileExtension)
        {
            return string.Empty;
        }

        /// <summary>
        /// Loading always reports failure, while saving reports success without writing anything.
        /// </summary>
        protected override bool ReadFile(IFastSerializationLog log)
        {
            return false;
        }

        protected override bool WriteFile(object o = null)
        {
            return true;
        }

        public override string DefaultFileExtension
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// All three view-removal checks return false, so views of a calibration document cannot be
        /// closed through these paths.
        /// </summary>
        public override bool CanRemoveView(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveAllViewsButOne(IAppViewSettings view)
        {
            return false;
        }

        public override bool CanRemoveAllViews()
        {
            return false;
        }

        /// <summary>
        /// Both accessors are empty, so handlers passed to this event are dropped and never
        /// invoked.
        /// </summary>
        public override event EventHandler<ProgressChangeEventArgs> LoadProgressChanged
        {
            add
            {
            }
            remove
            {
            }
        }
        #endregion
        #region "Undo/Redo"
        /// <summary>
        /// One helper per document instance holds the undo and redo stacks used by Do, Undo, Redo,
        /// Flush and the menu commands below.
        /// </summary>
        private readonly IUndoableHelper _undoHelper = new UndoableHelper();

        public override bool Do(IUndoRedoCommand cmd)
        {
            return _undoHelper.Do(cmd);
        }

        public override bool Undo()
        {
            return _undoHelper.Undo();
        }

        public override bool Redo()
        {
            return _undoHelper.Redo();
        }

        public override bool CanUndo()
        {
            return _undoHelper.CanUndo();
        }

        public override bool CanRedo()
        {
            return _undoHelper.CanRedo();
        }

        public override void Flush()
        {
            _undoHelper.Flush();
        }

        public override void Flush(List<object> toRemove)
        {
            _undoHelper.Flush(toRemove);
        }

        public override string UndoDescription
        {
            get { return _undoHelper.UndoDescription; }
        }

        public override string RedoDescription
        {
            get { return _undoHelper.RedoDescription; }
        }
        #endregion
        #region "Image Handling"
        public Image MakeFullImage(Image image)
        {
            return MakeFullImage(image, IsCalibrating);
        }
        /// <summary>
        /// While calibrating, the image is merged with the Active resource icon and converted to a
        /// bitmap, and the intermediate icon is disposed once the bitmap exists. Otherwise a
        /// non-null image is redrawn scaled into a new 16x16 bitmap, so a 32x32 input becomes
        /// 16x16. A null image that is not calibrating returns null.
        /// </summary>
        public static Image MakeFullImage(Image image, bool isCalibrating)
        {
            Image img = null;
            if (isCalibrating)
            {
                using (var mergedIcon = CommonComponents.GeneralUI.MergedImage.MakeMergedIcon(image, Resources.Active))
                {
                    img = mergedIcon.ToBitmap();
                }
            }
            else
            {
                if (image != null)
                {
                    Bitmap bmp = new Bitmap(16, 16);
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(image, new Rectangle(0, 0, 16, 16));
                    }
                    img = bmp;
                }
            }

            return img;
        }
        #endregion
        protected CalibrationBaseDoc() : base() { }

        #region "Dispose Pattern"

        protected override void Dispose(bool isDisposing)
        {
            try
            {
                // Base disposal runs in the finally block, so it happens even if this level
                // throws.
                if (!alreadyDisposed)
                {
                    if (isDisposing)
                    {
                        //No Code Needed
                    }
                }
            }
            finally
            {
                base.Dispose(isDisposing);
            }
        }

        #endregion   
        /// <summary>
        /// Undo and redo items are offered to the undo helper first; any other command, or one the
        /// helper declines, falls back to the base implementation.
        /// </summary>
        public override bool TweakMenuItem(MenuItemWrapper mi)
        {
            bool retVal = false;
            switch (mi.MenuCmd)
            {
                case "EditUndo": //	UNDO
                                      // Falls through.
                case "EditRedo": //	REDO
                    retVal = _undoHelper.TweakMenuItem(mi);
                    break;
            }
            if (!retVal)
                retVal = base.TweakMenuItem(mi);

            return retVal;
        }

        /// <summary>
        /// Only undo and redo are handled; every other command returns false here without
        /// consulting the base.
        /// </summary>
        public override bool HandleCmd(MenuItemWrapper mi)
        {
            var id = mi.MenuCmd;
            //	UNDO/REDO
            var retVal = false;
            switch (id)
            {
                case "EditUndo": //	UNDO
                    // Falls through.
                case "EditRedo": //	REDO
                    retVal = _undoHelper.HandleCmd(mi);
                    break;
            }
            return retVal;
        }

    }
}
