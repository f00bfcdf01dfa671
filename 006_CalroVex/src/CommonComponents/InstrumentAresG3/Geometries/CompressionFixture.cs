#region Using directives

using System;
using System.Drawing;

using Collections = System.Collections.ObjectModel;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

#endregion

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Describes characteristics of the compression fixture.
    /// </summary>
    public class CompressionFixture : TensionOrCompressionFixture
    {
        /// <summary>
        /// Returns the Icon for this geometry.
        /// </summary>
        public static Icon Icon
        {
            get { return Properties.Resources.Compression; }
        }

        /// <summary>
        /// Type image.
        /// </summary>
        override public Icon TypeImage
        {
            get { return Icon; }
        }

        /// <summary>
        /// Called when a dimension changes on this object.
        /// </summary>
        /// <param name="e">Event info</param>
        override protected void OnDimensionChanged(MultipleEventArgs e)
        {
            // Runs inside one transaction so the type change and the base handling of the same
            // dimension change are applied together.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs sea in e)
                {
                    ScalarChangedInBucketEventArgs sci =
                        sea as ScalarChangedInBucketEventArgs;
                    if (sci != null)
                    {
                        // Only a change to the rectangular-or-cylindrical flag can change the
                        // geometry type; other dimensions leave it as is.
                        if (sci.Id ==
                            SolidSample.RectangularOrCylindricalDimension
                            .ScalarId)
                        {
                            SetType();
                        }
                    }
                }

                // Do this after the type check.
                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// Sets the type of geometry.
        /// </summary>
        private void SetType()
        {
            // A zero flag value selects the rectangular type and any non-zero value selects the
            // cylinder type, so this reads the stored flag rather than the IsRectangular property.
            Type =
                RheologyGeometry.ValueZero(
                    GetDimension(
                    SolidSample.RectangularOrCylindricalDimension.ScalarId)) ?
                    GeometryType.CompressionRectangularFixture :
                    GeometryType.CompressionCylinderFixture;
        }

        /// <summary>
        /// Returns the TART object type ID that represents this geometry.
        /// </summary>
        override protected short ObjectTypeId
        {
            get { return 11045; }
        }
        /// <summary>
        /// File for experiment XAML.
        /// </summary>
        override public string XAMLFileNameExperiment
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
        /// File for geometry XAML.
        /// </summary>
        override public string XAMLFileNameGeometry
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
        /// Construct a geometry of the desired type.
        /// </summary>
        public CompressionFixture()
            : this(true)
        {
        }
        /// <summary>
        /// Construct a geometry of the desired type.
        /// </summary>
        public CompressionFixture(bool isRectangular)
        {
            InstrumentType = InstrumentType.AresG3;
            // IsRectangular must be set before SetType, because SetType reads the dimension this
            // property writes.
            IsRectangular = isRectangular;
            SetType();
            SetDefaults();
        }

        #region static interface
        /// <summary>
        /// Factory implementation.
        /// </summary>
        /// <param name="type">Desired geometry type.</param>
        /// <returns>The new IGeometry.</returns>
        public static IGeometry Create(GeometryType type)
        {
            // Every type other than CompressionRectangularFixture, including unrelated ones,
            // produces a cylinder fixture.
            return new CompressionFixture(type == GeometryType.CompressionRectangularFixture);
        }
        #endregion

        private void SetDefaults()
        {
            Name = Properties.Resources.CompressionFixtureType;
        }
        #region IGeometry Members

        /// <summary>
        /// String name of the specific geometry type.
        /// </summary>
        override public string TypeString
        {
            get
            {
                lock (key)
                    return Properties.Resources.CompressionFixtureType;
            }
        }

        /// <summary>
        /// Wizard pages and help description for dimensions
        /// </summary>
        /// <returns>GeometryPageDefinition for the dimension wizard part.</returns>
        override protected GeometryPageDefinition GetDimensionsPage()
        {
            // Reuses the shared rectangle-or-cylinder page and only relabels its length field for
            // compression.
            RectangleOrCylinderFixtureDimensionsPage page =
                new RectangleOrCylinderFixtureDimensionsPage();
            page.LengthText = Properties.Resources.CompressionLengthText;
            return
                new GeometryPageDefinition(
                page,
                Properties.Resources.SolidSampleDimensionsTitle,
                Properties.Resources.SolidSampleDimensionsDescription);
        }

        /// <summary>
        /// Creates and returns a duplicate of this object.
        /// </summary>
        /// <returns>
        /// A duplicate.
        /// </returns>
        override public object Clone()
        {
            lock (key)
            {
                // The parameterless constructor makes a rectangular fixture; CopyFrom then
                // overwrites that shape with the source's settings.
                CompressionFixture g = new CompressionFixture();
                g.CopyFrom(this);
                return g;
            }
        }

        /// <summary>
        /// Copies all settings from the given object.
        /// </summary>
        /// <param name="o">
        /// Must be a CompressionFixture.
        /// </param>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if null is passed.
        /// </exception>
        /// <exception cref="System.InvalidCastException">
        /// Thrown if the object is not a CompressionFixture.
        /// </exception>
        override public void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);
                // A non-null object of another type yields null here, which ForAsFailure then
                // reports.
                CompressionFixture r = o as CompressionFixture;
                CheckParameter.ForAsFailure(r);
                base.CopyFrom(r);
            }
        }

        /// <summary>
        /// Returns the default name to be used when a new geometry
        /// of this type is created.
        /// </summary>
        /// <param name="variablesHandler">
        /// Variables handler to use for translation.
        /// </param>
        /// <param name="preferences">
        /// Unit preferences to use for translation.
        /// </param>
        /// <returns>
        /// The default name.
        /// </returns>
        override public string GetDefaultName(
            CalroVex.CommonComponents.Variables.IVariablesHandler
            variablesHandler,
            IVariablePreferences preferences)
        {
            // The name follows the current shape, so it changes if the shape dimension is edited
            // later.
            lock (key)
                return
                    IsRectangular ?
                        Properties.Resources.CompressionFixtureNameFullRectangle :
                        Properties.Resources.CompressionFixtureNameFullCylinder;
        }
        #endregion
    }
}
