/*
 * Moves geometry settings between a RheologyGeometry and the instrument's tart database, and
 * offers small helpers for the geometry's extra scalars, UI text and orientation angle. ToTart
 * writes the type, a parameter array with gap slots patched in by geomGapToTart, thermal
 * expansion, and instrument-specific compliance, inertia and mass values. It queues each push
 * first and only then waits on the transfers, and it finishes with a remote command. FromTart runs
 * the reverse path: it reads the parameter array, undoes the same unit scaling and restores the
 * gaps through geomGapFromTart. Values are scaled on the way out and divided by the same factors
 * on the way back.
 */
namespace CalroVex.CommonComponents.InstrumentAresG3.Geometries {
    public static class GeometryAresG3Helper {
        /// <summary>
        /// Indexes of the four gap slots in the tart parameter array. geomGapToTart writes all of
        /// them, so the array must hold at least 16 entries or the writes throw
        /// IndexOutOfRangeException.
        /// </summary>
        private const int alignmentGapId = 12;
        private const int trimGapId = 13;
        private const int geomGapId = 14;
        private const int loadingGapId = 15;
        /// <summary>
        /// Marker for a gap slot with no value. It is written when gap checking is off and turned
        /// back into 0.0 on read.
        /// </summary>
        private const float gapNaN = -999f;
        /// <summary>
        /// Sends only the thermal expansion values and the thermal compensation mode, without the
        /// rest of the geometry. Expansion is GapTemperatureCompensation * 0.001, so 5 is sent as
        /// 0.005f, and the second expansion object is cleared to 0. Both pushes are queued before
        /// either WaitTx, so the transfers overlap. The method returns true on every path. rheoGeom
        /// is not checked for null, so a geometry that is not a RheologyGeometry throws here.
        /// </summary>
        public static bool PushToolExpansion(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom, ITartInstrument tartInstr) {
            CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB tart = tartInstr.SuperTart;
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rheoGeom = geom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            double expansion = rheoGeom.GapTemperatureCompensation * 0.001;
            ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2678, (float)expansion);
            ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2678);
            ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2679, 0f);
            ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2679);
            ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2678);
            ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2679);
            // The mode picks the stage command: 1 sends command 33 and any other value sends 34.
            // It is then stored at index 0 of object 2662. All of this happens only when the tart
            // defines that object.
            int thermalCompMode = rheoGeom.GeometryThermalCompMode;
            if (((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).HasTocDef((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2662)) {
                tartInstr.StageControl.DoCmd(thermalCompMode == 1 ? (CalroVex.CommonComponents.RheologyGeneral.StageCommand)33 : (CalroVex.CommonComponents.RheologyGeneral.StageCommand)34, true);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2662, 0, thermalCompMode);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2662, 0);
            }
            return true;
        }
        /// <summary>
        /// Copies the whole geometry into the tart. Both casts must succeed, or
        /// CheckParameter.ForNull rejects the argument before any write.
        /// </summary>
        public static void ToTart(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geometryToCopy, ITartInstrument tartInstr) {
            CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB tart = tartInstr.SuperTart;
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rheoGeom = geometryToCopy as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            CalroVex.CommonComponents.General.CheckParameter.ForNull(rheoGeom, null);
            ITartGeometry tartGeom = geometryToCopy as ITartGeometry;
            CalroVex.CommonComponents.General.CheckParameter.ForNull(tartGeom, null);
            // Locking on the geometry's Key keeps two copies of the same geometry from
            // interleaving their writes to the tart.
            lock (rheoGeom.Key) {
                int geometryType = (int)rheoGeom.Type;
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2660, geometryType);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2660);
                // The array length comes from the tart's own count for the parameter object, not
                // from the geometry. ToArray then fills what it can into an array of that size.
                int paramCount = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).GetObjQty((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2661);
                float[] parameters = new float[paramCount];
                tartGeom.ToArray(parameters);
                // The gap slots are overwritten after ToArray and before the array is pushed. This
                // order makes the gap values win over whatever ToArray put there.
                geomGapToTart(tartInstr, rheoGeom, parameters);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2670, (int)tartGeom.GapStartMode);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2670);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2661, parameters);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2661);
                // The same 0.001 scaling as PushToolExpansion, with the second expansion object
                // cleared to zero.
                double expansion = rheoGeom.GapTemperatureCompensation * 0.001;
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2678, (float)expansion);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2678);
                expansion = 0d;
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2679, (float)expansion);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2679);
                // ARES types send compliances scaled by 9.80665E-05 and inertia scaled by 1e7. For
                // example, a compliance of 2 becomes about 1.96e-4f and an inertia of 3e-6 becomes
                // 30f. The matching divisions in FromTart bring the values back.
                if (CalroVex.Rheology.ARES.Common.InstrumentAres.TartInstrumentHelper.IsAresInstrumentType(((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument)tartInstr).InstrumentType)) {
                    // The lower compliance follows the same rule.
                    double compliance = rheoGeom.Compliance * 9.80665E-05;
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2674, (float)compliance);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2674);
                    compliance = rheoGeom.LowerCompliance * 9.80665E-05;
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2675, (float)compliance);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2675);
                    // The second inertia object is always sent as zero.
                    double inertia = rheoGeom.Inertia * 10000000.0;
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2676, (float)inertia);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2676);
                    inertia = 0d;
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2677, (float)inertia);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2677);
                    // Mass is sent in thousandths, for example 0.05 becomes 50f, and only when the
                    // tart defines object 5263.
                    if (((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).HasTocDef((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)5263)) {
                        double mass = rheoGeom.Mass * 1000.0;
                        ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)5263, (float)mass);
                        ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)5263);
                    }
                } else if (((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument)tartInstr).InstrumentType == (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType)9 || ((CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IInstrument)tartInstr).InstrumentType == (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType)10) {
                    double compliance = GetUpperLinearCompliance(rheoGeom);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2674, (float)compliance);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2674);
                    compliance = GetLowerLinearCompliance(rheoGeom);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2675, (float)compliance);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2675);
                    double mass = rheoGeom.Mass * 1000.0;
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2676, (float)mass);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2676);
                    mass = GetLowerMass(rheoGeom) * 1000.0;
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2677, (float)mass);
                    ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).PushObjectToServer((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2677);
                }
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2660);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2661);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2678);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2679);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2674);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2675);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2676);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).WaitTx((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2677);
                ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).SetCmdOpRemote((CalroVex.ISLCode.BaseOp.OpId)148);
            }
        }
        /// <summary>
        /// Fills the geometry from the tart, undoing ToTart's scaling. The parameter array is read
        /// first so that FromArray and the later gap restore see the same data. The expansion value
        /// is divided by 0.001, so 0.005 becomes 5.
        /// </summary>
        public static void FromTart(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geometryToCopy, CalroVex.Rheology.ARES.TartDBWrapperG3.ISuperTartDB tart, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType instrumentType) {
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rheoGeom = geometryToCopy as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            CalroVex.CommonComponents.General.CheckParameter.ForNull(rheoGeom, null);
            ITartGeometry tartGeom = geometryToCopy as ITartGeometry;
            CalroVex.CommonComponents.General.CheckParameter.ForNull(tartGeom, null);
            float[] parameters = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).GetObject((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2611) as float[];
            tartGeom.FromArray(parameters);
            rheoGeom.GapTemperatureCompensation = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2628].GetDouble() / 0.001;
            // Poisson's ratio is copied with no scaling.
            rheoGeom.PoissonsRatio = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2623].GetDouble();
            // For ARES types, compliances are divided by 9.80665E-05, inertia is multiplied by
            // 1e-7, and mass is divided by 1000. Mass falls back to 0.0 when object 5263 is
            // missing.
            if (CalroVex.Rheology.ARES.Common.InstrumentAres.TartInstrumentHelper.IsAresInstrumentType(instrumentType)) {
                rheoGeom.Compliance = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2624].GetDouble() / 9.80665E-05;
                rheoGeom.LowerCompliance = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2625].GetDouble() / 9.80665E-05;
                rheoGeom.Inertia = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2626].GetDouble() * 1E-07;
                double mass = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).HasTocDef((CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)5263) ? ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)5263].GetDouble() / 1000.0 : 0.0;
                // The condition holds exactly when Type is 35, 36, 37 or 14. Mass is written only
                // for those four geometry types and is left unchanged for all others.
                if (!(rheoGeom.Type != (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType)35 && rheoGeom.Type != (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType)36 && rheoGeom.Type != (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType)37) || rheoGeom.Type == (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryType)14)
                    rheoGeom.Mass = mass;
            } else if (instrumentType == (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType)9 || instrumentType == (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType)10) {
                ((CalroVex.CommonComponents.General.SuperValue)rheoGeom.ScalarPool[UpperLinearComplianceDefinition.ScalarId]).SetNumericValue(((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2624].GetDouble());
                ((CalroVex.CommonComponents.General.SuperValue)rheoGeom.ScalarPool[LowerLinearComplianceDefinition.ScalarId]).SetNumericValue(((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2625].GetDouble());
                rheoGeom.Mass = ((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2626].GetDouble() / 1000.0;
                ((CalroVex.CommonComponents.General.SuperValue)rheoGeom.ScalarPool[LowerMassDefinition.ScalarId]).SetNumericValue(((CalroVex.Rheology.ARES.TartDBWrapperG3.ITartWrap)tart).TartDic[(CalroVex.Rheology.ARES.TartDBWrapperG3.TocDef)2627].GetDouble() / 1000.0);
            }
            // Gap restore runs last, so its Gap and BackoffDistance values replace anything
            // FromArray set for them.
            geomGapFromTart(rheoGeom, parameters);
        }
        /// <summary>
        /// Fills the four gap slots of gf. Every slot starts as the gapNaN marker. Real values are
        /// used only when the geometry is a RheologyGeometry with GapCheckType other than 0. In
        /// that case trim offset, gap and backoff are multiplied by 1000, so a gap of 0.0015
        /// becomes 1.5f.
        /// </summary>
        private static void geomGapToTart(ITartInstrument tartInstr, CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom, float[] gf) {
            float geomGap = gapNaN;
            float loadingGap = gapNaN;
            float trimGap = gapNaN;
            float alignmentGap = gapNaN;
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rheoGeom = geom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            if (rheoGeom != null) {
                if ((int)rheoGeom.GapCheckType != 0) {
                    trimGap = (float)(tartInstr.StageControl.TrimGapOffset * 1000.0);
                    geomGap = (float)(rheoGeom.Gap * 1000.0);
                    loadingGap = (float)(rheoGeom.BackoffDistance * 1000.0);
                    // The alignment slot holds the orientation angle unscaled, and only when
                    // HasOrientationAngle allows it. Otherwise the marker stays.
                    if (HasOrientationAngle(geom))
                        alignmentGap = (float)OrientationAngle(geom);
                }
            }
            gf[geomGapId] = geomGap;
            gf[loadingGapId] = loadingGap;
            gf[trimGapId] = trimGap;
            gf[alignmentGapId] = alignmentGap;
            // Instrument closure is set on every call, including when all slots hold the marker.
            tartInstr.StageControl.SetInstrumentClosure(geom);
        }
        /// <summary>
        /// Restores only the geometry gap and backoff distance. The trim and alignment slots are
        /// ignored on read. A slot holding the marker becomes 0.0, and any other value is
        /// multiplied by 0.001, so 1.5f becomes 0.0015. Nothing is changed when gap checking is off
        /// or rgeom is null.
        /// </summary>
        private static void geomGapFromTart(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rgeom, float[] gf) {
            if (rgeom != null) {
                if ((int)rgeom.GapCheckType != 0) {
                    rgeom.Gap = gf[geomGapId] != gapNaN ? gf[geomGapId] * 0.001 : 0.0;
                    rgeom.BackoffDistance = gf[loadingGapId] != gapNaN ? gf[loadingGapId] * 0.001 : 0.0;
                }
            }
        }
        /// <summary>
        /// Returns NaN when area counts as zero or gap is not greater than zero, and gap / area
        /// otherwise. For example, area 2 and gap 4 give 2.0, while area 2 and gap 0 give NaN.
        /// </summary>
        public static double CalculateDielectricConstant(double area, double gap) {
            return !(!CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry.ValueZero(area) && CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry.ValueGreaterThan(gap, 0.0)) ? double.NaN : gap / area;
        }
        /// <summary>
        /// Picks the label text for the rectangular shape option from the fixture class.
        /// Compression and shear sandwich fixtures share the plate text. Any other geometry gets
        /// the unknown-type text.
        /// </summary>
        public static string GetRectangleText(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry) {
            if (geometry is CompressionFixture || geometry is ShearSandwich)
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.PlateRadioButtonText;
            else if (geometry is TorsionFixture)
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.RectangleRadioButtonText;
            else if (geometry is TensionFixture)
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.FilmRadioButtonText;
            else
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.ProcFacExceptionType_Unknown;
        }
        /// <summary>
        /// Cylindrical counterpart of GetRectangleText, using the same fixture checks in the same
        /// order with the disc, rod and fiber texts.
        /// </summary>
        public static string GetCylindricalText(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry) {
            if (geometry is CompressionFixture || geometry is ShearSandwich)
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.DiscRadioButtonText;
            else if (geometry is TorsionFixture)
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.RodRadioButtonText;
            else if (geometry is TensionFixture)
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.FiberRadioButtonText;
            else
                return CalroVex.Rheology.ARES.InstrumentAresG3.Properties.Resources.ProcFacExceptionType_Unknown;
        }
        /// <summary>
        /// Adds the three extra scalars that the linear compliance and lower mass paths read. The
        /// compliances default to 0.0 and the lower mass defaults to 0.0001. Calling it again does
        /// not overwrite values already present.
        /// </summary>
        public static void AddRSAGeometryScalars(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry) {
            AddFactorScalarIfNotPresent(geometry, UpperLinearComplianceDefinition.ScalarId, 0.0);
            AddFactorScalarIfNotPresent(geometry, LowerLinearComplianceDefinition.ScalarId, 0.0);
            AddFactorScalarIfNotPresent(geometry, LowerMassDefinition.ScalarId, 0.0001);
        }
        /// <summary>
        /// The value is written only when the id is absent, so user-edited or loaded values survive
        /// repeated calls.
        /// </summary>
        private static void AddFactorScalarIfNotPresent(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry, System.Guid scalarId, double value) {
            if (!geometry.FactorsBucket.Contains(scalarId))
                ((CalroVex.CommonComponents.General.SuperValue)geometry.FactorsBucket[scalarId]).SetNumericValue(value);
        }
        /// <summary>
        /// Reads from ScalarPool, not FactorsBucket. The ToTart branch for instrument types 9 and
        /// 10 depends on this value being available there.
        /// </summary>
        public static double GetUpperLinearCompliance(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry) {
            return ((CalroVex.CommonComponents.General.SuperValue)geometry.ScalarPool[UpperLinearComplianceDefinition.ScalarId]).GetDouble();
        }
        public static double GetLowerLinearCompliance(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry) {
            return ((CalroVex.CommonComponents.General.SuperValue)geometry.ScalarPool[LowerLinearComplianceDefinition.ScalarId]).GetDouble();
        }
        public static double GetLowerMass(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry) {
            return ((CalroVex.CommonComponents.General.SuperValue)geometry.ScalarPool[LowerMassDefinition.ScalarId]).GetDouble();
        }
        /// <summary>
        /// True for the three extra scalar ids and for the general mass scalar id. Every other id
        /// returns false.
        /// </summary>
        public static bool IsRSAValueEditable(System.Guid id) {
            return !(!(id == UpperLinearComplianceDefinition.ScalarId) && !(id == LowerLinearComplianceDefinition.ScalarId) && !(id == LowerMassDefinition.ScalarId)) || id == CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry.MassDefinition.ScalarId;
        }
        /// <summary>
        /// Shows the linear constants, thermal mode and mass, and hides the rotational constants
        /// and inertia. Density and Poisson's ratio visibility comes from the caller.
        /// </summary>
        public static void SetRSAShowDefaults(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geometry, bool showSampleDensity, bool showPoissonsRatio) {
          geometry.ShowLinearConstants = true;
          geometry.ShowRotationalConstants = false;
          geometry.ShowGeometryThermalCompMode = true;
          geometry.ShowInertia = false;
          geometry.ShowMass = true;
          geometry.ShowSampleDensity = showSampleDensity;
          geometry.ShowPoissonsRatio = showPoissonsRatio;
        }
        public static void SetTartDefaults(CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry geom) {
        }
        /// <summary>
        /// Falls back to instrument type 1052 when the app does not expose an instrument.
        /// </summary>
        public static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType GetInstrumentType(CalroVex.Utils.IMainApp app) {
            if (app is CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument)
                return (app as CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IHasInstrument).Instrument.InstrumentType;
            else
                return (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.InstrumentType)1052;
        }
        /// <summary>
        /// Returns the same result as HasOrientationAngle for any input, including false for null
        /// or non-RheologyGeometry values.
        /// </summary>
        public static bool IsOspDMA(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom) {
            bool result = false;
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rheoGeom = geom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            if (rheoGeom != null)
                result = HasOrientationAngle(geom);
            return result;
        }
        /// <summary>
        /// An angle is usable only when all four conditions hold. The geometry is a
        /// RheologyGeometry of an ARES instrument type, its miscellaneous bucket holds the
        /// show-angle flag, that flag is true, and the factors bucket holds the angle itself.
        /// </summary>
        public static bool HasOrientationAngle(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom) {
            bool result = false;
            CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry rheoGeom = geom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry;
            if (rheoGeom != null) {
                if (CalroVex.Rheology.ARES.Common.InstrumentAres.TartInstrumentHelper.IsAresInstrumentType(rheoGeom.InstrumentType)) {
                    if (rheoGeom.MiscellaneousBucket.Contains(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ShowGeometryOrientationAngle)) {
                        if (((CalroVex.CommonComponents.General.SuperValue)rheoGeom.MiscellaneousBucket[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.ShowGeometryOrientationAngle]).GetBool()) {
                            if (rheoGeom.FactorsBucket.Contains(CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.GeometryOrientationAngle))
                                result = true;
                        }
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Returns 0.0 whenever HasOrientationAngle is false, so callers cannot tell a missing
        /// angle from an angle of zero.
        /// </summary>
        public static double OrientationAngle(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom) {
            double angle = 0.0;
            if (HasOrientationAngle(geom))
                angle = ((CalroVex.CommonComponents.General.SuperValue)(geom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry).FactorsBucket[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.GeometryOrientationAngle]).GetDouble();
            return angle;
        }
        /// <summary>
        /// Does nothing for null or when no angle is available, so the scalar is never created
        /// here. The value goes through SetValue rather than SetNumericValue.
        /// </summary>
        public static void SetOrientationAngle(CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.IGeometry geom, double angle) {
            if (geom != null) {
                if (HasOrientationAngle(geom)) {
                    ((CalroVex.CommonComponents.General.SuperValue)(geom as CalroVex.CommonComponents.RheologyGeneral.Geometries.RheologyGeometry).FactorsBucket[CalroVex.CommonComponents.RheologyGeneral.RheologyScalarIds.GeometryOrientationAngle]).SetValue(angle);
                }
            }
        }
        /// <summary>
        /// Definitions of the three extra scalars. All three are built with the same numeric
        /// arguments and differ only in the TartScalarIds id. Their ScalarId is the key used by the
        /// getters, FromTart, AddRSAGeometryScalars and IsRSAValueEditable.
        /// </summary>
        public static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition UpperLinearComplianceDefinition = new CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition(CalroVex.CommonComponents.InstrumentAres.TartScalarIds.LinearUpperCompliance, 0.0, double.MaxValue, 0.0, (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord.LimitsFlags)0);
        public static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition LowerLinearComplianceDefinition = new CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition(CalroVex.CommonComponents.InstrumentAres.TartScalarIds.LinearLowerCompliance, 0.0, double.MaxValue, 0.0, (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord.LimitsFlags)0);
        public static CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition LowerMassDefinition = new CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.GeometryParameterDefinition(CalroVex.CommonComponents.InstrumentAres.TartScalarIds.LowerGeometryMass, 0.0, double.MaxValue, 0.0, (CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.LimitsRecord.LimitsFlags)0);
    }
}
