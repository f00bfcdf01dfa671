using System;
using System.ComponentModel;

namespace CalroVex.CommonComponents.General
{
    /// <summary>
    /// A component which can take on the role of disposing a non-IDisposable object.  Useful when signalling
    /// an object from the unmanaged world to dispose of itself.
    /// </summary>
    public class SpecialDisposer : Component
    {
        private ISpecialDispose _objectToDispose;

        public SpecialDisposer()
        {
        }

        public SpecialDisposer(IContainer container)
        {
            container.Add(this);
        }

        public SpecialDisposer(IContainer container, ISpecialDispose linkedObject)
        {
            container.Add(this);
            ObjectToDispose = linkedObject;
        }

        #region Overridden Methods

        protected override void Dispose(bool disposing)
        {
            // The field is cleared before the call, so repeated or re-entrant Dispose calls reach
            // the linked object at most once.
            if (_objectToDispose != null)
            {
                ISpecialDispose o = _objectToDispose;
                _objectToDispose = null;
                o.SpecialDispose(disposing);
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Properties

        public ISpecialDispose ObjectToDispose
        {
            get { return _objectToDispose; }
            set { _objectToDispose = value; }
        }

        #endregion
    }
}
