/*
 * Pairs an axis label's text with an optional graph symbol and owns that symbol. The private
 * Symbol setter disposes any symbol already held before storing the new one, and Dispose goes
 * through the same setter with null.
 */
using System;
using CalroVex.CommonComponents.Graph.Symbols;

namespace CalroVex.CommonComponents.Graph.Axis
{
    public class AxisLabelForDisplay : IDisposable
    {
        GraphSymbol _symbol;

        public AxisLabelForDisplay()
        {
            Text = string.Empty;
        }

        public AxisLabelForDisplay(string text)
        {
            Text = text;
        }

        public AxisLabelForDisplay(string text, GraphSymbol symbol)
        {                       
           Text = text;
           Symbol = symbol;
        }

        public string Text { get; private set; }

        public GraphSymbol Symbol
        {
            get
            {
                return _symbol;
            }
            
            private set
            {
                if(_symbol != null)
                {
                    _symbol.Dispose();
                }

                _symbol = value;
            }
        }  

        #region IDisposable implementation

        public void Dispose()
        {
            // Assigning null disposes the held symbol and leaves none, so a second call finds
            // nothing to dispose.
            Symbol = null;
        }

        #endregion
    }
}
