using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Serialization;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;
using Properties = CalroVex.Rheology.ARES.InstrumentAresG3.Properties;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    /// <summary>
    /// Defines a 3 Point Bending Fixture.
    /// </summary>
    public class ThreePointBendingFixture : FreeBendingFixtureBase, IGeometryFormUpdate
    {
        /// <summary>The array of Dimensions associated with this Geometry</summary>
        private static readonly GeometryParameterDefinition[] dims =
            new[]
            {
                SolidSample.LengthDimension, 
                SolidSample.WidthDimension, 
                SolidSample.ThicknessDimension, 
                FrameTypeDimension, 
                ClampTypeDimension
            };

        /// <summary>Creates a new instance of a 3-Point Bend Fixture.</summary>
        public ThreePointBendingFixture()
        {
            // The instrument type is set before the type and defaults so that later steps see the
            // G3 instrument.
            InstrumentType = InstrumentType.AresG3SelectQuick;
            // The type is set here and again after a binary read, so a loaded fixture always
            // reports the three-point bending type whatever the stream held.
            SetType();
            // Runs last: it copies the frame size into Length, so it relies on the frame type
            // already being in place.
            SetDefaults();
        }

        /// <summary>Create a Geometry.</summary>
        /// <param name="type">The Type of Geometry to create.</param>
        /// <returns>The new Geometry.</returns>
        public static IGeometry Create(GeometryType type)
        {
            // The requested type is ignored; this factory always builds a three-point bending
            // fixture.
            return new ThreePointBendingFixture();
        }

        #region Calculations

        /// <summary>Get a revised value of Thickness, for example, reduced for the Stress-Strain correction.</summary>
        /// <param name="thickness">The Thickness in meters.</param>
        /// <returns>The revised value in meters.</returns>
        protected override double GetEffectiveThickness(double thickness)
        {
            // Three-point bending uses the thickness as given, with no stress-strain reduction.
            return thickness;
        }

        /// <summary>Find the multiplier to use in the constants calculations.</summary>
        /// <returns>The multiplier value.</returns>
        protected override double GetStrainConstantMultiplier()
        {
            // The strain constant for this fixture is 6 times the base quantity; the base class
            // combines it with the dimensions.
            return 6.0;
        }

        /// <summary>Find the multiplier to use in the constants calculations.</summary>
        /// <returns>The multiplier value.</returns>
        protected override double GetStressConstantMultiplier()
        {
            // The stress constant for this fixture is 1.5 times the base quantity; changing it
            // alters every computed modulus for saved fixtures of this type.
            return 1.5;
        }

        #endregion

        /// <summary>Sets up the Geometry with default values.</summary>
        private void SetDefaults()
        {
            Name = Properties.Resources.ThreePointBendingFixtureType;
            // With a standard frame this overwrites Length with the frame size; with frame type
            // Other the length is left alone.
            UpdateEffectiveLength();
        }

        /// <summary>Gets a String representing the type of Geometry.</summary>
        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Properties.Resources.ThreePointBendingFixtureType;
                }
            }
        }

        /// <summary>
        /// Handler for when a Dimension (Scalar) is changed
        /// </summary>
        /// <param name="e">The event arguments, including a List of Scalars that changed.</param>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs instance in e)
                {
                    if (instance is ScalarChangedInBucketEventArgs data)
                    {
                        // Only a frame or clamp change can alter the effective length, so other
                        // dimension changes skip the update.
                        if (data.Id == FrameTypeDimension.ScalarId || data.Id == ClampTypeDimension.ScalarId)
                        {
                            UpdateEffectiveLength();
                            // One update covers any number of frame or clamp changes in the same
                            // batch.
                            break;
                        }
                    }
                }
                // The base handler runs after Length has been updated, inside the same
                // transaction, so constants it derives use the new length.
                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// Update the effective length value.
        /// </summary>
        private void UpdateEffectiveLength()
        {
            // Only frame type Other lets the user enter a length; every standard frame takes its
            // length from the frame size.
            if (FrameType != FreeBendingFrameType.Other)
            {
                // the use the length to calculate the STiff and Strength contants.
                Length = FrameSize;
            }
        }

        /// <summary>
        /// Set the fixture type
        /// </summary>
        private void SetType()
        {
            Type = GeometryType.AresG3ThreePointBending;
        }


        /// <summary>
        /// Gets a collection of Pages that represent the wizard.
        /// </summary>
        /// <returns>A collection of Pages.</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>
                {
                    new GeometryPageDefinition(new ThreePointBendingDimensionsPage(), Properties.Resources.SolidSampleDimensionsTitle,
                                               Properties.Resources.SolidSampleDimensionsDescription),
                    GetConstantsPageDefinition(),
                    GetNameAndNotesPage()
                };
                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// Gets a collection of objects describing the Dimensions of this Geometry.
        /// </summary>
        /// <returns>A collection of GeometryParameterDefinition objects.</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        /// <summary>
        /// Call after TartReadHelper
        /// </summary>
        protected override void OnFastReadComplete(byte thisVersion)
        {
            SetType();
            // After a binary read the frame type is forced to Other, so the length read from the
            // stream is kept and not replaced by a frame size.
            FrameType = FreeBendingFrameType.Other;
            // The clamp is reset to Size6 after every read, so clamp values are not restored from
            // the stream.
            ClampType = FreeBendingClampType.Size6;
        }

        /// <summary>
        /// Gets whether the Dimension with a given Id is editable (can be changed by the user in the wizard).
        /// </summary>
        /// <param name="guid">The Id of the Dimension.</param>
        /// <returns>True, if editable, otherwise false.</returns>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                bool isEditable = base.IsValueEditable(guid);

                // Length is editable only for frame type Other, matching the rule that standard
                // frames supply their own length.
                if (isEditable)
                {
                    if (guid == SolidSample.LengthDimension.ScalarId)
                    {
                        isEditable = CanEditLength(FrameType);
                    }
                }
                else
                {
                    // Dimensions the base rejects may still be made editable by the G3 helper.
                    isEditable = GeometryAresG3Helper.IsRSAValueEditable(guid);
                }

                return isEditable;
            }
        }

        /// <summary>
        /// Gets whether the Dimension with a given Id is editable after a run has been done.
        /// </summary>
        /// <param name="guid">The Id of the Dimension.</param>
        /// <returns>True, if editable, otherwise false.</returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            // After a run only width and thickness may change; length, frame and clamp stay fixed.
            return (SolidSample.WidthDimension.ScalarId == guid) || (SolidSample.ThicknessDimension.ScalarId == guid);
        }

        /// <summary>Checks whether the Length can be edited, which is dependent on the geometry type.</summary>
        /// <param name="frameType">The Frame type</param>
        /// <returns>True, if the Dimension is editable.</returns>
        public static bool CanEditLength(FreeBendingFrameType frameType)
        {
            return frameType == FreeBendingFrameType.Other;
        }

        /// <summary>
        /// Clones the Geometry
        /// </summary>
        /// <returns>the clone</returns>
        public override object Clone()
        {
            lock (key)
            {
                var result = new ThreePointBendingFixture();
                result.CopyFrom(this);
                return result;
            }
        }

        /// <summary>
        /// Copies another object's contents into this one.
        /// </summary>
        /// <param name="o">the instance to copy from</param>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);
                var source = o as ThreePointBendingFixture;
                // Copying from any type other than this fixture fails the parameter check before
                // the base copy runs.
                CheckParameter.ForAsFailure(source, (string)null);
                base.CopyFrom(source);
            }
        }

        /// <summary>
        /// Sets the standard name for this Geometry.
        /// </summary>
        /// <param name="variablesHandler">Variable handler used to access variables.</param>
        /// <param name="preferences">The preferences setting. If null, some cases where the name will be set once at load time.</param>
        /// <returns>The default name.</returns>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return Properties.Resources.ThreePointBendingNameFull;
            }
        }

        /// <summary>Gets the icon image which represents the Geometry type.</summary>
        [XmlIgnore]
        [CloneCopyIgnore]
        public override System.Drawing.Icon TypeImage { get { return Icon; } }

        #region IGeometryFormUpdate Members

        /// <summary>
        /// Does this Geometry need to update its Dimensions in form control.
        /// </summary>
        /// <param name="scalarId">The Id of the Dimension.</param>
        /// <returns>True, if it does.</returns>
        public bool RequiresFormUpdate(Guid scalarId)
        {
            // A frame or clamp change can make Length editable or read-only, so the form has to
            // refresh.
            return scalarId == FrameTypeDimension.ScalarId || scalarId == ClampTypeDimension.ScalarId;
        }

        #endregion

        /// <summary>
        /// Gets the collection of scalars associated with the Dimensions of this Geometry.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                var dimensionInformations = new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(TartScalarIds.FreeBendingFrame, CalroVex.Common.DataExportSchema.Geometry.FreeBendingFrame)
                };
                dimensionInformations.AddRange(base.DimensionScalars);
                return dimensionInformations;
            }
        }

        /// <summary>Icon to display for this test fixture.</summary>
        public static System.Drawing.Icon Icon => Properties.Resources.FreeBending3Point;

        /// <summary>Gets a value representing the .xaml file that provides the description for the experiment page in User Mode.</summary>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    // The experiment and geometry pages share the same description file.
                    return "AresG2Geometry-3PointBending";
                }
            }
        }

        /// <summary>Gets a value representing the .xaml file that provides the description for the geometry page in User Mode.</summary>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-3PointBending";
                }
            }
        }

        #region TartObject members

        /// <summary>Gets the TART code that identifies this object for persistence.</summary>
        protected override short ObjectTypeId { get { return 11043; } }

        #endregion
    }
}
