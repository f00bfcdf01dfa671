/*
 * Registers the geometry types of one instrument family against their constructors and object type
 * ids, then answers which of them a given instrument and procedure may use. Both constructors fill
 * the registry through InitializeDefinitions, and GetAvailableGeometries clears and refills it
 * before filtering the base list by instrument. The static Create reads the stored geometry type
 * from the instrument database after RefreshGeometry has pulled the geometry tables. Compatibility
 * runs through two CanUseGeometry paths: an instrument-family check against aresTypes, rsaTypes
 * and aresDMAGeoms, and a procedure check keyed on procedure and ramp type. The XML export
 * overrides build custom cylindrical or rectangular items with a deformation type for geometries
 * outside aresTypes.
 */
using System;
using System.Collections.Generic;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.InstrumentAres;
using CalroVex.CommonComponents.InstrumentAresG3.Geometries;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.RheologyGeneral.GeometryXml;
using CalroVex.CommonComponents.RheologyGeneral.XmlExport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.ResultsHandler.XmlExport;
using CalroVex.Rheology.ARES.Common.InstrumentAres;
using CalroVex.Rheology.ARES.TartDBWrapperG3;
using CalroVex.Utils;
using Res = CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources;

namespace CalroVex.CommonComponents.InstrumentAresG3
{
    /// <summary>
    /// Every Create path here passes the base result through SetInstrument when it is an
    /// ITartGeometry, so created geometries carry an instrument type.
    /// </summary>
    public class GeometryAresG3Factory : GeometryFactory
    {
        /// <summary>
        /// Set only by the constructor that takes an instrument and stays null with the
        /// parameterless one. GetAvailableGeometries falls back to the application's instrument
        /// when it is null, but TypeSelectionTitle, TypeSelectionDescription and Create(type) read
        /// it directly.
        /// </summary>
        private readonly ITartInstrument instr;
        /// <summary>
        /// Geometry types accepted on ARES instruments by the instance CanUseGeometry. The export
        /// overrides also use it to decide when to defer to the base class. DoubleBellCouette is
        /// listed twice, which changes neither the loop nor Contains.
        /// </summary>
        private readonly GeometryType[] aresTypes = { GeometryType.ConeAndPlate, GeometryType.ParallelPlate, GeometryType.Torsion, GeometryType.TorsionRectangular, GeometryType.Couette, GeometryType.DoubleConcentricCylinders, GeometryType.ConcentricCylinders, GeometryType.DPCCouette, GeometryType.Manual, GeometryType.ShearSandwichRectangular, GeometryType.Tribology, GeometryType.Extensional, GeometryType.ExtensionalAres, GeometryType.TorsionCylinders, GeometryType.InterfacialAresBicone, GeometryType.InterfacialAresDWR, GeometryType.InterfacialAresDuNouy, GeometryType.DoubleBellCouette, GeometryType.Tension3OSP, GeometryType.Tension2OSP, GeometryType.DoubleBellCouette };
        /// <summary>
        /// Geometry types accepted on non-ARES instruments by the instance CanUseGeometry.
        /// ShearSandwichRectangular is in both this list and aresTypes, so both families accept it.
        /// </summary>
        private readonly GeometryType[] rsaTypes = { GeometryType.LinearManual, GeometryType.Tension2, GeometryType.Tension, GeometryType.Compression, GeometryType.LinearCompression, GeometryType.ThreePointBending, GeometryType.ShearSandwichRectangular, GeometryType.ShearSandwichCylindrical, GeometryType.SinglePointBending, GeometryType.DualPointBending, GeometryType.ClampedBending, GeometryType.DualCantilever };

