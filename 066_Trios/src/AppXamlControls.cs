/*
 * Keeps a pool of hosted XAML controls, each bound to the WinForms control that owns it, so that a
 * released control can be handed to the next owner instead of being built again. A control moves
 * between two collections: a dictionary of bound controls and a list of free ones. GetXAMLControl
 * binds a free control when it is asked for one. XAMLControlAvailable returns a binding to the
 * pool, while XAMLFreeControl drops a binding without pooling it. Freeze and Thaw hide or show the
 * bound controls that are element hosts.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using CalroVex.Utils;

namespace Trios
{
    internal class AppXamlControls
    {
        /// <summary>
        /// Holds one control per owner. Binding a control takes it out of the free list, and
        /// XAMLControlAvailable puts it back there.
        /// </summary>
        private readonly Dictionary<Control, object> _xAmlControls = new Dictionary<Control, object>();
        private readonly List<object> _freeXamlList = new List<object>();


        /// <summary>
        /// Returns an existing xaml control for the specified controller or reuses a free one if available.
        /// </summary>
        /// <param name="docTab">Controller that owns or will own the returned xaml control</param>
        public object GetXAMLControl(Control docTab)
        {
            object xamlControl = null;
            if (_xAmlControls.ContainsKey(docTab))
                xamlControl = _xAmlControls[docTab];
            else
            {
                // If the owner has no control and the pool is empty, null comes back, and a new
                // control can then be registered with SetXAMLControl.
                if (_freeXamlList.Count > 0)
                {
                    // Takes the first free entry; any pooled control can serve any owner.
                    xamlControl = _freeXamlList[0];
                    _freeXamlList.Remove(xamlControl);
                    _xAmlControls.Add(docTab, xamlControl);
                }
            }

            return xamlControl;
        }

        public void SetXAMLControl(Control docTab, object xamlControl)
        {
            // Dictionary.Add throws ArgumentException if the owner already has a control, so this
            // only works for owners with no entry.
            _xAmlControls.Add(docTab, xamlControl);
        }

        public void FreezeAllXAMLControls()
        {
            // Only bound controls are touched; controls in the free list keep their current
            // visibility.
            foreach (var docTab in _xAmlControls.Keys)
            {
                var control = _xAmlControls[docTab];
                if (control is LifetimeProvidingElementHost eHost)
                    eHost.Visible = false;
            }
        }

        public void ThawAllXAMLControls()
        {
            foreach (var docTab in _xAmlControls.Keys)
            {
                var control = _xAmlControls[docTab];
                if (control is ElementHost eHost)
                    eHost.Visible = true;
            }
        }

        public object XAMLControlIfContains(Control docTab)
        {
            object xamlControl = null;
            if (_xAmlControls.ContainsKey(docTab))
                xamlControl = _xAmlControls[docTab];
            return xamlControl;
        }

        public void XAMLControlAvailable(Control docTab)
        {
            if (_xAmlControls.ContainsKey(docTab))
            {
                var xamlControl = _xAmlControls[docTab];
                _xAmlControls.Remove(docTab);
                _freeXamlList.Add(xamlControl);
            }
        }

        /// <summary>
        /// Unlike XAMLControlAvailable, this does not pool the control: the returned control ends
        /// up in neither collection.
        /// </summary>
        public object XAMLFreeControl(Control docTab)
        {
            object xamlControl = null;
            if (_xAmlControls.ContainsKey(docTab))
            {
                xamlControl = _xAmlControls[docTab];
                _xAmlControls.Remove(docTab);
            }

            return xamlControl;
        }
    }
}
