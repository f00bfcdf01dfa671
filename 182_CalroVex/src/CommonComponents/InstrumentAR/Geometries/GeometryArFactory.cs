/*
 * Builds the catalogue of geometry kinds an AR instrument can create, and hands out new geometry
 * objects from it. The constructor registers each definition with its creator and ArObjectType id
 * through the inherited AddDefinition. It skips capability-gated groups that the given instrument
 * lacks; a null instrument registers every group. Create calls run the base factory and then let
 * the instrument apply its temperature system and defaults, and GetAvailableGeometries filters the
 * definitions by instrument support and ShowInNew. The bending group can also arrive later through
 * an options-changed event, guarded by a flag so it is added once, and Dispose detaches that
 * event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex;
using CalroVex.CommonComponents.InstrumentAR.Geometries;
using CalroVex.CommonComponents.InstrumentAR.Properties;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.ConcentricCylinders;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.DoubleConcentricCylinders;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.InterfacialGeometry;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.ManualGeometry;
using static CalroVex.CommonComponents.RheologyGeneral.Geometries.ParallelPlate;
using CalroVex.Rheology.AR.InstrumentAR.Geometries;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAR.Geometries
{
    /// <summary>
    /// The AR version of the GeometryFactory.  It is responsible for listing all
    /// the various types of geometries available to customers of the AR instruments.
    /// </summary>
    public class GeometryArFactory : GeometryFactory,
                                     IGeometryFactoryCheck,
                                     IGeometryFactorySettings,
                                     IGeometryFactoryAutoFill,
                                     IDisposable
    {
        #region Private Data

        /// <summary>
        /// Optional. When null, every capability group is registered and GetAvailableGeometries
        /// skips its support check. Create then applies no instrument settings, and both
        /// CheckGeometrySupported and CanShowSelectiveGeometryList return false.
        /// </summary>
        private readonly ArInstrument _instrument;

        /// <summary>
        /// Each entry pairs a GeometryType with its display name, description, icon and
        /// ShowInNewGeometry setting. Because they are readonly instance fields, the same objects
        /// are registered whether the constructor adds them or the options handler adds them later.
        /// </summary>
        private readonly AvailableGeometry _electroRheologyParallelPlateDefinition = new AvailableGeometry(GeometryType.ElectroRheologyParallelPlate,
                                                                                                           Resources.ElectroRheologyParallelPlateType,
                                                                                                           Resources.ElectroRheologyParallelPlateDescription,
                                                                                                           ParallelPlate.Icon,
                                                                                                           AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _solidSampleRectangularDefinition       = new AvailableGeometry(GeometryType.SolidSampleRectangular,
                                                                                                           Resources.SolidSampleRectangularType,
                                                                                                           Resources.SolidSampleRectangularDescription,
                                                                                                           ArSolidSampleRectangular.Icon,
                                                                                                           AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _solidSampleSubmersionClampsDefinition = new AvailableGeometry(GeometryType.SolidSampleSubmersionClamps,
                                                                                                          Resources.SolidSampleSubmersionClampsType,
                                                                                                          Resources.SolidSampleSubmersionClampsDescription,
                                                                                                          ArSubmersionClamps.Icon,
                                                                                                          AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _solidSampleCylindricalDefinition       = new AvailableGeometry(GeometryType.SolidSampleCylindrical,
                                                                                                           Resources.SolidSampleCylindricalType,
                                                                                                           Resources.SolidSampleCylindricalDescription,
                                                                                                           ArSolidSampleCylindrical.Icon,
                                                                                                           AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Carries GeometryType.Couette but is registered under ArObjectType.ConcentricCylinder;
        /// the two enums key the same entry in different places.
        /// </summary>
        private readonly AvailableGeometry _concentricCylindersDefinition = new AvailableGeometry(GeometryType.Couette,
                                                                                                  Resources.ConcentricCylindersType,
                                                                                                  Resources.ConcentricCylindersDescription,
                                                                                                  ConcentricCylinders.Icon,
                                                                                                  AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Reuses ConcentricCylinders.Icon, like the plain cylinders entry. It is registered only
        /// when the instrument supports electro-rheology or there is no instrument.
        /// </summary>
        private readonly AvailableGeometry _electroRheologyConcentricCylindersDefinition = new AvailableGeometry(GeometryType.ElectroRheologyConcentricCylinders,
                                                                                                                  Resources.ElectroRheologyConcentricCylindersType,
                                                                                                                  Resources.ElectroRheologyConcentricCylindersDescription,
                                                                                                                  ConcentricCylinders.Icon,
                                                                                                                  AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _pressureCellDefinition = new AvailableGeometry(GeometryType.PressureCell,
                                                                                           Resources.PressureCellType,
                                                                                           Resources.PressureCellDescription,
                                                                                           ArPressureCell.Icon,
                                                                                           AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _highSensitivityPressureCellDefinition = new AvailableGeometry(GeometryType.HighSensitivityPressureCell,
                                                                                                           Resources.HighSensitivityPressureCellType,
                                                                                                           Resources.HighSensitivityPressureCellDescription,
                                                                                                           ArPressureCell.Icon,
                                                                                                           AvailableGeometry.ShowInNewGeometry.For457Only);

        private readonly AvailableGeometry _starchCellDefinition = new AvailableGeometry(GeometryType.StarchCell,
                                                                                         Resources.StarchCellType,
                                                                                         Resources.StarchCellDescription,
                                                                                         ArStarchCell.Icon,
                                                                                         AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// The interfacial entry carries GeometryType.PlateThroat and is registered with
        /// ArObjectType.InterfaceGeometry.
        /// </summary>
        private readonly AvailableGeometry _interfacialDefinition = new AvailableGeometry(GeometryType.PlateThroat,
                                                                                          Resources.InterfacialGeometryType,
                                                                                          Resources.InterfacialGeometryDescription,
                                                                                          InterfacialGeometry.Icon,
                                                                                          AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _annularRingAndPlateDefinition = new AvailableGeometry(GeometryType.AnnularRingAndPlate,
                                                                                                   Resources.AnnularRingAndPlateGeometryType,
                                                                                                   Resources.AnnularRingAndPlateGeometryDescription,
                                                                                                   ArAnnularRingAndPlateGeometry.Icon,
                                                                                                   AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// InitializeDefinitions never registers this and the following bending and tension or
        /// compression entries directly, nor _linearManualFactorsDefinition. All of them reach the
        /// factory only through AddBendingGeometries.
        /// </summary>
        private readonly AvailableGeometry _linear3PointBendingDefinition = new AvailableGeometry(GeometryType.DmaLinearThreePointBending,
                                                                                                   Resources.ThreePointBendingFixtureType,
                                                                                                   Resources.ThreePointBendingFixtureDescription,
                                                                                                   DhrThreePointBendingFixture.Icon,
                                                                                                   AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _linear2PointBendingDefinition = new AvailableGeometry(GeometryType.DmaLinear2PointBending,
                                                                                                   Resources.MixedClampBendingFixtureType,
                                                                                                   Resources.MixedClampBendingFixtureDescription,
                                                                                                   DhrMixedClampBendingFixture.Icon,
                                                                                                   AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Shares type name, description, icon and creator with the two-point entry. It differs in
        /// its GeometryType and its ShowInNewGeometry.Never setting.
        /// </summary>
        private readonly AvailableGeometry _linear1PointBendingDefinition = new AvailableGeometry(GeometryType.DmaLinear1PointBending,
                                                                                                   Resources.MixedClampBendingFixtureType,
                                                                                                   Resources.MixedClampBendingFixtureDescription,
                                                                                                   DhrMixedClampBendingFixture.Icon,
                                                                                                   AvailableGeometry.ShowInNewGeometry.Never);
        private readonly AvailableGeometry _singleCantileverDefinition = new AvailableGeometry(GeometryType.DmaLinearSingleCantilever,
                                                                                               Resources.ClampedBendingFixtureType,
                                                                                               Resources.ClampedBendingFixtureDescription,
                                                                                               DhrClampedBendingFixture.Icon,
                                                                                               AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Same name, description, icon and creator as the single-cantilever entry, but set to
        /// ShowInNewGeometry.Never.
        /// </summary>
        private readonly AvailableGeometry _dualCantileverDefinition = new AvailableGeometry(GeometryType.DmaLinearDualCantilever,
                                                                                             Resources.ClampedBendingFixtureType,
                                                                                             Resources.ClampedBendingFixtureDescription,
                                                                                             DhrClampedBendingFixture.Icon,
                                                                                             AvailableGeometry.ShowInNewGeometry.Never);
        private readonly AvailableGeometry _tensionRectangularFixtureDefinition = new AvailableGeometry(GeometryType.DmaLinearTensionRectangular,
                                                                                                         Resources.TensionFixtureType,
                                                                                                         Resources.TensionFixtureDescription,
                                                                                                         DhrTensionFixture.Icon,
                                                                                                         AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Pairs with the rectangular tension entry, sharing its name, description, icon and
        /// creator, but set to ShowInNewGeometry.Never.
        /// </summary>
        private readonly AvailableGeometry _tensionCylindricalFixtureDefinition = new AvailableGeometry(GeometryType.DmaLinearTensionCylindrical,
                                                                                                         Resources.TensionFixtureType,
                                                                                                         Resources.TensionFixtureDescription,
                                                                                                         DhrTensionFixture.Icon,
                                                                                                         AvailableGeometry.ShowInNewGeometry.Never);
        private readonly AvailableGeometry _compressionRectangularFixtureDefinition = new AvailableGeometry(GeometryType.DmaLinearCompressionRectangular,
                                                                                                             Resources.CompressionFixtureType,
                                                                                                             Resources.CompressionFixtureDescription,
                                                                                                             DhrCompressionFixture.Icon,
                                                                                                             AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Pairs with the rectangular compression entry in the same way, set to
        /// ShowInNewGeometry.Never.
        /// </summary>
        private readonly AvailableGeometry _compressionCylindricalFixtureDefinition = new AvailableGeometry(GeometryType.DmaLinearCompressionCylindrical,
                                                                                                             Resources.CompressionFixtureType,
                                                                                                             Resources.CompressionFixtureDescription,
                                                                                                             DhrCompressionFixture.Icon,
                                                                                                             AvailableGeometry.ShowInNewGeometry.Never);
        /// <summary>
        /// Registered only when the instrument supports Osp or there is no instrument; the plain
        /// double-wall entry is always registered.
        /// </summary>
        private readonly AvailableGeometry OspDoubleConcentricCylindersDefinition = new AvailableGeometry(GeometryType.DoubleWallOSP,
                                                                                                          Resources.OspDoubleConcentricCylindersType,
                                                                                                          Resources.OspDoubleConcentricCylindersDescription,
                                                                                                          DoubleConcentricCylinders.Icon,
                                                                                                          AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Registered last in InitializeDefinitions, and only when the instrument has the
        /// Dielectric capability or there is no instrument.
        /// </summary>
        private readonly AvailableGeometry _dielectricFlowGeometryDefinition = new AvailableGeometry(GeometryType.RheoImpedanceParallelPlate,
                                                                                                     Resources.RheoImpedanceParallelPlateType,
                                                                                                     Resources.RheoImpedanceParallelPlateType,
                                                                                                     ParallelPlate.Icon,
                                                                                                     AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// Although declared apart from the bending fields, this is registered inside
        /// AddBendingGeometries, so it appears only when the bending group does.
        /// </summary>
        private readonly AvailableGeometry _linearManualFactorsDefinition = new AvailableGeometry(GeometryType.LinearManualFactors,
                                                                                                  Resources.LinearManualGeometryType,
                                                                                                  Resources.LinearManualGeometryDescription,
                                                                                                  ManualGeometry.Icon,
                                                                                                  AvailableGeometry.ShowInNewGeometry.For457Only);
        /// <summary>
        /// This and the next three powder entries are registered together, only when
        /// SupportPowderRheology is true or there is no instrument.
        /// </summary>
        private readonly AvailableGeometry _shearCellPowderDefinition = new AvailableGeometry(GeometryType.ShearCellPowder,
                                                                                              Resources.ShearCellPowderGeometryType,
                                                                                              Resources.ShearCellPowderGeometryDescription,
                                                                                              ShearCellPowder.Icon, 
                                                                                              AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _flowCellPowderDefinition = new AvailableGeometry(GeometryType.FlowCellPowder,
                                                                                             Resources.FlowCellPowderGeometryType,
                                                                                             Resources.FlowCellPowderGeometryDescription,
                                                                                             FlowCellPowder.Icon,
                                                                                             AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _wallFrictionPowderDefinition = new AvailableGeometry(GeometryType.WallFrictionPowder,
                                                                                                 Resources.WallFrictionPowderGeometryType,
                                                                                                 Resources.WallFrictionPowderGeometryDescription,
                                                                                                 WallFrictionPowder.Icon,
                                                                                                 AvailableGeometry.ShowInNewGeometry.For457Only);
        private readonly AvailableGeometry _compressibilityPowderDefinition = new AvailableGeometry(GeometryType.CompressibilityPowder,
                                                                                                    Resources.CompressibilityPowderGeometryType,
                                                                                                    Resources.CompressibilityPowderGeometryDescription,
                                                                                                    CompressibilityPowder.Icon,
                                                                                                    AvailableGeometry.ShowInNewGeometry.For457Only);

        /// <summary>
        /// Set at the end of AddBendingGeometries and never reset. The group is therefore
        /// registered at most once, whether it comes from the constructor, from
        /// OnKeyedOptionsChanged, or from both.
        /// </summary>
        private bool _bendingGeometriesAdded = false;
		
		/// <summary>
		/// True only when the constructor subscribed to KeyedOptionsChanged. It tells Dispose
		/// whether there is a handler to remove.
		/// </summary>
		private bool _needToUnhookEventHandler;
        #endregion Private Data
        /// <summary>
        /// Builds a factory with no instrument, so every definition group is registered. Passing
        /// true also watches keyed option changes.
        /// </summary>
        public GeometryArFactory(bool monitorForOptionsChanged = false)
            : this (null, monitorForOptionsChanged)
        { }

        public GeometryArFactory(ArInstrument instrument, bool monitorForOptionsChanged)
        {
            _instrument = instrument;

            // Runs before the event subscription below. A bending group added here has already set
            // _bendingGeometriesAdded before any option event can arrive.
            InitializeDefinitions();

            // Subscribes only when asked and when the app exposes keyed options; otherwise the
            // bending group depends solely on the construction-time check.
            if (monitorForOptionsChanged && MainApp.App is IKeyedOptionsApp)
            {
                var theApp = MainApp.App as IKeyedOptionsApp;
                theApp.KeyedOptionsChanged += OnKeyedOptionsChanged;
                // Recorded so that Dispose detaches exactly the handler that was attached here.
                _needToUnhookEventHandler = true;
            }
        }
        
        /// <summary>
        /// Reacts to option changes by adding the bending group when option key 32768L is enabled.
        /// It only ever adds; disabling the key later removes nothing already registered.
        /// </summary>
        private void OnKeyedOptionsChanged(object sender, EventArgs e)
        {
            IKeyedOptionsApp theApp = MainApp.App as IKeyedOptionsApp;
            // If the app is not an IKeyedOptionsApp, the cast gives null, ?. yields null and ??
            // turns it into false, so nothing is added.
            if (theApp?.IsOptionKeysEnabled(32768L) ?? false)
            {
                // Repeated events are harmless here, because the _bendingGeometriesAdded guard
                // returns early after the first successful add.
                AddBendingGeometries();
            }

        }
		
        /// <summary>
        /// We are overriding the base create so that we can initialize the 
        /// temperature for certain geometry types.
        /// Create a specific geometry type.
        /// </summary>
        /// <param name="type">The type of the geometry to create.</param>
        /// <returns>A geometry of the specified type.</returns>
        public override IGeometry Create(GeometryType type)
        {
            // The base factory builds the object; it may return null, which the check below passes
            // straight back to the caller.
            var geometry = base.Create(type);

            if (null != _instrument && null != geometry)
            {
                // The temperature system is set first and the defaults second, in that order. The
                // short-id overload below applies only the defaults.
                _instrument.SetGeometryTemperatureSystem(geometry);
                _instrument.SetGeometryDefaults(geometry);
            }
            return geometry;
        }

        /// <summary>
        /// We are overriding the base create so that we can apply the
        /// instrument's geometry defaults.
        /// Create a specific geometry type.
        /// </summary>
        /// <param name="objectTypeId">The type of the geometry to create.</param>
        /// <returns>A geometry of the specified type.</returns>
        public override IGeometry Create(short objectTypeId)
        {
            // Unlike Create(GeometryType), this path sets no temperature system; a non-null result
            // gets only the instrument defaults.
            var geometry = base.Create(objectTypeId);

            if (null != _instrument && null != geometry)
            {
                _instrument.SetGeometryDefaults(geometry);
            }
            return geometry;
        }

        /// <summary>
        /// Get the collection of available geometries based upon the list type.
        /// </summary>
        /// <param name="listType">The style of the list.</param>
        /// <returns>A collection of available geometries.</returns>
        public override AvailableGeometry[] GetAvailableGeometries(GeometryListType listType)
        {
            // Builds a fresh list on each call, so the returned array reflects any definitions the
            // options handler has added since the last call.
            var geometryList = new List<AvailableGeometry>();

            foreach (GeometryDefinition definition in GeometryDefinitions)
            {
                // listType is reduced to a bool: only CustomerList passes true to
                // IsGeometryTypeSupported, and every other list type passes false. With a null
                // instrument the support test is skipped and ShowInNew alone decides. For example,
                // an entry whose ShowInNew is false is left out for any listType.
                if ((null == _instrument || _instrument.IsGeometryTypeSupported(definition.AvailableGeometry.Type, listType == GeometryListType.CustomerList)) &&
                    definition.AvailableGeometry.ShowInNew)
                    geometryList.Add(definition.AvailableGeometry);
            }

            // An empty array, not null, comes back when no definition passes both tests.
            return geometryList.ToArray();
        }

        /// <summary>
        /// Test to see whether or not we can show a selective list of geometries.
        /// </summary>
        public override bool CanShowSelectiveGeometryList
        {
            // True only with an attached instrument that reports IsOnline; a factory with no
            // instrument never offers the selective list.
            get { return null != _instrument && _instrument.IsOnline; }
        }


        #region IGeometryFactoryCheck

        /// <summary>
        /// The geometry factory key is a string that will be used to instantiate
        /// a correct geometry when a user clicks on the geometry combo box
        /// </summary>
        public string GeometryFactoryKey { get; set; } // Stubbed for AR

        /// <summary>
        /// Get the string description for the specified geometry
        /// for a method
        /// </summary>
        /// <returns> the string description for the specified geometry</returns>
        public string GetGeometryTypeString(GeometryType geometryType)
        {
            // Searches the AllSupported list and returns each matching entry's Description. A type
            // filtered out there, by instrument support or ShowInNew, makes FirstOrDefault return
            // null. If several entries share a type, the first one listed wins.
            var type = 
                GetAvailableGeometries(GeometryListType.AllSupported)
                .Where(x => x.Type == geometryType)
                .Select(x => x.Description)
                .FirstOrDefault();
            return type;
        }

        /// <summary>
        /// Check whether or not the specified geometry type is
        /// supported by this factory
        /// </summary>
        public bool CheckGeometrySupported(IGeometry geometry)
        {
            // Without an instrument every geometry is reported unsupported. GetAvailableGeometries
            // does the opposite and treats a null instrument as supporting all types.
            if (null != _instrument)
            {
                return _instrument.IsGeometrySupported(geometry);
            }

            return false;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Registers each definition with its creator delegate and an ArObjectType id cast to int.
        /// With a null instrument every conditional group passes, giving 33 AddDefinition calls: 17
        /// before the bending group, 10 inside it, then the annular ring, four powder entries and
        /// the dielectric plate.
        /// </summary>
        private void InitializeDefinitions()
        {
            // Called before any AddDefinition in this method, so the shared AR definitions are
            // loaded before the first registration.
            ArDefinitions.Instance.EnsureLoaded();

            // ConeAndPlateDefinition, ParallelPlateDefinition,
            // DoubleConcentricCylindersDefinition, ExtensionalFixtureDefinition,
            // ManualFactorsDefinition and TribologyDefinition are not fields of this class.
            AddDefinition(ConeAndPlateDefinition, ArConeAndPlate.Create, (int)ArObjectType.ConeAndPlate);
            AddDefinition(ParallelPlateDefinition, ArParallelPlate.Create, (int)ArObjectType.ParallelPlate);
            // Computed once and reused for both electro-rheology entries. The || short-circuits,
            // so Supports is never called on a null instrument.
            var anyOrElectroRheology = null == _instrument || _instrument.Supports(InstrumentCapability.ElectroRheology);
            if (anyOrElectroRheology)
            {
                AddDefinition(_electroRheologyParallelPlateDefinition, ArElectroRheologyParallelPlate.CreateElectroRheology, (int)ArObjectType.ElectroRheologyParallelPlate);
            }

            AddDefinition(_solidSampleRectangularDefinition, ArSolidSampleRectangular.Create, (int)ArObjectType.SolidSampleRectangular);
            AddDefinition(_solidSampleSubmersionClampsDefinition, ArSubmersionClamps.CreateSubmersionClamps, (int)ArObjectType.SubmersionClamps);
            AddDefinition(_solidSampleCylindricalDefinition, ArSolidSampleCylindrical.Create, (int)ArObjectType.SolidSampleCylindrical);

            AddDefinition(_concentricCylindersDefinition, ArConcentricCylinders.Create, (int)ArObjectType.ConcentricCylinder);
            if (anyOrElectroRheology)
            {
                AddDefinition(_electroRheologyConcentricCylindersDefinition, ArElectroRheologyConcentricCylinders.CreateElectroRheology, (int)ArObjectType.ElectroRheologyConcentricCylinder);
            }
            AddDefinition(DoubleConcentricCylindersDefinition, ArDoubleConcentricCylinders.Create, (int)ArObjectType.DoubleConcentricCylinder);
            // Gates only the OSP variant; the plain double concentric cylinders entry above is
            // registered unconditionally.
            var defaultOrOsp = null == _instrument || _instrument.Supports(InstrumentCapability.Osp);
            if (defaultOrOsp)
            {
                AddDefinition(OspDoubleConcentricCylindersDefinition, ArOspDoubleConcentricCylinders.Create, (int)ArObjectType.OspDoubleConcentricCylinder);
            }

            AddDefinition(_pressureCellDefinition, ArPressureCell.CreatePressureCell, (int)ArObjectType.PressureCell);
            AddDefinition(_highSensitivityPressureCellDefinition, ArHighSensitivityPressureCell.CreateHSPC, (int)ArObjectType.HighSensitivityPressureCell);

            AddDefinition(_starchCellDefinition, ArStarchCell.Create, (int)ArObjectType.StarchCell);

            // Extensional support comes from a property on the instrument rather than the Supports
            // capability check used by the other groups.
            var defaultOrSupportExtensional = null == _instrument || _instrument.SupportExtensional;
            if (defaultOrSupportExtensional)
            {
                AddDefinition(ExtensionalFixtureDefinition, ArExtensionalFixture.Create, (int)ArObjectType.ExtensionalFixture);
            }
            AddDefinition(ManualFactorsDefinition, ArManualGeometry.Create, (int)ArObjectType.ManualGeometry);
            AddDefinition(_interfacialDefinition, ArInterfacialGeometry.Create, (int)ArObjectType.InterfaceGeometry);
            AddDefinition(TribologyDefinition, ArTribologyGeometry.Create, (int)ArObjectType.TribologyFixture);
            
            // Reads DmaBendingEnabled once at construction. The option-key path in
            // OnKeyedOptionsChanged can still register the group later if this is false.
            var anyOrDmaBendingEnabled = null == _instrument || _instrument.DmaBendingEnabled;

            if (anyOrDmaBendingEnabled)
            {
                AddBendingGeometries();
            }

            // Add the Annular Ring and Plate Geometry
            AddDefinition(_annularRingAndPlateDefinition, ArAnnularRingAndPlateGeometry.Create, (int)ArObjectType.AnnularRingAndPlate);

            // Same null-or-capability pattern as the other groups, written inline.
            if (null == _instrument || _instrument.SupportPowderRheology)
            {
                AddDefinition(_shearCellPowderDefinition, ShearCellPowder.Create, (int)ArObjectType.ShearCellPowder);
                AddDefinition(_flowCellPowderDefinition, FlowCellPowder.Create, (int)ArObjectType.FlowCellPowder);
                AddDefinition(_wallFrictionPowderDefinition, WallFrictionPowder.Create, (int)ArObjectType.WallFrictionPowder);
                AddDefinition(_compressibilityPowderDefinition, CompressibilityPowder.Create, (int)ArObjectType.CompressibilityPowder);
            }

            // The dielectric entry is gated by the Dielectric capability in the same way as the
            // electro-rheology pair.
            var anyOrDielectric = null == _instrument || _instrument.Supports(InstrumentCapability.Dielectric);
            if (anyOrDielectric)
            {
                AddDefinition(_dielectricFlowGeometryDefinition, CalroVex.Rheology.AR.InstrumentAR.Geometries.RheoImpedanceParallelPlate.Create, (int)ArObjectType.RheoImpedanceParallelPlate);
            }
        }

        /// <summary>
        /// Registers ten definitions that map onto six ArObjectType ids. Mixed clamp, clamped,
        /// tension and compression each appear twice with the same creator, once with a For457Only
        /// entry and once with a Never entry.
        /// </summary>
        private void AddBendingGeometries()
        {
            // Makes the method idempotent, so both the constructor and the options handler may
            // call it.
            if (_bendingGeometriesAdded)
            {
                return;
            }
            AddDefinition(_linear3PointBendingDefinition, DhrThreePointBendingFixture.Create, (int)ArObjectType.LinearThreePointBending);
            AddDefinition(_linear2PointBendingDefinition, DhrMixedClampBendingFixture.Create, (int)ArObjectType.LinearMixedClampBending);
            AddDefinition(_linear1PointBendingDefinition, DhrMixedClampBendingFixture.Create, (int)ArObjectType.LinearMixedClampBending);
            AddDefinition(_singleCantileverDefinition, DhrClampedBendingFixture.Create, (int)ArObjectType.LinearClampedBending);
            AddDefinition(_dualCantileverDefinition, DhrClampedBendingFixture.Create, (int)ArObjectType.LinearClampedBending);
            AddDefinition(_tensionRectangularFixtureDefinition, DhrTensionFixture.Create, (int)ArObjectType.LinearTensionFixture);
            AddDefinition(_tensionCylindricalFixtureDefinition, DhrTensionFixture.Create, (int)ArObjectType.LinearTensionFixture);
            AddDefinition(_compressionRectangularFixtureDefinition, DhrCompressionFixture.Create, (int)ArObjectType.LinearCompressionFixture);
            AddDefinition(_compressionCylindricalFixtureDefinition, DhrCompressionFixture.Create, (int)ArObjectType.LinearCompressionFixture);
            AddDefinition(_linearManualFactorsDefinition, DhrLinearManualGeometry.Create, (int)ArObjectType.LinearManualGeometry);

            // Set only after all ten calls succeed. If one throws, the flag stays false and a
            // later call starts the whole group again.
            _bendingGeometriesAdded = true;
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Public entry of the dispose pattern; the private overload does the work.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
			// Tells the runtime not to run a finalizer for this object once Dispose has run.
			GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Only the managed branch does anything. It removes the KeyedOptionsChanged handler, so
        /// the app's event no longer holds a delegate to this factory that would keep it reachable
        /// and let it keep adding bending definitions.
        /// </summary>
        private void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
				// Checked so that a factory built without monitoring never touches MainApp.App
				// during disposal.
				if (_needToUnhookEventHandler)
				{
					(MainApp.App as IKeyedOptionsApp).KeyedOptionsChanged -= OnKeyedOptionsChanged;
				}
            }
        }
        #endregion
    }
}
