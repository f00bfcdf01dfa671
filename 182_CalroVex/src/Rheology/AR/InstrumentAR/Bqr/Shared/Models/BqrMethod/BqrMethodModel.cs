namespace CalroVex.Rheology.AR.InstrumentAR.Bqr.Shared.Models.BqrMethod
{
    using System;
    using Immutable2;
    using Classes;

    /// <summary>
    /// Defines a model that will hold instances of Bqr Methods
    /// </summary>
    public sealed class BqrMethodModel : IEquatable<BqrMethodModel>
    {
        #region private variables

        /// <summary>
        /// Caches the hash after the first call; this relies on the properties not changing once
        /// the object is built.
        /// </summary>
        private int? _hashCode;

        #endregion

        #region Constructor 

        /// <summary>
        /// Initializes a new instance of <see cref="BqrMethodModel"/>.
        /// </summary>
        /// <param name="name">Specifies the Method name</param>
        /// <param name="enabled">Indicates if the method is enabled</param>
        /// <param name="description">Specifies a helpful description of the method</param>
        /// <param name="resultsFileNameTemplate">Specifies the results file name template</param>
        /// <param name="geometry">Specifies the geometry validation items</param>
        /// <param name="workflow">Specifies the workflow screens</param>
        /// <param name="id">
        /// Specifies a unique id identifier for <see cref="BqrMethodModel" />
        /// </param>
        public BqrMethodModel(string name, bool enabled, string description, string resultsFileNameTemplate, IImmutableDictionary<GeometryValidationItem, string> geometry, IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> workflow, Guid id)
        {
            // The dictionaries are stored as given, so equality and the hash depend on how those
            // instances compare.
            Name = name;
            Enabled = enabled;
            Description = description;
            ResultsFileNameTemplate = resultsFileNameTemplate;
            Geometry = geometry;
            Workflow = workflow;
            Id = id;
        }

        #endregion

        #region public Properties

        /// <summary>
        /// Gets the name of method
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets a value indicating whether method is enabled.
        /// </summary>
        public bool Enabled { get; private set; }

        /// <summary>
        /// Gets a description of the method.
        /// </summary>
        public string Description { get; private set; }


        /// <summary>
        /// Gets the results file name template
        /// </summary>
        public string ResultsFileNameTemplate { get; private set; }

        /// <summary>
        /// Gets geometry validation item.
        /// </summary>
        public IImmutableDictionary<GeometryValidationItem, string> Geometry { get; private set; }

        /// <summary>
        /// Gets work flow screen work flow screens.
        /// </summary>
        public IImmutableDictionary<WorkflowScreen, BqrWorkFlowScreenModel> Workflow { get; private set; }

        /// <summary>
        /// Gets value indicating the id.
        /// </summary>
        public Guid Id { get; private set; }

        #endregion

        #region Equality Methods 

        /// <inheritdoc/>
        public bool Equals(BqrMethodModel other) =>
                other?.GetHashCode().Equals(GetHashCode()) == true &&
                Name == other.Name &&
                Enabled == other.Enabled &&
                Description == other.Description &&
                ResultsFileNameTemplate == other.ResultsFileNameTemplate &&
                object.Equals(Geometry, other.Geometry) &&
                object.Equals(Workflow, other.Workflow) &&
                Id == other.Id;
        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            // Any non-model argument, including null, compares unequal.
            if (!(obj is BqrMethodModel model))
            {
                return false;
            }

            return Equals(model);
        }

        /// <inheritdoc />
        public override int GetHashCode() 
            => _hashCode ?? (_hashCode = HashCodeHelper.Combine(Name, Enabled, Description, ResultsFileNameTemplate, Geometry, Workflow, Id)).Value;

        /// <summary>
        /// Represents the equality operator between two <see cref="BqrMethodModel"/>
        /// </summary>
        /// <param name="leftSide">Specifies the left side parameter</param>
        /// <param name="rightSide">Specifies the right side parameter</param>
        /// <returns>
        /// true if leftSide is equal to rightSide
        /// </returns>
        public static bool operator ==(BqrMethodModel leftSide, BqrMethodModel rightSide) => leftSide?.Equals(rightSide) ?? rightSide is null;

        /// <summary>
        /// Represents the inequality operator between two <see cref="BqrMethodModel"/>
        /// </summary>
        /// <param name="leftSide">Specifies the left side parameter</param>
        /// <param name="rightSide">Specifies the right side parameter</param>
        /// <returns>
        /// true if leftSide is not equal to rightSide
        /// </returns>
        public static bool operator !=(BqrMethodModel leftSide, BqrMethodModel rightSide) => !(leftSide == rightSide);

        #endregion
    }
}
