using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Collections.Generic;
using System.IO;
using Immutable2;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.Variables;
using ArResources = CalroVex.CommonComponents.InstrumentAR.Properties.Resources;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;

namespace CalroVex.Rheology.AR.InstrumentAR.Geometries
{
    /// <summary>
    /// This is the Rhelsitc Impedance Parallel Plate geometry.
    /// </summary>
    public sealed class RheoImpedanceParallelPlate : ArParallelPlate
    {
        /// <summary>
        /// 8 mm. It is a separate dimension and does not follow the plate diameter.
        /// </summary>
        private const double DefaultElectrodeSpacing = 0.008;  // m

        /// <summary>
        /// Electrode spacing may be anywhere from 0 up to double.MaxValue.
        /// </summary>
        private static readonly GeometryParameterDefinition LocalElectrodeSpacingDefinition = new GeometryParameterDefinition(RheologyScalarIds.RheoImpedanceParallelPlateElectrodeSpacing, 0, double.MaxValue, 0);
        /// <summary>
        /// Order of the editable dimensions as the wizard shows them.
        /// </summary>
        private static readonly GeometryParameterDefinition[] Dimensions = new[]
        {
            DiameterDimension, GapDimension, ElectrodeSpacingDimension
        };

        // You will need two constants.
        // _version is the version of the persistance format for this class
        // other is a unique ID that identifies the class

        private const byte _version = 1;
        /// <summary>
        /// Type ID written with each persisted object. Changing it makes earlier stored data
        /// unreadable as this type.
        /// </summary>
        private const short ObjectTypeId = 10814;

        /// <summary>
        /// Property defining electrode spacing that is not defaulted with change in plate diameter
        /// </summary>
        public double ElectrodeSpacing
        {
            get
            {
                // Access goes through the shared lock, like the other dimension accessors.
                lock (key)
                {
                    var dimension = ElectrodeSpacingDimension;
                    return GetDimension(dimension.ScalarId);
                }
            }

            set
            {
                lock (key)
                {
                    SetDimension(ElectrodeSpacingDimension.ScalarId, value);
                }
            }
        }

        /// <summary>
        /// Create function needed by the factory.
        /// </summary>
        /// <param name="type">Type</param>
        /// <returns></returns>
        public static IGeometry Create(GeometryType type)
        {
            return new RheoImpedanceParallelPlate();
        }

        private RheoImpedanceParallelPlate()
        {
            Type = GeometryType.RheoImpedanceParallelPlate;
            // Defaults are applied in the constructor so the factory and Clone both start from the
            // same state before any copy or read.
            SetDefaults();
        }

        private void SetDefaults()
        {
            ElectrodeSpacing = DefaultElectrodeSpacing;

            GeometryEnvironmentalSystem = 0;
            Material = 4;
            SurfaceFinish = 0;
            SolventTrap = true;
            // Compliance is in m/N.
            Compliance = 3.6E-3;  // 3.6e-3 m/N

            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowMaterial = true;
        }

        /// <summary>
        /// Returns a list of editable dimensions
        /// </summary>
        /// <returns>list of editable dimensions</returns>
        public override ReadOnlyCollection<GeometryParameterDefinition> GetDimensionDefinitions()
        {
            lock (key)
            {
                return new ReadOnlyCollection<GeometryParameterDefinition>(Dimensions);
            }
        }

        /// <summary>
        /// Get the geometry scalar definitions
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
            get
            {
                var ret = base.DimensionScalars;
                // Adds electrode spacing to the base dimension scalars so it is stored and
                // calculated along with diameter and gap.
                ret.Add(GeometryDimensionInformation.CreateDouble(LocalElectrodeSpacingDefinition.ScalarId,
                    Geometry.ElectrodeSpacing));
                return ret;
            }
        }

        /// <summary>
        /// Utility function used to calculate the constants.
        /// </summary>
        protected override ScalarBucket CalculateFactors(ScalarBucket localDimensions)
        {
            // The base factors are kept, and only the dielectric constant is added or overwritten.
            ScalarBucket factors = base.CalculateFactors(localDimensions);

            var gapSize = localDimensions[GapDimension.ScalarId].GetDouble();
            var electrodeSpacing = localDimensions[ElectrodeSpacingDimension.ScalarId].GetDouble();
            var diameter = localDimensions[DiameterDimension.ScalarId].GetDouble();

            // The area formula needs the spacing to be smaller than the diameter. Otherwise the
            // constant is NaN.
            if (diameter > electrodeSpacing)
            {
                var radius = diameter / 2;
                // theta is the angle for a chord lying half the spacing from the centre, since (s
                // / 2) / r = s / d.
                var theta = Math.Asin(electrodeSpacing / diameter);
                var circularArea = (Math.PI / 2.0 - theta) * radius * radius;
                var chord = radius * Math.Cos(theta);
                var triangleArea = chord * (electrodeSpacing / 2);
                // This is the area of the circular segment beyond that chord: r²(π/2 − θ) − (s/2)
                // · r cosθ. Example: d 40 mm and s 8 mm give about 4.694e-4 m².
                var correctedArea = circularArea - triangleArea;
                factors[RheologyScalarIds.DielectricConstant]
                    .SetValue(!ValueGreaterThan(gapSize, 0) ? double.NaN : gapSize * 2.0 / correctedArea);
            }
            else
            {
                factors[RheologyScalarIds.DielectricConstant].SetValue(double.NaN);
            }

            return factors;
        }

