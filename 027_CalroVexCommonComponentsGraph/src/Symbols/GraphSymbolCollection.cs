using System;
using System.Collections.Generic;

namespace CalroVex.CommonComponents.Graph.Symbols
{
    internal class GraphSymbolCollection : List<GraphSymbol>, IDisposable
    {
        /// <summary>
        ///     Object was already disposed
        /// </summary>
        private bool _alreadyDisposed;

        /// <summary>
        /// Get the index of a symbol given its id
        /// </summary>
        /// <param name="symbolId"></param>
        /// <returns></returns>
        public int GetSymbolIndex(int symbolId)
        {
            // Find the index of the symbol
            int indBin = -1;
            // Linear scan: with duplicate ids the first match wins, and -1 comes back when the id
            // is absent or the list is empty.
            for (int j = 0; j < this.Count; j++)
            {
                // Entries are null after Dispose(true), so this lookup must not run once the
                // collection is disposed.
                if (this[j].SymbolId == symbolId)
                {
                    indBin = j;
                    break;
                }
            }
            return indBin;
        }

        #region IDisposable pattern

        /// Implementation of the standard IDisposable interface.
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="isDisposing"></param>
        public virtual void Dispose(bool isDisposing)
        {
            // Run dispose logic only if not already disposed.
            if (_alreadyDisposed) return;

            // With isDisposing false no symbol is disposed, yet the flag below is still set, so a
            // later Dispose(true) returns early.
            if (isDisposing) // should be called on isDisposing only
            {
                // Get out each symbol and dispose it
                for (var i = 0; i < Count; i++)
                {
                    // Keep a reference
                    var symbol = this[i];

                    // Remove the object from the graph symbol collection
                    this[i] = null;

                    // Dispose the symbol
                    symbol.Dispose();
                }
            }

            // Indicate that disposal has been done.
            _alreadyDisposed = true;
        }

        #endregion IDisposable pattern
    }
}
