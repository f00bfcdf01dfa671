/*
 * Copies a RheologyGeometry to and from an instrument's ISuperTartDB. ToTart writes the geometry
 * type, a dims array with the gap slots filled in, the thermal coefficient and instrument-specific
 * compliance and mass values. It then waits on the pushed ids and sends the AG2_GEOMETRY command.
 * FromTart reads the GF_ counterparts and reverses the same scale factors. The remaining methods
 * hold the RSA scalar definitions and accessors, label and show-flag defaults, and
 * orientation-angle queries. Each outgoing value is set with SetObject and then sent with
 * PushObjectToServer.
 */
using System;
using CalroVex.AresLink.TartDBWrapper;
using CalroVex.AresLink.Toc09Def;
using CalroVex.ISLCode.BaseOp;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.CommonComponents.RheologyGeneral;
using CalroVex.CommonComponents.RheologyGeneral.Geometries;
using CalroVex.CommonComponents.SimpleStep.SimpleStepGeometry;
using CalroVex.CommonComponents.Variables;
using CalroVex.Utils;

namespace CalroVex.CommonComponents.InstrumentAresG2.Geometries
{
    /// <summary>
    /// Helper to consolidate AresG2Geometry code
    /// </summary> 
    public static class GeometryAresG2Helper
    {
        /// <summary>
        /// These definitions supply the ScalarIds that key the upper and lower linear compliance
        /// and the lower mass. The Trios branches of ToTart and FromTart, AddRSAGeometryScalars and
        /// the getters below all use these ids.
        /// </summary>
        public static GeometryParameterDefinition UpperLinearComplianceDefinition =
           new GeometryParameterDefinition(TartScalarIds.LinearUpperCompliance, 0.0, Double.MaxValue, 0.0);

        public static GeometryParameterDefinition LowerLinearComplianceDefinition =
            new GeometryParameterDefinition(TartScalarIds.LinearLowerCompliance, 0.0, Double.MaxValue, 0.0);

        public static GeometryParameterDefinition LowerMassDefinition =
            new GeometryParameterDefinition(TartScalarIds.LowerGeometryMass, 0.0, Double.MaxValue, 0.0);
      

        /// <summary>
        /// These are slot indexes in the dims array that carry gap values. geomGapToTart writes
        /// them after ToArray has filled the array, so they replace whatever the geometry put
        /// there.
        /// </summary>
        private const int trimGapId = 13;
        private const int geomGapId = 14;
        private const int loadingGapId = 15;
        /// <summary>
        /// This sentinel marks a gap slot with no value. geomGapFromTart compares against it with
        /// exact equality, which holds because -999 is exactly representable as a Single.
        /// </summary>
        private const Single gapNaN = -999.0f;

