/*
 * A MenuItemWrapper whose contained object is a plain holder rather than a ToolStrip control. The
 * holder stores the item's tag, feature name, text and flags as automatic properties. It rejects
 * the control-host operations with NotSupportedException. The command string goes to the base
 * constructor unchanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace CalroVex.Utils
{
    public class MenuItemWrapperNoContainer : MenuItemWrapper
    {
        public MenuItemWrapperNoContainer([Localizable(false)] string command) : base(command)
        {
            // Each wrapper gets its own holder instance, so the stored state is not shared between
            // wrappers.
            ContainedClass = new menuEnableCont();
        }

        private class menuEnableCont : IMenuItemWrapperControlHost, IMenuItemWrapper
        {
            #region IMenuItemWrapperControlHost Members

            public ToolStripControlHost Clone()
            {
                throw new NotSupportedException();
            }

            public ContextMenuStrip ContextMenu
            {
                get { throw new NotSupportedException(); }
                set { throw new NotSupportedException(); }
            }

            public event EventHandler Clicked
            {
                add { throw new NotSupportedException(); }
                // Subscribing to Clicked throws, but unsubscribing does nothing, so detaching a
                // handler during cleanup never fails.
                remove { }
            }

            public bool HandleClick()
            {
                throw new NotSupportedException();
            }

            #endregion

            #region IMenuItemWrapper Members

            /// <summary>
            /// These are stored values with no change notification. A read returns the last value
            /// set, or null or false if none was set.
            /// </summary>
            public object Tag { get; set; }
            public string FeatureName { get; set; }
            public string Text { get; set; }
            public bool Enabled { get; set; }
            public bool Visible { get; set; }
            public bool Checked { get; set; }
            #endregion
        }
    }

}
