/*
 * Models a mixed-clamp bending fixture in single or dual form on top of FreeBendingFixtureBase.
 * BendingType picks the effective thickness, strain multiplier, icon, default name and
 * GeometryType. When the frame is not Other, the sample length is derived from the frame and clamp
 * sizes. OnDimensionChanged reacts to frame, clamp, clamp-size and bending-type edits by resyncing
 * clamp size and type, then recomputing that length and, for bending-type edits, the GeometryType.
 * OnFastReadComplete reconciles loaded data in the same way: when the stored GeometryType
 * disagrees with the stored bending type, the type wins and the frame is set to Other.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Rheology.ARES.InstrumentAresG3.Properties;
using InstrumentType = CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType;

namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries
{
    public class MixedClampBendingFixture : FreeBendingFixtureBase, IGeometryFormUpdate
    {
        /// <summary>
        /// Stored as a double dimension like the frame and clamp types.
        /// </summary>
        public static GeometryParameterDefinition BendingTypeDimension = new GeometryParameterDefinition(TartScalarIds.MixedClampBendingType, 0.0, 1.0, 0);

        /// <summary>
        /// Dimension definitions returned by GetDimensionDefinitions: the three solid-sample sizes
        /// followed by the bending, frame, clamp and clamp-size parameters.
        /// </summary>
        private static readonly GeometryParameterDefinition[] dims = new GeometryParameterDefinition[]
        {
            SolidSample.LengthDimension, SolidSample.WidthDimension, SolidSample.ThicknessDimension, 
            BendingTypeDimension, FrameTypeDimension, ClampTypeDimension, ClampSizeDimension
        };

        public static Icon Icon
        {
            get
            {
                return Resources.FreeBending2Point;
            }
        }

        #region Overrides of RheologyGeometry

        /// <summary>
        /// Single gives the one-point icon, and every other bending type gives the two-point icon.
        /// </summary>
        public override Icon TypeImage
        {
            get
            {
                lock (key)
                {
                    switch (BendingType)
                    {
                        case MixedClampBendingType.Single: return Resources.FreeBending1Point;
                    }
                    return Resources.FreeBending2Point;
                }
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast back from the double kept in the dimension store.
        /// </summary>
        public MixedClampBendingType BendingType
        {
            get
            {
                lock (key)
                {
                    return (MixedClampBendingType)GetDimension(BendingTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(BendingTypeDimension.ScalarId, (double)value);
                }
            }
        }

        #endregion

        #region Overrides of FreeBendingFixtureBase

        protected override short ObjectTypeId { get { return 11048; } }

        #endregion

        #region Overrides of Geometry

        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-MixedClampBending";
                }
            }
        }

        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "AresG2Geometry-MixedClampBending";
                }
            }
        }

        #endregion

        #region Constructors/Destructors

        public MixedClampBendingFixture()
            : this(MixedClampBendingType.Dual)
        {
        }

        /// <summary>
        /// The base constructor has already run its defaults. BendingType must be set before
        /// SetType and SetDefaults, because both read it.
        /// </summary>
        public MixedClampBendingFixture(MixedClampBendingType bendingType)
        {
            InstrumentType = (InstrumentType)1052;

            BendingType = bendingType;
            SetType();
            SetDefaults();
        }

        /// <summary>
        /// Only permGeom_MXB_Single produces a Single fixture; any other type produces Dual.
        /// </summary>
        public static IGeometry Create(GeometryType type)
        {
            var bendingType = ((type == GeometryType.permGeom_MXB_Single) ? MixedClampBendingType.Single : MixedClampBendingType.Dual);
            return new MixedClampBendingFixture(bendingType);
        }

        /// <summary>
        /// Single uses the measured thickness, and Dual doubles it inside the shear correction.
        /// </summary>
        protected override double GetEffectiveThickness(double thickness)
        {
            return BendingType == MixedClampBendingType.Single ? thickness : 2.0 * thickness;
        }

        /// <summary>
        /// Single gives 3·t/(S·L²) and Dual gives 6·t/(S·L²).
        /// </summary>
        protected override double GetStrainConstantMultiplier()
        {
            return BendingType == MixedClampBendingType.Single ? 3.0 : 6.0;
        }

        /// <summary>
        /// The same for both bending types.
        /// </summary>
        protected override double GetStressConstantMultiplier()
        {
            return 6.0;
        }

        #endregion

        /// <summary>
        /// A separate private method from the base class SetDefaults. It adds the name and then
        /// derives Length from the frame and clamp that the base defaults set.
        /// </summary>
        private void SetDefaults()
        {
            Name = Resources.MixedClampBendingFixtureType;

            UpdateEffectiveLength();
        }

        #region Overrides of XAMLRheologicalObject

        public override string TypeString
        {
            get
            {
                lock (key)
                {
                    return Resources.MixedClampBendingFixtureType;
                }
            }
        }

        #endregion

        #region Overrides of RheologyObject

        /// <summary>
        /// All updates run inside one Transaction.On scope, and the base handler runs last, after
        /// the derived values have been adjusted.
        /// </summary>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            using (Transaction.On(this))
            {
                foreach (var single in e)
                {
                    var scalarChanged = single as ScalarChangedInBucketEventArgs;
                    if (scalarChanged == null) { continue; }

                    if (scalarChanged.Id == FrameTypeDimension.ScalarId || scalarChanged.Id == ClampTypeDimension.ScalarId
                        || scalarChanged.Id == BendingTypeDimension.ScalarId || scalarChanged.Id == ClampSizeDimension.ScalarId)
                    {
                        // An edited clamp size is snapped to the table and the clamp type follows
                        // it. An edited clamp type instead rewrites the size.
                        if (scalarChanged.Id == ClampSizeDimension.ScalarId)
                        {
                            UpdateClampType();
                        }
                        else if (scalarChanged.Id == ClampTypeDimension.ScalarId)
                        {
                            UpdateClampSize();
                        }

                        // Runs for all four watched IDs, because each of them can change
                        // FrameSize, ClampSize or the formula.
                        UpdateEffectiveLength();

                        if (scalarChanged.Id == BendingTypeDimension.ScalarId)
                        {
                            SetType();
                        }
                    }
                }

                base.OnDimensionChanged(e);
            }
        }

        /// <summary>
        /// Leaves Length alone when the frame is Other, so a typed-in length is kept. Dual gives L
        /// = FrameSize − ClampSize, for example 0.025 − 0.006 = 0.019. Single gives L = (FrameSize
        /// − 0.002)/2, for example 0.0115.
        /// </summary>
        private void UpdateEffectiveLength()
        {
            if (FrameType != FreeBendingFrameType.Other)
            {
                if (BendingType == MixedClampBendingType.Dual)
                {
                    Length = FrameSize - ClampSize;
                }
                else
                {
                    Length = (FrameSize - 0.002) / 2.0;
                }
            }
        }

        private void SetType()
        {
            Type = GetGeometryTypeFromBendingType();
        }

        private GeometryType GetGeometryTypeFromBendingType()
        {
            var geometryType = (BendingType == MixedClampBendingType.Single ? GeometryType.permGeom_MXB_Single : GeometryType.permGeom_MXB_Full);
            return geometryType;
        }

        /// <summary>
        /// Any GeometryType other than permGeom_MXB_Single maps to Dual.
        /// </summary>
        private MixedClampBendingType GetBendingTypeFromGeometryType()
        {
            var bendingType = MixedClampBendingType.Dual;
            if (Type == GeometryType.permGeom_MXB_Single)
            {
                bendingType = MixedClampBendingType.Single;
            }
            else if (Type == GeometryType.permGeom_MXB_Full)
            {
                bendingType = MixedClampBendingType.Dual;
            }

            return bendingType;
        }

        /// <summary>
        /// Three pages in this order: mixed-clamp dimensions, constants, then name and notes.
        /// </summary>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            lock (key)
            {
                var pages = new List<GeometryPageDefinition>();
                pages.Add(new GeometryPageDefinition(new MixedClampBendingDimensionsPage(), Resources.SolidSampleDimensionsTitle, Resources.SolidSampleDimensionsDescription));
                pages.Add(GetConstantsPageDefinition());
                pages.Add(GetNameAndNotesPage());

                return new ReadOnlyCollection<GeometryPageDefinition>(pages);
            }
        }

        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(dims);
            }
        }

        /// <summary>
        /// The loaded GeometryType is treated as the authority. When it disagrees with the stored
        /// bending type, the bending type is changed to match it. The frame is set to Other so that
        /// UpdateEffectiveLength keeps the loaded length, and the clamp type is reset.
        /// </summary>
        protected override void OnFastReadComplete(byte thisVersion)
        {
            var bendingType = GetBendingTypeFromGeometryType();
            if (bendingType != BendingType)
            {
                BendingType = bendingType;
                SetType();
                FrameType = FreeBendingFrameType.Other;
                ClampType = FreeBendingClampType.Size6;
            }

            // Data that lacks a clamp size scalar gets one here, so that UpdateClampSize below has
            // something to write.
            if (!DimensionsBucket.Contains(ClampSizeDimension.ScalarId))
            {
                DimensionsBucket.Add(ClampSizeDimension.ScalarId);
            }

            // Setting the clamp size from the loaded clamp type comes first, because the effective
            // length uses ClampSize.
            UpdateClampSize();
            UpdateEffectiveLength();
        }

        /// <summary>
        /// Length is editable only when CanEditLength allows it. IDs that the base class rejects
        /// are handed to the RSA helper instead.
        /// </summary>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                var isValueEditable = base.IsValueEditable(guid);
                if (isValueEditable)
                {
                    if (guid == SolidSample.LengthDimension.ScalarId)
                    {
                        isValueEditable = CanEditLength(BendingType, FrameType);
                    }
                }
                else
                {
                    isValueEditable = GeometryAresG3Helper.IsRSAValueEditable(guid);
                }

                return isValueEditable;
            }
        }

        /// <summary>
        /// After a run, only width and thickness can be changed; length and all fixture choices are
        /// locked.
        /// </summary>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return SolidSample.WidthDimension.ScalarId == guid || SolidSample.ThicknessDimension.ScalarId == guid;
        }

        #endregion

        /// <summary>
        /// Only the frame type decides this: Length is editable only when the frame is Other,
        /// because every other frame derives it.
        /// </summary>
        public static bool CanEditLength(MixedClampBendingType bendingType, FreeBendingFrameType frameType)
        {
            return frameType == FreeBendingFrameType.Other;
        }

        /// <summary>
        /// Builds a default Dual fixture, then overwrites it with this fixture's state through
        /// CopyFrom.
        /// </summary>
        public override object Clone()
        {
            lock (key)
            {
                MixedClampBendingFixture copy = new MixedClampBendingFixture();
                copy.CopyFrom(this);

                return copy;
            }
        }

        /// <summary>
        /// Throws through CheckParameter if o is null or is not a MixedClampBendingFixture, before
        /// any state is copied.
        /// </summary>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o, null);
                MixedClampBendingFixture source = o as MixedClampBendingFixture;
                CheckParameter.ForAsFailure(source, null);

                base.CopyFrom(source);
            }
        }

        #region Overrides of Geometry

        /// <summary>
        /// The one-point name for Single and the two-point name for any other bending type.
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key) 
            {
                return BendingType == MixedClampBendingType.Single ? 
                    Resources.MixedClampBendingNameFullOnePoint : Resources.MixedClampBendingNameFullTwoPoint;
            }
        }

        #endregion

        #region IGeometryFormUpdate Members

        /// <summary>
        /// These three IDs change the icon, the derived length or whether length is editable, so
        /// the form must be rebuilt when they change.
        /// </summary>
        public bool RequiresFormUpdate(Guid scalarId)
        {
            return scalarId == FreeBendingFixtureBase.FrameTypeDimension.ScalarId
                   || scalarId == FreeBendingFixtureBase.ClampTypeDimension.ScalarId
                   || scalarId == MixedClampBendingFixture.BendingTypeDimension.ScalarId;
        }

        #endregion

        /// <summary>
        /// Adds the bending, frame and clamp IDs as string entries ahead of the base numeric
        /// dimensions.
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                var dimensions = new List<GeometryDimensionInformation>
                {
                    GeometryDimensionInformation.CreateString(TartScalarIds.MixedClampBendingType, Common.DataExportSchema.Geometry.MixedClampBendingType),
                    GeometryDimensionInformation.CreateString(TartScalarIds.FreeBendingFrame, Common.DataExportSchema.Geometry.FreeBendingFrame),
                    GeometryDimensionInformation.CreateString(TartScalarIds.FreeBendingClamp, Common.DataExportSchema.Geometry.FreeBendingClamp)
                };
                dimensions.AddRange(base.DimensionScalars);
                return dimensions;
            }
        }

        /// <summary>
        /// The clamp parameter's visibility is linked to the bending type scalar.
        /// </summary>
        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                return new List<OptionalParameter>()
                {
                    new OptionalParameter{ ParameterId = TartScalarIds.FreeBendingClamp, ShowParameterId = TartScalarIds.MixedClampBendingType}
                };
            }
        }
    }
}
