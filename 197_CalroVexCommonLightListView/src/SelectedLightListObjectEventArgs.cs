using System;

namespace CalroVex.Common.LightListView
{
    /// <summary>
    /// This class is necessary to be able to respond correctly to
    /// lightlist selections.  An event is fired off, and it's argument
    /// is defined in this class.
    /// </summary>
    public class SelectedLightListObjectEventArgs : EventArgs
    {
        /// <summary>
        /// Holds the selected object in the lightlist
        /// </summary>
        public IObjectList SelectedObject { get; set; }

        /// <summary>
        /// CTOR
        /// </summary>
        /// <param name="selection">The <see cref="IObjectList"/> that was selected in the list.</param>
        public SelectedLightListObjectEventArgs(IObjectList selection)
        {
            // The selection is stored as given; a null selection is kept as null and is not
            // rejected here.
            SelectedObject = selection;
        }
    }
}
