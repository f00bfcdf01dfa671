using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;

namespace CalroVex.Utils
{
    /// <summary>
    /// Base control of a tool window (a docking control outside the document tab host). It
    /// keeps the window's key, title, image name and preferred docking, and gives the command
    /// and layout members a do-nothing default that derived windows override.
    /// </summary>
    public class DockCntrlBase : UserControl, IDockCntrl, ICmdConsumer
    {
        private string _title = "DockCntrlBase Title";

        public DockCntrlBase()
            : this(string.Empty)
        {
        }

        public DockCntrlBase([Localizable(false)] string key)
        {
            Key = key;
            DisposeOnToolWindowClosed = true;
        }

        /// <summary>
        /// The window's caption; it can change, so Key identifies the window.
        /// </summary>
        [Localizable(true)]
        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                Text = value;
            }
        }

        [Browsable(false)]
        [Localizable(false)]
        public string Key { get; private set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DockOperationType DockPref { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ImageName { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size DockSize { get; set; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool DisposeOnToolWindowClosed { get; protected set; }

        /// <summary>
        /// Whether the pane may ever be closed by the user; panes that live for the whole session
        /// answer false.
        /// </summary>
        protected virtual bool CanEverClose
        {
            get { return true; }
        }

        #region IToolCntrl

        public virtual void SaveLayout()
        {
        }

        public virtual void LoadLayout()
        {
        }

        public virtual void Tick()
        {
        }

        #endregion

        #region ICmdConsumer

        public virtual bool TweakMenuItem(MenuItemWrapper mi)
        {
            return false;
        }

        /// <summary>
        /// Hands the command and its parameter to HandleCmd(string, string).
        /// </summary>
        public virtual bool HandleCmd(MenuItemWrapper mi)
        {
            return HandleCmd(mi.MenuCmd, mi.Parameter);
        }

        public virtual bool HandleCmd([Localizable(false)] string command, string parameter)
        {
            return false;
        }

        #endregion
    }
}
