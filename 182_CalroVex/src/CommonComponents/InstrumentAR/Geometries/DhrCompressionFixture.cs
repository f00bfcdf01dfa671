#region using

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using Immutable2;
using CalroVex.Common.General;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using CalroVex.Common.DataExportSchema;

#endregion

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
    /// </summary>
    /// <example>Don't Use!</example>
    public sealed class DhrCompressionFixture : DhrTensionOrCompressionFixture
    {
        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static Icon Icon
        {
            get { return Resources.Compression; }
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
        /// 
        /// The compression fixture expects Air
        /// to be represented by a zero during write,
        /// but expects it to be represented by
        /// a one after a read. We need to account
        /// for this
        /// </summary>
        /// <example>Don't Use!</example>
        public override int InstrumentEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    // Air is written to the instrument as zero but read back as one, so both
                    // directions go through the compression-specific converters rather than a
                    // plain cast.
                    return (int)GeometryArHelper.ConvertCompressionGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
                }
            }
            set
            {
                lock (key)
                {
                    // The incoming instrument value is mapped back to the geometry's own encoding
                    // before storing, so a read followed by a write keeps the same environmental
                    // system.
                    GeometryEnvironmentalSystem = GeometryArHelper.ConvertInstrumentToCompressionGeometryEnvironmentalSystem(value);
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override void OnDimensionChanged(MultipleEventArgs e)
        {
            // The transaction groups the type change and the base handling into one update, so
            // listeners see the fixture switch shape and its dimensions change together.
            using (Transaction.On(this))
            {
                foreach (var scalarEvent in e)
                {
                    if (scalarEvent is ScalarChangedInBucketEventArgs eventArgs)
                    {
                        // Only the rectangular-or-cylindrical flag affects the type; other
                        // dimension changes are left to the base.
                        if (eventArgs.Id == SolidSample.RectangularOrCylindricalDimension.ScalarId)
                        {
                            SetType();
                        }
                    }//if (scalarEvent is ScalarChangedInBucketEventArgs eventArgs)
                }//foreach (var scalarEvent in e)

                base.OnDimensionChanged(e);
            }//using (Transaction.On(this))
        }

        /// <summary>
        /// Sets the value of Type
        /// </summary>
        private void SetType()
        {
            // A zero flag means rectangular and any non-zero value means cylindrical, so this must
            // stay consistent with how IsRectangular stores the flag.
            Type = RheologyGeometry.ValueZero(GetDimension(SolidSample.RectangularOrCylindricalDimension.ScalarId))
                ? GeometryType.GEOMETRY_RHEO_COMPRESSION_FIXTURE : GeometryType.GEOMETRY_RHEO_COMPRESSION_FIXTURE_CYLINDER;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override short ObjectTypeId
        {
            get { return 10806; }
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
                    return "DhrGeometry-CompressionFixture";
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
                    return "DhrGeometry-CompressionFixture";
                }
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public DhrCompressionFixture() : this(true) { }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public DhrCompressionFixture(bool isRectangular)
        {
            InstrumentType = InstrumentType.INSTRUMENT_AR;
            // IsRectangular has to be set before SetType, because SetType reads the stored flag to
            // choose between the rectangular and cylinder geometry types.
            IsRectangular = isRectangular;
            SetType();
            // Limits are added after the type is known and before the defaults, so the default
            // name and show flags are applied to a fully limited dimension set.
            AddLimits(Dimensions);
            SetDefaults();
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static IGeometry Create(GeometryType type)
        {
            // Any type other than the rectangular compression fixture, including the cylinder
            // type, produces a cylindrical fixture.
            return new DhrCompressionFixture(type == GeometryType.GEOMETRY_RHEO_COMPRESSION_FIXTURE);
        }

        private void SetDefaults()
        {
            Name = Resources.CompressionFixtureType;
            SetShowDefault();
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            // The show flags are reapplied after the base resets them, otherwise material, surface
            // finish, solvent trap and disposable would fall back to the base defaults.
            SetShowDefault();
        }

        private void SetShowDefault()
        {
            ShowMaterial = true;
            ShowSurfaceFinish = true;
            ShowSolventTrap = true;
            ShowDisposable = true;
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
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
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
        {
            get { return GeometryArHelper.CompressionFixtureEnvironmentalSystemDefinition; }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override object Clone()
        {
            lock (key)
            {
                // The new instance starts rectangular by default, and CopyFrom then overwrites the
                // shape from the source.
                var result = new DhrCompressionFixture();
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
                var copyFrom = o as DhrCompressionFixture;
                // A source of any other geometry class fails here, before any state of this
                // fixture is overwritten.
                CheckParameter.ForAsFailure(copyFrom);

                base.CopyFrom(copyFrom);

                // The base copy runs first, and the DHR-specific data is copied last so it is not
                // overwritten by the base copy.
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
                var format = IsRectangular ? Resources.CompressionFixtureNameFullRectangle : Resources.CompressionFixtureNameFullCylinder;

                return string.Format(CultureInfo.CurrentCulture, format, EnvironmentalSystemName);
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override bool IsValueEditable(Guid guid)
        {
            // Disposable can be edited on this fixture even where the base would refuse it.
            return guid == DisposableDefinition.ScalarId || base.IsValueEditable(guid);
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {

                var result = base.DimensionScalars;

                // The generic length and thickness export entries are relabelled and pointed at
                // compression-specific fields, keeping their positions in the list.
                var index = result.FindIndex(x => x.ScalarId == RheologyScalarIds.Length);

                // If the base list has no length entry, nothing is relabelled and no entry is
                // added for it.
                if (index >= 0)
                {
                    var current = result[index];
                    result[index] = current.UpdateWith(default(OptionalArgument<Guid>),
                        Resources.CompressionLengthText, new OptionalArgument<IField>(Geometry.CompressionLength));
                }

                var thicknessIndex = result.FindIndex(x => x.ScalarId == RheologyScalarIds.Thickness);

                if (thicknessIndex >= 0)
                {
                    var current = result[thicknessIndex];
                    result[thicknessIndex] = current.UpdateWith(default(OptionalArgument<Guid>),
                        Resources.CompressionThicknessText, new OptionalArgument<IField>(Geometry.CompressionThickness));
                }

                // Material is always appended after the base entries, so it is the last exported
                // dimension.
                result.Add(GeometryDimensionInformation.CreateString(MaterialDefinition.ScalarId, Geometry.Material));

                return result;
            }
        }

        /// <summary>
        /// PUBLIC FOR SHIPPING DLL ONLY, NOT SUPPORTED!
        /// </summary>
        /// <example>Don't Use!</example>
        public static GeometryParameterDefinition DiameterDimensionCompression =
            new GeometryParameterDefinition(RheologyScalarIds.Diameter, 0, 0.06, 0.025, LimitsRecord.LimitsFlags.HighLessOrEqualLimit | LimitsRecord.LimitsFlags.LowGreaterOrEqualLimit | LimitsRecord.LimitsFlags.LowLimitFromFile | LimitsRecord.LimitsFlags.HighLimitFromFile);

        /// <summary>
        /// Defines the (list of) Dimensions for an object of type DhrCompressionFixture.
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions =
        {
            SolidSample.ThicknessDimension,
            SolidSample.WidthDimension,
            SolidSample.LengthDimension,
            DiameterDimensionCompression,
            SolidSample.RectangularOrCylindricalDimension
        };
    }
}