        // for RSA tool expansions
        public static Boolean PushToolExpansion(IGeometry geom, ITartInstrument tartInstr)
        {
            // The gap compensation is scaled by 0.001, so 20 goes out as 0.02, and the set
            // temperature goes out as 0. Both pushes are waited on before any stage command. The
            // method always returns true.
            ISuperTartDB tart = tartInstr.SuperTart;
            RheologyGeometry rgeom = geom as RheologyGeometry;
            Double gapTemperatureToTart = rgeom.GapTemperatureCompensation * 0.001;
            tart.SetObject(TocDef.GAP_THERMAL_EXP_COEF, (Single)gapTemperatureToTart);
            tart.PushObjectToServer(TocDef.GAP_THERMAL_EXP_COEF);
            tart.SetObject(TocDef.GAP_SET_TEMP_C, (Single)0.0);
            tart.PushObjectToServer(TocDef.GAP_SET_TEMP_C);
            tart.WaitTx(TocDef.GAP_THERMAL_EXP_COEF);
            tart.WaitTx(TocDef.GAP_SET_TEMP_C);
            Int32 thermalCompMode = rgeom.GeometryThermalCompMode;
            if (tart.HasTocDef(TocDef.GAP_THERMAL_COMP_MODE))
            {
                StageCommand stageCommand;
                // Mode 1 moves the stage to the tool-specific position, and every other value,
                // including 0, moves it to the fixture attach position. The stage move is issued
                // before the mode is written at element 0 and pushed.
                if (thermalCompMode == 1)
                {
                    stageCommand = StageCommand.MoveToToolSpecificPosition;
                }
                else
                {
                    stageCommand = StageCommand.MoveToFixtureAttachPosition;
                }
                tartInstr.StageControl.DoCmd(stageCommand, true);
                tart.SetObject(TocDef.GAP_THERMAL_COMP_MODE, 0, thermalCompMode);
                tart.PushObjectToServer(TocDef.GAP_THERMAL_COMP_MODE, 0);
            }
            return true;
        }
        public static void ToTart(IGeometry geometryToCopy, ITartInstrument tartInstr)
        {
            // Both casts are checked for null before anything is sent, so a geometry that is not
            // both a RheologyGeometry and an ITartGeometry is rejected up front.
            ISuperTartDB tart = tartInstr.SuperTart;
            RheologyGeometry geom = geometryToCopy as RheologyGeometry;
            CheckParameter.ForNull(geom, null);
            ITartGeometry geometry = geometryToCopy as ITartGeometry;
            CheckParameter.ForNull(geometry, null);
            // All reads and pushes happen under geom.Key, so other code that locks the same key
            // cannot run alongside this transfer.
            lock (geom.Key)
            {
                Int32 id = (Int32)geom.Type;
                // DMA clamp geometries send their clamp-specific type from DMAClampHelpers instead
                // of the generic Type value.
                if (geom is DMAClampGeometry)
                    id = (Int32)DMAClampHelpers.GetDMAClampType(geom as DMAClampGeometry);

                CalcKsKtLocal(geom, tartInstr);
                tart.SetObject(TocDef.GAP_GEOMETRY_TYPE, id);
                tart.PushObjectToServer(TocDef.GAP_GEOMETRY_TYPE);
                // The array length comes from the instrument's element count, not from the
                // geometry. geomGapToTart writes indexes 13 to 15, so this count must be at least
                // 16.
                Int32 qty = tart.GetObjQty(TocDef.GAP_GEOMETRY_DIMS);
                Single[] dims = new Single[qty];

                geometry.ToArray(dims);
                // This call runs after ToArray so the gap slots overwrite the geometry's values,
                // and before GAP_GEOMETRY_DIMS is pushed. It also calls SetInstrumentClosure on
                // the stage control.
                geomGapToTart(tartInstr, geom, dims);
                tart.SetObject(TocDef.GAP_START_MODE, (Int32)geometry.GapStartMode);
                tart.PushObjectToServer(TocDef.GAP_START_MODE);

                tart.SetObject(TocDef.GAP_GEOMETRY_DIMS, dims);
                tart.PushObjectToServer(TocDef.GAP_GEOMETRY_DIMS);

                // The coefficient is sent as the value times 0.001, so 15 becomes 0.015, and
                // FromTart divides by 0.001 to restore it. The set temperature is then sent as 0.
                Double rgeoTemp = geom.GapTemperatureCompensation * 0.001;
                tart.SetObject(TocDef.GAP_THERMAL_EXP_COEF, (Single)rgeoTemp);
                tart.PushObjectToServer(TocDef.GAP_THERMAL_EXP_COEF);
                rgeoTemp = 0.0;
                tart.SetObject(TocDef.GAP_SET_TEMP_C, (Single)rgeoTemp);
                tart.PushObjectToServer(TocDef.GAP_SET_TEMP_C);

                // Each instrument type fills the same four compliance and MOI ids with different
                // quantities. The WaitTx calls below wait on those ids whichever branch ran, and
                // the UserDefined branch does not push them in this method.
                if (tartInstr.InstrumentType == InstrumentType.RSAG2)
                {
                    // {body compliance} value is need here
                    Double bc = geom.Compliance * 9.80665e-05;
                    // Compliance is multiplied by 9.80665e-05, so 1000 goes out as about 0.0981.
                    // FromTart divides by the same factor.
                    tart.SetObject(TocDef.GAP_COMPLIANCE_BC_MPN, (Single)bc);
                    tart.PushObjectToServer(TocDef.GAP_COMPLIANCE_BC_MPN);
                    bc = geom.LowerCompliance * 9.80665e-05;
                    tart.SetObject(TocDef.GAP_COMPLIANCE2_BC_MPN, (Single)bc);
                    tart.PushObjectToServer(TocDef.GAP_COMPLIANCE2_BC_MPN);
                    // Inertia is scaled by 1e7, so 0.0002 becomes 2000, and the upper-head low MOI
                    // slot is sent as 0. FromTart multiplies GF_MOI_BC_G by 1e-7.
                    bc = geom.Inertia * 1e+07;
                    tart.SetObject(TocDef.GAP_MOI_BC_G, (Single)bc);
                    tart.PushObjectToServer(TocDef.GAP_MOI_BC_G);
                    bc = 0;
                    tart.SetObject(TocDef.GAP_UPPER_HEAD_LOW_MOI_BC_GM2, (Single)bc);
                    tart.PushObjectToServer(TocDef.GAP_UPPER_HEAD_LOW_MOI_BC_GM2);

                    // Mass times 1000 is sent only when the instrument defines SS_GEO_MASS_G, and
                    // FromTart divides by 1000 under the same check.
                    if (tart.HasTocDef(TocDef.SS_GEO_MASS_G))
                    {
                        var value = geom.Mass * 1000.0;
                        tart.SetObject(TocDef.SS_GEO_MASS_G, (Single)value);
                        tart.PushObjectToServer(TocDef.SS_GEO_MASS_G);
                    }
                }
                else if (tartInstr.InstrumentType == InstrumentType.Trios)
                {
                    // For Trios the compliance ids carry the ScalarPool values unscaled. The two
                    // MOI ids carry upper and lower mass times 1000, so 0.0001 becomes 0.1.
                    var upperCompliance = GetUpperLinearCompliance(geom);
                    tart.SetObject(TocDef.GAP_COMPLIANCE_BC_MPN, (Single)upperCompliance);
                    tart.PushObjectToServer(TocDef.GAP_COMPLIANCE_BC_MPN);
                    var lowerCompliance = GetLowerLinearCompliance(geom);
                    tart.SetObject(TocDef.GAP_COMPLIANCE2_BC_MPN, (Single)lowerCompliance);
                    tart.PushObjectToServer(TocDef.GAP_COMPLIANCE2_BC_MPN);

                    var upperMass = geom.Mass * 1000.0;
                    tart.SetObject(TocDef.GAP_MOI_BC_G, (Single)upperMass);
                    tart.PushObjectToServer(TocDef.GAP_MOI_BC_G);

                    var lowerMass = GetLowerMass(geom) * 1000.0;
                    tart.SetObject(TocDef.GAP_UPPER_HEAD_LOW_MOI_BC_GM2, (Single)lowerMass);
                    tart.PushObjectToServer(TocDef.GAP_UPPER_HEAD_LOW_MOI_BC_GM2);
                }
                else if (tartInstr.InstrumentType == InstrumentType.UserDefined)
                { 
                    // Only DMA clamp geometries get extra handling for UserDefined.
                    if(geom is IDmaClamp)
                        DMAClampFromTart.HandleClampGap(tartInstr, geom as IDmaClamp);
                }


                // Every id pushed above is waited on except GAP_START_MODE and SS_GEO_MASS_G, and
                // the geometry command is sent only after these waits.
                tart.WaitTx(TocDef.GAP_GEOMETRY_TYPE);
                tart.WaitTx(TocDef.GAP_GEOMETRY_DIMS);
                tart.WaitTx(TocDef.GAP_THERMAL_EXP_COEF);
                tart.WaitTx(TocDef.GAP_SET_TEMP_C);

                tart.WaitTx(TocDef.GAP_COMPLIANCE_BC_MPN);
                tart.WaitTx(TocDef.GAP_COMPLIANCE2_BC_MPN);
                tart.WaitTx(TocDef.GAP_MOI_BC_G);
                tart.WaitTx(TocDef.GAP_UPPER_HEAD_LOW_MOI_BC_GM2);
                tart.SetCmdOpRemote(OpId.AG2_GEOMETRY);
            }
        }

