/*
 * An RSAG2 tension fixture geometry whose GeometryType switches between the rectangular film type
 * and the cylindrical type. The choice comes from the RectangularOrCylindricalDimension scalar,
 * both at construction and whenever that scalar changes. Clone and CopyFrom take the instance lock
 * and delegate the copy to the base class, and the default name follows IsRectangular.
 */
using System;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.SolidSample;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// GeometryAresG2Helper maps this class to the film and fiber labels and supplies its thermal
    /// defaults.
    /// </summary>
    public sealed class TensionFixture : TensionOrCompressionFixture
    {
        #region fields

        public static Icon Icon { get { return Resources.TensionFilm; } }

        #endregion fields

        #region properties

        // overridden from baseclass
        public override Icon TypeImage
        {
            get { return Icon; }
        }

        #endregion properties

        #region ValueChanged

        // overridden from baseclass / handling the situation that the user will change the dimenesion after having created everything based on rectangular or cylindrical
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // The type update and the base dimension handling run inside one transaction. The base
            // handling runs even when no event touches the dimension scalar.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs v in e)
                {
                    ScalarChangedInBucketEventArgs gsChanged = v as ScalarChangedInBucketEventArgs;

                    if (gsChanged != null)
                    {

                        // Only changes to RectangularOrCylindricalDimension recompute Type.
                        // SetType runs once for each matching event in the batch, and each run
                        // gives the same result for the current dimension.
                        if (gsChanged.Id == RectangularOrCylindricalDimension.ScalarId)
                        {
                            SetType();
                        }
                    }
                }

                base.OnDimensionChanged(e);
            }
        }

        private void SetType()
        {
            // A zero dimension selects the rectangular (film) type; any nonzero value selects the
            // cylindrical (fibre) type.
            Type = RheologyGeometry.ValueZero(GetDimension(RectangularOrCylindricalDimension.ScalarId))
                ? GeometryType.FilmClampTensionRectangular
                : GeometryType.FilmClampTension;
        }
        #endregion

        // must override property from RheologyGeometry
        protected override short ObjectTypeId
        {
            get { return 11038; }
        }

        // the name of the Xaml file needed to view this geometry (one will be shared for both experiment and geometry locations)
        public override string XAMLFileNameExperiment
        {
            get { lock (key) { return "AresG2Geometry-TensionFixture"; } }
        }

        public override string XAMLFileNameGeometry
        {
            get { lock (key) { return "AresG2Geometry-TensionFixture"; } }
        }

        /// <summary>
        /// The parameterless constructor builds a rectangular fixture, and Clone relies on it
        /// before CopyFrom overwrites the state.
        /// </summary>
        public TensionFixture() : this(true) { }
        public TensionFixture(bool isRectangular)
        {
            // InstrumentType and IsRectangular are set first, then SetType derives Type from the
            // dimension, and then SetDefaults sets the name and zero thermal compensation.
            InstrumentType = InstrumentType.RSAG2;
            IsRectangular = isRectangular;
            SetType();
            SetDefaults();
        }

        public static IGeometry Create(GeometryType type)
        {
            // Only FilmClampTensionRectangular produces a rectangular fixture. Any other type,
            // FilmClampTension included, produces the cylindrical one.
            return new TensionFixture(type == GeometryType.FilmClampTensionRectangular);
        }

        // our local defaults
        private void SetDefaults()
        {
            Name = Resources.TensionFixtureType;
            GeometryAresG2Helper.SetTartDefaults(this);
        }

        public override string TypeString
        {
            get { lock (key) { return Resources.TensionFixtureType; } }
        }

        public override object Clone()
        {
            lock (key)
            {
                TensionFixture newGeometry = new TensionFixture();
                newGeometry.CopyFrom(this);
                return newGeometry;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // CheckParameter rejects a null argument or one that is not a TensionFixture
                // before the base copy runs.
                CheckParameter.ForNull(o, null);
                TensionFixture geometry = o as TensionFixture;
                CheckParameter.ForAsFailure(geometry, null);
                base.CopyFrom(geometry);
            }
        }


        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                // The name is read under the same lock as the other overrides, so it matches the
                // IsRectangular value seen at that moment.
                return IsRectangular ? Resources.TensionFixtureNameFullRectangle : Resources.TensionFixtureNameFullCylinder;
            }
        }
    }
}
