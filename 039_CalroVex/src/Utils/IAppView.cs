using System;
using System.Windows.Forms;
using CalroVex.Common.PublicInterfaces.Utils.Interfaces;

namespace CalroVex.Utils
{
    // IAppView is the replacement for SGView (see Data_Mgt.isd).  We move it here so Tutils on C# can define
    // a IAppDocWindow object that has the IAppView property of this type.
    /// <summary>
    /// C# Interface from which Trios views are derived. 
    /// </summary>
    public interface IAppView : ICmdConsumer, IEditableView, IPrintableView
    {
        /// <summary>
        /// The document this view displays.
        /// </summary>
        IAppDoc Doc { get; }
        /// <summary>
        /// Setting it should raise TitleChanged so tabs and captions can update.
        /// </summary>
        string Title { get; set; }
        /// <summary>
        /// The settings are kept apart from the view, so they can exist without a physical view
        /// (see IAppViewSettings.HasPhysicalView).
        /// </summary>
        IAppViewSettings Settings { get; }
        bool ReadOnly { get; set; }
        /// <summary>
        /// Copies the view's state into Settings. RefreshFromSettings goes the other way.
        /// </summary>
        void RefreshSettings();                             // Refreshes the settings from the view
        void RefreshFromSettings();                         // Called when the settings are changed (and we are dirty)
        /// <summary>
        /// Limits the refresh to one chunk instead of all settings.
        /// </summary>
        void RefreshFromSettings(AppViewSettingsChunkType type);
        /// <summary>
        /// Lets a view hide ribbon tabs, each named by its tag.
        /// </summary>
        bool GetShowRibbonTab(string tag);  //whether or not to show a ribbon tab (identified by tag argument) for the view. Normally returns true, unless the view has overridden
        event EventHandler TitleChanged;
    }

    /// <summary>
    /// Flag for IAppView settings. These can be used to identify a piece of the
    /// view settings when doing manipulations on the view.
    /// </summary>
    public enum AppViewSettingsPart
    {
        /// <summary>
        /// The Zones View Settings part. A view zone links a view to a specific zone (or multiple zones
        /// for overlays).
        /// </summary>
        Zone,
        /// <summary>
        /// The Data and Procedure View Settings part.  This is the data and procedure conforming to the
        /// observer pattern and used by applications.
        /// </summary>
        DataProcedure,
        /// <summary>
        /// The Data View Settings part. This part is consumed by applications that cannot work on transactions
        /// required for the Observer pattern.
        /// </summary>
        Data,
        /// <summary>
        /// The Presentation View Settings part.
        /// </summary>
        Presentation,
        Events,
        VariableData,
        Column,
        ViewSettings = Data
    }
}
