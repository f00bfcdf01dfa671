namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    using System.Collections.ObjectModel;
    using System.Drawing;
    using CommonComponents.General;
    using CommonComponents.InstrumentAR.Properties;
    using CommonComponents.ResultsHandler.InstrumentGeneral;
    using CommonComponents.RheologyGeneral;
    using CommonComponents.RheologyGeneral.Geometries;
    using CommonComponents.Variables;

    /// <summary>
    /// Implements an AR tension fixture
    /// </summary>
    public sealed class DhrTensionFixture : DhrTensionOrCompressionFixture
    {
        /// <summary>
        /// Object type id of this fixture.
        /// </summary>
        private const short TensionFixtureDhrObjectTypeId = 10803;

        /// <summary>
        /// Gets the default icon
        /// </summary>
        /// <value>The icon.</value>
        public static Icon Icon
        {
            get
            {
                return Resources.TensionFilm;
            }
        }

        /// <summary>
        /// Gets the type image.
        /// </summary>
        /// <value>The type image.</value>
        public override Icon TypeImage
        {
            get { return Icon; }
        }

        /// <summary>
        /// Called when one or more dimensions changed.
        /// </summary>
        /// <param name="e">The event created.</param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // Wrapping the loop and the base call in one transaction means a type change and the
            // resulting dimension handling land as a single update.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs sea in e)
                {
                    // Only scalar-changed events carry an id to test; other event kinds in the
                    // batch are passed over here and left to the base handler.
                    ScalarChangedInBucketEventArgs argsChanged = sea as ScalarChangedInBucketEventArgs;
                    if (argsChanged != null)
                    {
                        // Only a change of the rectangular-or-cylindrical flag can alter the
                        // geometry type, so other dimension edits skip SetType.
                        if (argsChanged.Id == RectangularOrCylindricalDimension.ScalarId)
                        {
                            // Called once per matching event; calling it again for a duplicate
                            // event sets the same type, so repeats are harmless.
                            SetType();
                        }
                    }
                }
                // The type is set before the base handler runs, so anything the base recalculates
                // already sees the new shape.
                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// Sets the type based on if this is a cylinder or plate geometry
        /// </summary>
        private void SetType()
        {
            // A zero flag means rectangular and maps to the plain tension type; any nonzero value
            // maps to the cylindrical type. This matches the IsRectangular getter in the base
            // class.
            Type = RheologyGeometry.ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId)) ? CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType.STRETCHING_FILM_EXTENSION1_TENSION_GEOM : CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType.STRETCHING_FILM_EXTENSION1_TENSION_GEOM_CYL;
        }

        /// <summary>
        /// Gets the object type id.
        /// </summary>
        /// <value>The type.</value>
        protected override short ObjectTypeId
        {
            get
            {
                return TensionFixtureDhrObjectTypeId;
            }
        }

        /// <summary>
        /// Gets the name of the XAML file to be used for this code for identifying this instance (used to store same XAML in one dictionary).
        /// </summary>
        /// <value>The file to read the Xaml form from.</value>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "DhrGeometry-TensionFixture";
                }
            }
        }

        /// <summary>
        /// Gets the name of the XAML file to be used when viewing the geometry (used to store same XAML in one dictionary).
        /// </summary>
        /// <value>The file to read the Xaml form from.</value>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "DhrGeometry-TensionFixture";
                }
            }
        }

        /// <summary>
        /// Gets the geometry environmental system definition.
        /// </summary>
        /// <value>The geometry environmental system definition.</value>
        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
        {
            get { return GeometryArHelper.TensionFixtureEnvironmentalSystemDefinition; }
        }

        /// <summary>
        /// Gets or sets the instrument environmental system.
        /// </summary>
        /// <value>The instrument environmental system.</value>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    // The stored value is in the geometry's own environmental-system terms and is
                    // converted to the instrument's numbering when read; the setter converts the
                    // other way.
                    return (int)GeometryArHelper.ConvertTensionGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
                }
            }
            set
            {
                lock (key)
                {
                    // Callers pass the instrument's numbering; it is converted back before
                    // storing, so reading and writing go through the same pair of conversions.
                    GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToTensionGeometryEnvironmentalSystem(value);
                }
            }
        }

        #region construction

        /// <summary>
        /// Initializes a new instance of the <see cref="DhrTensionFixture"/> class.
        /// </summary>
        public DhrTensionFixture()
            : this(true)
        {
            // Nothing to do
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DhrTensionFixture"/> class.
        /// </summary>
        /// <param name="isRectangular">if set to <c>true</c> [is rectangular].</param>
        public DhrTensionFixture(bool isRectangular)
        {
            // The base constructor has already run by this point and set rectangular; this sets
            // the requested shape, then refreshes Type from it.
            InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType.InstrumentDhr;
            IsRectangular = isRectangular;
            // SetType must follow IsRectangular, because it reads the flag that IsRectangular has
            // just written.
            SetType();
            // Limits are attached using this class's own dimension definitions, whose ranges
            // differ from the base set.
            AddLimits(Dimensions);
            // Runs after the base defaults, so the name given here replaces any name set earlier.
            SetDefaults();
        }

        /// <summary>
        /// Creates the specified tension fixture.
        /// </summary>
        /// <param name="type">The type or rectangular or cylindrical</param>
        /// <returns>The newly created fixture.</returns>
        public static IGeometry Create(CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType type)
        {
            // Only the plain tension type produces a rectangular fixture; every other type,
            // including the cylindrical one, produces a cylinder.
            return new DhrTensionFixture(type == CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType.STRETCHING_FILM_EXTENSION1_TENSION_GEOM);
        }

        #endregion construction

        /// <summary>
        /// Sets the defaults.
        /// </summary>
        private void SetDefaults()
        {
            Name = Resources.TensionFixtureType;
        }

        #region interface is<IDescription> (results handler interface descriptor for serialization/deserialization)

        /// <summary>
        /// Gets the type string, the internationalized version of the type name.
        /// </summary>
        /// <value>The type string.</value>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.TensionFixtureType;
                }
            }
        }

        #endregion interface is<IDescription> (results handler interface descriptor for serialization/deserialization)

        #region Clone

        /// <summary>
        /// Clones this geometry.
        /// </summary>
        /// <returns>New copy.</returns>
        public override object Clone()
        {
            lock (key)
            {
                // The new copy starts rectangular with default values; CopyFrom then overwrites
                // them, including the shape flag.
                DhrTensionFixture geometry = new DhrTensionFixture();
                geometry.CopyFrom(this);
                return geometry;
            }
        }

        #endregion Clone

        #region CopyFrom

        /// <summary>
        /// Copy data from another geometry.
        /// </summary>
        /// <param name="o">Other geometry</param>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // Both checks run before anything is copied, so null or a different geometry type
                // leaves this instance untouched.
                CheckParameter.ForNull(o, null);

                DhrTensionFixture other = o as DhrTensionFixture;
                CheckParameter.ForAsFailure(other, null);

                // The base copy runs first, then the DHR-specific data is copied on top of it.
                base.CopyFrom(other);
                GeometryArHelper.CopyDhrDataFrom(other, this);
            }
        }

        #endregion CopyFrom

        #region GetDefaultName

        /// <summary>
        /// Gets the default name for this geometry.
        /// </summary>
        /// <param name="variablesHandler">A variables handler,.</param>
        /// <param name="preferences">Required preferences.</param>
        /// <returns>Geometry name</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // The name follows the current shape flag, not the stored Name, so it changes when
                // the shape changes.
                return IsRectangular ? Resources.TensionFixtureNameFullRectangle : Resources.TensionFixtureNameFullCylinder;
            }
        }

        #endregion GetDefaultName

        #region GetDimensionDefinitions

        /// <summary>
        /// Gets dimension definition available a read-only list of <see cref="GeometryParameterDefinition" />.
        /// </summary>
        /// <returns>List of <see cref="GeometryParameterDefinition" />.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                // This wraps the shared static array rather than copying it, so the entries are
                // the same objects every instance uses.
                return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
            }
        }

        #endregion GetDimensionDefinitions

        #region dimension definitions

        /// <summary>
        /// The Length Dimension for Tension Geometry
        /// </summary>
        public static GeometryParameterDefinition LengthDimensionTension = new GeometryParameterDefinition(RheologyScalarIds.Length, 0, .035, .035, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// The Width Dimension
        /// </summary>
        public static GeometryParameterDefinition WidthDimensionTension = new GeometryParameterDefinition(RheologyScalarIds.Width, 0, 0.0127, 0.0125, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// The ThicknessDimension
        /// </summary>
        public static GeometryParameterDefinition ThicknessDimensionTemsion = new GeometryParameterDefinition(RheologyScalarIds.Thickness, 0, 0.0015, .00125, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// The DiameterDimensionTension
        /// </summary>
        public static GeometryParameterDefinition DiameterDimensionTension = new GeometryParameterDefinition(RheologyScalarIds.Diameter, 0, 0.00175, .00175, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// All dimensions
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions = { LengthDimensionTension, WidthDimensionTension, ThicknessDimensionTemsion, DiameterDimensionTension };

        #endregion dimension definitions
    }
}
