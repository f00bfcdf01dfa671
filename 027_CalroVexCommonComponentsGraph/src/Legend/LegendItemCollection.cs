/*
 * A list of legend items that, when disposed, disposes each non-null item and then empties itself.
 * The work happens only on the first call, and only when that call is Dispose(true).
 * Dispose(false) just marks the list as disposed and leaves the items alone.
 */
using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Legend
{
    public class LegendItemCollection : List<LegendItem>, IDisposable
    {
        #region IDisposable Members

        /// <summary>
        /// Set after the first call of either form, so Dispose(true) after Dispose(false) skips the
        /// items.
        /// </summary>
        private bool _alreadyDisposed;

        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        public virtual void Dispose(bool isDisposing)
        {
            if (_alreadyDisposed == false)
            {
                if (isDisposing == true)
                {
                    foreach (LegendItem item in this)
                    {
                        if (item != null)
                        {
                            item.Dispose();
                        }
                    }

                    // After the items are disposed, clearing leaves the list empty, so none of
                    // them can be reached through it.
                    this.Clear();
                }
            }

            this._alreadyDisposed = true;
        }
        #endregion
    }
}
