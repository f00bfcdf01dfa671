/*
 * Registers the geometries an instrument may use and decides which geometry suits a given
 * instrument and procedure. It builds geometry objects either new or from values pulled from the
 * instrument database, and turns solid-sample fixtures into XML export items. Both constructors
 * call InitializeDefinitions, which sends each AvailableGeometry, its creator delegate and its
 * object type id through AddDefinition. That filter asks the instance CanUseGeometry about the
 * instrument held in instr, so what the factory offers depends on the instrument type and its OSP
 * flag when registration runs. The static Create refreshes database objects, reads the stored
 * geometry type, and passes it either to the DMA clamp reader or to a new factory followed by
 * GeometryAresG2Helper.FromTart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CalroVex.AresLink.Toc09Def;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAresG2.Geometries;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.GeometryXml;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;

namespace CalroVex.CommonComponents.InstrumentAresG2
{
	public class GeometryAresG2Factory : GeometryFactory
	{
        /// <summary>
        /// Instrument that filters registration and stamps created geometries. It stays null when
        /// the parameterless constructor is used, and then CanUseGeometry(GeometryType,
        /// ITartInstrument) accepts every type.
        /// </summary>
        private readonly ITartInstrument instr;
	    #region available types (from wizard to create new geometry)
        /// <summary>
        /// Types allowed when the instrument type is AresG2 or AresG2Offline. GetEquipmentSubItem
        /// and GetDeformationType also use this list to decide whether export is left to the base
        /// factory.
        /// </summary>
        private readonly GeometryType[] aresTypes = new[]
        {
            GeometryType.ConeAndPlate,
            GeometryType.ParallelPlate,
            GeometryType.Cup,
            GeometryType.Torsion,
            GeometryType.Couette,
            GeometryType.Generic,
            GeometryType.DoubleWallCouette,
            GeometryType.DPCCouette,
            GeometryType.Manual,
            GeometryType.ShearSandwichRectangular,
            GeometryType.CylindricalTorsionFixture,
            GeometryType.RectangularExtensionFixture,
            GeometryType.CylindricalExtensionFixture,
            GeometryType.CylindricalTorsion,
            GeometryType.InterfacialBicone,
            GeometryType.InterfacialDoubleWallRing,
            GeometryType.InterfacialDuNouyRing,
            GeometryType.DoubleWallCouetteOSP,
            GeometryType.TorsionOSPSolidSample,
            GeometryType.TensionOSPSolidSample,
            GeometryType.DoubleWallCouetteOSP
        };

        /// <summary>
        /// Types allowed for every instrument type other than AresG2 and AresG2Offline, NGDMA
        /// included. For those instruments this list replaces aresTypes in the instance
        /// CanUseGeometry.
        /// </summary>
        private readonly GeometryType[] rsaTypes = new[]
        {
            GeometryType.ManualRsaG2,
            GeometryType.RectangularTensionFixture,
            GeometryType.CylindricalTensionFixture,
            GeometryType.RectangularCompression,
            GeometryType.CylindricalCompression,
            GeometryType.Linear3ptBending,
            GeometryType.ShearSandwichRectangular,
            GeometryType.ShearSandwichCylindrical,
            GeometryType.SinglePointBending,
            GeometryType.DualPointBending,
            GeometryType.SingleCantilever,
            GeometryType.DualCantilever
        };
	    #endregion

	    #region AvailableGeometry's for Ares

        /// <summary>
        /// Each definition pairs a geometry type with resource title and description strings, an
        /// icon, and a flag that sets whether the wizard offers it for new geometry. Definitions
        /// marked No are still registered, so their type can be created.
        /// </summary>
        protected AvailableGeometry TorsionDefinition = new AvailableGeometry(
            GeometryType.Torsion,
            Properties.Resources.TorsionFixtureType,
            Properties.Resources.TorsionFixtureDescription,
            Geometries.TorsionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);

        /// <summary>
        /// Maps GeometryType.Cup onto the torsion fixture strings and icon and keeps it out of the
        /// new-geometry list. InitializeDefinitions registers it with TorsionFixture.Create, so a
        /// Cup type still builds a TorsionFixture.
        /// </summary>
        protected AvailableGeometry TorsionDefinitionOld = new AvailableGeometry(
            GeometryType.Cup,
            Properties.Resources.TorsionFixtureType,
            Properties.Resources.TorsionFixtureDescription,
            TorsionFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);


        protected AvailableGeometry CouetteDefinition = new AvailableGeometry(
            GeometryType.Couette,
            Properties.Resources.CouetteType,
            Properties.Resources.CouetteDescription,
            ConcentricCylinders.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);

        /// <summary>
        /// DoubleWallCouette shares the Couette strings and icon and is hidden from the
        /// new-geometry list. InitializeDefinitions registers it with AresG2Couette.Create.
        /// </summary>
        protected AvailableGeometry ConiDefinition = new AvailableGeometry(
            GeometryType.DoubleWallCouette,
            Properties.Resources.CouetteType,
            Properties.Resources.CouetteDescription,
            ConcentricCylinders.Icon,
            AvailableGeometry.ShowInNewGeometry.No);


        protected AvailableGeometry DPCCouetteDefinition = new AvailableGeometry(
            GeometryType.DPCCouette,
            Properties.Resources.DPCCouetteType,
            Properties.Resources.DPCCouetteDescription,
            ConcentricCylinders.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);

        /// <summary>
        /// The rectangular and cylindrical tension types share one title and icon. Only the
        /// rectangular one is offered for new geometry, and both are built by
        /// TensionFixture.Create.
        /// </summary>
        protected AvailableGeometry LinearRectDefinition = new AvailableGeometry(
            GeometryType.RectangularTensionFixture,
            Properties.Resources.TensionFixtureType,
            Properties.Resources.TensionFixtureDescription,
            TensionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);

        protected AvailableGeometry LinearCylinderDefinition = new AvailableGeometry(
            GeometryType.CylindricalTensionFixture,
            Properties.Resources.TensionFixtureType,
            Properties.Resources.TensionFixtureDescription,
            TensionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.No);

        protected AvailableGeometry ManualShearDefinition = new AvailableGeometry(
            GeometryType.Manual,
            Properties.Resources.ManualGeometryType,
            Properties.Resources.ManualGeometryDescription,
            AresG2ManualGeometry.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);

        protected AvailableGeometry CompressionRectDefinition = new AvailableGeometry(
            GeometryType.RectangularCompression,
            Properties.Resources.CompressionFixtureType,
            Properties.Resources.CompressionFixtureDescription,
            CompressionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);

        protected AvailableGeometry CompressionCylinderDefinition = new AvailableGeometry(
            GeometryType.CylindricalCompression,
            Properties.Resources.CompressionFixtureType,
            Properties.Resources.CompressionFixtureDescription,
            CompressionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.No);
        
        /// <summary>
        /// Manual definition for the RSA-style list. It is registered with
        /// LinearManualGeometry.Create and ObjectTypeIds.GeometryRSAG2Manual, separately from the
        /// shear Manual type.
        /// </summary>
        protected AvailableGeometry LinearManualDefinition = new AvailableGeometry(
            GeometryType.ManualRsaG2,
            Properties.Resources.ManualGeometryType,
            Properties.Resources.ManualGeometryDescription,
            LinearManualGeometry.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);
        
        protected AvailableGeometry TorsionCylDefinition = new AvailableGeometry(
            GeometryType.CylindricalTorsion,
            Properties.Resources.TorsionFixtureType,
            Properties.Resources.TorsionFixtureDescription,
            TorsionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.No);

        /// <summary>
        /// CylindricalExtensionFixture is hidden from the new-geometry list and is built by
        /// AresG2ExtensionalFixture.Create, the same creator used for ExtensionalFixtureDefinition.
        /// </summary>
        protected AvailableGeometry SERDefinition = new AvailableGeometry(
            GeometryType.CylindricalExtensionFixture,
            Properties.Resources.ExtensionalFixtureType,
            Properties.Resources.ExtensionalFixtureDescription,
            ExtensionalFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.No);

        /// <summary>
        /// The three interfacial types share strings, icon and creator
        /// (AreseG2InterfacialGeometry.Create). Only the double wall ring is offered for new
        /// geometry.
        /// </summary>
        protected AvailableGeometry InterfacialAresBiconeDefinition = new AvailableGeometry(
            GeometryType.InterfacialBicone,
            Properties.Resources.InterfacialGeometryType,
            Properties.Resources.InterfacialGeometryDescription,
            InterfacialGeometry.Icon,
            AvailableGeometry.ShowInNewGeometry.No);
        protected AvailableGeometry InterfacialAresDWRDefinition = new AvailableGeometry(
            GeometryType.InterfacialDoubleWallRing,
            Properties.Resources.InterfacialGeometryType,
            Properties.Resources.InterfacialGeometryDescription,
            InterfacialGeometry.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry InterfacialAresDuNouyDefinition = new AvailableGeometry(
            GeometryType.InterfacialDuNouyRing,
            Properties.Resources.InterfacialGeometryType,
            Properties.Resources.InterfacialGeometryDescription,
            InterfacialGeometry.Icon,
            AvailableGeometry.ShowInNewGeometry.No);

        //OSP AvailableGeometry stuff
        protected AvailableGeometry TensionRectangularOSPDefinition = new AvailableGeometry(
            GeometryType.TensionOSPSolidSample,
            Properties.Resources.TorsionFixtureOSPType,
            Properties.Resources.TorsionFixtureOSPDescription,
            TorsionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.Yes);
        /// <summary>
        /// This and the definition above pair TorsionOSPSolidSample and TensionOSPSolidSample with
        /// the torsion OSP strings and icon. InitializeDefinitions registers both with
        /// TorsionFixture.Create. Only the TensionOSPSolidSample entry shows in new geometry.
        /// </summary>
        protected AvailableGeometry TensionCylindricalOSPDefinition = new AvailableGeometry(
            GeometryType.TorsionOSPSolidSample,
            Properties.Resources.TorsionFixtureOSPType,
            Properties.Resources.TorsionFixtureOSPDescription,
            TorsionFixture.Icon,
            AvailableGeometry.ShowInNewGeometry.No);

        /// <summary>
        /// DMAClamp appears in neither aresTypes nor rsaTypes. AddDefinition keeps it only for
        /// NGDMA or NGDMAOffline instruments, or when no instrument is set.
        /// </summary>
        protected AvailableGeometry DMAClampGeometryDefinition = new AvailableGeometry(
            GeometryType.DMAClamp,
        Properties.Resources.DMAClampFixtureType,
            Properties.Resources.DMAClampFixtureDescription,
            ThreePointBendingFixture.Icon,
        AvailableGeometry.ShowInNewGeometry.Yes);
	    #endregion

		/// <summary>
		/// With no instrument, every definition passes the AddDefinition filter. The static Create
		/// uses this form so that any stored type can be built.
		/// </summary>
		public GeometryAresG2Factory()
		{
			InitializeDefinitions();
		}

        /// <summary>
        /// instr must be assigned before InitializeDefinitions, because AddDefinition filters on it
        /// during that call.
        /// </summary>
        public GeometryAresG2Factory(ITartInstrument instr)
		{
            this.instr = instr;
			InitializeDefinitions();
		}

		/// <summary>
		/// Builds through the base registry, then tells a database-backed geometry which instrument
		/// type it belongs to. This reads instr.InstrumentType, so it relies on the constructor
		/// that takes an instrument.
		/// </summary>
		public override IGeometry Create(GeometryType type)
		{
			IGeometry res = base.Create(type);
            if (res is ITartGeometry)
				(res as ITartGeometry).SetInstrument(instr.InstrumentType);
			return res;
		}

        /// <summary>
        /// Same as Create(GeometryType), but the instrument type is supplied by the caller instead
        /// of read from instr. The static Create relies on this because its factory has no
        /// instrument.
        /// </summary>
        public IGeometry Create(GeometryType type, InstrumentType instrType)
        {
            // Cone and plate is only kept for AresG2. For example, ConeAndPlate with RSAG2 is
            // swapped for ManualRsaG2 before the base lookup.
            if (type == GeometryType.ConeAndPlate && instrType != InstrumentType.AresG2) type = GeometryType.ManualRsaG2;
            IGeometry res = base.Create(type);
            if (res is ITartGeometry)
                (res as ITartGeometry).SetInstrument(instrType);
            return res;
        }

        /// <summary>
        /// RSA/DMA instruments get the general type-selection text. Other instruments get the
        /// upper-fixture wording. Both this property and the next one read instr, so they need an
        /// instrument.
        /// </summary>
        public override string TypeSelectionTitle
        {
            get
            {
                return instr.IsRSADMA ? Properties.Resources.GeometryWizardTypeSelectTitle : Properties.Resources.GeometryWizardUpperFixtureSelectTitle;
            }
        }

        public override string TypeSelectionDescription
        {
            get
            {
                return instr.IsRSADMA ? Properties.Resources.GeometryWizardTypeSelectDescription : Properties.Resources.GeometryWizardUpperFixtureSelectDescription;
            }
        }

		/// <summary>
		/// Clears and re-registers the definitions on each call, so the list reflects the
		/// instrument's current state, such as the OSP flag read in CanUseGeometry, rather than the
		/// state at construction.
		/// </summary>
		public override AvailableGeometry[] GetAvailableGeometries(GeometryListType listType)
		{
			ClearDefinitions();
			InitializeDefinitions();
			return base.GetAvailableGeometries(listType);
		}

        /// <summary>
        /// Pulls each geometry-related database object from the server and waits for its
        /// transaction before starting the next one. The geometry index, the temperature
        /// compensation, bottom offset and channel pass objects come first, then the whole user
        /// geometry list. Values read right after this call, as in the static Create, then come
        /// from the server.
        /// </summary>
        public static void RefreshGeometry(ISuperTartDB superTart)
        {
            superTart.PullObjectFromServer(TocDef.GEOMETRY_INDEX);
            superTart.WaitTx(TocDef.GEOMETRY_INDEX);
            superTart.PullObjectFromServer(TocDef.TOC_CLASS_RHEOLOGY_GPS_TEMP_COMP);
            superTart.WaitTx(TocDef.TOC_CLASS_RHEOLOGY_GPS_TEMP_COMP);
            superTart.PullObjectFromServer(TocDef.TOC_CLASS_RHEOLOGY_GAP_TEMP_COMP);
            superTart.WaitTx(TocDef.TOC_CLASS_RHEOLOGY_GAP_TEMP_COMP);
            superTart.PullObjectFromServer(TocDef.TOC_CLASS_RHEOLOGY_BOTTOM_OFFSET);
            superTart.WaitTx(TocDef.TOC_CLASS_RHEOLOGY_BOTTOM_OFFSET);
            superTart.PullObjectFromServer(TocDef.TOC_CLASS_RHEOLOGY_CH_PASS);
            superTart.WaitTx(TocDef.TOC_CLASS_RHEOLOGY_CH_PASS);
            // The user list is pulled as the range 0 to objQty, using the count read just before,
            // so that every entry present at that moment is fetched.
            int objQty = superTart.GetObjQty(TocDef.GEOMETRY_USER_LIST);
            superTart.PullObjectFromServer(TocDef.GEOMETRY_USER_LIST, 0, objQty);
            superTart.WaitTx(TocDef.GEOMETRY_USER_LIST, 0, objQty);
        }

        /// <summary>
        /// Rebuilds the instrument's current geometry from database values. It refreshes first,
        /// reads the stored type, and sends DMA clamp types on RSAG2 to their own reader. All other
        /// types are created by a new unfiltered factory and filled by
        /// GeometryAresG2Helper.FromTart.
        /// </summary>
        public static IGeometry Create(ISuperTartDB superTart, InstrumentType instrType)
        {
            RefreshGeometry(superTart);
            // The stored integer is cast straight to GeometryType, so the database and the enum
            // must share numbering.
            GeometryType type = (GeometryType)superTart.TartDic.GetTV(TocDef.GEOMETRY_INDEX).GetInt();
            if (instrType == InstrumentType.RSAG2)
            {
                // The clamp check applies only to RSAG2. On other instrument types, values in the
                // clamp range go through the regular factory path.
                if (isDMAClamp(type))
                    return DMAClampFromTart.CreateFromTart(superTart, type);
            }

            // A new parameterless factory is used, so every definition is registered whatever the
            // instrument. The result is then handed to the helper as ITartGeometry.
            ITartGeometry aresGeom = new GeometryAresG2Factory().Create(type, instrType) as ITartGeometry;
            GeometryAresG2Helper.FromTart(aresGeom, superTart, instrType);
			CheckParameter.ForNull(aresGeom, null);
            return aresGeom;
        }

        /// <summary>
        /// Treats the integer values 60 through 71 inclusive as DMA clamp types. For example, 60
        /// and 71 qualify and 72 does not.
        /// </summary>
        private static bool isDMAClamp(GeometryType geomType)
        {
            return (int)geomType >= 60 && (int)geomType <= 71;
        }

		// Construction method for each type of geometry, added to definition
		private void InitializeDefinitions()
		{
            // Definition data is made sure to be loaded before any creator is registered.
            TartInstrDefinitions.Instance.EnsureLoaded();
			AddDefinition(ConeAndPlateDefinition, AresG2ConeAndPlate.Create, ObjectTypeIds.GeometryAresG2ConeAndPlate);
			AddDefinition(ParallelPlateDefinition, AresG2ParallelPlate.Create, 
				ObjectTypeIds.GeometryAresG2ParallelPlate);
			AddDefinition(TorsionDefinition, TorsionFixture.Create, ObjectTypeIds.GeometryAresG2TorsionFixture);
			// Several types reuse one creator and object type id. TorsionFixture.Create serves
			// Torsion, Cup, both OSP solid-sample types, and CylindricalTorsion further down.
			AddDefinition(TorsionDefinitionOld, TorsionFixture.Create, ObjectTypeIds.GeometryAresG2TorsionFixture);
			AddDefinition(TensionCylindricalOSPDefinition, TorsionFixture.Create, ObjectTypeIds.GeometryAresG2TorsionFixture);
			AddDefinition(TensionRectangularOSPDefinition, TorsionFixture.Create, ObjectTypeIds.GeometryAresG2TorsionFixture);
			AddDefinition(CouetteDefinition, AresG2Couette.Create, ObjectTypeIds.GeometryAresG2Couette);
			AddDefinition(ConiDefinition, AresG2Couette.Create, ObjectTypeIds.GeometryAresG2Couette);
			AddDefinition(DPCCouetteDefinition, AresG2Couette.Create, ObjectTypeIds.GeometryAresG2Couette);
			AddDefinition(DoubleConcentricCylindersDefinition, AresG2DoubleWallCouette.Create, ObjectTypeIds.GeometryAresG2DoubleWallCouette);
			// The DoubleWallCouetteOSP definition is built inline on every initialization, is
			// shown in new geometry, and uses its own OSP creator and object type id.
			AddDefinition(new AvailableGeometry(GeometryType.DoubleWallCouetteOSP, Properties.Resources.DoubleWallCouetteOSPType,
				Properties.Resources.DoubleWallCouetteOSPDescription, DoubleConcentricCylinders.Icon, AvailableGeometry.ShowInNewGeometry.Yes), AresG2OSPDblWallCouette.Create, ObjectTypeIds.GeometryAresG2DoubleWallCouetteOSP);
			AddDefinition(ExtensionalFixtureDefinition, AresG2ExtensionalFixture.Create, ObjectTypeIds.GeometryAresG2ExtensionalFixture);
			AddDefinition(LinearRectDefinition, TensionFixture.Create, ObjectTypeIds.GeometryAresG2TensionFixture);
			AddDefinition(LinearCylinderDefinition, TensionFixture.Create, ObjectTypeIds.GeometryAresG2TensionFixture);
            AddDefinition(CompressionRectDefinition, CompressionFixture.Create, ObjectTypeIds.GeometryAresG2CompressionFixture);
            AddDefinition(CompressionCylinderDefinition, CompressionFixture.Create, ObjectTypeIds.GeometryAresG2CompressionFixture);
			AddDefinition(ManualShearDefinition, AresG2ManualGeometry.Create, ObjectTypeIds.GeometryAresG2Manual);

			AddDefinition(TribologyDefinition, AresG2TribologyGeometry.Create, ObjectTypeIds.GeometryAresG2Tribology);

            // Passes the filter only for NGDMA instruments or when no instrument is set, so
            // ordinary Ares and RSA factories leave it out.
            AddDefinition(DMAClampGeometryDefinition, DMAClampGeometry.Create, ObjectTypeIds.GeometryDMAClamp);


			// Add RSA geometries
			AddDefinition(new AvailableGeometry(GeometryType.Linear3ptBending, Properties.Resources.ThreePointBendingFixtureType,
				Properties.Resources.ThreePointBendingFixtureDescription, ThreePointBendingFixture.Icon,
				AvailableGeometry.ShowInNewGeometry.Yes),
				ThreePointBendingFixture.Create, ObjectTypeIds.GeometryAresG2Linear3ptBending);

			AddDefinition(new AvailableGeometry(GeometryType.DualPointBending, Properties.Resources.MixedClampBendingFixtureType,
				   Properties.Resources.MixedClampBendingFixtureDescription, MixedClampBendingFixture.Icon,
				   AvailableGeometry.ShowInNewGeometry.Yes), MixedClampBendingFixture.Create,
					ObjectTypeIds.GeometryAresG2MixedClampBending);
			AddDefinition(new AvailableGeometry(GeometryType.SinglePointBending, Properties.Resources.MixedClampBendingFixtureType,
				Properties.Resources.MixedClampBendingFixtureDescription, MixedClampBendingFixture.Icon,
				AvailableGeometry.ShowInNewGeometry.No), MixedClampBendingFixture.Create,
				 ObjectTypeIds.GeometryAresG2MixedClampBending);

			AddDefinition(new AvailableGeometry(GeometryType.SingleCantilever,
				Properties.Resources.ClampedBendingFixtureType, Properties.Resources.ClampedBendingFixtureDescription,
				ClampedBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes),
				ClampedBendingFixture.Create, ObjectTypeIds.GeometryAresG2ClampedBendingFixture);
			AddDefinition(new AvailableGeometry(GeometryType.DualCantilever,
				Properties.Resources.ClampedBendingFixtureType, Properties.Resources.ClampedBendingFixtureDescription,
				ClampedBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.No),
				 ClampedBendingFixture.Create, ObjectTypeIds.GeometryAresG2ClampedBendingFixture);

			// The CylindricalTorsion and cylindrical extension definitions are registered after
			// the RSA bending fixtures.
			AddDefinition(TorsionCylDefinition, TorsionFixture.Create, ObjectTypeIds.GeometryAresG2TorsionFixture);
			AddDefinition(SERDefinition, AresG2ExtensionalFixture.Create, ObjectTypeIds.GeometryAresG2ExtensionalFixture);

			AddDefinition(new AvailableGeometry(GeometryType.ShearSandwichRectangular, Properties.Resources.ShearSandwichType,
				Properties.Resources.ShearSandwichDescription,
				ShearSandwich.Icon, AvailableGeometry.ShowInNewGeometry.Yes), ShearSandwich.Create, ObjectTypeIds.GeometryAresG2ShearSandwich);
			AddDefinition(new AvailableGeometry(GeometryType.ShearSandwichCylindrical, Properties.Resources.ShearSandwichType,
				Properties.Resources.ShearSandwichDescription,
				ShearSandwich.Icon, AvailableGeometry.ShowInNewGeometry.No), ShearSandwich.Create, ObjectTypeIds.GeometryAresG2ShearSandwich);

			AddDefinition(InterfacialAresBiconeDefinition, AreseG2InterfacialGeometry.Create, 
				ObjectTypeIds.GeometryAresG2InterfacialGeometry);
			AddDefinition(InterfacialAresDWRDefinition, AreseG2InterfacialGeometry.Create, 
				ObjectTypeIds.GeometryAresG2InterfacialGeometry);
			AddDefinition(InterfacialAresDuNouyDefinition, AreseG2InterfacialGeometry.Create, 
				ObjectTypeIds.GeometryAresG2InterfacialGeometry);

			AddDefinition(LinearManualDefinition, LinearManualGeometry.Create, ObjectTypeIds.GeometryRSAG2Manual);
		}

		// Determine whether current geometry can be used
		protected void AddDefinition(AvailableGeometry availableGeometry, GeometryCreatorDelegate geometryConstructor, ObjectTypeIds objectTypeId)
		{
			// Only types accepted for the current instr reach the base registry. The enum id is
			// narrowed to short, as the base overload expects.
			if (CanUseGeometry(availableGeometry.Type, instr))
			{
				base.AddDefinition(availableGeometry, geometryConstructor, (short)objectTypeId);
			}
		}

		/// <summary>
		/// A null geometry is refused before the type-based check runs.
		/// </summary>
		public static bool CanUseGeometry(RheologyGeometry geom, ITartInstrument instr, Procedure proc)
		{
			return geom != null && CanUseGeometry(geom.Type, instr, proc);
		}
        
        /// <summary>
        /// Decides whether a geometry type fits an instrument and procedure. The extension fixtures
        /// and CylindricalTorsionFixture have their own rules. DMA geometries on AresG2 are judged
        /// next. Everything else goes through a switch on procedure type that accepts any procedure
        /// it does not list.
        /// </summary>
        public static bool CanUseGeometry(GeometryType gt, ITartInstrument instr, Procedure proc)
        {	
            var procType = proc.ProcedureType;
            var instrType = instr.InstrType;
            // Extension fixtures accept Step only with ramp type 2 or 4. Otherwise they accept
            // only temperature ramp, arbitrary and flow procedures.
            if (gt == GeometryType.RectangularExtensionFixture || gt == GeometryType.CylindricalExtensionFixture)
            {
                if (procType == ProcedureType.Step)
                    return proc.RampType == 2 || proc.RampType == 4;          
                return procType == ProcedureType.TemperatureRamp || procType == ProcedureType.Arbitrary || procType == ProcedureType.Flow_Procedure;
            }
            else if (gt == GeometryType.CylindricalTorsionFixture)
            {
                // CylindricalTorsionFixture accepts any temperature step, and Temp_Freq only with
                // ramp type 3. Otherwise it accepts the same three procedures as the extension
                // fixtures.
                if (procType == ProcedureType.Temperature_Step) return true;
				if (procType == ProcedureType.Temp_Freq && proc.RampType == 3) return true;
                return procType == ProcedureType.TemperatureRamp || procType == ProcedureType.Arbitrary || procType == ProcedureType.Flow_Procedure;
            } 
            else
            {
                // GeneralScalars is cast to AresTartScalars to read the OSP flag for every
                // remaining geometry, whatever the instrument type.
                var ospEnabled = ((AresTartScalars)instr.GeneralScalars).OSPEnabled;
                // Set only when OSP is on and the procedure is a frequency sweep. For example, it
                // is false for Temp_Freq even with OSP on.
                bool load_sweep = (ospEnabled && procType == ProcedureType.Freq_Sweep);
                // DMA-style geometries follow the stricter rules below only on AresG2. On RSAG2 or
                // NGDMA the same types fall through to the general switch.
                var isdmageom = IsAresDMAGeometry(gt) && instrType == TartInstrType.AresG2;
                if (isdmageom)
                {
                    switch (procType)
                    {
                        case ProcedureType.Arbitrary:
                        case ProcedureType.Flow_Procedure:
                            return true;
                        case ProcedureType.Freq_Sweep:
                            return proc.RampType != 6
                                   && proc.RampType != 7;
                        // The conditional binds after the ORs: ramp types 1, 7 or 8 give the OSP
                        // flag, and any other ramp gives false. For example, Step ramp 7 with OSP
                        // off returns false.
                        case ProcedureType.Step:
                            return proc.RampType == 1
                                   || proc.RampType == 7
                                   || proc.RampType == 8 ? ospEnabled : false;
                    }
                    return false;
                }
                // General rules. Step ramp types 2 or 4 are refused here, and any other Step ramp
                // is accepted. Arbitrary is always accepted.
                switch (procType)
                {
                    case ProcedureType.Step:
                        if (proc.RampType == 2 || proc.RampType == 4)
                            return gt == GeometryType.RectangularExtensionFixture || gt == GeometryType.CylindricalExtensionFixture;
                        return true;
                    case ProcedureType.Arbitrary:
                        return true;
                    case ProcedureType.Freq_Sweep:
                    case ProcedureType.Temp_Freq:
                        // Shear-style types on a sweep need AresG2. Linear fixtures need RSAG2,
                        // NGDMA, or an OSP frequency sweep. For example, ShearSandwichRectangular
                        // on AresG2 with OSP on passes a Freq_Sweep but fails a Temp_Freq.
                        switch (gt)
                        {
                            case GeometryType.ConeAndPlate:
                            case GeometryType.Couette:
                            case GeometryType.DoubleWallCouette:
                            case GeometryType.Manual:
                            case GeometryType.Generic:
                                return instrType == TartInstrType.AresG2;
                            case GeometryType.CylindricalTensionFixture:
                            case GeometryType.RectangularTensionFixture:
                            case GeometryType.Linear3ptBending:
                            case GeometryType.ShearSandwichRectangular:
                            case GeometryType.CylindricalCompression:
                            case GeometryType.RectangularCompression:
                            case GeometryType.ManualRsaG2:
                            case GeometryType.ShearSandwichCylindrical:
                            case GeometryType.DualCantilever:
                            case GeometryType.SingleCantilever:
                            case GeometryType.SinglePointBending:
                            case GeometryType.DualPointBending:
                                return (instrType == TartInstrType.RSAG2 || instrType == TartInstrType.NGDMA || load_sweep);
                            default:
                                return true;
                        }
                    case ProcedureType.Temperature_Step:
						// In a temperature step, ManualRsaG2 with ramp type 1 is accepted on any
						// instrument. Every other type needs AresG2.
						if (gt == GeometryType.ManualRsaG2 && proc.RampType == 1) return true;
                        return instrType == TartInstrType.AresG2;
                    // A load sweep accepts only the types in ospValidGeoms.
                    case ProcedureType.LoadSweep:
                        return ospValidGeoms.Contains(gt);
                }
                // Procedure types not listed above accept the geometry.
                return true;
            }
        }

		/// <summary>
		/// Filter used during registration. It checks the instrument's type list first, then adds
		/// the DMA-style geometries for Ares instruments with OSP on, and DMAClamp for NGDMA
		/// instruments.
		/// </summary>
		public bool CanUseGeometry(GeometryType gtFind, ITartInstrument tartInstr)
		{
			// With no instrument every type is accepted, which is what the parameterless
			// constructor relies on.
			if (tartInstr == null) return true;
            GeometryType[] useTypes = (tartInstr.InstrType == TartInstrType.AresG2 || tartInstr.InstrType == TartInstrType.AresG2Offline) ? aresTypes : rsaTypes;

			foreach (GeometryType gt in useTypes)
				if (gt == gtFind) return true;

            // If no scalars are available, OSP counts as on, so an Ares instrument then also
            // registers the DMA-style geometries.
            var ospEnabled = tartInstr.GeneralScalars != null ? ((AresTartScalars)tartInstr.GeneralScalars).OSPEnabled : true;
			if ((tartInstr.InstrType == TartInstrType.AresG2 || tartInstr.InstrType == TartInstrType.AresG2Offline) && ospEnabled)
			{
				foreach (GeometryType gt in aresDMAGeoms)
					if (gt == gtFind) return true;
			}

			// The nested if has no braces: DMAClamp is added only when the instrument is NGDMA or
			// NGDMAOffline.
			if (tartInstr.InstrType == TartInstrType.NGDMA || tartInstr.InstrType == TartInstrType.NGDMAOffline)
			if (gtFind == GeometryType.DMAClamp) return true;

			return false;
		}

		/// <summary>
		/// Geometry types accepted for a LoadSweep procedure in the static CanUseGeometry.
		/// </summary>
		static readonly List<GeometryType> ospValidGeoms = new List<GeometryType>()
			{ GeometryType.ParallelPlate, GeometryType.DoubleWallCouetteOSP, 
				GeometryType.TorsionOSPSolidSample, GeometryType.TensionOSPSolidSample, GeometryType.Manual};

        /// <summary>
        /// Linear fixtures that an Ares instrument may use when OSP is on. The static
        /// CanUseGeometry applies stricter procedure rules to them on AresG2.
        /// </summary>
        static readonly List<GeometryType> aresDMAGeoms = new List<GeometryType>()
            { GeometryType.Linear3ptBending, GeometryType.DualPointBending,
            GeometryType.SingleCantilever, GeometryType.DualCantilever,
            GeometryType.SinglePointBending, GeometryType.RectangularTensionFixture,
            GeometryType.CylindricalTensionFixture,
            GeometryType.RectangularCompression, GeometryType.CylindricalCompression };

        public static bool IsAresDMAGeometry(GeometryType geomType) { return aresDMAGeoms.Contains(geomType); }
		
		/// <summary>
		/// this whole method could use a more civilized approach as this does not scale well at all
		/// the problem seems to be in how we are defining the geometry for the instrument type
		/// </summary>
		/// <returns></returns>
		public override object GetEquipmentSubItem(IGeometry geometry, string schema, ProcedureType procedureType, int rampType)
		{
			// IUPAC schemas are always left to the base implementation, before the geometry type
			// is looked at.
			bool isIupacSchema = IsIUPACSchema(schema);

			if (isIupacSchema)
			{
				return base.GetEquipmentSubItem(geometry, schema, procedureType, rampType);
			}
		

			// If current geometry is within the Ares set, use the old version
			List<GeometryType> list = new List<GeometryType>(aresTypes);
			// Types in aresTypes use the base equipment item. Other types are wrapped in a DMA
			// equipment item that holds this class's export object and the deformation type as
			// text.
			if (list.Contains(geometry.Type)){
				return base.GetEquipmentSubItem(geometry, schema, procedureType, rampType);
			} else {
				// otherwise, use the new version
				RheologyTaEquipmentDma subItem = new RheologyTaEquipmentDma {Item = GetGeometryXmlExportItem(geometry, schema)};
				subItem.DeformationType =
					GetDeformationType(geometry, procedureType, rampType).ToString();
				return subItem;
			}
		}

		/// <summary>
		/// this monster method handles creating the actual xml export object from the instrument and geometry passed in
		/// </summary>
		/// <param name="geometry"></param>
		/// <param name="schema"></param>
		/// <returns></returns>
		public override object GetGeometryXmlExportItem(IGeometry geometry, string schema)
		{
			// Cylindrical and rectangular linear fixtures are built by the helpers below. Every
			// other type is passed to the base with the original schema string.
			bool isIupacSchema = IsIUPACSchema(schema);
			object toReturn;
			// For the types handled here, an IUPAC schema yields null, because the helpers build
			// nothing in that case.
			switch (geometry.Type)
			{
				case GeometryType.CylindricalTensionFixture:
				case GeometryType.ShearSandwichCylindrical:
				case GeometryType.CylindricalCompression:
					toReturn = GetCylindricalXmlExport(geometry, isIupacSchema);
					break;
				case GeometryType.RectangularTensionFixture:
				case GeometryType.ShearSandwichRectangular:
				case GeometryType.RectangularCompression:
				case GeometryType.Linear3ptBending:
				case GeometryType.SinglePointBending:
				case GeometryType.DualPointBending:
				case GeometryType.SingleCantilever:
				case GeometryType.DualCantilever:
					toReturn = GetRectangularXmlExport(geometry, isIupacSchema);
					break;
				default:
					toReturn = base.GetGeometryXmlExportItem(geometry, schema);
					break;
			}
			return toReturn;
		}

		/// <summary>
		/// Returns null unless the geometry is a SolidSample, the schema is not IUPAC, and the type
		/// is one of the three cylindrical kinds. Cylinder settings are copied first, then the
		/// shared linear settings.
		/// </summary>
		private static object GetCylindricalXmlExport(IGeometry geometry, bool isIupacSchema)
		{
		    object res = null;
			SolidSample sample = geometry as SolidSample;
			if (sample != null)
			{
				if (!isIupacSchema)
				{
					CylindricalGeometryExport cylExport = null;
					switch (geometry.Type)
					{
				        case GeometryType.ShearSandwichCylindrical:
				            cylExport = new ShearSandwichCylindricalExport();
				            break;
				        case GeometryType.CylindricalTensionFixture:
				            cylExport = new TensionCylindricalExport();
				            break;
				        case GeometryType.CylindricalCompression:
				            cylExport = new CompressionCylindricalExport();
				            break;
					}
				    if (cylExport != null)
				    {
				        GeometryFactory.CopyCylindricalSampleSettings(cylExport, sample);
				        CopyLinearSettings(cylExport, sample);
				        res = cylExport;
				    }
				}
			}
		    return res;
		}

		/// <summary>
		/// Same pattern as the cylindrical helper for the eight rectangular kinds. The base copies
		/// the rectangle settings and CopyLinearSettings adds compliance, masses, gap compensation
		/// and notes.
		/// </summary>
		private static object GetRectangularXmlExport(IGeometry geometry, bool isIupacSchema)
		{
		    object res = null;
			SolidSample sample = geometry as SolidSample;
			if (sample != null)
			{
				if (!isIupacSchema)
				{
					RectangularGeometryExport recExport = null;
					switch (geometry.Type)
					{
						case GeometryType.Linear3ptBending:
							recExport = new ThreePointBendingExport();
							break;
						case GeometryType.SinglePointBending:
							recExport = new SinglePointBendingExport();
							break;
						case GeometryType.DualPointBending:
							recExport = new DualPointBendingExport();
							break;
						case GeometryType.SingleCantilever:
							recExport = new SingleCantileverExport();
							break;
						case GeometryType.DualCantilever:
							recExport = new DualCantileverExport();
							break;
				        case GeometryType.ShearSandwichRectangular:
				            recExport = new ShearSandwichRectangularExport();
				            break;
				        case GeometryType.RectangularTensionFixture:
				            recExport = new TensionRectangularExport();
				            break;
				        case GeometryType.RectangularCompression:
				            recExport = new CompressionRectangularExport();
				            break;
					}
                    // recExport stays null for a type outside this switch, and the method then
                    // returns null.
                    if (recExport != null)
                    {

						GeometryFactory.CopyRectangularSampleSettings(recExport, sample);
						CopyLinearSettings(recExport, sample);
						res = recExport;
                    }
				}
			}
            return res;
		}
		
		/// <summary>
		/// this method handles copying the linear export from the geometry to the export being passed in
		/// NOTE that this will not copy default axial force mean type and deformation offset, as the base handles it best
		/// </summary>
		/// <param name="export"></param>
		/// <param name="source"></param>
		private static void CopyLinearSettings(GeometryExport export, RheologyGeometry source)
		{
			
			// The stored gap temperature compensation is scaled by 1e-6 before units are attached.
			// The compliances and the lower mass come from GeometryAresG2Helper, not from
			// properties on the source geometry.
			export.GapTempComp = GetValueWithUnits(RheologyVariableConstants.GapTemperatureCompensation, source.GapTemperatureCompensation * 1e-6);
			export.Note = source.Notes;
			export.UpperCompliance = GetValueWithUnits(TartVariableConstants.LinearUpperCompliance, GeometryAresG2Helper.GetUpperLinearCompliance(source));
			export.LowerCompliance = GetValueWithUnits(TartVariableConstants.LinearLowerCompliance, GeometryAresG2Helper.GetLowerLinearCompliance(source));
			export.UpperGeomMass = GetValueWithUnits(RheologyVariableConstants.GeometryMass, source.Mass);
			export.LowerGeomMass = GetValueWithUnits(TartVariableConstants.LowerGeometryMass, GeometryAresG2Helper.GetLowerMass(source));
		}

		/// <summary>
		/// Types in aresTypes get the base deformation type. The other linear fixtures are mapped
		/// explicitly here.
		/// </summary>
		public override RheoML_DatasetEquipmentDMA_RVMDeformationType GetDeformationType(IGeometry geometry,
			ProcedureType procedureType, int rampType)
		{
			// If current geometry is within the Ares set, use the base deformation type
			List<GeometryType> list = new List<GeometryType>(aresTypes);
			if (list.Contains(geometry.Type))
			{
				return base.GetDeformationType(geometry, procedureType, rampType);
			}
			RheoML_DatasetEquipmentDMA_RVMDeformationType toReturn;
			//explcitly list the rheoml deformation types since they can't just be multiplied by 3
			switch (geometry.Type)
			{
				case GeometryType.ShearSandwichRectangular:
				case GeometryType.ShearSandwichCylindrical:
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.Shear;
					break;
				case GeometryType.CylindricalTensionFixture:
				case GeometryType.RectangularTensionFixture:
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.Tension;
					break;
				case GeometryType.CylindricalCompression:
				case GeometryType.RectangularCompression:
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.Compression;
					break;
				case GeometryType.Linear3ptBending:
				case GeometryType.DualPointBending:
				case GeometryType.SinglePointBending:
					// The single-point and dual-point bending types report ThreePointBend, the
					// same as Linear3ptBending.
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.ThreePointBend;
					break;
				case GeometryType.SingleCantilever:
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.SingleCantilever;
					break;
				case GeometryType.DualCantilever:
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.DualCantilever;
					break;
				default:
					// Any type not listed here that is also missing from aresTypes is reported as
					// DualCantilever.
					toReturn = RheoML_DatasetEquipmentDMA_RVMDeformationType.DualCantilever;
					break;
			}
			return toReturn;
		}
	}
}
