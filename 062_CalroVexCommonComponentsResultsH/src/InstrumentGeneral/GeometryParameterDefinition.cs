using System;
using CalroVex.CommonComponents.General;

namespace CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral
{
    /// <summary>
    /// Immutable definition of a geometry parameter.
    /// </summary>
    public struct GeometryParameterDefinition
    {
        private readonly Guid _scalarId;
        private readonly Guid _variableId;
        private readonly double _minimum;
        private readonly double _maximum;
        private readonly double _defaultValue;
        private readonly LimitsRecord.LimitsFlags _limitsFlags;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name='scalarId'>Scalar ID of the geometry parameter.</param>
        /// <param name='minimum'>Minimum value of the geometry parameter in SI units.</param>
        /// <param name='maximum'>Maximum value of the geometry parameter in SI units.</param>
        /// <param name='defaultValue'>Default value of the geometry parameter in SI units.</param>
        public GeometryParameterDefinition(Guid scalarId, double minimum, double maximum, double defaultValue) : this(scalarId, minimum, maximum, defaultValue, LimitsRecord.LimitsFlags.None)
        {
        }
        public GeometryParameterDefinition( Guid scalarId, Guid variableId, double minimum, double maximum, double defaultValue ):this( scalarId, variableId, minimum, maximum, defaultValue, LimitsRecord.LimitsFlags.None )
        {
        }
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name='scalarId'>Scalar ID of the geometry parameter.</param>
        /// <param name='minimum'>Minimum value of the geometry parameter in SI units.</param>
        /// <param name='maximum'>Maximum value of the geometry parameter in SI units.</param>
        /// <param name='defaultValue'>Default value of the geometry parameter in SI units.</param>
        /// <param name='limitsFlags'>Limits flags to apply.</param>
        public GeometryParameterDefinition(Guid scalarId, double minimum, double maximum, double defaultValue, LimitsRecord.LimitsFlags limitsFlags)
        {
            _scalarId = scalarId;
            // A non-empty scalar ID is resolved through ScalarManager2 to find its variable. An
            // empty ID skips that lookup, which lets Undefined be built.
            ScalarDefinition definition = scalarId != Guid.Empty ? ScalarManager2.Instance.GetScalarDefinition( scalarId) : null;
            _variableId = definition != null ? definition.VariableId : Guid.Empty;
            _minimum = minimum;
            _maximum = maximum;
            _defaultValue = defaultValue;
            _limitsFlags = limitsFlags;
        }

        /// <summary>
        /// The chained constructor first derives the variable ID from the scalar, then this body
        /// replaces it with the ID the caller gave.
        /// </summary>
        public GeometryParameterDefinition( Guid scalarId, Guid variableId, double minimum, double maximum, double defaultValue, LimitsRecord.LimitsFlags limitsFlags)
            :this( scalarId, minimum, maximum, defaultValue, limitsFlags)
        {
            _variableId = variableId;
        }

        /// <summary>
        /// Copies every field from the source except the default value, which makes this the way to
        /// vary only the default of an existing definition.
        /// </summary>
        public GeometryParameterDefinition( GeometryParameterDefinition source, double defaultValue )
        {
            _scalarId = source._scalarId;
            _variableId = source.VariableId;
            _minimum = source._minimum;
            _maximum = source._maximum;
            _limitsFlags = source._limitsFlags;
            _defaultValue = defaultValue;
        }
        /// <summary>
        /// Gets the scalar ID of the geometry parameter defined.
        /// </summary>
        public Guid ScalarId
        {
            get
            {
                return _scalarId;
            }
        }
        public Guid VariableId
        {
            get { return _variableId; }
        }

        /// <summary>
        /// Gets the minimum value of the geometry parameter defined in SI units.
        /// </summary>
        public double Minimum
        {
            get
            {
                return _minimum;
            }
        }

        /// <summary>
        /// Gets the maximum value of the geometry parameter defined in SI units.
        /// </summary>
        public double Maximum
        {
            get
            {
                return _maximum;
            }
        }

        /// <summary>
        /// Gets the default value of the geometry parameter defined in SI units.
        /// </summary>
        public double DefaultValue
        {
            get
            {
                return _defaultValue;
            }
        }

        /// <summary>
        /// Gets the limits flags of the geometry parameter defined.
        /// </summary>
        public LimitsRecord.LimitsFlags LimitsFlags 
        {
            get
            {
                return _limitsFlags;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the geometry parameter is defined or not.
        /// </summary>
        public bool IsDefined
        {
            get
            {
                // Definition rests on the scalar ID alone; min, max and default do not affect this
                // check.
                return _scalarId != Guid.Empty;
            }
        }

        /// <summary>
        /// INtended for use with the EnsureGeometryParameter method, this method offers the ability to quickly
        /// check by name whether the parameter is the correct one needed.
        /// </summary>
        public bool MatchingName( string nameToMatch )
        {
            ScalarDefinition definition = ScalarManager2.Instance.GetScalarDefinition( ScalarId );
            // Case-insensitive ordinal match; an unknown scalar ID gives false rather than
            // throwing.
            return ( definition != null ) && ( string.Compare( definition.Name, nameToMatch, StringComparison.OrdinalIgnoreCase ) == 0 );
        }

        /// <summary>
        /// Gets a non-defined <see cref="GeometryParameterDefinition">geometry parameter</see>.
        /// </summary>
        public static readonly GeometryParameterDefinition Undefined = new GeometryParameterDefinition( Guid.Empty, 0.0, 0.0, 0.0);
    }
}
