/*
 * Defines the AresG2 three-point bending fixture, a free-bending geometry whose strain and stress
 * constant factors are 6.0 and 1.5 and whose thickness is used unchanged. Its length is tied to
 * the frame: unless the frame type is Other, Length is set from FrameSize at construction and
 * again whenever the frame or clamp dimension changes, and the length is then not editable. After
 * a binary load the frame is reset to Other and the clamp to Size6, leaving the loaded length
 * editable. Cloning builds a fresh fixture and copies the source into it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    public class ThreePointBendingFixture : FreeBendingFixtureBase, IGeometryFormUpdate
    {
        public static Icon Icon
        {
            get
            {
                return Resources.FreeBending3Point;
            }
        }

        public override Icon TypeImage
        {
            get
            {
                return Icon;
            }
        }

        /// <summary>
        /// Type id written into the serialization envelope by the base class's Read and Write.
        /// </summary>
        protected override short ObjectTypeId => 11043;

        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-3PointBending";
                }
            }
        }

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

        /// <summary>
        /// Type is set before defaults so the fixture is fully typed before the name and length are
        /// filled in.
        /// </summary>
        public ThreePointBendingFixture()
        {
            InstrumentType = InstrumentType.AresG2;
            SetType();
            SetDefaults();
        }

        /// <summary>
        /// The type argument is not used; a three-point fixture is always returned.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            return new ThreePointBendingFixture();
        }

        /// <summary>
        /// Thickness passes through unchanged, e.g. 2.0 gives 2.0.
        /// </summary>
        protected override double GetEffectiveThickness(double thickness)
        {
            return thickness;
        }

        protected override double GetStrainConstantMultiplier()
        {
            return 6.0;
        }

        protected override double GetStressConstantMultiplier()
        {
            return 1.5;
        }

        /// <summary>
        /// The length update here only takes effect when the default frame type is not Other.
        /// </summary>
        private void SetDefaults()
        {
            Name = Resources.ThreePointBendingFixtureType;
            UpdateEffectiveLength();
        }

        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.ThreePointBendingFixtureType;
                }
            }
        }

        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // Changes are grouped in one transaction, so the length update and the base handling
            // apply together.
            using (Transaction.On(this))
            {
                foreach (SingleEventArgs singleEvent in e)
                {
                    ScalarChangedInBucketEventArgs scalarChange = singleEvent as ScalarChangedInBucketEventArgs;
                    if (scalarChange != null)
                    {
                        // A frame or clamp change recalculates the length; other scalar changes
                        // are left to the base.
                        if (scalarChange.Id == FrameTypeDimension.ScalarId ||
                            scalarChange.Id == ClampTypeDimension.ScalarId)
                        {
                            UpdateEffectiveLength();
                        }
                    }
                }

                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// With frame type Other the length is left as entered; any other frame overwrites it with
        /// FrameSize.
        /// </summary>
        private void UpdateEffectiveLength()
        {
            if (FrameType != FreeBendingFrameType.Other)
            {
                Length = FrameSize;
            }
        }

        private void SetType()
        {
            Type = GeometryType.THREE_POINT_BENDING_FIXTURE;
        }

        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                List<GeometryPageDefinition> pages = new List<GeometryPageDefinition>();

                pages.Add(new GeometryPageDefinition(
                    new ThreePointBendingDimensionsPage(),
                    Resources.SolidSampleDimensionsTitle,
                    Resources.SolidSampleDimensionsDescription));

                pages.Add(GetConstantsPageDefinition());

                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        /// <summary>
        /// Unlike the solid-sample base list, this one has no diameter or shape choice and adds
        /// frame and clamp type.
        /// </summary>
        static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
        {
            SolidSample.LengthDimension,
            SolidSample.WidthDimension,
            SolidSample.ThicknessDimension,
            FrameTypeDimension,
            ClampTypeDimension,
        };

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        /// <summary>
        /// Whatever was stored, a loaded fixture comes back with frame type Other and clamp Size6,
        /// so UpdateEffectiveLength leaves its length alone and the length stays editable.
        /// </summary>
        protected override void OnFastReadComplete(byte thisVersion)
        {
            SetType();
            FrameType = FreeBendingFrameType.Other;
            ClampType = FreeBendingClampType.Size6;
        }

        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                // When the base allows editing, Length is further limited to frame type Other,
                // e.g. a standard frame makes Length read-only; when the base forbids editing, the
                // AresG2 helper gets a second say.
                bool bResult = base.IsValueEditable(guid);

                if (bResult)
                {
                    if (guid == SolidSample.LengthDimension.ScalarId)
                    {
                        bResult = CanEditLength(FrameType);
                    }
                }
                else
                {
                    bResult = GeometryAresG2Helper.IsRSAValueEditable(guid);
                }

                return bResult;
            }
        }

        /// <summary>
        /// After a run only width and thickness can change; length, frame and clamp are fixed.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return guid == SolidSample.WidthDimension.ScalarId || guid == SolidSample.ThicknessDimension.ScalarId;
        }

        public static bool CanEditLength(FreeBendingFrameType frameType)
        {
            return (frameType == FreeBendingFrameType.Other);
        }

        public override object Clone()
        {
            lock (key)
            {
                // The new instance starts with constructor defaults, which CopyFrom then
                // overwrites from this one.
                ThreePointBendingFixture ret = new ThreePointBendingFixture();

                ret.CopyFrom(this);

                return ret;
            }
        }

        public override void CopyFrom(object o)
        {
            lock (key)
            {
                // The argument is checked with CheckParameter for null and for a failed cast
                // before the base copy runs.
                CheckParameter.ForNull(o, null);

                ThreePointBendingFixture f = o as ThreePointBendingFixture;

                CheckParameter.ForAsFailure(f, null);

                base.CopyFrom(f);
            }
        }

        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                return Resources.ThreePointBendingNameFull;
            }
        }

        /// <summary>
        /// The same two dimensions that trigger the length update in OnDimensionChanged, so the
        /// form is refreshed to show the new length and its editability.
        /// </summary>
        public bool RequiresFormUpdate(Guid scalarId)
        {
            return scalarId == FrameTypeDimension.ScalarId || scalarId == ClampTypeDimension.ScalarId;
        }

        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                // The frame entry is listed first, ahead of the base dimension scalars.
                List<GeometryDimensionInformation> ret = new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(TartScalarIds.FreeBendingFrame, Common.DataExportSchema.Geometry.FreeBendingFrame),
                };

                ret.AddRange(base.DimensionScalars);

                return ret;
            }
        }
    }
}
