/*
 * Keeps one on/off flag per DrawingPart in an array indexed by the enum value. Changed is raised
 * at most once per call, and only when a flag actually flips, so listeners are not told about
 * changes that do nothing.
 */
using System;
using CalroVex.CommonComponents.Graph.Interfaces;

namespace CalroVex.CommonComponents.Graph
{
    /// <summary>
    /// Holds, for each DrawingPart, whether it is drawn (or selectable). A new set has every
    /// part enabled; Changed is raised whenever a part's state changes.
    /// </summary>
    public class GraphObjectsEnabled : IGraphObjectsEnabled
    {
        /// <summary>
        /// Sized by NextUnused, so each part value from 0 to NextUnused minus one has a slot; a
        /// value outside that range throws IndexOutOfRangeException.
        /// </summary>
        private readonly bool[] _enabled = new bool[(int)DrawingPart.NextUnused];

        public event EventHandler Changed;

        public GraphObjectsEnabled()
        {
            for (int i = 0; i < _enabled.Length; i++)
                _enabled[i] = true;
        }

        /// <summary>
        /// Copies the source's flags once; later changes to the source are not followed, and no
        /// Changed is raised.
        /// </summary>
        public GraphObjectsEnabled(IGraphObjectsEnabled source)
        {
            for (int i = 0; i < _enabled.Length; i++)
                _enabled[i] = source.Enabled((DrawingPart)i);
        }

        public void Set(DrawingPart whatToDraw, bool enabled)
        {
            if (_enabled[(int)whatToDraw] == enabled)
                return;
            _enabled[(int)whatToDraw] = enabled;
            OnChanged();
        }

        public void EnableAll()
        {
            SetAll(true);
        }

        public void DisableAll()
        {
            SetAll(false);
        }

        public bool Enabled(DrawingPart drawingPart)
        {
            return _enabled[(int)drawingPart];
        }

        private void SetAll(bool enabled)
        {
            bool changed = false;
            for (int i = 0; i < _enabled.Length; i++)
            {
                if (_enabled[i] != enabled)
                {
                    _enabled[i] = enabled;
                    changed = true;
                }
            }
            if (changed)
                OnChanged();
        }

        private void OnChanged()
        {
            // Copied to a local so an unsubscribe after the null check cannot make the call fail.
            EventHandler handler = Changed;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }
    }
}