        public static void FromTart(IGeometry geometryToCopy, ISuperTartDB tart, InstrumentType instrumentType)
        {
            // Values are read from the GF_ ids rather than the GAP_ ids that ToTart writes. The
            // instrumentType argument, not a live instrument, picks the branch.
            RheologyGeometry rgeom = geometryToCopy as RheologyGeometry;
            CheckParameter.ForNull(rgeom, null);
            ITartGeometry geometry = geometryToCopy as ITartGeometry;
            CheckParameter.ForNull(geometry, null);
            // The as-cast gives null when the stored object is not a Single[], and that same array
            // reference is later passed to geomGapFromTart.
            Single[] ss = tart.GetObject(TocDef.GF_GEOMETRY_DIMS) as Single[];
            geometry.FromArray(ss);
            // A stored 0.02 divided by 0.001 gives back 20.
            rgeom.GapTemperatureCompensation = tart.TartDic[TocDef.GF_THERMAL_EXP_COEF].GetDouble() / 0.001;
            rgeom.PoissonsRatio = tart.TartDic[TocDef.GF_POISSON_RATIO].GetDouble();
            if (instrumentType == InstrumentType.RSAG2)
            {
                // As an example, 0.0981 divided by 9.80665e-05 gives about 1000.
                rgeom.Compliance = tart.TartDic[TocDef.GF_COMPLIANCE_BC_MPN].GetDouble() / 9.80665e-05;
                rgeom.LowerCompliance = tart.TartDic[TocDef.GF_COMPLIANCE2_BC_MPN].GetDouble() / 9.80665e-05;
                rgeom.Inertia = tart.TartDic[TocDef.GF_MOI_BC_G].GetDouble() * 1e-07;

                // Mass falls back to 0 when SS_GEO_MASS_G is not defined. It is assigned only for
                // the three listed DMA types or the type whose value equals geomGapId, and all
                // other types keep their current mass.
                var mass = tart.HasTocDef(TocDef.SS_GEO_MASS_G) ? tart.TartDic[TocDef.SS_GEO_MASS_G].GetDouble() / 1000.0 : 0;
                if (rgeom.Type == GeometryType.DMAFilmTension ||
                    rgeom.Type == GeometryType.DMAFiberTension ||
                    rgeom.Type == GeometryType.DMASingleCantilever ||
                    rgeom.Type == (GeometryType)geomGapId)
                    rgeom.Mass = mass;

            }
            else if (instrumentType == InstrumentType.Trios || instrumentType == InstrumentType.UserDefined)
            {
                // UserDefined shares the Trios read mapping: compliances are stored unscaled and
                // both masses are divided by 1000, so 0.1 becomes 0.0001.
                rgeom.ScalarPool[UpperLinearComplianceDefinition.ScalarId].SetNumericValue(tart.TartDic[TocDef.GF_COMPLIANCE_BC_MPN].GetDouble());
                rgeom.ScalarPool[LowerLinearComplianceDefinition.ScalarId].SetNumericValue(tart.TartDic[TocDef.GF_COMPLIANCE2_BC_MPN].GetDouble());

                rgeom.Mass = tart.TartDic[TocDef.GF_MOI_BC_G].GetDouble() / 1000.0;
                rgeom.ScalarPool[LowerMassDefinition.ScalarId].SetNumericValue(tart.TartDic[TocDef.GF_UPPER_HEAD_LOW_MOI_BC_GM2].GetDouble() / 1000.0);
            }
            // This reuses the dims array read above to restore Gap and BackoffDistance from the
            // gap slots.
            geomGapFromTart(rgeom, ss);
        }

