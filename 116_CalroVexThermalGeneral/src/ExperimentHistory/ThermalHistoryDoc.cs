namespace CalroVex.ThermalGeneral.ExperimentHistory
{
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using JetBrains.Annotations;
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
    using CalroVex;
    using CalroVex.ThermalResources.Properties;
    using CalroVex.Utils;

    /// <summary>
    /// The data for the Thermal History Document type.
    /// </summary>
    public sealed class ThermalHistoryDoc : ThermalHistoryBaseDoc
    {
        #region Data Members

        /// <summary>
        /// Nothing in this class assigns this field, so ViewType returns null unless a derived path
        /// sets it.
        /// </summary>
        [CanBeNull]
        private readonly HistoryDocumentType viewType;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates the history document of the given instrument.
        /// </summary>
        public ThermalHistoryDoc(IThermalInstrument instrument)
            : base(instrument)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the document title.
        /// </summary>
        [NotNull]
        public static string DocumentTitle
        {
            get
            {
                return Resources.HistoryTableTitle;
            }
        }

        /// <summary>
        /// Gets the document description.
        /// </summary>
        [NotNull]
        public static string DocumentDescription
        {
            get
            {
                return Resources.HistoryTableDescription;
            }
        }

        /// <summary>
        /// Gets the document image.
        /// </summary>
        [NotNull]
        public static Image DocumentImage
        {
            get
            {
                return Resources.historyImage;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether load table rows.
        /// </summary>
        public bool AllowLoadTableRows { get; set; }

        /// <summary>
        /// Gets ViewType.
        /// </summary>
        [CanBeNull]
        public HistoryDocumentType ViewType
        {
            get
            {
                return this.viewType;
            }
        }

        #endregion

        #region Methods and overrides

        /// <summary>
        /// The create default views.
        /// </summary>
        public override void CreateDefaultViews()
        {
            // The view settings come from the factory resolved by the base class; if that factory
            // is not an IAppViewFactory the call here fails on null.
            IAppViewSettings view = this.GetOrCreateAppViewFactory().CreateViewSettings(AppViewType.ThermalHistoryView);
            this.AddView(view);
            // The added view becomes the active one, so the document opens on the history table.
            this.ActiveView = view;
        }

        /// <summary>
        /// Gets the icon to use when showing the document.
        /// Note that property is overridable, and so the derived classes can have a different icon.
        /// </summary>
        public override Image Image16
        {
            // Overrides the base icon, which throws when read, so this class must keep supplying
            // an image.
            get
            {
                return Resources.TableView16;
            }
        }

        /// <summary>
        /// The can remove view.
        /// </summary>
        /// <param name="view">
        /// The view.
        /// </param>
        /// <returns>
        /// The can remove view.
        /// </returns>
        public override bool CanRemoveView(IAppViewSettings view)
        {
            // Views of the history document can never be removed, so the default view created
            // above always stays in place.
            return false;
        }

        #endregion
    }
}
