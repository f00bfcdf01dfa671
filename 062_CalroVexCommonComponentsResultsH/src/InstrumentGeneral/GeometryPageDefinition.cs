namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Immutable definition of a geometry page.
    /// </summary>
    public struct GeometryPageDefinition
    {
        /// <summary>
        /// All fields are readonly, so a definition cannot change once it is built; a
        /// default(GeometryPageDefinition) still has a null page and title.
        /// </summary>
        private readonly IGeometryPage _page;
        private readonly string _title;
        private readonly string _description;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name='page'>Instance of a geometry page user interface.</param>
        /// <param name='title'>Title of the geometry page.</param>
        public GeometryPageDefinition(IGeometryPage page, string title) : this(page, title, string.Empty)
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name='page'>Instance of a geometry page user interface.</param>
        /// <param name='title'>Title of the geometry page.</param>
        /// <param name='description'>Optional description of the geometry page in case it is needed.</param>
        public GeometryPageDefinition(IGeometryPage page, string title, string description)
        {
            // Page must be non-null and title non-empty. Description may be empty but not null,
            // which is why the two-argument overload passes string.Empty.
            CommonComponents.General.CheckParameter.ForNull(page);
            CommonComponents.General.CheckParameter.ForNullOrEmpty(title, "title");
            CommonComponents.General.CheckParameter.ForNull(description);
            _page = page;
            _title = title;
            _description = description;
        }

        /// <summary>
        /// Gets the instance of a geometry page user interface defined.
        /// </summary>
        public IGeometryPage Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>
        /// Gets the title of the geometry page.
        /// </summary>
        public string Title
        {
            get
            {
                return _title;
            }
        }

        /// <summary>
        /// Gets the optional description of the geometry page.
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
