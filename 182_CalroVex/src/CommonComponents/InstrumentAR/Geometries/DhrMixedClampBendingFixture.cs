#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
    /// </summary>
    /// <example>Don't Use!</example>
    public class DhrMixedClampBendingFixture
        : DhrFreeBendingFixtureBase, IGeometryFormUpdate
    {
        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static Icon Icon
        {
            get { return Resources.FreeBending2Point; }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override Icon TypeImage
        {
            get
            {
                lock (key)
                {
                    switch (BendingType)
                    {
                        case MixedClampBendingType.Single:
                            return Resources.FreeBending1Point;
                        default:
                            return Resources.FreeBending2Point;
                    }
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public MixedClampBendingType BendingType
        {
            get
            {
                lock (key)
                {
                    // The bending type is stored as a numeric dimension: 0 means single and 1
                    // means dual, matching the 0..1 range of BendingTypeDimension.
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

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override short ObjectTypeId
        {
            get { return 10802; }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public MixedBendingClampType ClampType
        {
            get
            {
                lock (key)
                {
                    return (MixedBendingClampType)GetDimension(ClampTypeDimension.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetDimension(ClampTypeDimension.ScalarId, (double)value);
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public double ClampSize
        {
            get
            {
                var result = 0.0;
                // A clamp type outside the table gives a clamp size of 0 rather than throwing.
                // With the single entry in ClampSizes, only Size2's index can be inside the table
                // if its value is 0.
                if ((int)ClampType >= 0 && (int)ClampType < ClampSizes.Length)
                {
                    result = ClampSizes[(int)ClampType];
                }
                return result;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "DhrGeometry-MixedClampBending";
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "DhrGeometry-MixedClampBending";
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public DhrMixedClampBendingFixture() : this(MixedClampBendingType.Dual) { }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public DhrMixedClampBendingFixture(MixedClampBendingType bendingType)
        {
            InstrumentType = InstrumentType.INSTRUMENT_AR;
            // BendingType must be stored before SetType, which derives the geometry type from it.
            BendingType = bendingType;
            SetType();
            SetDefaults();
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static IGeometry Create(GeometryType type)
        {
            var bendingType = type == GeometryType.GEOMETRY_RHEO_MIXED_CLAMP_BEND_SINGLE ?
                MixedClampBendingType.Single : MixedClampBendingType.Dual;
            return new DhrMixedClampBendingFixture(bendingType);
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override double GetEffectiveThickness(double thickness)
        {
            // Single cantilever uses the thickness unchanged, and dual uses it doubled, for
            // example 1 mm becomes 2 mm.
            return (int)BendingType == 0 ? thickness : 2.0 * thickness;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override double GetStrainConstantMultiplier()
        {
            // The strain multiplier is 3 for single cantilever and 6 for dual, while the stress
            // multiplier stays at 6 for both.
            return ((int)BendingType == 0) ? 3 : 6;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override double GetStressConstantMultiplier()
        {
            return 6;
        }

        private void SetDefaults()
        {
            Name = Resources.MixedClampBendingFixtureType;
            // The clamp type is set before the effective length because dual bending subtracts the
            // clamp size.
            ClampType = MixedBendingClampType.Size2;
            UpdateEffectiveLength();
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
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

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            using (Transaction.On(this))
            {
                foreach (var scalarEvent in e)
                {
                    if (scalarEvent is ScalarChangedInBucketEventArgs eventArgs)
                    {
                        // Frame, clamp type, bending type and clamp size all feed the derived
                        // length; any other dimension change goes only to the base.
                        if (eventArgs.Id == FrameTypeDimension.ScalarId ||
                            eventArgs.Id == ClampTypeDimension.ScalarId ||
                            eventArgs.Id == BendingTypeDimension.ScalarId ||
                            eventArgs.Id == ClampSizeDimension.ScalarId)
                        {
                            // Clamp size and clamp type are kept in step in both directions, so a
                            // change to either one updates the other before the length is
                            // recomputed.
                            if (eventArgs.Id == ClampSizeDimension.ScalarId)
                            {
                                ClampType = (MixedBendingClampType)UpdateClampType(ClampSizeDimension, ClampSizes);
                            }
                            else if (eventArgs.Id == ClampTypeDimension.ScalarId)
                            {
                                UpdateClampSize((int)ClampType, ClampSizeDimension, ClampSizes);
                            }

                            UpdateEffectiveLength();

                            if (eventArgs.Id == BendingTypeDimension.ScalarId)
                            {
                                SetType();
                            }//if(eventArgs.Id == BendingTypeDimension.ScalarId)
                        }//if ((eventArgs.Id == FrameTypeDimension.ScalarId) ||
                    }//if (scalarEvent is ScalarChangedInBucketEventArgs eventArgs)
                }//foreach (var scalarEvent in e)

                base.OnDimensionChanged(e);
            }//using (Transaction.On(this))
        }

        private void UpdateEffectiveLength()
        {
            // The length is based off frame size, clamp type, and mixed clamp bending type
            if (FrameType != FreeBendingFrameType.Other)
            {
                if (BendingType == MixedClampBendingType.Dual)
                {
                    // Dual bending uses the frame size minus the clamp size, for example a frame
                    // of 0.02 with a clamp of 0.002 gives 0.018.
                    Length = FrameSize - ClampSize;
                }
                else
                {
                    // Single bending subtracts a fixed 0.002 from the frame and halves it, for
                    // example a frame of 0.02 gives 0.009.
                    Length = (FrameSize - 0.002) / 2.0;
                }
            }//if (FrameType != FreeBendingFrameType.Other)
        }

        /// <summary>
        /// Sets the Type
        /// </summary>
        private void SetType()
        {
            Type = GetGeometryTypeFromBendingType();
        }

        private GeometryType GetGeometryTypeFromBendingType()
        {
            var type = ((int)BendingType == 0) ?
                GeometryType.GEOMETRY_RHEO_MIXED_CLAMP_BEND_SINGLE :
                GeometryType.GEOMETRY_RHEO_MIXED_CLAMP_BEND_DUAL;
            return type;
        }

        private MixedClampBendingType GetBendingTypeFromGeometryType()
        {
            // Any type other than the two mixed-clamp types maps to Dual.
            var result = MixedClampBendingType.Dual;
            if (Type == GeometryType.GEOMETRY_RHEO_MIXED_CLAMP_BEND_SINGLE)
            {
                result = MixedClampBendingType.Single;
            }
            else if (Type == GeometryType.GEOMETRY_RHEO_MIXED_CLAMP_BEND_DUAL)
            {
                result = MixedClampBendingType.Dual;
            }

            return result;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
            }
        }


        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override void UpdateScalars()
        {
            Trace.WriteLine("OnFastReadComplete type " + Type.ToString() +
                " bend " + BendingType.ToString());

            // Reconcile the bending type
            var type = GetBendingTypeFromGeometryType();
            // After a read, the geometry type is taken as correct. If the stored bending type
            // disagrees, it is changed to match, and the frame and clamp are reset because their
            // old values belonged to the other bending type.
            if (type != BendingType)
            {
                BendingType = type;
                SetType();

                // Reset the frame and clamp type
                FrameType = FreeBendingFrameType.Other;
                ClampType = MixedBendingClampType.Size2;
            }//if (type != BendingType)

            // The clamp size entry is added to the dimensions bucket if it is missing, before
            // UpdateClampType reads it.
            if(!DimensionsBucket.Contains(ClampSizeDimension.ScalarId))
            {
                DimensionsBucket.Add(ClampSizeDimension.ScalarId);
            }

            // The clamp type is derived again from the clamp size after the read, and then the
            // length is recomputed from the reconciled values.
            ClampType = (MixedBendingClampType)UpdateClampType(ClampSizeDimension, ClampSizes);
            UpdateEffectiveLength();
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                var result = base.IsValueEditable(guid);
                if (result)
                {
                    if (guid == SolidSample.LengthDimension.ScalarId)
                    {
                        // As with three-point bending, only the Other frame allows length editing;
                        // the bending type argument does not affect the result.
                        result = CanEditLength(BendingType, FrameType);
                    }//if (guid == SolidSample.LengthDimension.ScalarId)
                }//if(result)
                else
                {
                    result = GeometryArHelper.IsValueEditable(guid);
                }
                return result;
            }//lock(key)
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return SolidSample.WidthDimension.ScalarId == guid || SolidSample.ThicknessDimension.ScalarId == guid;
        }

        /// <summary>
        /// Determines whether you may edit the length
        /// </summary>
        public static bool CanEditLength(MixedClampBendingType bendingType, FreeBendingFrameType frameType)
        {
            return frameType == FreeBendingFrameType.Other;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override object Clone()
        {
            lock (key)
            {
                var result = new DhrMixedClampBendingFixture();
                result.CopyFrom(this);
                return result;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// Copies a Geometry
        /// </summary>
        /// <example>Don't Use!</example>
        public override void CopyFrom(object o)
        {
            lock (key)
            {
                CheckParameter.ForNull(o);
                var copyFrom = o as DhrMixedClampBendingFixture;
                CheckParameter.ForAsFailure(copyFrom);

                base.CopyFrom(copyFrom);

                GeometryArHelper.CopyDhrDataFrom(copyFrom, this);
            }//lock (key)
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override string GetDefaultName(IVariablesHandler variablesHandler, IVariablePreferences preferences)
        {
            lock (key)
            {
                var format = ((int)BendingType == 0) ?
                    Resources.MixedClampBendingNameFullOnePoint :
                    Resources.MixedClampBendingNameFullTwoPoint;

                return format;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public bool RequiresFormUpdate(Guid scalarId)
        {
            // Frame, clamp and bending type changes rebuild the form, because they change the
            // editable fields, the icon or the geometry type.
            return scalarId == DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId ||
                scalarId == ClampTypeDimension.ScalarId || scalarId == BendingTypeDimension.ScalarId;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {

                // The bending type, frame and clamp entries are exported ahead of the base
                // entries, in this order.
                var geometrySpecific = new List<GeometryDimensionInformation>()
                {
                    GeometryDimensionInformation.CreateString(ARScalarIds.ArMixedClampBendingType, Geometry.MixedClampBendingType),
                    GeometryDimensionInformation.CreateString(ARScalarIds.ArFreeBendingFrame, Geometry.FreeBendingFrame),
                    GeometryDimensionInformation.CreateString(ARScalarIds.ArFreeBendingClamp, Geometry.FreeBendingClamp)
                };

                geometrySpecific.AddRange(base.DimensionScalars);
                return geometrySpecific;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override List<OptionalParameter> AdditionalOptionalParameters
        {
            get
            {
                return new List<OptionalParameter>
                {
                    new OptionalParameter
                    {
                        // The clamp parameter is shown or hidden based on the mixed-clamp bending
                        // type.
                        ParameterId = ARScalarIds.ArFreeBendingClamp,
                        ShowParameterId = ARScalarIds.ArMixedClampBendingType
                    }
                };
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static GeometryParameterDefinition BendingTypeDimension =
            new GeometryParameterDefinition(ARScalarIds.ArMixedClampBendingType, 0, 1, 0);

        /// <summary>
        /// Defines the (list of) Dimensions for an object of type DhrMixedClampBendingFixture.
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions =
        {
            SolidSample.LengthDimension,
            SolidSample.WidthDimension,
            SolidSample.ThicknessDimension,
            BendingTypeDimension,
            FrameTypeDimension,
            ClampTypeDimension,
            ClampSizeDimension
        };

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        protected static readonly double[] ClampSizes = { 0.002 };
    }
}
