namespace CalroVex.ThermalResources.Properties {
    using System;
    
    
    public partial class thermalString {
        
        /// <summary>
        ///   Looks up a localized string similar to CTL: Method Error: Strain limit trip ({0}, {1}, {2}).
        /// </summary>
        public static string TAI_COM_STR_ERR_264_MTH_STRAIN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_264_MTH_STRAIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CTL: Method Error: Displacement limit trip ({0}, {1}, {2}).
        /// </summary>
        public static string TAI_COM_STR_ERR_265_MTH_DISP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_265_MTH_DISP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CTL: Method Error: Force limit trip ({0}, {1}, {2}).
        /// </summary>
        public static string TAI_COM_STR_ERR_266_MTH_FORCE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_266_MTH_FORCE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CTL: Method Error: Iso Strain limit trip ({0}, {1}, {2}).
        /// </summary>
        public static string TAI_COM_STR_ERR_267_MTH_ISOSTRAIN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_267_MTH_ISOSTRAIN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CTL: furnace must be calibrated for this clamp before starting this method.
        /// </summary>
        public static string TAI_COM_STR_ERR_268_CAL_FURN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_268_CAL_FURN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Drive board failure.
        /// </summary>
        public static string TAI_COM_STR_ERR_270_DRIVE_BOARD_FAIL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_270_DRIVE_BOARD_FAIL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Furnace Open! Limits ignored.
        /// </summary>
        public static string TAI_COM_STR_ERR_271_FURN_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_271_FURN_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Low Air Pressure! Force and Strain limits ignored. Purge clamp and then Put back to raised (Z+4.5mm) position.
        /// </summary>
        public static string TAI_COM_STR_ERR_272_AIR_PRESS_LOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_272_AIR_PRESS_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Low Air Pressure! Run cancelled.
        /// </summary>
        public static string TAI_COM_STR_ERR_273_AIR_PRESS_LOW_TERM {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_273_AIR_PRESS_LOW_TERM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Positions lost, no longer calibrated. Position instrument within your requirements and recalibrate, so you can run methods.
        /// </summary>
        public static string TAI_COM_STR_ERR_274_POS_CAL_LOST {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_274_POS_CAL_LOST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Gas cylinder too full! Run cancelled.
        /// </summary>
        public static string TAI_COM_STR_ERR_275_GCA_TOO_FULL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_275_GCA_TOO_FULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Gas cylinder is full! Run terminated.
        /// </summary>
        public static string TAI_COM_STR_ERR_276_GCA_FULL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_276_GCA_FULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - High Pressure! Pressure relief valve has operated. Run cancelled.
        /// </summary>
        public static string TAI_COM_STR_ERR_277_GCA_HP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_277_GCA_HP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Failed Temperature Sensor! Controller has shut down.
        /// </summary>
        public static string TAI_COM_STR_ERR_278_FURN_SENSOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_278_FURN_SENSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Gas Tank Empty! Run Terminated.
        /// </summary>
        public static string TAI_COM_STR_ERR_279_GCA_TANK_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_279_GCA_TANK_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Bulk Tank Empty! Run Terminated.
        /// </summary>
        public static string TAI_COM_STR_ERR_280_GCA_BULK_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_280_GCA_BULK_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Failed Gas Level Sensor! Run Terminated.
        /// </summary>
        public static string TAI_COM_STR_ERR_281_GCA_LEVEL_SENSOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_281_GCA_LEVEL_SENSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Measurement to the left of 0! Run Terminated.
        /// </summary>
        public static string TAI_COM_STR_ERR_283_FURN_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_283_FURN_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Bad Geometry - Normal Stress mode not programmed for current geometry and will be coerced to Normal Force.
        /// </summary>
        public static string TAI_COM_STR_ERR_284_MTH_GEOM {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_284_MTH_GEOM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Adjust slide limits. Approaching slide end.
        /// </summary>
        public static string TAI_COM_STR_ERR_285_SLIDE_END {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_285_SLIDE_END", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Temperature too high, lower fluid valve is cooling and fluid is present.
        /// </summary>
        public static string TAI_COM_STR_ERR_286_FLUID_CANNOT_CLOSE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_286_FLUID_CANNOT_CLOSE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Rotational stress calculation invalid for current geometry and clamp.
        /// </summary>
        public static string TAI_COM_STR_ERR_287_STRESS_GEOM_BAD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_287_STRESS_GEOM_BAD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Oscillation measurement on non set torque or stress value.
        /// </summary>
        public static string TAI_COM_STR_ERR_288_ZERO_OSC_AMPL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_288_ZERO_OSC_AMPL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Rotational stress calculation invalid for current geometry and clamp.
        /// </summary>
        public static string TAI_COM_STR_ERR_289_STRESS_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_289_STRESS_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Normal stress calculation invalid for current geometry and clamp.
        /// </summary>
        public static string TAI_COM_STR_ERR_290_FORCE_EMPTY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_290_FORCE_EMPTY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Method ended, slide limit reached.
        /// </summary>
        public static string TAI_COM_STR_ERR_291_RAMP_ENDED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_291_RAMP_ENDED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Slide did not reach user specified posit..
        /// </summary>
        public static string TAI_COM_STR_ERR_300_POS_NOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_300_POS_NOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Master board not connected, or is not ready for selected method start.
        /// </summary>
        public static string TAI_COM_STR_ERR_301_CLB_BAD_BOARDS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_301_CLB_BAD_BOARDS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Normal force limited to 5, 20, or 50N, operating at highest possible capacity..
        /// </summary>
        public static string TAI_COM_STR_ERR_308_CLOSE_BEST {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_308_CLOSE_BEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Load too large for stiffness measurement. Hit stop.
        /// </summary>
        public static string TAI_COM_STR_ERR_311_FORCE_LARGE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_311_FORCE_LARGE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Load too small for stiffness measurement (2 x minimum upscale). Hit stop.
        /// </summary>
        public static string TAI_COM_STR_ERR_312_FORCE_SMALL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_312_FORCE_SMALL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Travel too short for stiffness measurement. Mount larger clamps or extend slide.
        /// </summary>
        public static string TAI_COM_STR_ERR_313_TRAVEL_SHORT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_313_TRAVEL_SHORT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Move aborted because slide not moving.
        /// </summary>
        public static string TAI_COM_STR_ERR_314_SLIDE_STUCK {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_314_SLIDE_STUCK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Sample too stiff for current clamp, too much material or too longer travel needed.
        /// </summary>
        public static string TAI_COM_STR_ERR_315_TOO_STIFF {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_315_TOO_STIFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Sample too weak for current clamp. Stopping, for stiffness measurement.
        /// </summary>
        public static string TAI_COM_STR_ERR_316_TOO_WEAK {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_316_TOO_WEAK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Move aborted because slide would exceed software travel limit.
        /// </summary>
        public static string TAI_COM_STR_ERR_317_CLAMP_HIT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_317_CLAMP_HIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Negative step size, you need 2 or more data in first segment.
        /// </summary>
        public static string TAI_COM_STR_ERR_318_NEG_COMPLY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_318_NEG_COMPLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - No more main data run allowed for this test. New Result will overwrite data memory.
        /// </summary>
        public static string TAI_COM_STR_ERR_319_RUN_FULL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_319_RUN_FULL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Method does not challenge sample. Increase load/stress or extend slide travel.
        /// </summary>
        public static string TAI_COM_STR_ERR_320_BAD_DYN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_320_BAD_DYN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Wrong clamp for Normal Stress mode. Geometry will not be used for analysis.
        /// </summary>
        public static string TAI_COM_STR_ERR_321_WRONG_CLAMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_321_WRONG_CLAMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Slide position does not seem to match end of specified clamp.
        /// </summary>
        public static string TAI_COM_STR_ERR_322_BAD_POS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_322_BAD_POS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Warning - Slide position glitch detected.
        /// </summary>
        public static string TAI_COM_STR_ERR_323_POS_SPIKE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_323_POS_SPIKE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Air temperature too low, expected 20 to 40C.
        /// </summary>
        public static string TAI_COM_STR_ERR_324_AIR_COLD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_324_AIR_COLD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MON: Alarm - Sample geometry is less than minimum.
        /// </summary>
        public static string TAI_COM_STR_ERR_325_ZERO_SIZE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_325_ZERO_SIZE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Humidity Sensor Open.
        /// </summary>
        public static string TAI_COM_STR_ERR_350_DHA_OPEN_PRESS_SENSOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_350_DHA_OPEN_PRESS_SENSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Enclosure Overtemp, chamber overheating will occur.
        /// </summary>
        public static string TAI_COM_STR_ERR_351_DHA_ENCL_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_351_DHA_ENCL_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Host Comm Timeout.
        /// </summary>
        public static string TAI_COM_STR_ERR_352_DHA_HOST_COMM_TIMEOUT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_352_DHA_HOST_COMM_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma 24V Too Low.
        /// </summary>
        public static string TAI_COM_STR_ERR_353_DHA_LOW_24V {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_353_DHA_LOW_24V", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Needs to be Mass Flow Calibrated.
        /// </summary>
        public static string TAI_COM_STR_ERR_354_DHA_MF_NOT_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_354_DHA_MF_NOT_CAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Mass Flow Cal Struct EEPROM Write/Read Error.
        /// </summary>
        public static string TAI_COM_STR_ERR_355_DHA_MF_EEPROM_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_355_DHA_MF_EEPROM_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Mass Flow 100Pct point out of range - managed condition exists.
        /// </summary>
        public static string TAI_COM_STR_ERR_356_DHA_100MF_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_356_DHA_100MF_OOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Mass Flow 0Pct point out of range - managed condition exists.
        /// </summary>
        public static string TAI_COM_STR_ERR_357_DHA_0MF_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_357_DHA_0MF_OOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Pri Vs Sec Heaters Unbalanced at 100Pct at upper hum limit.
        /// </summary>
        public static string TAI_COM_STR_ERR_358_DHA_UNBAL_PRISEC_100 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_358_DHA_UNBAL_PRISEC_100", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Pri Vs Sec Heaters Unbalanced at 0Pct at lower hum limit.
        /// </summary>
        public static string TAI_COM_STR_ERR_359_DHA_UNBAL_PRISEC_0 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_359_DHA_UNBAL_PRISEC_0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Water Level Low.
        /// </summary>
        public static string TAI_COM_STR_ERR_360_DHA_SENSOR_WATER_LOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_360_DHA_SENSOR_WATER_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Water Bottle Error.
        /// </summary>
        public static string TAI_COM_STR_ERR_361_DHA_SENSOR_BOTTLE_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_361_DHA_SENSOR_BOTTLE_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat Peltier Overtemp.
        /// </summary>
        public static string TAI_COM_STR_ERR_362_DHA_SAT_PELTIER_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_362_DHA_SAT_PELTIER_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat Wall Temp Overtemp.
        /// </summary>
        public static string TAI_COM_STR_ERR_363_DHA_SAT_WALL_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_363_DHA_SAT_WALL_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat Water Temp Overtemp.
        /// </summary>
        public static string TAI_COM_STR_ERR_364_DHA_SAT_WATER_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_364_DHA_SAT_WATER_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma PPH Needs to be Calibrated.
        /// </summary>
        public static string TAI_COM_STR_ERR_365_DHA_HUM_NOT_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_365_DHA_HUM_NOT_CAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat PPH Cal Struct Flash Write Error.
        /// </summary>
        public static string TAI_COM_STR_ERR_366_DHA_SAT_CAL_FLASH_W_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_366_DHA_SAT_CAL_FLASH_W_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat PPH Cal Struct Flash Read Error.
        /// </summary>
        public static string TAI_COM_STR_ERR_367_DHA_SAT_CAL_FLASH_R_ERR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_367_DHA_SAT_CAL_FLASH_R_ERR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat Needs a PPH Temp Calibration.
        /// </summary>
        public static string TAI_COM_STR_ERR_368_DHA_SAT_TEMP_NOT_CAL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_368_DHA_SAT_TEMP_NOT_CAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Sat water level low at specified PPH temperature.
        /// </summary>
        public static string TAI_COM_STR_ERR_369_DHA_SAT_WATER_LOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_369_DHA_SAT_WATER_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Chamber Open Temp Sensor.
        /// </summary>
        public static string TAI_COM_STR_ERR_370_DHA_CHAMBER_OPEN_TEMP_SENSOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_370_DHA_CHAMBER_OPEN_TEMP_SENSOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Chamber Possible High Dew Point might damage the chamber.
        /// </summary>
        public static string TAI_COM_STR_ERR_371_DHA_CHAMBER_HIGH_DEW_PT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_371_DHA_CHAMBER_HIGH_DEW_PT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Chamber Peltier Overtemp is running away.
        /// </summary>
        public static string TAI_COM_STR_ERR_372_DHA_CHAMBER_PELTIER_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_372_DHA_CHAMBER_PELTIER_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Chamber Overtemp.
        /// </summary>
        public static string TAI_COM_STR_ERR_373_DHA_CHAMBER_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_373_DHA_CHAMBER_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Transfer Line Overtemp.
        /// </summary>
        public static string TAI_COM_STR_ERR_374_DHA_TRANSFER_LINE_OVERTEMP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_374_DHA_TRANSFER_LINE_OVERTEMP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Transfer Line Below Dew Pt.
        /// </summary>
        public static string TAI_COM_STR_ERR_375_DHA_TRANSFER_LINE_BELOW_DEW_PT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_375_DHA_TRANSFER_LINE_BELOW_DEW_PT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Cooling Err Low Water Level.
        /// </summary>
        public static string TAI_COM_STR_ERR_376_DHA_COOLING_ERR_LOW_WATER_LEVEL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_376_DHA_COOLING_ERR_LOW_WATER_LEVEL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Design Err Intermittent Recurring Event.
        /// </summary>
        public static string TAI_COM_STR_ERR_377_DHA_DESIGN_ERR_INTR_RECUR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_377_DHA_DESIGN_ERR_INTR_RECUR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Humidity Setting was Truncated due to Insufficient range. Result might be incorrect..
        /// </summary>
        public static string TAI_COM_STR_ERR_378_DHA_HUM_SETTING_TRUNC {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_378_DHA_HUM_SETTING_TRUNC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Excess Difference in Chamber Wall Temps. Humidity Setting might not be achieved..
        /// </summary>
        public static string TAI_COM_STR_ERR_379_DHA_EXCESS_CHAMBER_WALL_DIFF {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_379_DHA_EXCESS_CHAMBER_WALL_DIFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Humidity Back in Line after Temperature Dynamic Excursion. Humidity Setting might not be achieved..
        /// </summary>
        public static string TAI_COM_STR_ERR_380_DHA_HUM_IN_DYN_BACKOFF {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_380_DHA_HUM_IN_DYN_BACKOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Humidity Setting Higher Temp or Colder Temp might improve high limit..
        /// </summary>
        public static string TAI_COM_STR_ERR_381_HUMIDITY_TEMP_WARNING {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_381_HUMIDITY_TEMP_WARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Humidity and Temperature values were adjusted to valid range..
        /// </summary>
        public static string TAI_COM_STR_ERR_382_HUM_OR_TEMP_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_382_HUM_OR_TEMP_OOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to DeltaHuma Humidity segment ignored. Ramping to next segment..
        /// </summary>
        public static string TAI_COM_STR_ERR_383_HUM_SEGMENT_IGNORED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_383_HUM_SEGMENT_IGNORED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No start if interlock door is not open disable feature.
        /// </summary>
        public static string TAI_COM_STR_ERR_526_NO_START_LD_NOT_OPEN_DISABLED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_526_NO_START_LD_NOT_OPEN_DISABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method can not start while in Calibrate Autoslide Module screen.
        /// </summary>
        public static string TAI_COM_STR_ERR_527_MTH_START_AS_CAL_SCREEN_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_527_MTH_START_AS_CAL_SCREEN_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autoslide Controller task exits (shutdown in progress).
        /// </summary>
        public static string TAI_COM_STR_ERR_529_AS_CTL_TASK_EXITS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_529_AS_CTL_TASK_EXITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Response from Dual Position Controller in ArmSws start task.
        /// </summary>
        public static string TAI_COM_STR_ERR_532_NO_DPC_IN_AS_CAL_SCREEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_532_NO_DPC_IN_AS_CAL_SCREEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autoslide arm in horizontal motion while in SWS start task.
        /// </summary>
        public static string TAI_COM_STR_ERR_535_AS_ARM_HZ_MOTION {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_535_AS_ARM_HZ_MOTION", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Autoslide MC null in ContinuingAvailableInterface.
        /// </summary>
        public static string TAI_COM_STR_ERR_591_AS_MC_CHIP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_591_AS_MC_CHIP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Heat Exch Task State Open During Tri LCol.
        /// </summary>
        public static string TAI_COM_STR_ERR_603_HEAT_EXCH_TS_OPEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_603_HEAT_EXCH_TS_OPEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can Not Load a Pan While Air Cooling.
        /// </summary>
        public static string TAI_COM_STR_ERR_604_PAN_LD_AIR_COOL {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_604_PAN_LD_AIR_COOL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HE TS Task Open While Idle.
        /// </summary>
        public static string TAI_COM_STR_ERR_607_HE_TS_OPEN_IDLE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_607_HE_TS_OPEN_IDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to HE HPC Flow Switch Off with Task Open While Idle.
        /// </summary>
        public static string TAI_COM_STR_ERR_608_HE_FLOW_IDLE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_608_HE_FLOW_IDLE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Lin interpolation on weight fails. Entered calibration value out of range.
        /// </summary>
        public static string TAI_COM_STR_ERR_609_WT_CAL_ARG_OOR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_609_WT_CAL_ARG_OOR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sample Interval must be in increments of 2 milliseconds.
        /// </summary>
        public static string TAI_COM_STR_ERR_611_TGA_SAMPL_INTVL_NOT_EVEN {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_611_TGA_SAMPL_INTVL_NOT_EVEN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Controller ({0}): SerOutTask exits (shutdown in progress).
        /// </summary>
        public static string TAI_COM_STR_ERR_612_LNCS_SER_OUT_TASK_EXIT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_612_LNCS_SER_OUT_TASK_EXIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Controller ({0}): SerInTask exits (shutdown in progress).
        /// </summary>
        public static string TAI_COM_STR_ERR_613_LNCS_SER_IN_TASK_EXIT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_613_LNCS_SER_IN_TASK_EXIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Instrument in Maintenance mode, system components not operating. Tray may not calibrate in this mode.
        /// </summary>
        public static string TAI_COM_STR_ERR_616_INST_MTN_TRAY_CAL_WNDW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_616_INST_MTN_TRAY_CAL_WNDW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No starting voltage in Install Cell Router Board window.
        /// </summary>
        public static string TAI_COM_STR_ERR_617_INSTL_COR_PLAT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_617_INSTL_COR_PLAT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position clamp to bottom (open torsion, tension, bending or compression) to calibrate Platinum Element Router board...
        /// </summary>
        public static string TAI_COM_STR_ERR_636_CLB_ENSURE_CELL_SAMP_POS_CLEAR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_636_CLB_ENSURE_CELL_SAMP_POS_CLEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Position clamp to top (open torsion, tension, bending or compression) to calibrate Platinum Element Router board...
        /// </summary>
        public static string TAI_COM_STR_ERR_637_CLB_ENSURE_CELL_REF_POS_CLEAR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_637_CLB_ENSURE_CELL_REF_POS_CLEAR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cell Router Memory Task exits (shutdown in progress)..
        /// </summary>
        public static string TAI_COM_STR_ERR_638_CELL_MEM_TASK_EXITS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_638_CELL_MEM_TASK_EXITS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Cont: Cannot raise pan while tank empty..
        /// </summary>
        public static string TAI_COM_STR_ERR_643_LNCS_EMPTY_CANNOT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_643_LNCS_EMPTY_CANNOT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Cont: Pan lowered - tank empty..
        /// </summary>
        public static string TAI_COM_STR_ERR_644_LNCS_EMPTIED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_644_LNCS_EMPTIED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 system cooling but level not rising. Check system..
        /// </summary>
        public static string TAI_COM_STR_ERR_645_LNCS_LOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_645_LNCS_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Valid RS485 reply not received from LN2 Controller..
        /// </summary>
        public static string TAI_COM_STR_ERR_646_LNCS_FATAL_COM {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_646_LNCS_FATAL_COM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas cylinder high pressure - pressure relief valve has operated. Check gas cylinder is not full..
        /// </summary>
        public static string TAI_COM_STR_ERR_647_LNCS_OVERPRESSURE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_647_LNCS_OVERPRESSURE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cool operation not permitted.
        /// </summary>
        public static string TAI_COM_STR_ERR_648_LNCS_COOL_TIMEOUT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_648_LNCS_COOL_TIMEOUT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Controller: Fill Complete - high level...
        /// </summary>
        public static string TAI_COM_STR_ERR_649_LNCS_FILL_COMPLETE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_649_LNCS_FILL_COMPLETE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Controller: Fill Terminated (high level not reached)..
        /// </summary>
        public static string TAI_COM_STR_ERR_650_LNCS_FILL_TERMINATED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_650_LNCS_FILL_TERMINATED", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_654_BL_MFC_NT_RCH_SET_PT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_654_BL_MFC_NT_RCH_SET_PT", resourceCulture);
            }
        }
        
        public static string TAI_COM_STR_ERR_658_MFC_GAS_SWITCH_OUT_PRG {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_658_MFC_GAS_SWITCH_OUT_PRG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Gas switch change not allowed in system with no purge gas interface.
        /// </summary>
        public static string TAI_COM_STR_ERR_659_MFC_NONE_IF_OP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_659_MFC_NONE_IF_OP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MFC does not operate in Gas Switch = 1 system.
        /// </summary>
        public static string TAI_COM_STR_ERR_663_MFC_NO_SW_G1_OP {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_663_MFC_NO_SW_G1_OP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MFC must be active during Gas Switch = 1 system at air temp.
        /// </summary>
        public static string TAI_COM_STR_ERR_664_MFC_G1_NOT_OP_IF_GS_1 {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_664_MFC_G1_NOT_OP_IF_GS_1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Balance Assy Flow Box: MFC Out of Service.
        /// </summary>
        public static string TAI_COM_STR_ERR_665_BAL_MFC_OUT_OF_SRV {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_665_BAL_MFC_OUT_OF_SRV", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Cont: Comm Error Restart Tray App.
        /// </summary>
        public static string TAI_COM_STR_ERR_670_LNCS_COMM_ERROR {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_670_LNCS_COMM_ERROR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Cont: Level Xducer Fault - Continuing.
        /// </summary>
        public static string TAI_COM_STR_ERR_672_LNCS_LVL_XDUCER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_672_LNCS_LVL_XDUCER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LN2 Cont: Level Xducer Fault - Comm Error Rt Tray App.
        /// </summary>
        public static string TAI_COM_STR_ERR_673_LNCS_DIN_HARNESS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_673_LNCS_DIN_HARNESS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive: Transfer cannot be accepted. Check Storage Device.
        /// </summary>
        public static string TAI_COM_STR_ERR_676_DFA_CANNOT_ACCEPT {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_676_DFA_CANNOT_ACCEPT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive System: Unknown destination filename.
        /// </summary>
        public static string TAI_COM_STR_ERR_677_DFA_FILENAME {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_677_DFA_FILENAME", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive System: No Response from Host after 0xFF packets sent..
        /// </summary>
        public static string TAI_COM_STR_ERR_678_DFA_NO_ANSWER_EVER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_678_DFA_NO_ANSWER_EVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive: The file transfer is not completed properly. Please transfer the file again..
        /// </summary>
        public static string TAI_COM_STR_ERR_679_DFA_NOT_COMPLETED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_679_DFA_NOT_COMPLETED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive: Please check whether the program has the authorization to create and write the file..
        /// </summary>
        public static string TAI_COM_STR_ERR_680_DFA_NOT_READY {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_680_DFA_NOT_READY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive: System not responding - check PC connection.
        /// </summary>
        public static string TAI_COM_STR_ERR_681_DFA_NOT_RESPONDING {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_681_DFA_NOT_RESPONDING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Data File Archive System: Host refused transfer, check PC setup.
        /// </summary>
        public static string TAI_COM_STR_ERR_682_DFA_REFUSED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_682_DFA_REFUSED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current TA Manager version does not support Unicode. Please upgrade to TA Manager version 6.8 or above..
        /// </summary>
        public static string TAI_COM_STR_ERR_687_TAMA_DOES_NOT_SUPPORT_UNICODE {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_687_TAMA_DOES_NOT_SUPPORT_UNICODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Humidity water fill mode is enabled, so the method cannot be started..
        /// </summary>
        public static string TAI_COM_STR_ERR_688_HUM_WATER_FILL_MODE_ENABLED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_688_HUM_WATER_FILL_MODE_ENABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Humidity Water Level Low. Humidity run may not reach desired range..
        /// </summary>
        public static string TAI_COM_STR_ERR_689_HUMIDITY_WATER_LEVEL_LOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_689_HUMIDITY_WATER_LEVEL_LOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Method will not start due to low water level for upper humidity range..
        /// </summary>
        public static string TAI_COM_STR_ERR_690_HUMIDITY_WATER_LEVEL_LOW_METHOD_START {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_690_HUMIDITY_WATER_LEVEL_LOW_METHOD_START", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Info messages are lost because too many messages are being sent at once..
        /// </summary>
        public static string TAI_COM_STR_ERR_709_INFO_OVERBOOKED {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_709_INFO_OVERBOOKED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to MTH - Accessory Interface Error. Defaulting to None.
        /// </summary>
        public static string TAI_COM_STR_ERR_711_MTH_BAD_INTERFACE_BD {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_711_MTH_BAD_INTERFACE_BD", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Param Block Overflow No Results Recorded.
        /// </summary>
        public static string TAI_COM_STR_ERR_713_PARAM_BLK_OVERFLOW {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_713_PARAM_BLK_OVERFLOW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Socket Incoming Buffer Not Free - Msg Lost.
        /// </summary>
        public static string TAI_COM_STR_ERR_715_SOCKET_INBUF {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_715_SOCKET_INBUF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to System Call Returned Error Code.
        /// </summary>
        public static string TAI_COM_STR_ERR_716_SYS_CALL_STATUS {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_716_SYS_CALL_STATUS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Incoming Block Pool Overflow.
        /// </summary>
        public static string TAI_COM_STR_ERR_717_IIBLOCK_OVER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_717_IIBLOCK_OVER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status Box Block Pool Overflow.
        /// </summary>
        public static string TAI_COM_STR_ERR_718_STBLOCK_OVER {
            get {
                return ResourceManager.GetString("TAI_COM_STR_ERR_718_STBLOCK_OVER", resourceCulture);
            }
        }
    }
}
