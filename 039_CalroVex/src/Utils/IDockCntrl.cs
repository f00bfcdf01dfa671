using System.ComponentModel;
using System.Drawing;
using ActiproSoftware.UIStudio.Dock;

namespace CalroVex.Utils
{
    /// <summary>
    /// Defines the base interface for docking controls, which are the three tool windows that the application has outside of the doc tab host.
    /// The dock controls are: scripting tabs, file explorers (currently indexing and Windows file file explorer), and various
    /// tool windows associated with the Thermal Analysis portion of the application.
    /// </summary>
    public interface IDockCntrl : IToolCntrl
    {
        /// <summary>
        /// Gets or sets the name of the tool window.
        /// </summary>
        string Title
        {
            // Display name. It can change. Use Key to identify the window.
            get;
            set;
        }

        /// <summary>
        /// Gets the key uniquely identifying the tool window.
        /// </summary>
        [Localizable( false )]
        string Key
        {
            // Stable identifier. It is marked not localizable, so it stays the same across
            // languages.
            get;
        }

        /// <summary>
        /// Gets the dock operation type as a preference.
        /// </summary>
        ActiproSoftware.UIStudio.Dock.DockOperationType DockPref
        {
            // Preferred dock operation, using the docking library's own type.
            get;
            set;
        }

        /// <summary>
        /// Gets the image name associated with the ImageCollection.
        /// </summary>
        string ImageName
        {
            // Name of the image in the image collection.
            get;
        }

        /// <summary>
        /// Gets the dock size.
        /// </summary>
        Size DockSize
        {
            // Dock size, settable so it can be restored.
            get;
            set;
        }

        /// <summary>
        /// Indicates whether the tool window, when closed, will be disposed.
        /// </summary>
        bool DisposeOnToolWindowClosed { get;  }
    }
}
