using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Struct defining a Geometry page handled by an <see cref="IGeometryStateManager"/>
    /// </summary>
    public struct GeometryPageDefinition
    {
        /// <summary>
        /// The <see cref="IGeometryPage"/>
        /// </summary>
        private readonly IGeometryPage _page;

        /// <summary>
        /// The title of the page
        /// </summary>
        private readonly string _title;

        /// <summary>
        /// The description of the page
        /// </summary>
        private readonly string _description;

        /// <summary>
        /// Constructor without a description.
        /// </summary>
        /// <param name="page">The <see cref="IGeometryPage"/></param>
        /// <param name="title">The title of the page</param>
        public GeometryPageDefinition(IGeometryPage page, string title) :
            this(page, title, string.Empty)
        {

        }

        /// <summary>
        /// The constructor. Will throw exception if a parameter is null.
        /// </summary>
        /// <param name="page">The <see cref="IGeometryPage"/></param>
        /// <param name="title">The title of the page</param>
        /// <param name="description">The description of the page</param>
        public GeometryPageDefinition(IGeometryPage page, string title, string description)
        {
            // Checks run before any field is assigned, so a failed check leaves no half-built
            // value. A default instance of this struct skips the constructor, though, and has null
            // fields.
            CheckParameter.ForNull(page, null);
            // The title must hold at least one character. The description below only has to be
            // non-null, so an empty description passes.
            CheckParameter.ForNullOrEmpty(title, nameof(title));
            // The two-parameter constructor passes an empty string here, so a definition built
            // without a description still has a non-null one.
            CheckParameter.ForNull(description, null);

            // The fields are readonly, so these values cannot change after construction.
            _page = page;
            _title = title;
            _description = description;
        }

        /// <summary>
        /// The <see cref="IGeometryPage"/>
        /// </summary>
        public IGeometryPage Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>
        /// The title of the geometry page
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// The description of the geometry page
        /// </summary>
        public string Description
        {
            get
            {
                return _description;
            }
        }
    }
}
