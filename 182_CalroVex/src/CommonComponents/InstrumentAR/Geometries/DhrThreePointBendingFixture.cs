#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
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
    public class DhrThreePointBendingFixture
        : DhrFreeBendingFixtureBase, IGeometryFormUpdate
    {
        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static Icon Icon
        {
            get { return Resources.FreeBending3Point; }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override Icon TypeImage
        {
            get { return Icon; }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override short ObjectTypeId
        {
            get { return 10800; }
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
                    return "DhrGeometry-3PointBending";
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
                    return "DhrGeometry-3PointBending";
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public DhrThreePointBendingFixture()
        {
            InstrumentType = InstrumentType.INSTRUMENT_AR;
            SetType();
            AddLimits(Dimensions);
            SetDefaults();
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static IGeometry Create(GeometryType type)
        {
            return new DhrThreePointBendingFixture();
        }


        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override double GetEffectiveThickness(double thickness)
        {
            // In three-point bending the effective thickness is twice the specimen thickness, for
            // example 1.25 mm gives 2.5 mm.
            return thickness * 2;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override double GetStrainConstantMultiplier()
        {
            // The strain and stress multipliers are fixed for three-point bending: 6 for strain
            // and 1.5 for stress.
            return 6;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override double GetStressConstantMultiplier()
        {
            return 3/2.0;
        }

        private void SetDefaults()
        {
            Name = Resources.ThreePointBendingFixtureType;
            // Calling this from the constructor means a standard frame sets Length to the frame
            // size at once.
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
                    return Resources.ThreePointBendingFixtureType;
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
                        // Only a frame type change alters the derived length; width and thickness
                        // changes pass straight to the base.
                        if (eventArgs.Id == FrameTypeDimension.ScalarId)
                        {
                            UpdateEffectiveLength();
                        }
                    }//if (scalarEvent is ScalarChangedInBucketEventArgs eventArgs)
                }//foreach (var scalarEvent in e)

                base.OnDimensionChanged(e);
            }//using (Transaction.On(this))
        }

        private void UpdateEffectiveLength()
        {
            // With the Other frame the user's length is kept; for any standard frame the length is
            // forced to the frame size.
            if (FrameType != FreeBendingFrameType.Other)
            {
                Length = FrameSize;
            }
        }

        /// <summary>
        /// Sets the type
        /// </summary>
        private void SetType()
        {
            Type = GeometryType.GEOMETRY_RHEO_THREE_POINT_BEND;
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
        public override bool IsValueEditable(Guid guid)
        {
            lock (key)
            {
                // When the base allows editing, Length is further limited by the frame type; when
                // the base refuses, the shared helper decides instead.
                var result = base.IsValueEditable(guid);
                if (result)
                {
                    if (guid == SolidSample.LengthDimension.ScalarId)
                    {
                        result = CanEditLength(FrameType);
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
            // After a run only width and thickness may be corrected, since the length depends on
            // the frame.
            return SolidSample.WidthDimension.ScalarId == guid || SolidSample.ThicknessDimension.ScalarId == guid;
        }

        /// <summary>
        /// Determines whether you may edit the length
        /// </summary>
        public static bool CanEditLength(FreeBendingFrameType frameType)
        {
            // Length can be typed only for the Other frame, matching UpdateEffectiveLength, which
            // leaves Length alone in that case.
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
                var result = new DhrThreePointBendingFixture();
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
                var copyFrom = o as DhrThreePointBendingFixture;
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
                var format = Resources.ThreePointBendingNameFull;

                return format;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public bool RequiresFormUpdate(Guid scalarId)
        {
            // Only a frame type change needs the form rebuilt, because it switches whether Length
            // can be edited.
            return scalarId == DhrFreeBendingFixtureBase.FrameTypeDimension.ScalarId;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {

                // The frame entry is placed before the base entries, so it is exported first.
                var geometrySpecific = new List<GeometryDimensionInformation>()
                {
                    GeometryDimensionInformation.CreateString(ARScalarIds.ArFreeBendingFrame, Geometry.FreeBendingFrame),
                };

                geometrySpecific.AddRange(base.DimensionScalars);
                return geometrySpecific;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static GeometryParameterDefinition WidthDimension3Pt =
            new GeometryParameterDefinition(RheologyScalarIds.Width, 0, 0.0128, 0.0125, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static GeometryParameterDefinition ThicknessDimension3Pt =
            new GeometryParameterDefinition(RheologyScalarIds.Thickness, 0, 0.01, 0.00125, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// Defines the (list of) Dimensions for an object of type DhrThreePointBendingFixture.
        /// </summary>
        private static GeometryParameterDefinition[] Dimensions =
        {
            SolidSample.LengthDimension,
            WidthDimension3Pt,
            ThicknessDimension3Pt,
            DhrFreeBendingFixtureBase.FrameTypeDimension
        };
    }
}
