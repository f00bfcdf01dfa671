using System;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// derived class for a ARES-G2 CompressionFixture
    /// </summary>
    public class CompressionFixture : TensionOrCompressionFixture
    {
        /// <summary>
        /// get the image to display for this fixture
        /// </summary> 
        public static new System.Drawing.Icon Icon => Resources.Compression;

        /// <summary>
        /// get the image to display for this fixture.
        /// </summary>
        public override System.Drawing.Icon TypeImage => Icon;

        /// <summary>
        /// called when the length, width, or thickness are changed
        /// </summary><param name="e"></param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // All type updates and the base handling run inside one transaction, so listeners see
            // the type change and the dimension change together.
            using( var transaction = Transaction.On(this))
            {
                foreach (var singleArgs in e)
                {
                    if( singleArgs is ScalarChangedInBucketEventArgs args)
                    {
                        if(args.Id == RectangularOrCylindricalDimension.ScalarId)
                        {
                            // Only the rectangular-or-cylindrical flag changes the geometry type;
                            // length, width and thickness changes go straight to the base.
                            SetType();
                        }
                    }
                }
            
                // The base call comes after the type update, so base handling sees the type that
                // matches the new flag.
                base.OnDimensionChanged(e);
            }
        }

        private void SetType()
        {
            // A zero flag value means rectangular and any nonzero value means cylindrical, so Type
            // always follows the stored flag rather than a separate field.
            Type = RheologyGeometry.ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId)) ? 
                GeometryType.RheologyAresG2RectangleCompressionFixture : 
                GeometryType.RheologyAresG2CylinderCompressionFixture;
        }

        ////////////////////////////////////////////////////////////////////////
        //        PUBLIC METHODS                                              //
        ////////////////////////////////////////////////////////////////////////     
        
        /// <summary>
        /// id saved to database
        /// </summary>
        protected override short ObjectTypeId => (short)ObjectTypeIds.GeometryAresG2CompressionFixture;

        /// <summary>
        /// The xml file name defining gui for experiment file.
        /// </summary>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock(key)
                {
                    return "AresG2Geometry-CompressionFixture";
                }
            }
        }

        /// <summary>
        /// The xml file name defining gui for geometry file.
        /// </summary>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-CompressionFixture";
                }
            }
        }
        

        /// <summary>
        /// default constructor
        /// </summary>
        public CompressionFixture() : this(true)
        { }

        /// <summary>
        /// creates a rectangular or cylindrical compression fixture
        /// </summary>
        public CompressionFixture(bool isRectangular) : base()
        {
            InstrumentType = InstrumentTypes.AresG2Exp;
            IsRectangular = isRectangular;
            // SetType runs after IsRectangular is assigned, because it reads the flag that this
            // assignment stores.
            SetType();
            SetDefaults();
        }

        /// <summary>
        /// Creates instance of this class using provided geometry type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static IGeometry Create(GeometryType type)
        {
            // The flag is true for the rectangle type, matching the constructor's
            // isRectangular; the resulting Type comes from SetType reading the stored flag.
            return new CompressionFixture(type == GeometryType.RheologyAresG2RectangleCompressionFixture);
        }

        private void SetDefaults()
        {
            Name = Resources.CompressionFixtureType;
        }

        /// <summary>
        /// coorep geometry type string
        /// </summary>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.CompressionFixtureType;
                }
            }
        }

        /// <summary>
        /// override of base geometry dimensions page
        /// </summary>
        protected override GeometryPageDefinition GetDimensionsPage()
        {
            var rectPage = new RectangleOrCylinderFixtureDimensionsPage {LengthText = Resources.CompressionLengthText};
            return new GeometryPageDefinition(rectPage, Resources.SolidSampleDimensionsTitle, Resources.SolidSampleDimensionsDescription);
        }
        
        ////////////////////////////////////////////////////////////////////////
        //       INTERFACE METHODS                                            //
        ////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// easy cloning
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                // The default constructor starts the clone as rectangular; CopyFrom then copies
                // the source's stored values.
                var other = new CompressionFixture();
                other.CopyFrom(this);

                return other;
            }
        }
        /// <summary>
        /// easy copying
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // A null argument and an argument of another type are both rejected before the
                // base copy runs.
                CheckParameter.ForNull(o, nameof(o));

                var target = o as CompressionFixture;
                CheckParameter.ForAsFailure(target, nameof(target));

                base.CopyFrom(target);
            }
        }
        /// <summary>
        /// User Interface name for this geometry based on assigned scalars
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // The name is chosen only by the shape flag and ignores the variables handler and
                // preferences.
                return IsRectangular ? Resources.CompressionFixtureNameFullRectangle : Resources.CompressionFixtureNameFullCylinder;
            }
        }
    }
}