        /// <overloads>
        /// Functions to get a geometry parameter
        /// </overloads>
        /// <summary>
        /// Get electrode spacing parameter
        /// </summary>
        /// <returns>electrode spacing</returns>
        public static GeometryParameterDefinition ElectrodeSpacingDimension
        {
            get => LocalElectrodeSpacingDefinition;
        }

        /// <summary>
        /// Get all the pages for wizard
        /// </summary>
        /// <returns>a list of all the tabs to display in the configure geometry wizard</returns>
        public override ReadOnlyCollection<GeometryPageDefinition> GetWizardPages()
        {
            var pages = new List<GeometryPageDefinition>
            {
                new GeometryPageDefinition(
                    GeometryArHelper.GetDimensionsPage(this),
                    ArResources.WizardDimensionsTitle,
                    ArResources.WizardSampleDimensionsDescription),
                GetConstantsPageDefinition(),
                GetNameAndNotesPage()
            };
            return new ReadOnlyCollection<GeometryPageDefinition>(pages);
        }

        /// <summary>
        /// Type
        /// </summary>
        public override string TypeString => ArResources.RheoImpedanceParallelPlateType;

        /// <overloads>
        /// Gets the default name string.
        /// </overloads>
        /// <summary>
        /// Get the default name string
        /// <param name="variablesHandler"></param>
        /// <param name="preferences"></param>
        /// </summary>
        public override string GetDefaultName(IVariablesHandler variablesHandler,
            IVariablePreferences preferences)
        {
            lock (key)
            {
                return GetDefaultName(ArResources.RheoImpedanceParallelPlateNameFull, variablesHandler,
                    preferences);
            }
        }

        /// <summary>
        /// Clones the parallel plate
        /// </summary>
        /// <returns>Clone of the parallel plate</returns>
        public override object Clone()
        {
            var newEntity = new RheoImpedanceParallelPlate();
            // Everything is copied over the defaults set by the constructor.
            newEntity.CopyFrom(this);
            return newEntity;
        }

        /// <summary>
        /// Sets this equal to another
        /// </summary>
        /// <param name="o">The item to set this equal to</param>
        public override void CopyFrom(object o)
        {
            // The cast throws if the object is not this geometry type.
            base.CopyFrom((RheoImpedanceParallelPlate)o);
        }

        /// <summary>
        /// For custom sort within a table
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameExperiment => "ARGeometry-RheoImpedanceParallelPlate";

        /// <summary>
        /// For custom rendering of gap
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameGeometry => "ARGeometry-RheoImpedanceParallelPlate";

        /// <overloads>
        /// Reads a rheo-impedance parallel plate geometry
        /// </overloads>
        /// <summary>
        /// Read a rheo-impedance parallel plate geometry without range checks
        /// </summary>
        /// <param name="reader">Reader</param>
        /// <param name="log">Error log</param>
        /// <param name="o">Object</param>
        /// <returns>true if successful</returns>
        public override bool Read(BinaryReader reader, IFastSerializationLog log, object o)
        {
            lock (key)
            {
                var helper = new FastSerializationReadHelper2(ObjectTypeId, _version, reader, log, this);
                byte thisVersion;
                int version2;
                // Content is read only when the header check succeeds. Otherwise the method
                // returns false and does not touch the stream content.
                var readfwd = helper.PreRead(out thisVersion, out version2);
                if (readfwd)
                {
                    readfwd = FastReadContent(reader, log, thisVersion, o);
                    helper.PostRead();
                }

                return readfwd;
            }
        }

        /// <summary>
        /// Fast read content
        /// </summary>
        private bool FastReadContent(BinaryReader reader, IFastSerializationLog log, byte thisVersion, object o)
        {
            var ret = base.Read(reader, log, o);

            // Show flags are reset after reading, so stored values never override them.
            SetShowDefaults();

            return ret;
        }

        /// <overloads>
        /// Persists a rheo-impedance parallel plate geometry.
        /// </overloads>
        /// <summary>
        /// Persists a rheo-impedance parallel plate geometry.
        /// </summary>
        /// <param name="writer">Writer</param>
        /// <param name="context">Context</param>
        /// <param name="entityIdToUse">EntityId to use</param>
        /// <param name="elementKeyword">Not used</param>
        /// <returns>EntityId used</returns>
        public override EntityId? Write(IWriter writer, object context, EntityId? entityIdToUse = null,
            Keyword elementKeyword = null)
        {
            lock (key)
            {
                // Writes the header with the type ID and version, then calls FastWriteContent for
                // the body.
                return EAVDataFormat.Functions.WriteObject(writer, context, entityIdToUse, ObjectTypeId, _version,
                    FastWriteContent);
            }
        }

        /// <summary>
        /// Fast write
        /// </summary>
        private void FastWriteContent(IWriter writer, EntityId entityId, object context)
        {
            base.Write(writer, context, entityId);
        }
    }
}