        /// <summary>
        /// Each definition pairs a GeometryType with its wizard label, description, icon and a flag
        /// for the new-geometry wizard. Variants marked No reuse the strings of a visible sibling,
        /// so they stay creatable by type without a second wizard entry.
        /// </summary>
        protected AvailableGeometry TorsionDefinition = new AvailableGeometry(GeometryType.TorsionRectangular, Res.TorsionFixtureType, Res.TorsionFixtureDescription, Geometries.TorsionFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        /// <summary>
        /// Shares its label, description and icon with TorsionDefinition but maps the Torsion type
        /// and is hidden from the wizard.
        /// </summary>
        protected AvailableGeometry TorsionDefinitionOld = new AvailableGeometry(GeometryType.Torsion, Res.TorsionFixtureType, Res.TorsionFixtureDescription, Geometries.TorsionFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);
        protected AvailableGeometry CouetteDefinition = new AvailableGeometry(GeometryType.Couette, Res.CouetteType, Res.CouetteDescription, ConcentricCylinders.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry ConiDefinition = new AvailableGeometry(GeometryType.ConcentricCylinders, Res.CouetteType, Res.CouetteDescription, ConcentricCylinders.Icon, AvailableGeometry.ShowInNewGeometry.No);   //hide this option so that it will not appear in the geometry wizard list
        protected AvailableGeometry DPCCouetteDefinition = new AvailableGeometry(GeometryType.DPCCouette, Res.DPCCouetteType, Res.DPCCouetteDescription, ConcentricCylinders.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        /// <summary>
        /// Tension2 is the wizard-visible tension entry. Tension, below, uses the same strings and
        /// icon but is hidden.
        /// </summary>
        protected AvailableGeometry LinearRectDefinition = new AvailableGeometry(GeometryType.Tension2, Res.TensionFixtureType, Res.TensionFixtureDescription, Geometries.TensionFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry LinearCylinderDefinition = new AvailableGeometry(GeometryType.Tension, Res.TensionFixtureType, Res.TensionFixtureDescription, Geometries.TensionFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);
        protected AvailableGeometry ManualShearDefinition = new AvailableGeometry(GeometryType.Manual, Res.ManualGeometryType, Res.ManualGeometryDescription, AresG3ManualGeometry.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        /// <summary>
        /// Compression is shown in the wizard, while LinearCompression, below, uses the same
        /// strings and is hidden.
        /// </summary>
        protected AvailableGeometry CompressionRectDefinition = new AvailableGeometry(GeometryType.Compression, Res.CompressionFixtureType, Res.CompressionFixtureDescription, Geometries.CompressionFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry CompressionCylinderDefinition = new AvailableGeometry(GeometryType.LinearCompression, Res.CompressionFixtureType, Res.CompressionFixtureDescription, Geometries.CompressionFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);
        protected AvailableGeometry LinearManualDefinition = new AvailableGeometry(GeometryType.LinearManual, Res.ManualGeometryType, Res.ManualGeometryDescription, Geometries.LinearManualGeometry.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        /// <summary>
        /// Hidden torsion variant for TorsionCylinders. InitializeDefinitions registers it with the
        /// same constructor and object id as the other torsion types.
        /// </summary>
        protected AvailableGeometry TorsionCylDefinition = new AvailableGeometry(GeometryType.TorsionCylinders, Res.TorsionFixtureType, Res.TorsionFixtureDescription, Geometries.TorsionFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);
        protected AvailableGeometry SERDefinition = new AvailableGeometry(GeometryType.ExtensionalAres, Res.ExtensionalFixtureType, Res.ExtensionalFixtureDescription, RheologyGeneral.Geometries.ExtensionalFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);
        protected AvailableGeometry InterfacialAresBiconeDefinition = new AvailableGeometry(GeometryType.InterfacialAresBicone, Res.InterfacialGeometryType, Res.InterfacialGeometryDescription, RheologyGeneral.Geometries.InterfacialGeometry.Icon, AvailableGeometry.ShowInNewGeometry.No);
        /// <summary>
        /// Of the three interfacial definitions, only the DWR type is shown in the new-geometry
        /// wizard. All three use the same label, description and icon.
        /// </summary>
        protected AvailableGeometry InterfacialAresDWRDefinition = new AvailableGeometry(GeometryType.InterfacialAresDWR, Res.InterfacialGeometryType, Res.InterfacialGeometryDescription, RheologyGeneral.Geometries.InterfacialGeometry.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry InterfacialAresDuNouyDefinition= new AvailableGeometry(GeometryType.InterfacialAresDuNouy, Res.InterfacialGeometryType, Res.InterfacialGeometryDescription, RheologyGeneral.Geometries.InterfacialGeometry.Icon, AvailableGeometry.ShowInNewGeometry.No);
        /// <summary>
        /// The two OSP tension types use the torsion OSP strings and the torsion icon, and are
        /// registered with TorsionFixture.Create. Only Tension2OSP appears in the wizard.
        /// </summary>
        protected AvailableGeometry TensionRectangularOSPDefinition = new AvailableGeometry(GeometryType.Tension2OSP, Res.TorsionFixtureOSPType, Res.TorsionFixtureOSPDescription, Geometries.TorsionFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes);
        protected AvailableGeometry TensionCylindricalOSPDefinition = new AvailableGeometry(GeometryType.Tension3OSP, Res.TorsionFixtureOSPType, Res.TorsionFixtureOSPDescription, Geometries.TorsionFixture.Icon, AvailableGeometry.ShowInNewGeometry.No);

        /// <summary>
        /// The list of geometries that can be used with OSP steps
        /// </summary>
        private static readonly List<GeometryType> ospValidGeoms = new List<GeometryType>()
                                                            {
                                                                GeometryType.ParallelPlate,
                                                                GeometryType.DoubleBellCouette,
                                                                GeometryType.Tension3OSP,
                                                                GeometryType.Tension2OSP,
                                                                GeometryType.Manual
                                                            };

        /// <summary>
        /// Creates a new GeometryAresG3Factory without an instrument.
        /// </summary>
        public GeometryAresG3Factory()
        {
            // Without an instrument, the registry is still filled, so base.Create and
            // GetAvailableGeometries work. The Create(type, instrType) overload supplies the
            // instrument type itself.
            InitializeDefinitions();
        }

        /// <summary>
        /// Creates a new GeometryAresG3Factory.
        /// </summary>
        /// <param name="instr"></param>
        public GeometryAresG3Factory(ITartInstrument instr)
        {
            // Stored before InitializeDefinitions runs, although registration does not read it.
            this.instr = instr;
            InitializeDefinitions();
        }

        /// <summary>
        /// Creates the specified geometry
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public override IGeometry Create(GeometryType type)
        {
            // base.Create resolves the type through the constructors registered by
            // InitializeDefinitions. Stamping an ITartGeometry result then reads
            // instr.InstrumentType, so this overload needs an instance built with an instrument.
            IGeometry result = base.Create(type);
            if (result is ITartGeometry)
                (result as ITartGeometry).SetInstrument(instr.InstrumentType);

            return result;
        }

        /// <summary>
        /// Creates the specified geometry
        /// </summary>
        /// <param name="type"></param>
        /// <param name="instrType"></param>
        /// <returns></returns>
        public IGeometry Create(GeometryType type, InstrumentType instrType)
        {
            // A cone and plate request on a non-ARES instrument falls back to the linear manual geometry.
            if(type == GeometryType.ConeAndPlate && !TartInstrumentHelper.IsAresInstrumentType(instrType))
                type = GeometryType.LinearManual;
            // After the fallback, a ConeAndPlate request with a non-ARES instrument type is built
            // as LinearManual. For example, a stored ConeAndPlate type read for an RSA type yields
            // a LinearManual geometry, stamped with that same instrType.
            IGeometry result = base.Create(type);
            if (result is ITartGeometry)
                (result as ITartGeometry).SetInstrument(instrType);

            return result;
        }

        /// <summary>
        /// RSA DMA instruments get the type-selection title and all others get the upper-fixture
        /// title. The field instr is read without a null check.
        /// </summary>
        public override string TypeSelectionTitle
        {
            get
            {
                return instr.IsRSADMA ? Res.GeometryWizardTypeSelectTitle : Res.GeometryWizardUpperFixtureSelectTitle;
            }
        }
        /// <summary>
        /// Chooses the description the same way the title is chosen, from instr.IsRSADMA.
        /// </summary>
        public override string TypeSelectionDescription
        {
            get
            {
                return instr.IsRSADMA ? Res.GeometryWizardTypeSelectDescription : Res.GeometryWizardUpperFixtureSelectDescription;
            }
        }

        /// <summary>
        /// Gets an array of AvailableGeometry that correspond to the specified list type
        /// </summary>
        /// <param name="listType"></param>
        /// <returns></returns>
        public override AvailableGeometry[] GetAvailableGeometries(GeometryListType listType)
        {
            // The registry is cleared and rebuilt on every call, so the base list always comes
            // from the current definition fields. Clearing first keeps the rebuild from adding
            // each definition a second time.
            ClearDefinitions();
            InitializeDefinitions();

            AvailableGeometry[] result = base.GetAvailableGeometries(listType);
            // The local copy prefers the factory's own instrument and otherwise takes the
            // application's instrument through IHasInstrument. When neither is available, the base
            // list is returned unfiltered.
            ITartInstrument instr = this.instr;
            if (instr == null)
            {
                IHasInstrument ihi = MainApp.App as IHasInstrument;
                if (ihi != null)
                {
                    instr = ihi.Instrument as ITartInstrument;
                }
            }

            //we will hit this snippet if we have a running application and also if we can't cast App to an IHasInstrument to get the instrument
            if (instr != null)
            {
                List<AvailableGeometry> retGeoms = new List<AvailableGeometry>();

                //TA-7977: Only test to see if a particular geometry is availible depending
                // on the use case:
                //  Case 1: We are performing a pickup geometry or the geometry finder, we want to know what geometries are
                //          available for use with the currently selected instrument, so check all geometries
                //  Case 2: We want to create a new geometry
                //      Sub-case 1: If we are not an ARES-DMA, we want to see all non-DMA geometries
                //      Sub-case 2: If we are an ARES-DMA, then we want to see only those DMA geometries we can use
                foreach (AvailableGeometry item in result)
                {
                    // Finder lists test every item against the instrument, while other list types
                    // test only ARES DMA geometries and keep the rest. For example, creating a new
                    // geometry keeps ConeAndPlate on any instrument. ThreePointBending is dropped
                    // on an ARES instrument without OSP, because the instance CanUseGeometry
                    // returns false for it there.
                    bool toAdd = true;
                    if (listType == GeometryListType.Finder)
                    {
                        toAdd = CanUseGeometry(item.Type, instr);
                    }
                    else if (IsAresDMAGeometry(item.Type))
                    {
                        toAdd = CanUseGeometry(item.Type, instr);
                    }

                    if (toAdd)
                    {
                        retGeoms.Add(item);
                    }
                }

                // Items keep the order of the base list, minus any that failed the check.
                return retGeoms.ToArray();
            }
            else
                return result;

        }

        
        /// <summary>
        /// Refreshes the geometry table and geometry table entry tables in the tart database
        /// </summary>
        /// <param name="superTart"></param>
        public static void RefreshGeometry(ISuperTartDB superTart)
        {
            //TOC_GEOM
            superTart.PullObjectFromServer(TocDef.TOC_GEOM, false);
            // Each table is pulled and then waited on before the next request starts. That way the
            // static Create can read TOC_GEOM straight after RefreshGeometry returns.
            superTart.WaitTx(TocDef.TOC_GEOM);

            //TOC_GEOM_DMA_CLAMP
            superTart.PullObjectFromServer(TocDef.TOC_GEOM_DMA_CLAMP, false);
            superTart.WaitTx(TocDef.TOC_GEOM_DMA_CLAMP);

            //TOC_GEOM_RSA_COMP (compression plates)
            superTart.PullObjectFromServer(TocDef.TOC_GEOM_RSA_COMP, false);
            superTart.WaitTx(TocDef.TOC_GEOM_RSA_COMP);

            //TOC_GEOM_TENSION_RECT
            superTart.PullObjectFromServer(TocDef.TOC_GEOM_TENSION_RECT, false);
            superTart.WaitTx(TocDef.TOC_GEOM_TENSION_RECT);

            //TOC_GEOM_TENSION_CYL
            superTart.PullObjectFromServer(TocDef.TOC_GEOM_TENSION_CYL, false);
            superTart.WaitTx(TocDef.TOC_GEOM_TENSION_CYL);


            //TOC_GEOM_DATA
            int numToRead = superTart.GetObjQty(TocDef.TOC_GEOM_DATA);
            // Unlike the other tables, TOC_GEOM_DATA is pulled as a range starting at index 0. The
            // range holds as many entries as GetObjQty reports, and the wait covers the same
            // range.
            superTart.PullObjectFromServer(TocDef.TOC_GEOM_DATA, 0, numToRead, false);
            superTart.WaitTx(TocDef.TOC_GEOM_DATA, 0, numToRead);
        }

        /// <summary>
        /// Creates the correct geometry based on the stored on that ARES instrument.
        /// </summary>
        /// <param name="superTart"></param>
        /// <returns></returns>
        public static IGeometry Create(ISuperTartDB superTart, InstrumentType instrType)
        {
            // The refresh must come first so that GetTV reads the freshly pulled TOC_GEOM value.
            // That value is cast straight to GeometryType.
            RefreshGeometry(superTart);
            GeometryType type = (GeometryType)superTart.TartDic.GetTV(TocDef.TOC_GEOM).GetInt();
            // A throwaway factory without an instrument is enough here, because the overload takes
            // instrType explicitly and applies the ConeAndPlate-to-LinearManual fallback. The as
            // cast yields null for a geometry that is not an ITartGeometry.
            ITartGeometry result = new GeometryAresG3Factory().Create(type, instrType) as ITartGeometry;

            // Fills the new geometry's settings from the database tables just refreshed, for the
            // given instrument type.
            GeometryAresG3Helper.FromTart(result, superTart, instrType);

            CheckParameter.ForNull(result, null);

            return result;
        }

        /// <summary>
        /// Determines whether the given geometry type is a DMA clamp type
        /// </summary>
        /// <param name="geomType"></param>
        /// <returns></returns>
        private static bool isDMAClamp(GeometryType geomType)
        {
            // Compares the enum's integer value against an inclusive range. For example, 60 and 71
            // both return true, while 59 and 72 return false.
            int type = (int) geomType;
            return (type >= 60 && type <=71);
        }

        /// <summary>
        /// Initializes the fixed set of available geometries
        /// </summary>
        private void InitializeDefinitions()
        {
            // Loads the instrument definitions before any geometry is added to the registry.
            TartInstrDefinitions.Instance.EnsureLoaded();

            AddDefinition(ConeAndPlateDefinition, AresG3ConeAndPlate.Create, ObjectTypeIds.GeomConeAndPlate);
            AddDefinition(ParallelPlateDefinition, AresG3ParallelPlate.Create, ObjectTypeIds.GeomParallelPlate);
            // Torsion, TorsionRectangular and the two OSP tension types below all share
            // TorsionFixture.Create and the GeomAres_Torsion object id. Only the GeometryType in
            // each definition tells them apart.
            AddDefinition(TorsionDefinition, TorsionFixture.Create, ObjectTypeIds.GeomAres_Torsion);
            AddDefinition(TorsionDefinitionOld, TorsionFixture.Create, ObjectTypeIds.GeomAres_Torsion);
            AddDefinition(TensionCylindricalOSPDefinition, TorsionFixture.Create, ObjectTypeIds.GeomAres_Torsion);
            AddDefinition(TensionRectangularOSPDefinition, TorsionFixture.Create, ObjectTypeIds.GeomAres_Torsion);
            // Couette, ConcentricCylinders and DPCCouette all map to AresG3Couette.Create with the
            // same object id.
            AddDefinition(CouetteDefinition, AresG3Couette.Create, ObjectTypeIds.GeomAres_Couette);
            AddDefinition(ConiDefinition, AresG3Couette.Create, ObjectTypeIds.GeomAres_Couette);
            AddDefinition(DPCCouetteDefinition, AresG3Couette.Create, ObjectTypeIds.GeomAres_Couette);
            AddDefinition(DoubleConcentricCylindersDefinition, AresG3DoubleWallCouette.Create, ObjectTypeIds.GeomAresG3_DblWallCouette);
            // DoubleBellCouette is defined inline with the OSP double-wall strings and the shared
            // double-cylinder icon. It gets its own constructor and object id, separate from
            // DoubleConcentricCylinders.
            AddDefinition(new AvailableGeometry(GeometryType.DoubleBellCouette, Res.DoubleWallCouetteOSPType, Res.DoubleWallCouetteOSPDescription, RheologyGeneral.Geometries.DoubleConcentricCylinders.Icon, AvailableGeometry.ShowInNewGeometry.Yes), AresG3OSPDblWallCouette.Create, ObjectTypeIds.GeomAresG3_DblWallCouette_OSP);
            AddDefinition(ExtensionalFixtureDefinition, AresG3ExtensionalFixture.Create, ObjectTypeIds.GeomAresG3_Extensional);
            // Both tension types, rectangular Tension2 and hidden Tension, register the
            // rectangular-sample object id.
            AddDefinition(LinearRectDefinition, TensionFixture.Create, ObjectTypeIds.GeomAresG3_TensionFix_RectangularSample);
            AddDefinition(LinearCylinderDefinition, TensionFixture.Create, ObjectTypeIds.GeomAresG3_TensionFix_RectangularSample);

            // Both compression types share CompressionFixture.Create and one object id. Only the
            // rectangular definition is visible in the wizard.
            AddDefinition(CompressionRectDefinition, CompressionFixture.Create, ObjectTypeIds.GeomAresG3_CompressionPlates);
            AddDefinition(CompressionCylinderDefinition, CompressionFixture.Create, ObjectTypeIds.GeomAresG3_CompressionPlates);

            AddDefinition(ManualShearDefinition, AresG3ManualGeometry.Create, ObjectTypeIds.GeomAres_Manual);
            AddDefinition(TribologyDefinition, AresG3TribologyGeometry.Create, ObjectTypeIds.GeomTribology);
            // The bending and cantilever definitions are built inline instead of from fields, each
            // with its own strings and icon.
            AddDefinition(new AvailableGeometry(GeometryType.ThreePointBending, Res.ThreePointBendingFixtureType, Res.ThreePointBendingFixtureDescription, ThreePointBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes),
                          ThreePointBendingFixture.Create, ObjectTypeIds.GeomAresG3_ThreePointBending);

            AddDefinition(new AvailableGeometry(GeometryType.DualPointBending, Res.MixedClampBendingFixtureType, Res.MixedClampBendingFixtureDescription, MixedClampBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes),
                          MixedClampBendingFixture.Create, ObjectTypeIds.GeomAresG3_MixedClamp);
            // SinglePointBending shares the constructor, object id and strings of
            // DualPointBending.
            AddDefinition(new AvailableGeometry(GeometryType.SinglePointBending, Res.MixedClampBendingFixtureType, Res.MixedClampBendingFixtureDescription, MixedClampBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.No),
                          MixedClampBendingFixture.Create, ObjectTypeIds.GeomAresG3_MixedClamp); //hide so that this type will never appear in the geometry wizard or somewhere else in the software
            AddDefinition(new AvailableGeometry(GeometryType.ClampedBending, Res.ClampedBendingFixtureType, Res.ClampedBendingFixtureDescription, ClampedBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.Yes),
                          ClampedBendingFixture.Create, ObjectTypeIds.GeomAresG3_ClampedBending);
            // DualCantilever shares the constructor, object id and strings of ClampedBending.
            AddDefinition(new AvailableGeometry(GeometryType.DualCantilever, Res.ClampedBendingFixtureType, Res.ClampedBendingFixtureDescription, ClampedBendingFixture.Icon, AvailableGeometry.ShowInNewGeometry.No),
                          ClampedBendingFixture.Create, ObjectTypeIds.GeomAresG3_ClampedBending); //hide so that this type will never appear in the geometry wizard or somewhere else in the software
            AddDefinition(TorsionCylDefinition, TorsionFixture.Create, ObjectTypeIds.GeomAres_Torsion); // Clamp Torsion Rectangular
            // SER reuses the extensional constructor and object id registered for
            // ExtensionalFixtureDefinition.
            AddDefinition(SERDefinition, AresG3ExtensionalFixture.Create, ObjectTypeIds.GeomAresG3_Extensional);
            // All three interfacial types share one constructor and object id.
            AddDefinition(InterfacialAresBiconeDefinition, AreseG3InterfacialGeometry.Create, ObjectTypeIds.GeomAresG3_Interfacial);
            AddDefinition(InterfacialAresDWRDefinition, AreseG3InterfacialGeometry.Create, ObjectTypeIds.GeomAresG3_Interfacial);
            AddDefinition(InterfacialAresDuNouyDefinition, AreseG3InterfacialGeometry.Create, ObjectTypeIds.GeomAresG3_Interfacial);

            // LinearManual is the type that Create(type, instrType) falls back to. It must
            // therefore stay registered for that fallback to build anything.
            AddDefinition(LinearManualDefinition, LinearManualGeometry.Create, ObjectTypeIds.GeomAresG3_LinearManual);
        }

        /// <summary>
        /// Adds an ARES geometry definition to the available geometries
        /// </summary>
        /// <param name="availableGeometry"></param>
        /// <param name="geometryConstructor"></param>
        /// <param name="objectTypeId"></param>
        protected void AddDefinition(AvailableGeometry availableGeometry, GeometryCreatorDelegate geometryConstructor, ObjectTypeIds objectTypeId)
        {
            // Narrows the enum id to the short that the base registry stores.
            base.AddDefinition(availableGeometry, geometryConstructor, (short)objectTypeId);
        }

        /// <summary>
        /// Checks to see if the current instrument can use the given geometry
        /// </summary>
        /// <param name="geom"></param>
        /// <param name="instr"></param>
        /// <param name="proc">Procedure to use with Type checking</param>
        /// <returns></returns>
        public static bool CanUseGeometry(RheologyGeometry geom, ITartInstrument instr, IProcedure proc)
        {
            // A null geometry is rejected before its Type is read. Otherwise the check is decided
            // by the type-based overload.
            if (geom == null)
                return false;
            return CanUseGeometry(geom.Type, instr, proc);
        }

        /// <summary>
        /// Checks to see if a given procedure type and geometry type are valid.
        /// </summary>
        /// <param name="gt"></param>
        /// <param name="instr">Instrument to get scalars from</param>
        /// <param name="proc"></param>
        /// <returns></returns>
        public static bool CanUseGeometry(GeometryType gt, ITartInstrument instr, IProcedure proc)
        {
            // proc is dereferenced without a null check. Extensional, Tribology and DPCCouette get
            // their own rules and return first; then ARES DMA geometries; then the general switch
            // on procedure type.
            ProcedureType pt = proc.ProcedureType;

            if (gt == GeometryType.Extensional || gt == GeometryType.ExtensionalAres)
            {
                if (pt == ProcedureType.Ramped_Stress)
                {
                    // For example, an extensional geometry under a Ramped_Stress procedure with
                    // ramp type 2 returns true, while ramp type 3 returns false.
                    return proc.RampType == 2 || proc.RampType == 4; //TA-8005 CRSV - Geometries and Procedures
                }
                else if (pt == ProcedureType.Step_and_go_strain || pt == ProcedureType.Step_and_go_stress || pt == ProcedureType.CreepProcedure)
                    return true;
                else
                    return false;
            }
            else if(gt == GeometryType.Tribology)
            {
                if (pt == ProcedureType.Stress)
                {
                    if (proc.RampType == 1 || proc.RampType == 9)
                    {
                        // This path requires proc to implement IHasScalars and its
                        // ProcedureInitialType entry to be a SuperValue. The geometry is refused
                        // only when that value is 1.
                        int initialType = ((SuperValue)((IHasScalars)proc).ScalarPool[RheologyScalarIds.ProcedureInitialType]).GetInt();
                        return initialType != 1;
                    }
                    else
                        return true;
                }
                else if (pt == ProcedureType.StepRateTest && proc.RampType == 3)
                    return true;
                else if (pt == ProcedureType.Step_and_go_strain || pt == ProcedureType.Step_and_go_stress || pt == ProcedureType.CreepProcedure)
                    return true;
                else
                    return false;
            }
            else if (gt == GeometryType.DPCCouette)
            {
                // DPCCouette is limited to Strain and the three step-and-go or creep procedure
                // types.
                if (pt == ProcedureType.Strain)
                    return true;
                else if (pt == ProcedureType.Step_and_go_strain || pt == ProcedureType.Step_and_go_stress || pt == ProcedureType.CreepProcedure)
                    return true;
                else
                    return false;
            }
            // TA-10845 - TORSION_RECT_OSP
            bool isTorsionRectOsp = ((AresTartScalars)instr.GeneralScalars).OSPEnabled;
            bool isValidTorsionOSPProcedureType = isTorsionRectOsp && pt == ProcedureType.Strain;

            // For example, ClampedBending under Strain with ramp type 6 returns false, but with
            // ramp type 5 it returns true. Procedure types not listed in this switch are refused.
            bool isAresDMAGeometry = IsAresDMAGeometry(gt);
            if (isAresDMAGeometry)
            {
                switch (pt)
                {
                    case ProcedureType.Step_and_go_stress:
                    case ProcedureType.CreepProcedure:
                        {
                            return true;
                        }
                    case ProcedureType.Strain:
                        {
                            return (proc.RampType != 6 && proc.RampType != 7 && proc.RampType != 41);
                        }
                    case ProcedureType.Ramped_Stress:
                        {
                            // Ramp types 1, 7 and 8 are allowed only when OSP is enabled. Every
                            // other Ramped_Stress ramp is refused for DMA geometries.
                            if (proc.RampType == 1 || proc.RampType == 7 || proc.RampType == 8)
                                return isTorsionRectOsp;
                            return false;
                        }
                    case ProcedureType.StepRateTest:
                        {
                            // Only ramp type 4 is accepted for StepRateTest on a DMA geometry.
                            if (proc.RampType == 4) //TA-8022 SRFREP only for Aux arm
                                return true;
                            else
                                return false;
                        }
                    default:
                        return false;
                }
            }

            switch (pt)
            {
                case ProcedureType.Ramped_Stress:
                    {
                        // The extensional types already returned above, so at this point ramp
                        // types 2 and 4 yield false and every other ramp yields true.
                        if (proc.RampType == 2 || proc.RampType == 4)
                            return gt == GeometryType.Extensional || gt == GeometryType.ExtensionalAres;
                        else
                            return true;
                    }
                case ProcedureType.Step_and_go_stress:
                    {
                        return true;
                    }
                case ProcedureType.Strain:
                case ProcedureType.StepRateTest:
                    {
                        // Most types in the second group below are in aresDMAGeoms and were
                        // decided earlier. Only ShearSandwichRectangular, ShearSandwichCylindrical
                        // and LinearManual actually reach that case.
                        switch (gt)
                        {
                            case GeometryType.ConeAndPlate:
                            case GeometryType.Couette:
                            case GeometryType.ConcentricCylinders:
                            case GeometryType.Manual:
                            case GeometryType.DoubleConcentricCylinders:
                                {
                                    // These shear geometries are allowed for Strain and
                                    // StepRateTest only on ARES instruments.
                                    return instr.IsAresInstrument;
                                }
                            case GeometryType.Tension:
                            case GeometryType.Tension2:
                            case GeometryType.ThreePointBending:
                            case GeometryType.ShearSandwichRectangular:
                            case GeometryType.LinearCompression:
                            case GeometryType.Compression:
                            case GeometryType.LinearManual:
                            case GeometryType.ShearSandwichCylindrical:
                            case GeometryType.DualCantilever:
                            case GeometryType.ClampedBending:
                            case GeometryType.SinglePointBending:
                            case GeometryType.DualPointBending:
                                {
                                    // Allowed on RSA DMA instruments, or for Strain when OSP is
                                    // enabled. For example, LinearManual with StepRateTest on an
                                    // ARES instrument with OSP returns false.
                                    return instr.IsRSADMA || isValidTorsionOSPProcedureType;
                                }
                            default:
                                return true;
                        }
                    }
                case ProcedureType.Stress:
                    {
                        // LinearManual under Stress with ramp type 1 or 9 is allowed on any
                        // instrument. Every other Stress combination needs an ARES instrument.
                        if (gt == GeometryType.LinearManual && (proc.RampType == 1 || proc.RampType == 9))
                            return true;
                        return instr.IsAresInstrument;
                    }
                case ProcedureType.StepStrainTest:
                    {
                        // StepStrainTest is restricted to the OSP-capable list: ParallelPlate,
                        // DoubleBellCouette, the two OSP tension types and Manual.
                        return ospValidGeoms.Contains(gt);
                    }
            }

            return true; // Not a valid procedure type to limit geometries (the above list is not comprehensive) - also the ProcedureType enum may not be extensive
        }

        /// <summary>
        /// Wraps some complicated logic fo rdetermining if we can use a certain geometry
        /// </summary>
        /// <param name="gtFind"></param>
        /// <param name="tartInstr"></param>
        /// <returns></returns>
        public bool CanUseGeometry(GeometryType gtFind, ITartInstrument tartInstr)
        {
            // With no instrument, every type is accepted, so finder and wizard lists stay
            // unfiltered.
            if(tartInstr == null) // if there is no current app
                return true;

            bool isArescreen = tartInstr.IsAresInstrument;

            // A type found in the instrument family's list returns true at once. Otherwise the
            // only remaining routes are ARES DMA geometries with OSP, or the NGDMA special case.
            GeometryType[] validInstrGeoms = isArescreen ? aresTypes : rsaTypes;
            foreach (GeometryType gt in validInstrGeoms)
                if (gt == gtFind)
                    return true;


            // OSP comes from the instrument's scalars when they exist, and otherwise from the
            // application's keyed options. It stays false if the application is not an
            // IKeyedOptionsApp.
            bool ospEnabled = false;
            if(tartInstr.GeneralScalars != null)
            {
                ospEnabled = ((AresTartScalars) tartInstr.GeneralScalars).OSPEnabled;
            }
            else
            {
                //If OSPEnabled doesn't come out, check the software key...  This means we've not connected to an instrument and this method is being run by the GeometryFinderWindow or WizardWindow.
                IKeyedOptionsApp keyOptApp = MainApp.App as IKeyedOptionsApp;
                if (keyOptApp != null)
                {
                    ospEnabled = keyOptApp.CanRunKeyedOptions(4294967296L);
                }
            }

            //check within ARES_DMA geometries
            bool ispValidDMAGeom = false;
            // DMA geometries are accepted only on an ARES instrument with OSP enabled. For
            // example, ThreePointBending on such an instrument returns true, but without OSP it
            // returns false.
            if (isArescreen && ospEnabled)
            {
                foreach (GeometryType gt in aresDMAGeoms)
                {
                    if (gt == gtFind)
                    {
                        ispValidDMAGeom = true;
                        break;
                    }
                }
            }
            // TA-24001: Nanoscale Dynamic Mechanical Analyzer (NGDMA)
            if (!ispValidDMAGeom && (tartInstr.InstrType == TartInstrType.NGDMA || tartInstr.InstrType == TartInstrType.NGDMAOffline))
            {
                if (gtFind == GeometryType.Asgard_2000_CRB)
                    return true;
            }
            return ispValidDMAGeom;
        }

        /// <summary>
        /// Given a geometry type, determines whether it is one of the ARES DMA geometries
        /// </summary>
        /// <param name="geomType"></param>
        /// <returns></returns>
        public static bool IsAresDMAGeometry(GeometryType geomType)
        {
            // Membership in aresDMAGeoms routes a type into the DMA rules of the static
            // CanUseGeometry and into filtering in GetAvailableGeometries.
            return aresDMAGeoms.Contains(geomType);
        }

        /// <summary>
        /// The list of ARES DMA geometries.
        /// </summary>
        private static readonly List<GeometryType> aresDMAGeoms = new List<GeometryType>()
        {
            GeometryType.ThreePointBending,
            GeometryType.DualPointBending,
            GeometryType.ClampedBending,
            GeometryType.DualCantilever,
            GeometryType.SinglePointBending,
            GeometryType.Tension2,       //  Tension Rectangular Switchable
            GeometryType.Tension,        //  Tension Cylindrical
            GeometryType.Compression,    //  Compression Switchable
            GeometryType.LinearCompression //  Compression Cylindrical
        };

        /// <summary>
        /// Determines if a geometry is an interfacial geometry
        /// </summary>
        /// <param name="gt"></param>
        /// <returns></returns>
        private static bool isInterfacial(GeometryType gt)
        {
            // Only the three ARES interfacial types return true.
            switch (gt)
            {
                case GeometryType.InterfacialAresBicone:
                case GeometryType.InterfacialAresDWR:
                case GeometryType.InterfacialAresDuNouy:
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Gets the XML export item for the given schema type
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public override object GetEquipmentSubItem(IGeometry geometry, string schema, ProcedureType procedureType, int rampType)
        {
            // IUPAC schemas always use the base item. For other schemas, only types outside
            // aresTypes get the custom RheologyTaEquipmentDma wrapper.
            bool isIupacSchema = IsIUPACSchema(schema);

            if(isIupacSchema)
                return base.GetEquipmentSubItem(geometry, schema, procedureType, rampType);

            //we really only need to do a RheologyTaEquipmentDma if we're ARES, since the geometries are archaic from RSA+, RSA-G2 but we can handle it if we need to...
            List<GeometryType> list = new List<GeometryType>(aresTypes);

            if (list.Contains(geometry.Type))
                return base.GetEquipmentSubItem(geometry, schema, procedureType, rampType);
            
            // DeformationType holds the enum member name. For example, a Tension geometry gives
            // "tensionUniaxial".
            return new RheologyTaEquipmentDma()
            {
                Item = GetGeometryXmlExportItem(geometry, schema),
                DeformationType = GetDeformationType(geometry, procedureType, rampType).ToString()
            };
        }

        /// <summary>
        /// Gets the XmlExport item from the given geometry
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="schema"></param>
        /// <returns></returns>
        public override object GetGeometryXmlExportItem(IGeometry geometry, string schema)
        {
            //It is important to note that the ARESG3 geometries do not all have a 1:1 mapping onto XML geometries for XmlExport, so we had to build custom types
            bool isIupacSchema = IsIUPACSchema(schema);

            object result;
            // Cylindrical and rectangular solid-sample types get custom export objects, and every
            // other type uses the base item.
            switch(geometry.Type)
            {
                case GeometryType.Tension:
                case GeometryType.LinearCompression:
                case GeometryType.ShearSandwichCylindrical:
                    result = GetCylindricalXmlExport(geometry, isIupacSchema);
                    break;
                case GeometryType.Tension2:
                case GeometryType.ThreePointBending:
                case GeometryType.ShearSandwichRectangular:
                case GeometryType.Compression:
                case GeometryType.DualCantilever:
                case GeometryType.ClampedBending:
                case GeometryType.SinglePointBending:
                case GeometryType.DualPointBending:
                    result = GetRectangularXmlExport(geometry, isIupacSchema);
                    break;
                default:
                    result = base.GetGeometryXmlExportItem(geometry, schema);
                    break;
            }

            return result;
        }

        /// <summary>
        /// Builds the cylindrically-oriented export item, if possible
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="isIupacSchema"></param>
        /// <returns></returns>
        private static object GetCylindricalXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            // Returns null when the geometry is not a SolidSample, when the schema is IUPAC, or
            // when the type matches none of the three cases.
            object returnValue = null;
            SolidSample solidSample = geometry as SolidSample;
            if (solidSample != null)
            {
                if (!isIupacSchema)
                {
                    CylindricalGeometryExport retVal = null;

                    switch (geometry.Type)
                    {
                        case GeometryType.ShearSandwichCylindrical:
                            retVal = new ShearSandwichCylindricalExport();
                            break;
                        case GeometryType.Tension:
                            retVal = new TensionCylindricalExport();
                            break;
                        case GeometryType.LinearCompression:
                            retVal = new CompressionCylindricalExport();
                            break;
                    }

                    if(retVal != null)
                    {
                        // Sample dimensions are copied by the shared base helper, and then the
                        // linear compliance, mass and gap settings are added.
                        GeometryFactory.CopyCylindricalSampleSettings(retVal, solidSample);
                        CopyLinearSettings(retVal, solidSample);
                        returnValue = retVal;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Builds the rectangular export item, if possible
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="isIupacSchema"></param>
        /// <returns></returns>
        private static object GetRectangularXmlExport(IGeometry geometry, bool isIupacSchema)
        {
            // Returns null under the same conditions as the cylindrical builder, with the eight
            // rectangular types in place of the three cylindrical ones.
            object returnValue = null;
            SolidSample solidSample = geometry as SolidSample;
            if (solidSample != null)
            { 
                if (!isIupacSchema)
                {
                    RectangularGeometryExport retVal = null;
                    switch (geometry.Type)
                    {
                        case GeometryType.ShearSandwichRectangular:
                            retVal = new ShearSandwichRectangularExport();
                            break;
                        case GeometryType.Tension2:
                            retVal = new TensionRectangularExport();
                            break;
                        case GeometryType.Compression:
                            retVal = new CompressionRectangularExport();
                            break;
                        case GeometryType.ThreePointBending:
                            retVal = new ThreePointBendingExport();
                            break;
                        case GeometryType.SinglePointBending:
                            retVal = new SinglePointBendingExport();
                            break;
                        case GeometryType.DualPointBending:
                            retVal = new DualPointBendingExport();
                            break;
                        case GeometryType.ClampedBending:
                            // ClampedBending is exported as a single-cantilever item.
                            retVal = new SingleCantileverExport();
                            break;
                        case GeometryType.DualCantilever:
                            retVal = new DualCantileverExport();
                            break;
                    }
                    
                    if (retVal != null)
                    {
                        GeometryFactory.CopyRectangularSampleSettings(retVal, solidSample);
                        CopyLinearSettings(retVal, solidSample);
                        returnValue = retVal;
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// Copies the linear-specific from the given RheologyGeoemtry object to the given GeometryExport object
        /// </summary>
        /// <param name="export"></param>
        /// <param name="source"></param>
        private static void CopyLinearSettings(GeometryExport export, RheologyGeometry source)
        {
            // Gap temperature compensation is scaled by 1e-6 before units are attached, so a
            // stored 5 is exported as 5e-6. Compliance values and the lower mass come from
            // GeometryAresG3Helper, while the upper mass comes from source.Mass.
            export.GapTempComp = GetValueWithUnits(RheologyVariableConstants.GapTemperatureCompensation, source.GapTemperatureCompensation * 1e-6);
            export.Note = source.Notes;
            export.UpperCompliance = GetValueWithUnits(TartVariableConstants.LinearUpperCompliance, GeometryAresG3Helper.GetUpperLinearCompliance(source));
            export.LowerCompliance = GetValueWithUnits(TartVariableConstants.LinearLowerCompliance, GeometryAresG3Helper.GetLowerLinearCompliance(source));
            export.UpperGeomMass = GetValueWithUnits(RheologyVariableConstants.GeometryMass, source.Mass);
            export.LowerGeomMass = GetValueWithUnits(TartVariableConstants.LowerGeometryMass, GeometryAresG3Helper.GetLowerMass(source));
        }

        /// <summary>
        /// Determines the deformation type of a DMA based GeometryType
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="procedureType"></param>
        /// <returns></returns>
        public override RheoML_DatasetEquipmentDMA_RVMDeformationType GetDeformationType(IGeometry geometry, ProcedureType procedureType, int rampType)
        {
            // Types in aresTypes use the base deformation type. Because ShearSandwichRectangular
            // is in that list, only ShearSandwichCylindrical reaches the shear case below.
            List<GeometryType> list = new List<GeometryType>(aresTypes);

            if (list.Contains(geometry.Type))
                return base.GetDeformationType(geometry, procedureType, rampType);

            switch(geometry.Type)
            {
                case GeometryType.ShearSandwichRectangular:
                case GeometryType.ShearSandwichCylindrical:
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.shear;
                case GeometryType.Tension:
                case GeometryType.Tension2:
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.tensionUniaxial;
                case GeometryType.Compression:
                case GeometryType.LinearCompression:
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.compressionUniaxial;
                case GeometryType.ThreePointBending:
                case GeometryType.SinglePointBending:
                case GeometryType.DualPointBending:
                    // Three-point, single-point and dual-point bending all report bendingDual.
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.bendingDual;
                case GeometryType.ClampedBending:
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.bendingSingle;
                case GeometryType.DualCantilever:
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.bendingSwitchable;
                default:
                    // Any type not matched above reports bendingSwitchable, the same value as
                    // DualCantilever.
                    return RheoML_DatasetEquipmentDMA_RVMDeformationType.bendingSwitchable;
            }
        }   
    }
}
