#region Using Directives
using System.ComponentModel;
using System.Drawing;
using System.IO;
using CalroVex.CommonComponents.InstrumentAR.GeometrySupport;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.General.FastSerialization;
using CalroVex.Common.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Common.DataExportSchema;
using CalroVex.Common.PublicInterfaces.CommonComponents.General.FastSerialization;
using Geometry = CalroVex.Common.DataExportSchema.Geometry;
using CalroVex.CommonComponents.ApplicationSupport;
using System;
using CalroVex.CommonComponents.RheologyGeneral;
using System.Collections.Generic;
using EAVDataFormat = CalroVex.Common.General.EAVDataFormat;
using CalroVex.Common.TextImport;    //for ExtraDataPrintRows
using CalroVex.Utils;                //for ScalarNameReplacement

#endregion Using Directives

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// Parallel Plates
    /// </summary>
    public class ArParallelPlate : ParallelPlate, IArGeometryCalibration, IDhrGeometry
    {
        #region Fields (5)
        private const double DefaultDiameter = 0.04d;
        private const double MinDiameter = 0.002d;
        private const double MaxDiameter = 0.1d;
        private const double DefaultGap = 0.001d;
        private const double MinGap = 0.0d;
        private const double MaxGap = 0.05d;

        private static readonly GeometryParameterDefinition LocalMaterialDefinition =
            new GeometryParameterDefinition(
                ARScalarIds.ARParallelPlateMaterial,
                0d,
                4d,
                0d);

        private DhrGeometryData _dhrData = null;
        #endregion Fields

        #region Constructors (1)

        //----------------------------------------------------------------------
        public ArParallelPlate()
        {
            InstrumentType = InstrumentType.AR;
            AddLimits();
            SetDefaults();
        }

        #endregion Constructors

        #region Properties (15)

        /// <summary>
        /// Get/Set Material.
        /// </summary>
        public override int Material
        {
            get { return (int)GetMiscellaneous(MaterialDefinition.ScalarId); }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(MaterialDefinition.ScalarId, (double)value);
                    UpdateMaterialName();
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of geometry for the environmental system.
        /// </summary>
        /// <value>
        /// The type of geometry for the environmental system.
        /// </value>
        public override int GeometryEnvironmentalSystem
        {
            get
            {
                lock (key)
                {
                    return
                        (int)GetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId);
                }
            }
            set
            {
                lock (key)
                {
                    SetMiscellaneous(GeometryEnvironmentalSystemDefinition.ScalarId, (double)value);
                    UpdateEnvironmentalSystemName();
                }
            }
        }

        /// <summary>
        /// Gets the parallel plate geometry environmental system definition.
        /// </summary>
        /// <value>
        /// The parallel plate geometry environmental system definition.
        /// </value>
        public override GeometryParameterDefinition GeometryEnvironmentalSystemDefinition
        {
            get { return GeometryArHelper.PlateEnvironmentalSystemDefinition; }
        }

        /// <summary>
        /// Gets or sets the instrument environmental system.
        /// </summary>
        /// <value>
        /// The instrument environmental system.
        /// </value>
        public override int InstrumentEnvironmentalSystem
        {

            get
            {
                lock (key)
                {
                    return (int)
                        GeometryArHelper.ConvertPlateGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem);
                }
            }
            set
            {
                lock (key)
                {
                    GeometryEnvironmentalSystem =
                        GeometryArHelper.ConvertInstrumentToPlateGeometryEnvironmentalSystem(value);
                }
            }
        }

        /// <summary>
        /// geometry overlay files depend on instrument type
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameGeometry
        {
            get
            {
                lock (key)
                {
                    return "ARGeometry-ParallelPlate";
                }
            }
        }

        /// <summary>
        /// Obtains and/or stores the DHR Hysteresis Data.
        /// </summary>
        public DhrGeometryData DhrData
        {
            get { return _dhrData; }
            set { _dhrData = value; OnGeometryChanged(); }
        }

        /// <summary>
        /// Returns true if DhrData is not null, otherwise false.
        /// </summary>
        public bool HasDhrData { get { return DhrData != null; } }

        /// <summary>
        /// geometry overlay files depend on instrument type
        /// </summary>
        [Localizable(false)]
        public override string XAMLFileNameExperiment
        {
            get
            {
                lock (key)
                {
                    return "ARGeometry-ParallelPlate";
                }
            }
        }

        /// <summary>
        /// should support Invalidate Zero Gap Point
        /// </summary>
        public bool AllowInvalidateZeroPoint
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// should support zero gap
        /// </summary>
        public ZeroGapStyle AllowZeroGap
        {
            get
            {
                return ZeroGapStyle.Normal;
            }
        }

        /// <summary>
        /// is there wizard support for inertia calibration
        /// </summary>
        public bool AllowCalibrateInertia
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// is there wizard support for bearing friction calibration
        /// </summary>
        public bool AllowCalibrateBearingFriction
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// is there wizard support for friction adjustment calibration
        /// </summary>
        public virtual bool AllowCalibrateFrictionAdjustment
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// support Gap TC calibration
        /// </summary>
        public bool AllowCalibrateGapTemperatureCompensation
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// support Compliance calibration
        /// </summary>
        public bool AllowCalibrateCompliance
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// supports normal and rotational compensation
        /// </summary>
        public bool AllowRotationalMapping
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// supports full linear compliance
        /// </summary>
        public bool AllowCalibrateLinearCompliance
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// override to only set rotational mapping available checkmark
        /// because display instrument does not have rotational data for this path
        /// </summary>
        public bool ShowRotationalMappingInGeometry
        {
            get { return GeometryArHelper.ShowRotationalMappingInGeometry; }
        }

        /// <summary>
        /// is there wizard support for Control Normal Force
        /// </summary>
        public bool AllowControlNormalForce
        {
            get
            {
                return true;
            }
        }

        #region XML schema

        //----------------------------------------------------------------------
        //DO NOT EDIT THIS:
        private short ObjectTypeId
        {
            get
            {
                return 10769;
            }
        }
        //DO NOT EDIT THIS

        //DO NOT EDIT THIS
        private byte Version
        {
            get
            {  //was never changed (1); (2) for DhrData; (3) change material, cached names
                return 3;
            }
        }
        //DO NOT EDIT THIS

        #endregion XML schema

        #endregion Properties

        #region Methods (16)

        //----------------------------------------------------------------------
        /// <summary>
        /// Sets the gap temperature compensation defaults for the material and environmental system.
        /// </summary>
        public override void UpdateDefaultConstants()
        {
            /* special case for heated systems where the geometry matches the overnight temperature
             * which is the plate temperature for ARs
             */
            if (Type == GeometryType.ParallelPlate &&
                GeometryArHelper.ConvertPlateGeometryToInstrumentEnvironmentalSystem(GeometryEnvironmentalSystem) == TemperatureSystem.Peltier)
            {
                switch (Material)
                {
                    case 0:
                        GapTemperatureCompensation = 1.1;
                        GapTemperatureCompensationEnabled = true;
                        break;

                    case 1:
                        GapTemperatureCompensation = 1.75;
                        GapTemperatureCompensationEnabled = true;
                        break;

                    case 2:
                        GapTemperatureCompensation = 1.05;
                        GapTemperatureCompensationEnabled = true;
                        break;

                    case 4:
                        GapTemperatureCompensation = 1.05;
                        GapTemperatureCompensationEnabled = true;
                        break;
                    default:
                        GapTemperatureCompensation = 0;
                        GapTemperatureCompensationEnabled = false;
                        break;
                }
            }
            else
            {
                GapTemperatureCompensation = 0;
                GapTemperatureCompensationEnabled = false;
            }
        }

        /// <summary>
        /// Creates a parallel plate geometry.
        /// </summary>
        /// <returns></returns>
        public static IGeometry Create(GeometryType type)
        {
            ArParallelPlate geometry = new ArParallelPlate();
            return geometry;
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public override bool IsValueEditable(Guid guid)
        {
            bool editable = base.IsValueEditable(guid);
            if (!editable)
            {
                editable = guid == DisposableDefinition.ScalarId ||
                    GeometryArHelper.IsValueEditable(guid);
            }
            return editable;
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// don't want gap editable after run
        /// </summary>
        /// <returns></returns>
        public override bool IsValueEditableAfterRun(Guid guid)
        {
            return GeometryArHelper.IsValueEditableAfterRun(guid) ||
                DiameterDimension.ScalarId==guid;
        }

        //----------------------------------------------------------------------
        public override object Clone()
        {
            ArParallelPlate geometry =
            new ArParallelPlate();
            geometry.CopyFrom(this);
            return geometry;
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public override void CopyFrom(object o)
        {
            CheckParameter.ForNull(o);

            ArParallelPlate other = o as ArParallelPlate;

            CheckParameter.ForAsFailure(other);

            base.CopyFrom(other);
            GeometryArHelper.CopyDhrDataFrom(other, this);
        }

        //----------------------------------------------------------------------
        //added write
        //----------------------------------------------------------------------
        public override bool Read(
            BinaryReader reader,
            IFastSerializationLog log,
            object o)
        {
            lock (key)
            {
                FastSerializationReadHelper2 readHelper =
                    new FastSerializationReadHelper2(
                        ObjectTypeId,
                        Version,
                        reader,
                        log,
                        this);

                byte readVersion;
                int readSize;
                bool result = readHelper.PreRead(out readVersion,
                    out readSize);

                if (result)
                {
                    result = FastReadContent(reader, log, readVersion, o);
                    if (result)
                    {
                        MapMaterialDefinition(readVersion);
                    }
                    readHelper.PostRead();
                }
                return result;
            }
        }

        private void MapMaterialDefinition(int thisVersion)
        {
            if (thisVersion <= 2)
            {//before version 3
                GeometryArHelper.PlateMaterial materialScalar =
                    (GeometryArHelper.PlateMaterial)(int)GetMiscellaneous(LocalMaterialDefinition.ScalarId);
                //actually loaded 'Material' ... but could have had 'LocalMaterial'
                //so just mapping the 'LocalMaterial'
                SetMiscellaneous(MaterialDefinition.ScalarId, (double)(int)
                    GeometryArHelper.MapPlateMaterialToGeometryMaterial(materialScalar));

                /* but 'SaveAsConstants' will load 'Material'... need to resave
                 * when loaded again this is set back to LocalMaterial ... this is how to reset
                 */
            }
        }

        //----------------------------------------------------------------------
        //----------------------------------------------------------------------
        public override EntityId? Write(
            IWriter writer,
            object context,
            EntityId? entityIdToUse = null,
            Immutable2.Keyword elementKeyword = null)
        {
            lock (key)
            {
                /* version 3 is for material read/write change
                 * and call of update cached names after set Material
                 */
                return EAVDataFormat.Functions.WriteObject(writer, context,
                                                entityIdToUse, 
                                                ObjectTypeId,
                                                Version,
                                                FastWriteContent);
            }
        }

        /// <summary>
        /// sets show defaults
        /// </summary>
        protected override void UpdateShowDefaults()
        {
            base.UpdateShowDefaults();
            SetShowDefaults();
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// override to AR way
        /// </summary>
        /// <returns></returns>
        protected override IGeometryPage GetConstantsPage()
        {
            return
                GeometryArHelper.GetConstantsPage();
        }

        /// <summary>
        /// updates Variables that depend on scalarId being changed
        /// </summary>
        /// <param name="scalarId"></param>
        protected override void OnMiscellaneousChanged(Guid scalarId)
        {
            base.OnMiscellaneousChanged(scalarId);

            if (scalarId == GeometryEnvironmentalSystemDefinition.ScalarId && !Cloning)
            {
                var instrument = ApplicationHelper.Instrument as ArInstrument;
                if (instrument != null && instrument.IsOnline)
                {
                    instrument.SetGeometryDefaults(this);
                }
            }
        }

        /// <summary>
        /// explicit for version 2 to 3 change
        /// </summary>
        protected void UpdateShowDisposable()
        {
            if (CreatedVersion < 3)
            {
                ShowDisposable = (InstrumentEnvironmentalSystem == 7)
                    || (InstrumentEnvironmentalSystem == 15);
            }
        }

        private void SetDefaults()
        {
            BackoffDistance = GeometryArHelper.DefaultBackoffDistance;
            Diameter = DefaultDiameter;
            Gap = DefaultGap;
            Material = 0;
            GeometryArHelper.AddArGeometryScalars(this);

            GeometryEnvironmentalSystem = 0;
            UpdateDefaultConstants();
            SetShowDefaults();
        }

        private void SetShowDefaults()
        {
            ShowDisposable = true;
            ShowSolventTrap = true;
            ShowSurfaceFinish = true;
            ShowEnvironmentalSystem = true;
            UpdateShowDisposable();
            ShowFluidDensityConstant = true;
            ShowGeometryThermalCompMode = true;
            SetMiscellaneous(ARScalarIds.ARShowBearingFriction, true);
        }

        private void AddLimits()
        {
            SetLimitMin(ParallelPlate.DiameterDimension, MinDiameter);
            SetLimitMax(ParallelPlate.DiameterDimension, MaxDiameter);
            SetLimitMin(ParallelPlate.GapDimension, MinGap);
            SetLimitMax(ParallelPlate.GapDimension, MaxGap);
        }

        /// <summary>
        /// Fasts the read content.
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="log">The log.</param>
        /// <param name="thisVersion">The this version.</param>
        /// <param name="o">The o.</param>
        /// <returns></returns>
        private bool FastReadContent(
            BinaryReader reader,
            IFastSerializationLog log,
            byte thisVersion,
            object o)
        {
            bool result = base.Read(reader, log, o);
            if (result)
            {
                GeometryArHelper.AddArGeometryScalars(this);
                UpdateCachedNames();
                UpdateShowDisposable();

                result = GeometryArHelper.FastReadDhrData(this, thisVersion, 
                    2, reader,
                                                             log, o);
            }

            return result;
        }

        /// <summary>
        /// Writes the metadata.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="entityId">The entity id.</param>
        /// <param name="context">The context.</param>
        private void FastWriteContent(
            IWriter writer,
            EntityId entityId,
            object context)
        {
            base.Write(writer, context, entityId, null);
            GeometryArHelper.FastWriteDhrData(this, writer, entityId, context);
        }
        #endregion Methods
	   #region Data Extract Methods (2)
		/// <summary>
		/// Gets the list of scalars that must not be printed for this geometry.
        /// Adds the ones to filter out that are specific to AR
		/// </summary>
		/// <value>The scalars must not print.</value>
		public override List<Guid> ScalarsMustNotPrint
		{
			get
			{
                List<Guid> scalarsNotToPrint = base.ScalarsMustNotPrint;

                scalarsNotToPrint.AddRange(new ArGeometryPrintHelper().
                    GetScalarsMustNotPrint(this, base.Type));
				return scalarsNotToPrint;
			}
		}

		/// <summary>
		/// Gets the skip print objects.
        /// Adds the ones that are specific to AR
		/// </summary>
		/// <value>The list of skip print objects.</value>
		public override List<ScalarNameReplacement> ScalarNameReplacements
		{
			get
			{
                List<ScalarNameReplacement> scalarsToSkip = base.ScalarNameReplacements;

                scalarsToSkip.AddRange(new ArGeometryPrintHelper().ScalarNameReplacements);
				return scalarsToSkip;
			}
		}

        /// <summary>
        /// Gets the list of scalars that are to be printed in the dimension block.
        /// the AR system has its own version
        /// </summary>
        protected override List<GeometryDimensionInformation> DimensionScalars
        {
			get
            {
                List<GeometryDimensionInformation> list = base.DimensionScalars;

                list.AddRange(new List<GeometryDimensionInformation>
                    {
						GeometryDimensionInformation.CreateString(ARScalarIds.ARParallelPlateMaterial,
                            Geometry.ParallelPlateMaterial),
                        GeometryDimensionInformation.CreateString(
                            RheologyScalarIds.GeometryMaterial,
                            Geometry.Material),
						GeometryDimensionInformation.CreateString(ARScalarIds.ARPlateEnvironmentalSystem,
							Resources.EnvironmentalSystem,Geometry.EnvironmentalSystem),
						GeometryDimensionInformation.CreateString(RheologyScalarIds.SurfaceFinish,
							Geometry.SurfaceFinish),
                        GeometryDimensionInformation.CreateBoolean(SolventTrapDefinition.ScalarId,
							Geometry.SolventTrap),
							GeometryDimensionInformation.CreateString(RheologyScalarIds.SerialNumber,
                            Geometry.SerialNumber)
					});
                return list;
			}
        }
		#endregion Data Extract Methods
    }
}