        private static void geomGapToTart(ITartInstrument tartInstr, IGeometry geom, Single[] gf)
        {
            // All three slots default to gapNaN. They get real values only for a RheologyGeometry
            // whose GapCheckType is not None, each multiplied by 1000, so a gap of 0.5 is sent as
            // 500.
            Single gap = gapNaN, loadingGap = gapNaN, trimGap = gapNaN;
            RheologyGeometry rGeom = geom as RheologyGeometry;

            if (rGeom != null)
            {
                if (rGeom.GapCheckType != CalroVex.CommonComponents.RheologyGeneral.Geometries.GapCheckType.None)
                {
                    trimGap = (Single)(tartInstr.StageControl.TrimGapOffset * 1000);
                    gap = (Single)(rGeom.Gap * 1000);
                    loadingGap = (Single)(rGeom.BackoffDistance * 1000);
                }                
            }
            gf[geomGapId] = gap;
            gf[loadingGapId] = loadingGap;
            gf[trimGapId] = trimGap;

            // Closure is set whatever the gap check type is and whether or not the cast succeeded.
            tartInstr.StageControl.SetInstrumentClosure(geom);
        }
        private static void geomGapFromTart(RheologyGeometry rgeom, Single[] gf)
        {

            // This reverses geomGapToTart, so 500 comes back as 0.5. Both assignments test the
            // geometry gap slot, and when it holds gapNaN both Gap and BackoffDistance become 0.
            // The trim gap slot is not read back.
            if (rgeom != null)
            {
                if (rgeom.GapCheckType != CalroVex.CommonComponents.RheologyGeneral.Geometries.GapCheckType.None)
                {
                    rgeom.Gap = gf[geomGapId] != gapNaN ? gf[geomGapId] * 0.001 : 0;
                    rgeom.BackoffDistance = gf[geomGapId] != gapNaN ? gf[loadingGapId] * 0.001 : 0;
                }
            }
        }
        /// <summary>
        ///  For clamps: Dielectric Constant = Gap / Area 
        ///  NaN if the area is zero or the gap is not positive.
        /// </summary>
        public static Double CalculateDielectricConstant(Double area, Double gap)
        {
            // For example, area 2 and gap 0.5 give 0.25, while a gap of 0 or below gives NaN.
            return (RheologyGeometry.ValueZero(area) ||
                    !RheologyGeometry.ValueGreaterThan(gap, 0))
                ? Double.NaN
                : gap / area;
        }

        #region RSAToolGeometry utilities

        public static String GetRectangleText(RheologyGeometry geometry)
        {
            // CompressionFixture and ShearSandwich share a label. Any geometry not matched here
            // gets the unknown-type resource text, and GetCylindricalText follows the same
            // pattern.
            if (geometry is CompressionFixture || geometry is ShearSandwich)
                return Properties.Resources.PlateRadioButtonText;
            if (geometry is TorsionFixture)
                return Properties.Resources.RectangleRadioButtonText;
            if (geometry is TensionFixture)
                return Properties.Resources.FilmRadioButtonText;
            return Properties.Resources.ProcFacExceptionType_Unknown;
        }

        public static String GetCylindricalText(RheologyGeometry geometry)
        {
            if (geometry is CompressionFixture || geometry is ShearSandwich)
                return Properties.Resources.DiscRadioButtonText;
            if (geometry is TorsionFixture)
                return Properties.Resources.RodRadioButtonText;
            if (geometry is TensionFixture)
                return Properties.Resources.FiberRadioButtonText;
            return Properties.Resources.ProcFacExceptionType_Unknown;
        }

        /// <summary>
        /// Ensures that geometry has the expected RSA-related scalars.
        /// </summary>
        /// <param name="geometry"></param>
        public static void AddRSAGeometryScalars(RheologyGeometry geometry)
        {
            // Both compliances default to 0 and lower mass to 0.0001. Values already present are
            // left unchanged.
            AddFactorScalarIfNotPresent(geometry, UpperLinearComplianceDefinition.ScalarId, 0.0);
            AddFactorScalarIfNotPresent(geometry, LowerLinearComplianceDefinition.ScalarId, 0.0);
            AddFactorScalarIfNotPresent(geometry, LowerMassDefinition.ScalarId, 0.0001);

        }

        /// <summary>
        /// Adds a specific RSA value if needed.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="scalarId"></param>
        /// <param name="value"></param>
        private static void AddFactorScalarIfNotPresent(RheologyGeometry geometry, Guid scalarId, Double value)
        {
            // This checks and writes FactorsBucket, whereas the getters below read the same ids
            // from ScalarPool.
            if (!geometry.FactorsBucket.Contains(scalarId))
                geometry.FactorsBucket[scalarId].SetNumericValue(value);
        }

        public static Double GetUpperLinearCompliance(RheologyGeometry geometry)
        {
            // ToTart reads these getters for Trios, and FromTart writes the same ScalarPool
            // entries back.
            return geometry.ScalarPool[UpperLinearComplianceDefinition.ScalarId].GetDouble();
        }

        public static Double GetLowerLinearCompliance(RheologyGeometry geometry)
        {
            return geometry.ScalarPool[LowerLinearComplianceDefinition.ScalarId].GetDouble();
        }

        public static Double GetLowerMass(RheologyGeometry geometry)
        {
            return geometry.ScalarPool[LowerMassDefinition.ScalarId].GetDouble();
        }

        /// <summary>
        /// Returns true if the passed scalarId represents any one of the RSA specific values or standard Mass.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static Boolean IsRSAValueEditable(Guid id)
        {
            return
                id == UpperLinearComplianceDefinition.ScalarId
                || id == LowerLinearComplianceDefinition.ScalarId
                || id == LowerMassDefinition.ScalarId
                || id == RheologyGeometry.MassDefinition.ScalarId;
        }

        /// <summary>
        /// Sets the standard RSA show flags.
        /// </summary>
        /// <param name="geometry"></param>
        /// <param name="showSampleDensity"></param>
        /// <param name="showPoissonsRatio"></param>
        public static void SetRSAShowDefaults(RheologyGeometry geometry, Boolean showSampleDensity, Boolean showPoissonsRatio)
        {
            // Linear constants, thermal compensation mode and mass are shown, rotational constants
            // and inertia are hidden, and the caller decides the density and Poisson's ratio
            // flags.
            geometry.ShowLinearConstants = true;
            geometry.ShowRotationalConstants = false;
            geometry.ShowGeometryThermalCompMode = true;
            geometry.ShowInertia = false;
            geometry.ShowMass = true;
            geometry.ShowSampleDensity = showSampleDensity;
            geometry.ShowPoissonsRatio = showPoissonsRatio;
        }

        public static void SetTartDefaults(RheologyGeometry geom)
        {
            // With compensation at zero, ToTart and PushToolExpansion send a zero expansion
            // coefficient.
            geom.GapTemperatureCompensation = 0.0;
        }

        /// <summary>
        /// Get type from instrument.
        /// If type cannot be determined, assume Rsa3. This probably indicates
        /// improper geometry setup.
        /// </summary>
        /// <param name="app"></param>
        /// <returns></returns>
        public static InstrumentType GetInstrumentType(IMainApp app)
        {
            // Apps that do not implement IHasInstrument get RSAG2 as the fallback.
            if (app is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)
                return (app as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument.InstrumentType;

            else return InstrumentType.RSAG2;
        }

        public static Boolean CalcKsKtLocal(IGeometry geom, ITartInstrument tartInstr)
        {
            ISuperTartDB tart = tartInstr.SuperTart;

            RheologyGeometry rgeom = geom as RheologyGeometry;

            ITartGeometry geometry = geom as ITartGeometry;
            CheckParameter.ForNull(geometry, null);
            Int32 id = (Int32)rgeom.Type;
            Int32 qty = tart.GetObjQty(TocDef.GAP_GEOMETRY_DIMS);
            Single[] dims = new Single[qty];
            geometry.ToArray(dims);
            Single k = (Single)rgeom.PoissonsRatio;
            if (rgeom is DMAClampGeometry)
                id = (Int32)DMAClampHelpers.GetDMAClampType(rgeom as DMAClampGeometry);

            return true;
        }

        public static Boolean IsOspDMA(IGeometry geom)
        {
            // The result is the HasOrientationAngle result for a RheologyGeometry and false
            // otherwise.
            Boolean valret = false;
            RheologyGeometry rgeom = geom as RheologyGeometry;
            if (rgeom != null)
            {
                var kss = rgeom.StrainConstant;
                var ksd = rgeom.StressConstant;

                var ssl = rgeom.LinearStrainConstant;
                var sdl = rgeom.LinearStressConstant;
                valret = HasOrientationAngle(geom);
            }
            return valret;
        }

        public static bool HasOrientationAngle(IGeometry geom)
        {
            // This is true only for RSAG2 geometries whose MiscellaneousBucket holds the show flag
            // set to true and whose FactorsBucket contains the angle id. The flag's presence is
            // checked before GetBool is called.
            bool valret = false;
            RheologyGeometry rgeom = geom as RheologyGeometry;
            if (rgeom != null)
            {
                if (rgeom.InstrumentType == InstrumentType.RSAG2)
                    if (rgeom.MiscellaneousBucket.Contains(RheologyScalarIds.ShowGeometryOrientationAngle))
                        if (rgeom.MiscellaneousBucket[RheologyScalarIds.ShowGeometryOrientationAngle].GetBool() &&
                            rgeom.FactorsBucket.Contains(RheologyScalarIds.GeometryOrientationAngle))
                            valret = true;

            }
            return valret;
        }

        public static double OrientationAngle(IGeometry geom)
        {
            // The result is 0.0 unless HasOrientationAngle holds, and that check ensures the angle
            // id is in FactorsBucket before it is read.
            double valret = 0.0;
            if (HasOrientationAngle(geom))
                valret = (geom as RheologyGeometry).FactorsBucket[RheologyScalarIds.GeometryOrientationAngle].GetDouble();

            return valret;
        }
        #endregion RSAToolGeometry utilities
    }
}
