namespace CalroVex.Rheology.ARES.TartDBWrapperG3
{
    /// <summary>
    /// Every name maps to a fixed integer that host and instrument must agree on, so never renumber
    /// or reuse a value. New names can be added only with values not already taken. The values are
    /// not in ascending order: a table ID is listed next to its members, and related IDs sit next
    /// to each other even where their numbers are far apart. No two names share a value, so
    /// Enum.ToString and Enum.Parse map each name and number one to one; a duplicate value would
    /// make ToString return either name. The underlying type is the default int. Casting an unknown
    /// number to TocDef is legal and ToString then gives the bare number, so a value read back from
    /// the instrument is not proved to be named here.
    /// </summary>
    public enum TocDef ///Tart.h
    {
        /// <summary>
        /// NULL is 0, the default of an unset TocDef field or a new array element, so a zero ID
        /// reads as NULL and not as any object.
        /// </summary>
        NULL = 0,
        /// <summary>
        /// The small IDs 1, 2 and 3 name the three TOC tables. The 1000, 1020 and 1040 ranges are
        /// the fields inside those tables, so a table ID and its field IDs are different number
        /// spaces.
        /// </summary>
        TOC_TABLEOFCONTENTS = 1, // TOC table ID // VERIFIED
        TOC_OBJID = 1000, // Unique object ID // VERIFIED
        TOC_VERHI = 1001, // Upper 16 bits of version # // VERIFIED
        TOC_VERLO = 1002, // Lower 16 bits of version # // VERIFIED
        TOC_CAST = 1003, // Broker entry cast handle // VERIFIED
        TOC_TRANSPORT = 1004, // Broker entry owner number // VERIFIED
        /// <summary>
        /// TOC_LOCKID is read together with TOC_CAST. Keep the two entries as a pair if the TOC
        /// fields are reordered.
        /// </summary>
        TOC_LOCKID = 1005, // When locked, TOC_CAST is last used CAST, unlocked if cast matches // VERIFIED
        TOC_FLAGS = 1006, // Object flags // VERIFIED
        TOC_OFST = 1007, // Offset from base of data area to object id // VERIFIED
        TOC_SIZE = 1008, // Memory allocated for this object // VERIFIED
        TOC_QTY = 1009, // Count of quantity for this object // VERIFIED
        TOC_PARENTIX = 1010, // Object index of parent // VERIFIED
        TOC_STRUCTIX = 1011, // TOC structure table index // VERIFIED
        TOC_SPARE = 1012, // VERIFIED
        /// <summary>
        /// The sidecar fields run 1020 to 1030, in Rx then Tx groups of the same shape (request
        /// count, time, trigger, mutex), one ID apart, after SIDE_OBJSTAT and SIDE_TXSTAT.
        /// </summary>
        TOC_TOCSIDECAR = 2, // TOC sidecar table ID // VERIFIED
        SIDE_OBJSTAT = 1020, // Status bits // VERIFIED
        SIDE_TXSTAT = 1021, // Tx status code // VERIFIED
        SIDE_SUBSCRIBE = 1022, // Subscription count // VERIFIED
        SIDE_RXREQ = 1023, // Total Rx requests // VERIFIED
        SIDE_RXTIME = 1024, // Timestamp of last Rx // VERIFIED
        SIDE_RXTRIG = 1025, // Source trigger for Rx // VERIFIED
        SIDE_RXMUTEX = 1026, // Mutex ID for Rx // VERIFIED
        SIDE_TXREQ = 1027, // Total Tx requests // VERIFIED
        SIDE_TXTIME = 1028, // Timestamp of last Tx // VERIFIED
        SIDE_TXTRIG = 1029, // Source trigger for Tx // VERIFIED
        SIDE_TXMUTEX = 1030, // Mutex ID for Tx // VERIFIED
        /// <summary>
        /// The structure-table fields start at 1040, past the sidecar range, so the three TOC field
        /// ranges do not overlap.
        /// </summary>
        TOC_TOCSTRUCTTBL = 3, // TOC STRUCTURE TABLE ID // VERIFIED                 
        STR_OBJID = 1040, // Table Object ID (self referential)  // VERIFIED
        STR_OBJIX = 1041, // Table array index (self referential)  // VERIFIED
        /// <summary>
        /// 99 and 100 are set just below the first data channel at 101, so any ID of 101 or more in
        /// this block is a data channel.
        /// </summary>
        DATA_IDENT = 99, // RESERVED // VERIFIED
        NOT_DATA = 100, // RESERVED FOR OBJECTS WITH NO DATA // VERIFIED

        /// <summary>
        /// The data-channel IDs run from 101 up to 401 with gaps. They are not one contiguous run
        /// because the harmonic blocks below were numbered out of line order.
        /// </summary>
        DYN_RATE_DATA = 101, // VERIFIED 
        TEMP_DATA = 102, // VERIFIED
        CMD_STRAIN_DATA = 103, // VERIFIED
        TIME_DATA = 104, // VERIFIED
        NORMDYNSTRNMAG_DATA = 105, // VERIFIED
        NORMDYNTQMAG_DATA = 106, // VERIFIED
        DYNSTRNPHASE_DATA = 107, // VERIFIED
        DYNTQPHASE_DATA = 108, // VERIFIED
        DELTA_LENGTH_DATA = 109, // VERIFIED
        STATIC_TENSION_Z_DATA = 110, // VERIFIED
        ALPHA_DATA = 111, // VERIFIED
        XDUCER_SEL_DATA = 112, // VERIFIED
        OLDSTDYRATE_DATA = 113, // VERIFIED
        NORMNORMALFORCE_DATA = 114, // VERIFIED
        NORMTORQUE_DATA = 115, // VERIFIED
        ZONE_NUMBER_DATA = 116, // VERIFIED
        MOTORPOSITION_DATA = 117, // VERIFIED
        HVVOLTAGE_DATA = 118, // VERIFIED
        HVCURRENT_DATA = 119, // VERIFIED
        TORQUE_CMD_DATA = 120, // VERIFIED
        RSR_POSITION_DATA = 121, // VERIFIED
        MEASTIMETOSS_DATA = 122, // VERIFIED
        FINALLOGLOGSLOPE_DATA = 123, // VERIFIED
        THIRD_HARMONIC_MAG_DATA = 124, // VERIFIED
        SAMPLE_GAP_DATA = 125, // VERIFIED
        ANALOG_IN_1_DATA = 126, // VERIFIED
        ABSENCODERPOSITION_DATA = 127, // VERIFIED
        DIEL_FREQ_DATA = 128, // VERIFIED
        DIEL_CAP_DATA = 129, // VERIFIED
        DIEL_DF_DATA = 130, // VERIFIED
        SR5_ENCODER_POSN_DATA = 131, // VERIFIED
        SR5_RVDTA_DATA = 132, // VERIFIED
        SR5_RVDTB_DATA = 133, // VERIFIED
        SR5_POSITION_DATA = 134, // VERIFIED
        SR5_CMD_TORQUE_DATA = 135, // VERIFIED
        SR5_TORQUE_DIFF_DATA = 136, // VERIFIED
        SR5_TORQUE_AVG_DIFF_DATA = 137, // VERIFIED
        BITFLAGS_DATA = 138, // VERIFIED
        TEST_FLOAT_DATA = 139, // VERIFIED
        STEADY_RATE_DATA = 140, // VERIFIED
        TEMP_BD1CHA_DATA = 141, // VERIFIED
        TEMP_BD1CHB_DATA = 142, // VERIFIED
        TEMP_BD2CHA_DATA = 143, // VERIFIED
        DYN_STRAIN_CMD_DATA = 144, // VERIFIED

        DYN_STRESS_CMD_DATA = 145, // VERIFIED
        DYN_TORQUE_MAG_DATA = 146, // VERIFIED
        DYN_TORQUE_PHASE_DATA = 147, // VERIFIED
        DYN_STRAIN_MAG_DATA = 148, // VERIFIED
        DYN_STRAIN_PHASE_DATA = 149, // VERIFIED
        DYN_TQ_STRN_MAG_DATA = 150, // VERIFIED
        DYN_TQ_STRN_PHASE_DATA = 151, // VERIFIED
        STDY_RATE_CMD_DATA = 152, // VERIFIED
        STDY_STRESS_CMD_DATA = 153, // VERIFIED
        STDY_TORQUE_MAG_DATA = 154, // VERIFIED
        TRANS_TORQUE_MAG_DATA = 155, // VERIFIED
        TRANS_RATE_DATA = 156, // VERIFIED
        TRANS_STRAIN_MAG_DATA = 157, // VERIFIED
        ENCODER_SINE_DATA = 158, // VERIFIED
        ENCODER_COSINE_DATA = 159, // VERIFIED
        TICKTIME_DATA = 160, // VERIFIED
        /// <summary>
        /// DYN_COMPLMAG_DATA and DYN_COMPLPHASE_DATA sit at 194 and 195, after DUMMY_DATA at 193,
        /// not next to the 146 to 149 fundamental channels. Each harmonic's complex pair follows at
        /// 196 + 2*(n-2). For example, harmonic 3 gives 196 + 2 = 198 and 199.
        /// </summary>
        DYN_COMPLMAG_DATA = 194, // VERIFIED
        DYN_COMPLPHASE_DATA = 195, // VERIFIED
        /// <summary>
        /// For harmonics 2 to 9, the torque/strain magnitude and phase come in blocks of four
        /// starting at 161 + 4*(n-2). For example, harmonic 5 gives 161 + 12 = 173 to 176. The
        /// matching complex pair is in the 196 to 211 run, not in this block, so two formulas are
        /// needed to find one harmonic's channels.
        /// </summary>
        DYN_TORQUE2_MAG_DATA = 161, // VERIFIED
        DYN_TORQUE2_PHASE_DATA = 162, // VERIFIED
        DYN_STRAIN2_MAG_DATA = 163, // VERIFIED
        DYN_STRAIN2_PHASE_DATA = 164, // VERIFIED
        DYN_COMPLMAG2_DATA = 196, // VERIFIED
        DYN_COMPLPHASE2_DATA = 197, // VERIFIED
        DYN_TORQUE3_MAG_DATA = 165, //VERIFIED
        DYN_TORQUE3_PHASE_DATA = 166, // VERIFIED 
        DYN_STRAIN3_MAG_DATA = 167, // VERIFIED
        DYN_STRAIN3_PHASE_DATA = 168, // VERIFIED
        DYN_COMPLMAG3_DATA = 198, // VERIFIED
        DYN_COMPLPHASE3_DATA = 199, // VERIFIED
        DYN_TORQUE4_MAG_DATA = 169, // VERIFIED
        DYN_TORQUE4_PHASE_DATA = 170, // VERIFIED
        DYN_STRAIN4_MAG_DATA = 171, // VERIFIED
        DYN_STRAIN4_PHASE_DATA = 172, // VERIFIED
        DYN_COMPLMAG4_DATA = 200, // VERIFIED
        DYN_COMPLPHASE4_DATA = 201, // VERIFIED
        DYN_TORQUE5_MAG_DATA = 173,  // VERIFIED
        DYN_TORQUE5_PHASE_DATA = 174, // VERIFIED
        DYN_STRAIN5_MAG_DATA = 175, // VERIFIED
        DYN_STRAIN5_PHASE_DATA = 176, // VERIFIED
        DYN_COMPLMAG5_DATA = 202, // VERIFIED
        DYN_COMPLPHASE5_DATA = 203, // VERIFIED
        DYN_TORQUE6_MAG_DATA = 177, // VERIFIED
        DYN_TORQUE6_PHASE_DATA = 178, // VERIFIED
        DYN_STRAIN6_MAG_DATA = 179, // VERIFIED
        DYN_STRAIN6_PHASE_DATA = 180, // VERIFIED
        DYN_COMPLMAG6_DATA = 204, // VERIFIED
        DYN_COMPLPHASE6_DATA = 205, // VERIFIED
        DYN_TORQUE7_MAG_DATA = 181, // VERIFIED
        DYN_TORQUE7_PHASE_DATA = 182, // VERIFIED
        DYN_STRAIN7_MAG_DATA = 183, // VERIFIED
        DYN_STRAIN7_PHASE_DATA = 184, // VERIFIED
        DYN_COMPLMAG7_DATA = 206, // VERIFIED
        DYN_COMPLPHASE7_DATA = 207, // VERIFIED
        DYN_TORQUE8_MAG_DATA = 185, // VERIFIED
        DYN_TORQUE8_PHASE_DATA = 186, // VERIFIED
        DYN_STRAIN8_MAG_DATA = 187, // VERIFIED
        DYN_STRAIN8_PHASE_DATA = 188, // VERIFIED
        DYN_COMPLMAG8_DATA = 208, // VERIFIED
        DYN_COMPLPHASE8_DATA = 209, // VERIFIED
        DYN_TORQUE9_MAG_DATA = 189, // VERIFIED
        DYN_TORQUE9_PHASE_DATA = 190, // VERIFIED
        DYN_STRAIN9_MAG_DATA = 191, // VERIFIED
        DYN_STRAIN9_PHASE_DATA = 192, // VERIFIED
        DYN_COMPLMAG9_DATA = 210, // VERIFIED
        DYN_COMPLPHASE9_DATA = 211, // VERIFIED

        /// <summary>
        /// DUMMY_DATA takes 193, the number between the last harmonic-9 strain channel (192) and
        /// the complex-pair run that starts at 194.
        /// </summary>
        DUMMY_DATA = 193, // VERIFIED
        PHASE_KSKT = 212, // VERIFIED
        MODULUS_KSKT = 213, // VERIFIED
        VISCOSITY_KSKT = 214, // VERIFIED
        TORQ_WAVE_DATA = 215, // VERIFIED
        STRN_WAVE_DATA = 216, // VERIFIED
        NORM_WAVE_DATA = 217, // VERIFIED
        /// <summary>
        /// NORM_STRN_WAVE_DATA is listed with the wave channels but numbered 397. Code that walks
        /// the wave channels by consecutive numbers 215 to 217 misses it.
        /// </summary>
        NORM_STRN_WAVE_DATA = 397, // VERIFIED
        TRANS_COMPL_DATA = 218, // VERIFIED
        ZONE_OPTIONS_DATA = 219, // VERIFIED
        /// <summary>
        /// ZONE2_OPTIONS_DATA is 400, far from ZONE_OPTIONS_DATA at 219, so the two zone option
        /// channels cannot be reached from one another by a fixed step.
        /// </summary>
        ZONE2_OPTIONS_DATA = 400, // VERIFIED
        STDY_NORMAL_FORCE = 220, // VERIFIED
        TRANS_NORMAL_FORCE = 221, // VERIFIED
        DYN_NORMAL_FORCE = 222, // VERIFIED
        SCALE_TORQWAVE_DATA = 223, // VERIFIED
        SCALE_STRNWAVE_DATA = 224, // VERIFIED
        SCALE_NORMWAVE_DATA = 225, // VERIFIED
        /// <summary>
        /// SCALE_NORMSTRNWAVE_DATA is 398, next to 397, not in the 223 to 225 scale run above it.
        /// </summary>
        SCALE_NORMSTRNWAVE_DATA = 398, // VERIFIED

        /// <summary>
        /// From harmonic 10 on, each harmonic takes a block of six consecutive IDs in the order
        /// torque mag, torque phase, strain mag, strain phase, complex mag, complex phase. The
        /// blocks start at 226 and step by 6: 10 at 226, 16 at 232, 32 at 238, 64 at 244, 100 at
        /// 250, 128 at 256. The harmonic number in the name is not the block index.
        /// </summary>
        DYN_TORQUE10_MAG_DATA = 226, // VERIFIED
        DYN_TORQUE10_PHASE_DATA = 227, // VERIFIED
        DYN_STRAIN10_MAG_DATA = 228, // VERIFIED
        DYN_STRAIN10_PHASE_DATA = 229, // VERIFIED
        DYN_COMPLMAG10_DATA = 230, // VERIFIED
        DYN_COMPLPHASE10_DATA = 231, // VERIFIED
        DYN_TORQUE16_MAG_DATA = 232,  // VERIFIED
        DYN_TORQUE16_PHASE_DATA = 233, // VERIFIED
        DYN_STRAIN16_MAG_DATA = 234,  // VERIFIED
        DYN_STRAIN16_PHASE_DATA = 235, // VERIFIED
        DYN_COMPLMAG16_DATA = 236, // VERIFIED
        DYN_COMPLPHASE16_DATA = 237, // VERIFIED
        DYN_TORQUE32_MAG_DATA = 238, // VERIFIED
        DYN_TORQUE32_PHASE_DATA = 239, // VERIFIED
        DYN_STRAIN32_MAG_DATA = 240, // VERIFIED
        DYN_STRAIN32_PHASE_DATA = 241, // VERIFIED
        DYN_COMPLMAG32_DATA = 242, // VERIFIED
        DYN_COMPLPHASE32_DATA = 243, // VERIFIED
        DYN_TORQUE64_MAG_DATA = 244, // VERIFIED
        DYN_TORQUE64_PHASE_DATA = 245, // VERIFIED
        DYN_STRAIN64_MAG_DATA = 246, // VERIFIED
        DYN_STRAIN64_PHASE_DATA = 247, // VERIFIED
        DYN_COMPLMAG64_DATA = 248, // VERIFIED
        DYN_COMPLPHASE64_DATA = 249, // VERIFIED
        DYN_TORQUE100_MAG_DATA = 250, // VERIFIED
        DYN_TORQUE100_PHASE_DATA = 251, // VERIFIED
        DYN_STRAIN100_MAG_DATA = 252, // VERIFIED
        DYN_STRAIN100_PHASE_DATA = 253, // VERIFIED
        DYN_COMPLMAG100_DATA = 254, // VERIFIED
        DYN_COMPLPHASE100_DATA = 255, // VERIFIED
        DYN_TORQUE128_MAG_DATA = 256, // VERIFIED
        DYN_TORQUE128_PHASE_DATA = 257, // VERIFIED
        DYN_STRAIN128_MAG_DATA = 258, // VERIFIED
        DYN_STRAIN128_PHASE_DATA = 259, // VERIFIED
        DYN_COMPLMAG128_DATA = 260, // VERIFIED
        DYN_COMPLPHASE128_DATA = 261, // VERIFIED


        /// <summary>
        /// The normal-force dynamic pair takes 262 and 263 between the 128 and 256 blocks. So the
        /// 256 block starts at 264, not 262, and the six-ID step from 226 breaks here.
        /// </summary>
        DYN_NORMAL_MAG_DATA = 262, // VERIFIED
        DYN_NORMAL_PHASE_DATA = 263, // VERIFIED

        DYN_TORQUE256_MAG_DATA = 264, // VERIFIED
        DYN_TORQUE256_PHASE_DATA = 265, // VERIFIED
        DYN_STRAIN256_MAG_DATA = 266, // VERIFIED
        DYN_STRAIN256_PHASE_DATA = 267, // VERIFIED
        DYN_COMPLMAG256_DATA = 268, // VERIFIED
        DYN_COMPLPHASE256_DATA = 269, // VERIFIED

        /// <summary>
        /// The force/displacement/RSACPL channels come in blocks of six in the order force mag,
        /// force phase, disp mag, disp phase, RSACPL mag, RSACPL phase. The fundamental is at 270,
        /// then harmonics 2 to 9 at 270 + 6*(n-1). For example, harmonic 4 gives 270 + 18 = 288.
        /// </summary>
        DYN_FORCE_MAG_DATA = 270, // VERIFIED
        DYN_FORCE_PHASE_DATA = 271, // VERIFIED
        DYN_DISP_MAG_DATA = 272, // VERIFIED
        DYN_DISP_PHASE_DATA = 273, // VERIFIED
        DYN_RSACPL_MAG_DATA = 274, // VERIFIED
        DYN_RSACPL_PHASE_DATA = 275, // VERIFIED

        DYN_FORCE2_MAG_DATA = 276, // VERIFIED
        DYN_FORCE2_PHASE_DATA = 277, // VERIFIED
        DYN_DISP2_MAG_DATA = 278, // VERIFIED
        DYN_DISP2_PHASE_DATA = 279, // VERIFIED
        DYN_RSACPL2_MAG_DATA = 280, // VERIFIED
        DYN_RSACPL2_PHASE_DATA = 281, // VERIFIED

        DYN_FORCE3_MAG_DATA = 282, // VERIFIED
        DYN_FORCE3_PHASE_DATA = 283, // VERIFIED
        DYN_DISP3_MAG_DATA = 284, // VERIFIED
        DYN_DISP3_PHASE_DATA = 285, // VERIFIED
        DYN_RSACPL3_MAG_DATA = 286, // VERIFIED
        DYN_RSACPL3_PHASE_DATA = 287, // VERIFIED

        DYN_FORCE4_MAG_DATA = 288, // VERIFIED
        DYN_FORCE4_PHASE_DATA = 289, // VERIFIED
        DYN_DISP4_MAG_DATA = 290, // VERIFIED
        DYN_DISP4_PHASE_DATA = 291, // VERIFIED
        DYN_RSACPL4_MAG_DATA = 292, // VERIFIED
        DYN_RSACPL4_PHASE_DATA = 293, // VERIFIED

        DYN_FORCE5_MAG_DATA = 294, // VERIFIED
        DYN_FORCE5_PHASE_DATA = 295, // VERIFIED
        DYN_DISP5_MAG_DATA = 296, // VERIFIED
        DYN_DISP5_PHASE_DATA = 297, // VERIFIED
        DYN_RSACPL5_MAG_DATA = 298, // VERIFIED
        DYN_RSACPL5_PHASE_DATA = 299, // VERIFIED

        DYN_FORCE6_MAG_DATA = 300, // VERIFIED
        DYN_FORCE6_PHASE_DATA = 301, // VERIFIED
        DYN_DISP6_MAG_DATA = 302, // VERIFIED
        DYN_DISP6_PHASE_DATA = 303, // VERIFIED
        DYN_RSACPL6_MAG_DATA = 304, // VERIFIED
        DYN_RSACPL6_PHASE_DATA = 305, // VERIFIED

        DYN_FORCE7_MAG_DATA = 306, // VERIFIED
        DYN_FORCE7_PHASE_DATA = 307, // VERIFIED
        DYN_DISP7_MAG_DATA = 308, // VERIFIED
        DYN_DISP7_PHASE_DATA = 309, // VERIFIED
        DYN_RSACPL7_MAG_DATA = 310, // VERIFIED
        DYN_RSACPL7_PHASE_DATA = 311, // VERIFIED

        DYN_FORCE8_MAG_DATA = 312, // VERIFIED
        DYN_FORCE8_PHASE_DATA = 313, // VERIFIED
        DYN_DISP8_MAG_DATA = 314, // VERIFIED
        DYN_DISP8_PHASE_DATA = 315, // VERIFIED
        DYN_RSACPL8_MAG_DATA = 316, // VERIFIED
        DYN_RSACPL8_PHASE_DATA = 317, // VERIFIED

        DYN_FORCE9_MAG_DATA = 318, // VERIFIED
        DYN_FORCE9_PHASE_DATA = 319, // VERIFIED
        DYN_DISP9_MAG_DATA = 320, // VERIFIED
        DYN_DISP9_PHASE_DATA = 321, // VERIFIED
        DYN_RSACPL9_MAG_DATA = 322, // VERIFIED
        DYN_RSACPL9_PHASE_DATA = 323, // VERIFIED

        /// <summary>
        /// From harmonic 10 the names change to DYN_RSACPLMAGn_DATA and DYN_RSACPLPHASEn_DATA
        /// instead of DYN_RSACPLn_MAG_DATA. The six-ID step carries on from 324 (10) through 330,
        /// 336, 342, 348, 354 to 360 (256). Name-built lookups need both spellings.
        /// </summary>
        DYN_FORCE10_MAG_DATA = 324, // VERIFIED
        DYN_FORCE10_PHASE_DATA = 325, // VERIFIED
        DYN_DISP10_MAG_DATA = 326, // VERIFIED
        DYN_DISP10_PHASE_DATA = 327, // VERIFIED
        DYN_RSACPLMAG10_DATA = 328, // VERIFIED
        DYN_RSACPLPHASE10_DATA = 329, // VERIFIED

        DYN_FORCE16_MAG_DATA = 330, // VERIFIED
        DYN_FORCE16_PHASE_DATA = 331, // VERIFIED
        DYN_DISP16_MAG_DATA = 332, // VERIFIED
        DYN_DISP16_PHASE_DATA = 333, // VERIFIED
        DYN_RSACPLMAG16_DATA = 334, // VERIFIED
        DYN_RSACPLPHASE16_DATA = 335, // VERIFIED

        DYN_FORCE32_MAG_DATA = 336, // VERIFIED
        DYN_FORCE32_PHASE_DATA = 337, // VERIFIED
        DYN_DISP32_MAG_DATA = 338, // VERIFIED
        DYN_DISP32_PHASE_DATA = 339, // VERIFIED
        DYN_RSACPLMAG32_DATA = 340, // VERIFIED
        DYN_RSACPLPHASE32_DATA = 341, // VERIFIED

        DYN_FORCE64_MAG_DATA = 342, // VERIFIED
        DYN_FORCE64_PHASE_DATA = 343, // VERIFIED
        DYN_DISP64_MAG_DATA = 344, // VERIFIED
        DYN_DISP64_PHASE_DATA = 345, // VERIFIED
        DYN_RSACPLMAG64_DATA = 346, // VERIFIED
        DYN_RSACPLPHASE64_DATA = 347, // VERIFIED

        DYN_FORCE100_MAG_DATA = 348, // VERIFIED
        DYN_FORCE100_PHASE_DATA = 349, // VERIFIED
        DYN_DISP100_MAG_DATA = 350, // VERIFIED
        DYN_DISP100_PHASE_DATA = 351, // VERIFIED
        DYN_RSACPLMAG100_DATA = 352, // VERIFIED
        DYN_RSACPLPHASE100_DATA = 353, // VERIFIED

        DYN_FORCE128_MAG_DATA = 354, // VERIFIED
        DYN_FORCE128_PHASE_DATA = 355, // VERIFIED
        DYN_DISP128_MAG_DATA = 356, // VERIFIED
        DYN_DISP128_PHASE_DATA = 357, // VERIFIED
        DYN_RSACPLMAG128_DATA = 358, // VERIFIED
        DYN_RSACPLPHASE128_DATA = 359, // VERIFIED

        DYN_FORCE256_MAG_DATA = 360, // VERIFIED
        DYN_FORCE256_PHASE_DATA = 361, // VERIFIED
        DYN_DISP256_MAG_DATA = 362, // VERIFIED
        DYN_DISP256_PHASE_DATA = 363, // VERIFIED
        DYN_RSACPLMAG256_DATA = 364, // VERIFIED
        DYN_RSACPLPHASE256_DATA = 365, // VERIFIED

        /// <summary>
        /// The force/displacement wave and scale channels 366 to 369 follow the last six-ID block,
        /// which ends at 365.
        /// </summary>
        FORCE_WAVE_DATA = 366, // VERIFIED
        DISP_WAVE_DATA = 367, // VERIFIED
        SCALE_FORCEWAVE_DATA = 368, // VERIFIED
        SCALE_DISPWAVE_DATA = 369, // VERIFIED

        STDY_DISP_RATE_CMD_DATA = 370, // VERIFIED
        STDY_DISP_RATE_DATA = 371, // VERIFIED
        STDY_FORCE_CMD_DATA = 372, // VERIFIED
        STDY_FORCE_MAG_DATA = 373, // VERIFIED
        TRANS_FORCE_MAG_DATA = 374, // VERIFIED
        TRANS_DISP_RATE_DATA = 375, // VERIFIED
        TRANS_DISP_MAG_DATA = 376, // VERIFIED
        TRANS_RSACPL_DATA = 377, // VERIFIED
        DYN_DISP_STRAIN_CMD_DATA = 378, // VERIFIED
        DYN_DISP_STRESS_CMD_DATA = 379, // VERIFIED
        RSA_MOTOR_POS_DATA = 380, // VERIFIED
        RSA_MOTOR_FORCE_MAG_DATA = 381, // VERIFIED
        RSA_MOTOR_FORCE_PHASE_DATA = 382, // VERIFIED
        ADC1_DATA = 383, // VERIFIED
        ADC2_DATA = 384, // VERIFIED
        TRANS_MOT_TORQ_MAG_DATA = 385, // VERIFIED
        BITFLAGS2_DATA = 386, //VERIFIED
        /// <summary>
        /// The OSP channels run 387 to 396. OSP_STDY_RATE_DATA is 399, past 397 and 398, which are
        /// used by the normal-strain wave channels above.
        /// </summary>
        OSP_DYN_DISP_MAG_DATA = 387, // VERIFIED
        OSP_DYN_DISP_PHASE_DATA = 388, //VERIFIED
        OSP_DYN_FORCE_MAG_DATA = 389, // VERIFIED
        OSP_DYN_FORCE_PHASE_DATA = 390, //VERIFIED
        OSP_RAW_FORCE_MAG_DATA = 391, //VERIFIED
        OSP_RAW_FORCE_PHASE_DATA = 392, // VERIFIED
        OSP_FREQ_CMD_DATA = 393, // VERIFIED
        OSP_STRN_CMD_DATA = 394, // VERIFIED
        OSP_STRN_PHASE_CMD_DATA = 395, // VERIFIED
        OSP_TRANS_DISP_MAG_DATA = 396, // VERIFIED
        OSP_STDY_RATE_DATA = 399,

        /// <summary>
        /// AXIAL_FORCE_DATA at 401 is the highest data-channel ID in the enum, one past
        /// ZONE2_OPTIONS_DATA at 400.
        /// </summary>
        AXIAL_FORCE_DATA = 401,

        /// <summary>
        /// The ATOM entries run 7700 to 7728 in one consecutive run, kept away from the
        /// data-channel IDs below 500.
        /// </summary>
        ATOM_STATUS_BITS = 7700, // VERIFIED
        ATOM_POINT_INDEX = 7701, // VERIFIED
        ATOM_TIME_START = 7702, // VERIFIED
        ATOM_TIME_END = 7703, // VERIFIED
        ATOM_DECIMATION = 7704, // VERIFIED
        ATOM_PTS_PER_SINE = 7705, // VERIFIED
        ATOM_CMD_STEADY_RATE = 7706, // VERIFIED
        ATOM_AVG_MOT_POSN = 7707, // VERIFIED
        ATOM_AVG_TORQ_SLOPE = 7708, // VERIFIED
        /// <summary>
        /// Per its own note, this ID is read for two different quantities, so its meaning depends
        /// on the mode in use, not on the ID alone.
        /// </summary>
        ATOM_OSP_FORCE_CMD_DATA = 7709, // VERIFIED (also used for STN for DA)
        ATOM_OSP_PTS_PER_SINE = 7710, // VERIFIED
        ATOM_NRM_FORCE_SLOPE = 7711, // VERIFIED
        ATOM_WAVETIME = 7712, // VERIFIED
        ATOM_STRAIN_CMD = 7713, // VERIFIED
        ATOM_CMD_NRM_STRAIN = 7714, // VERIFIED
        ATOM_CMD_NRM_FORCE = 7715, // VERIFIED
        ATOM_NRM_STRAIN_DATA = 7716, // VERIFIED
        ATOM_TRANS_MOT_FORCE_DATA = 7717, // VERIFIED
        ATOM_STDY_COMPL_DATA = 7718, // VERIFIED
        ATOM_NRM_RATE_DATA = 7719, // VERIFIED
        ATOM_NRM_DISP = 7720, // VERIFIED
        ATOM_RAW1 = 7721, // VERIFIED
        ATOM_RAW2 = 7722, // VERIFIED
        ATOM_RAW3 = 7723, // VERIFIED
        ATOM_RAW4 = 7724, // VERIFIED
        ATOM_STATUS1_BITS = 7725, // VERIFIED
        ATOM_STATUS2_BITS = 7726, // VERIFIED
        ATOM_CORR_START_IX_TRANS = 7727, // VERIFIED
        ATOM_CORR_END_IX_TRANS = 7728, // VERIFIED

        /// <summary>
        /// The two zone aux entries are at 7750 and 7751, just after the ATOM run. ZONE_AUX_DATA
        /// pairs with ZONE_OPTIONS_DATA at 219, and ZONE2_AUX_DATA with ZONE2_OPTIONS_DATA at 400.
        /// </summary>
        ZONE_AUX_DATA = 7750,
        ZONE2_AUX_DATA = 7751,

        /// <summary>
        /// PSEUDO_TBL is 499, one below ACK_MSG at 500, which keeps it out of the message range.
        /// </summary>
        PSEUDO_TBL = 499, // VERIFIED

        /// <summary>
        /// The message IDs run 500 to 512. LAST_CMD sits at 699 as the end of this block, leaving
        /// 513 to 698 unused in the shown list.
        /// </summary>
        ACK_MSG = 500, // VERIFIED
        NAK_MSG = 501, // VERIFIED
        LOGIN_MSG = 502, // VERIFIED
        CONNECT_MSG = 503, // VERIFIED
        DECLINE_MSG = 504, // VERIFIED
        TAKE_CONTROL_MSG = 505, // VERIFIED
        LOGOUT_MSG = 506, // VERIFIED
        REQUEST_MSG = 507, // VERIFIED
        CONTROL_ACK = 508, // VERIFIED
        CONTROL_DECLINE = 509, // VERIFIED
        SUBSCRIBE_MSG = 510, // VERIFIED
        UNSUBSCRIBE_MSG = 511, // VERIFIED
        NOP_MSG = 512, // VERIFIED
        LAST_CMD = 699, // VERIFIED
        /// <summary>
        /// CMD_TBL starts the 1200-range table IDs. The tables are 1200 to 1227, with DISPLAY_TBL
        /// at 9000 and CAL_TBL at 9500, and their fields are in separate ranges, often 2000 and up.
        /// </summary>
        CMD_TBL = 1200, // VERIFIED
        /// <summary>
        /// The local and remote queues use the same layout, 30 apart: HEAD +0, TAIL +1, COUNT +2,
        /// FIFO +5, RECORD +15. For example, LOCAL_FIFO is 2010 and REMOTE_FIFO is 2040.
        /// </summary>
        LOCAL_HEAD = 2005, // VERIFIED
        LOCAL_TAIL = 2006, // VERIFIED
        LOCAL_COUNT = 2007, // VERIFIED
        LOCAL_FIFO = 2010, // VERIFIED
        LOCAL_RECORD = 2020, // VERIFIED
        REMOTE_HEAD = 2035, // VERIFIED
        REMOTE_TAIL = 2036, // VERIFIED
        REMOTE_COUNT = 2037, // VERIFIED
        REMOTE_FIFO = 2040, // VERIFIED
        REMOTE_RECORD = 2050, // VERIFIED
        /// <summary>
        /// OP and REG records have the same five fields (SEQ, CODE, FLAGS, HDRVER, DATA) at 2100+k
        /// and 2200+k, so a field's offset within the record is the same in both.
        /// </summary>
        OP_TBL = 1201, // VERIFIED
        OP_SEQ = 2100, // VERIFIED
        OP_CODE = 2101, // VERIFIED
        OP_FLAGS = 2102, // VERIFIED
        OP_HDRVER = 2103, // VERIFIED
        OP_DATA = 2104, // VERIFIED
        /// <summary>
        /// CODE_TBL is 1223 though it is listed between OP_TBL (1201) and REG_TBL (1202). Table IDs
        /// are not assigned in listing order.
        /// </summary>
        CODE_TBL = 1223, // VERIFIED

        REG_TBL = 1202, // VERIFIED
        REG_SEQ = 2200, // VERIFIED
        REG_CODE = 2201, // VERIFIED
        REG_FLAGS = 2202, // VERIFIED
        REG_HDRVER = 2203, // VERIFIED
        REG_DATA = 2204, // VERIFIED

        /// <summary>
        /// NET_TBL has no field at 2323 or 2324. The error and count fields run 2310 to 2322, then
        /// 2325 to 2333.
        /// </summary>
        NET_TBL = 1203,
        NETERR_RXSPAM = 2310, // VERIFIED
        NETERR_USERID = 2311, // VERIFIED
        NETERR_ADDR = 2312, // VERIFIED
        NETERR_FIFO = 2313, // VERIFIED
        NETERR_SIZE = 2314, // VERIFIED
        NETERR_CHKSUM = 2315, // VERIFIED
        NETERR_OUTBOUND = 2316, // VERIFIED
        NETERR_SOCKET = 2317, // VERIFIED
        NETCNT_DISCARD = 2318, // VERIFIED
        NETCNT_SENTNAK = 2319, // VERIFIED
        NETCNT_SENTACK = 2320, // VERIFIED
        NETCNT_DECLINE = 2321, // VERIFIED
        NETCNT_CONNECT = 2322, // VERIFIED
        NETERR_USER = 2325, // VERIFIED
        NETCNT_SENTBYTES = 2326, // VERIFIED
        NETCNT_RECVBYTES = 2327, // VERIFIED
        NETCNT_RECVNAK = 2328, // VERIFIED
        NETCNT_RECVACK = 2329, // VERIFIED
        NETCNT_SPLQTY = 2330, // VERIFIED
        NETCNT_ACKTIME = 2331, // VERIFIED
        NETERR_TIMEOUTS = 2332, // VERIFIED
        NETCNT_SENTPACKETS = 2333, // VERIFIED

        NETIP_STATIC_ENABLE = 2350, // VERIFIED
        NETIP_STATIC_ADDR = 2351, // VERIFIED
        NETIP_SUBNET_MASK = 2352, // VERIFIED
        NETIP_DEF_GATEWAY = 2353, // VERIFIED
        NET_OPTIONS = 2355, // VERIFIED
        /// <summary>
        /// The eight user-ID slots are 2360 + n for n from 0 to 7. Slot n can be reached by adding
        /// n to NET_USER_ID0.
        /// </summary>
        NET_USER_ID0 = 2360, // VERIFIED
        NET_USER_ID1 = 2361, // VERIFIED
        NET_USER_ID2 = 2362, // VERIFIED
        NET_USER_ID3 = 2363, // VERIFIED
        NET_USER_ID4 = 2364, // VERIFIED
        NET_USER_ID5 = 2365, // VERIFIED
        NET_USER_ID6 = 2366, // VERIFIED
        NET_USER_ID7 = 2367, // VERIFIED
        NET_HTTP_STATUS = 2390, // VERIFIED
        NET_FTP_STATUS = 2395, // VERIFIED
        NET_FTP_ON_OFF = 2396, // VERIFIED

        /// <summary>
        /// SEQ1 and SEQ2 share one field layout 100 apart: SEQ1_x = 24yy and SEQ2_x = 25yy for the
        /// same yy. SEQ1 also has DMA (2430 to 2432) and TLIB (2490 to 2492) fields that SEQ2 does
        /// not have, so "+100" has no SEQ2 match for those.
        /// </summary>
        SEQ1_TBL = 1204, // VERIFIED
        SEQ1_STAT = 2400, // VERIFIED
        SEQ1_OPT = 2401, // VERIFIED
        SEQ1_PC = 2402, // VERIFIED
        SEQ1_ZONE = 2403, // VERIFIED
        SEQ1_TIME = 2404, // VERIFIED
        SEQ1_EXECOP = 2405, // VERIFIED
        SEQ1_EXECPC = 2406, // VERIFIED
        SEQ1_CMD = 2407, // VERIFIED
        SEQ1_RTNCODE = 2408, // VERIFIED
        SEQ1_VER = 2409, // VERIFIED
        SEQ1_STARTTIME = 2410, // VERIFIED
        SEQ1_CRITFLAGS = 2411, // VERIFIED
        SEQ1_SEMAPHORE = 2412, // VERIFIED
        SEQ1_INTSTAT = 2413, // VERIFIED
        SEQ1_FLTSTAT = 2414, // VERIFIED
        SEQ1_INTTEST = 2415, // VERIFIED
        SEQ1_FLTTEST = 2416, // VERIFIED
        SEQ1_STEPINDEX = 2417, // VERIFIED
        SEQ1_STEPVECTOR = 2418, // VERIFIED
        SEQ1_MAN_SEQ_INT = 2419, // VERIFIED
        SEQ1_MAN_SEQ_FLT = 2420, // VERIFIED
        SEQ1_DMA_START = 2430, // VERIFIED
        SEQ1_DMA_STATE = 2431, // VERIFIED
        SEQ1_DMA_ERRORS = 2432, // VERIFIED
        SEQ1_STACK_START = 2450, // VERIFIED
        SEQ1_STACK_BASE = 2451, // VERIFIED
        SEQ1_STACK_FRAME = 2452, // VERIFIED
        SEQ1_STACK_END = 2453, // VERIFIED
        SEQ1_TLIB_MAX_ADDR = 2490, // VERIFIED
        SEQ1_TLIB_MIN_ADDR = 2491, // VERIFIED
        SEQ1_TLIB_PRELOAD = 2492, // VERIFIED

        SEQ2_TBL = 1205, // VERIFIED
        SEQ2_STAT = 2500, // VERIFIED
        SEQ2_OPT = 2501, // VERIFIED
        SEQ2_PC = 2502, // VERIFIED
        SEQ2_ZONE = 2503, // VERIFIED
        SEQ2_TIME = 2504, // VERIFIED
        SEQ2_EXECOP = 2505, // VERIFIED
        SEQ2_EXECPC = 2506, // VERIFIED
        SEQ2_CMD = 2507, // VERIFIED
        SEQ2_RTNCODE = 2508, // VERIFIED
        SEQ2_VER = 2509, // VERIFIED
        SEQ2_STARTTIME = 2510, // VERIFIED
        SEQ2_CRITFLAGS = 2511, // VERIFIED
        SEQ2_SEMAPHORE = 2512, // VERIFIED
        SEQ2_INTSTAT = 2513, // VERIFIED
        SEQ2_FLTSTAT = 2514, // VERIFIED
        SEQ2_INTTEST = 2515, // VERIFIED
        SEQ2_FLTTEST = 2516, // VERIFIED
        SEQ2_STEPINDEX = 2517, // VERIFIED
        SEQ2_STEPVECTOR = 2518, // VERIFIED
        SEQ2_MAN_SEQ_INT = 2519, // VERIFIED
        SEQ2_MAN_SEQ_FLT = 2520, // VERIFIED
        SEQ2_STACK_START = 2550, // VERIFIED
        SEQ2_STACK_BASE = 2551, // VERIFIED
        SEQ2_STACK_FRAME = 2552, // VERIFIED
        SEQ2_STACK_END = 2553, // VERIFIED

        /// <summary>
        /// The INFO fields are not in value order. For example, INFO_PGKSN 2617 comes before
        /// INFO_PGTOOLID 2616, and INFO2_PGTESTTYPE 2619 comes after 2620. Sort by value, not by
        /// line, when checking for a free number.
        /// </summary>
        INFO_TBL = 1206, // VERIFIED
        INFO_STAT = 2600, // VERIFIED
        INFO_OP = 2601, // VERIFIED
        INFO_TESTNAME = 2602, // VERIFIED
        INFO_OPERATOR = 2603, // VERIFIED
        INFO_SAMPLE = 2604, // VERIFIED
        INFO_PAGENAME = 2605, // VERIFIED
        /// <summary>
        /// The INFO_PG fields come 50 below the matching plain INFO field: INFO_PGGEOMTYPE is 2610
        /// and INFO_GEOMTYPE is 2660, INFO_PGTOOLID is 2616 and INFO_TOOLID is 2670. The step is
        /// not the same for every pair, so map them by name.
        /// </summary>
        INFO_PGGEOMTYPE = 2610, // VERIFIED
        INFO_PGGEOM = 2611, // VERIFIED
        INFO_PGKS = 2613, // VERIFIED
        INFO_PGKT = 2614, // VERIFIED
        INFO_PGKN = 2615, // VERIFIED
        INFO_PGKSN = 2617, // VERIFIED
        INFO_PGTOOLID = 2616, // VERIFIED
        INFO_PGTESTTYPE = 2620, // VERIFIED
        INFO2_PGTESTTYPE = 2619, // VERIFIED
        INFO_PGNEWPGTIME = 2621, // VERIFIED
        INFO_PGDENSITY = 2622, // VERIFIED
        INFO_PGPOISSON = 2623, // VERIFIED
        INFO_PGUPPERTOOLCOMPL = 2624, // VERIFIED
        INFO_PGLOWERTOOLCOMPL = 2625, // VERIFIED
        INFO_PGUPPERTOOLINERTIA = 2626, // VERIFIED
        INFO_PGLOWERTOOLINERTIA = 2627, // VERIFIED
        INFO_PGUPPERTOOLEXPANSION = 2628, // VERIFIED
        INFO_PGLOWERTOOLEXPANSION = 2629, // VERIFIED
        INFO_PGSAMPLEALPHA = 2638, // VERIFIED
        INFO_OPT = 2630, // VERIFIED
        INFO_CMD = 2631, // VERIFIED
        INFO_STARTPT = 2632, // VERIFIED
        INFO_PTCOUNT = 2633, // VERIFIED
        INFO_TORQ_TAU = 2634, // VERIFIED
        INFO_STRN_TAU = 2635, // VERIFIED
        INFO_RATE_TAU = 2636, // VERIFIED
        INFO_BETA = 2637, // VERIFIED
        INFO_BITFLAGS = 2639, // VERIFIED
        INFO_RTN = 2648,
        INFO_EOTMOTORBITS = 2640, // VERIFIED
        INFO_EOTXDUCERBITS = 2641, // VERIFIED
        INFO_EOTTEMPBITS = 2642,
        INFO_EOTGAPBITS = 2643, // VERIFIED
        INFO_EOTBITS = 2644, // VERIFIED
        INFO_EOTTEMP = 2645, // VERIFIED
        INFO_EOTGAPCMD = 2646, // VERIFIED
        INFO_EOTGAPPARAM = 2647, // VERIFIED
        INFO_EOT_STATUS = 2650, // VERIFIED
        INFO_EOTTEMP_EQUILBITS = 2651, // VERIFIED
        INFO_EOTTEMP_GCAFILLMD = 2652, // VERIFIED
        INFO_EOTTEMP_LN2MIN = 2653, // VERIFIED
        INFO_GEOMTYPE = 2660, // VERIFIED
        INFO_GEOM = 2661, // VERIFIED
        INFO_GEOM_INT = 2662, // VERIFIED
        INFO_KS = 2663, // VERIFIED
        INFO_KT = 2664, // VERIFIED
        INFO_KN = 2665, // VERIFIED
        INFO_KSN = 2666, // VERIFIED
        INFO_GEOM_OPTIONS = 2667, // VERIFIED
        INFO_TOOLID = 2670, // VERIFIED
        INFO_GEOMGAPINVERT = 2673, // VERIFIED
        INFO_UPPERTOOLCOMPL = 2674, // VERIFIED
        INFO_LOWERTOOLCOMPL = 2675, // VERIFIED
        INFO_UPPERTOOLINERTIA = 2676,  // VERIFIED
        INFO_LOWERTOOLINERTIA = 2677, // VERIFIED
        INFO_UPPERTOOLEXPANSION = 2678, // VERIFIED
        INFO_LOWERTOOLEXPANSION = 2679, // VERIFIED
        /// <summary>
        /// INFO_TESTTYPE 2680, INFO_NEWPGTIME 2681 and INFO2_TESTTYPE 2682 interleave, so the two
        /// test-type IDs are two apart, not adjacent.
        /// </summary>
        INFO_TESTTYPE = 2680,
        INFO2_TESTTYPE = 2682,
        INFO_NEWPGTIME = 2681, // VERIFIED
        INFO_DENSITY = 2690, // VERIFIED
        INFO_POISSON = 2691, // VERIFIED
        INFO_SAMPLEALPHA = 2692, // VERIFIED
        INFO_FORCEINSTID = 2694, // VERIFIED
        INFO_INSTRUMENTID = 2695, // VERIFIED
        INFO_MACHINEID = 2696, // VERIFIED
        INFO_LOCATION = 2697, // VERIFIED
        INFO_SERIALNO = 2698, // VERIFIED
        INFO_DEBUGFLAGS = 2699, // VERIFIED
        /// <summary>
        /// The version fields run 6500 to 6525. Most names end in a number that counts up from 1 at
        /// INFO_VER_PWR1 (6502): there the trailing number n sits at 6501 + n. INFO_VER_WINCE and
        /// INFO_VER_DSP carry no number.
        /// </summary>
        INFO_VER_WINCE = 6500, // VERIFIED
        INFO_VER_DSP = 6501, // VERIFIED
        INFO_VER_PWR1 = 6502, // VERIFIED
        INFO_VER_LINCODR2 = 6503, // VERIFIED
        INFO_VER_STEPPER3 = 6504, // VERIFIED
        INFO_VER_MOTORPRT4 = 6505, // VERIFIED
        INFO_VER_XDUCERPRT5 = 6506, // VERIFIED
        INFO_VER_PHASEFIRE6 = 6507, // VERIFIED
        INFO_VER_ENVIRONMENT7 = 6508, // VERIFIED
        INFO_VER_FCOPRT8 = 6509, // VERIFIED
        INFO_VER_GPIB9 = 6510, // VERIFIED
        INFO_VER_EXTPRT10 = 6511, // VERIFIED
        INFO_VER_EXTPRT11 = 6512, // VERIFIED
        INFO_VER_EXTPRT12 = 6513, // VERIFIED
        INFO_VER_EXTPRT13 = 6514, // VERIFIED
        INFO_VER_DMA_IFACE14 = 6515, // VERIFIED
        INFO_VER_DMA_POWER15 = 6516, // VERIFIED
        INFO_VER_GCA16 = 6517, // VERIFIED
        INFO_VER_G3POWER17 = 6518, // VERIFIED
        INFO_VER_G3SUPERCHARGER18 = 6519, // VERIFIED
        INFO_VER_G3PHASEFIRE19 = 6520, // VERIFIED
        INFO_VER_SUPPORT20 = 6521, // VERIFIED
        INFO_VER_SPARE21 = 6522, // VERIFIED
        INFO_VER_SPARE22 = 6523, // VERIFIED
        INFO_VER_SPARE23 = 6524, // VERIFIED
        INFO_VER_SPARE24 = 6525, // VERIFIED
        INFO_MSGR1_HI = 6530, // VERIFIED
        INFO_MSGR1_LO = 6531, // VERIFIED
        /// <summary>
        /// The G3 version IDs 6532 to 6542 are not in value order here. INFO_ABORTSCRIPT takes
        /// 6540, between INFO_VER_G3_SPARE 6539 and INFO_VER_G3DISPLAY_JAR 6541.
        /// </summary>
        INFO_VER_G3HARMONY = 6532, // VERIFIED
        INFO_VER_G3DSP = 6533, // VERIFIED
        INFO_VER_G3FPGA = 6534,
        INFO_VER_G3PERSONALITY = 6535,
        INFO_VER_G3DISPLAY = 6536,
        INFO_VER_G3_PKG = 6537, // VERIFIED
        INFO_VER_G3_LINUX = 6538, // VERIFIED
        INFO_VER_G3_SPARE = 6539, // VERIFIED
        INFO_VER_G3DISPLAY_JAR = 6541,
        INFO_VER_ARESLINK = 6542, // VERIFIED
        INFO_ABORTSCRIPT = 6540, // VERIFIED
        /// <summary>
        /// The INFODATE calibration-date IDs use two ranges: 6550 to 6589 and 6685 to 6699. The
        /// second range comes straight after the INFO_INTSPARE fields, which end at 6684.
        /// </summary>
        INFODATE_SYNC = 6550, // VERIFIED
        INFODATE_TZ = 6551, // VERIFIED
        INFODATE_SAVE_YEAR = 6552, // VERIFIED
        INFODATE_SAVE_MONTH = 6553, // VERIFIED
        INFODATE_SAVE_DAY = 6554, // VERIFIED
        INFODATE_SAVE_HOUR = 6555, // VERIFIED
        INFODATE_SAVE_MINUTE = 6556, // VERIFIED
        INFODATE_COMMUTATION = 6560, // VERIFIED
        INFODATE_IMPAIRMENTS = 6561, // VERIFIED, OBSOLETE SHOULD BE REPLACED BY BELOW
        INFODATE_ENCODERMAP = 6562, // VERIFIED, OBSOLETE SHOULD BE REPLACED BY BELOW
        INFODATE_MOTRESIDUALTQ = 6563, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_STATICTQ = 6564, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_STATICNRM = 6565, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_TORQLAG = 6566, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_DYNPHASE = 6567, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_XDCOMP = 6568, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_MOTORSCALE = 6569, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_RSADEFLECTION = 6570, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_RSAMAGTEMP = 6571, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_ADGAIN = 6572, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_OSPINERTIA = 6573, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_FORCEPOS = 6574, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_OSPPHASE = 6575, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_INERTIAPHASE = 6576, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_PWRAMPOFFSET = 6577, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_INERTIAMASS = 6578, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_SHAFTMASS = 6579, // OBSOLETE DO NOT USE SHOULD BE REPLACED BY BELOW
        INFODATE_DMA_FORCE_POSN = 6580, // VERIFIED
        INFODATE_DMA_ENCODER_CORR = 6581, // VERIFIED
        INFODATE_DMA_INST_STABILITY = 6582, // VERIFIED
        INFODATE_DMA_TEMP_OFFSET = 6583, // VERIFIED
        INFODATE_DMA_THERMOCOUPLE_CAL = 6584, // VERIFIED
        INFODATE_DMA_PWR_AMP_OFST = 6585, // VERIFIED
        INFODATE_SPARE17 = 6586, // VERIFIED
        INFODATE_SPARE18 = 6587, // VERIFIED
        INFODATE_SPARE19 = 6588, // VERIFIED
        INFODATE_TEST_NEW_PAGE = 6589, // VERIFIED
        INFODATE_XDCR_KK_FRT_TORQUE = 6685, // VERIFIED
        INFODATE_XDCR_KK_SPRING_TORQUE = 6686, // VERIFIED
        INFODATE_XDCR_KK_FRT_NORMAL = 6687, // VERIFIED
        INFODATE_XDCR_KK_SPRING_NORMAL = 6688, // VERIFIED
        INFODATE_XDCR_NRM_SPRING_POS_OFFSET = 6689, // VERIFIED
        INFODATE_XDUCER_TQ_CONST = 6690, // VERIFIED
        INFODATE_XDUCER_NORMAL_CONST = 6691, // VERIFIED
        INFODATE_XDCR_TQ_DC_GAIN_AND_LINEARITY = 6692, // VERIFIED
        INFODATE_XDCR_NRM_DC_GAIN_AND_LINEARITY = 6693, // VERIFIED
        INFODATE_SHAFT_BUCK_DAC_COUNT = 6694, // VERIFIED
        INFODATE_MOTOR_MAP_CHECK = 6695, // VERIFIED
        INFODATE_CAL_SPARE_0 = 6696, // VERIFIED
        INFODATE_CAL_SPARE_1 = 6697, // VERIFIED
        INFODATE_CAL_SPARE_2 = 6698, // VERIFIED
        INFODATE_CAL_SPARE_3 = 6699, // VERIFIED
        /// <summary>
        /// The ISE fields are listed out of value order: 6590, 6591, 6594, 6592, 6593, 6596, 6597,
        /// and INFO_DELAY_OVERRIDE takes 6595 between them.
        /// </summary>
        INFO_ISE_OP = 6590, // VERIFIED
        INFO_ISE_BITS = 6591, // VERIFIED
        INFO_ISE_CMDVAL = 6594, // VERIFIED
        INFO_ISE_F_PARAM1 = 6592, // VERIFIED
        INFO_ISE_F_PARAM2 = 6593, // VERIFIED
        INFO_ISE_I_PARAM1 = 6596, // VERIFIED
        INFO_ISE_I_PARAM2 = 6597, // VERIFIED
        INFO_DELAY_OVERRIDE = 6595, // VERIFIED
        INFO_START_OPT = 6600, // VERIFIED
        INFO_DMA_SIG_DATA = 6620, // VERIFIED
        INFO_DMA_SIG_UNITS = 6621, // VERIFIED
        INFO_DMA_BEARING_GAS = 6622, // VERIFIED
        INFO_DMA_NOT_RDY_FAULT = 6623, // VERIFIED
        INFO_STIFFNESS = 6630, // VERIFIED
        INFO_STIFFNESS_HIGH = 6631, // VERIFIED
        INFO_STIFFNESS_LOW = 6632, // VERIFIED
        INFO_ZEROOFFSET = 6635, // VERIFIED
        INFO_OLSTRESS_ISUM = 6636, // VERIFIED
        INFO_OLSTRESS_GAIN = 6637, // VERIFIED
        INFO_OLSTRESS_MIX = 6638, // VERIFIED
        INFO_OLSTRESS_MAXCNT = 6639,  // VERIFIED
        INFO_OLSTRESS_DISPL = 6640, // VERIFIED
        INFO_OLSTRESS_TOL = 6641, // VERIFIED
        INFO_FLOATSPARE1 = 6650, // VERIFIED
        INFO_FLOATSPARE2 = 6651, // VERIFIED
        INFO_FLOATSPARE3 = 6652, // VERIFIED
        INFO_FLOATSPARE4 = 6653, // VERIFIED
        INFO_FLOATSPARE5 = 6654, // VERIFIED
        INFO_FLOATSPARE6 = 6655, // VERIFIED
        INFO_FLOATSPARE7 = 6656, // VERIFIED
        INFO_FLOATSPARE8 = 6657, // VERIFIED
        INFO_FLOATSPARE9 = 6658, // VERIFIED
        INFO_FLOATSPARE10 = 6659, // VERIFIED
        INFO_FLOATSPARE11 = 6660, // VERIFIED
        INFO_FLOATSPARE12 = 6661, // VERIFIED
        INFO_FLOATSPARE13 = 6662, // VERIFIED
        INFO_FLOATSPARE14 = 6663, // VERIFIED
        INFO_FLOATSPARE15 = 6664, // VERIFIED
        INFO_INTSPARE1 = 6670, // VERIFIED
        INFO_INTSPARE2 = 6671, // VERIFIED
        INFO_INTSPARE3 = 6672, // VERIFIED
        INFO_INTSPARE4 = 6673, // VERIFIED
        INFO_INTSPARE5 = 6674, // VERIFIED
        INFO_INTSPARE6 = 6675, // VERIFIED
        INFO_INTSPARE7 = 6676, // VERIFIED
        INFO_INTSPARE8 = 6677, // VERIFIED
        INFO_INTSPARE9 = 6678, // VERIFIED
        INFO_INTSPARE10 = 6679, // VERIFIED
        INFO_INTSPARE11 = 6680, // VERIFIED
        INFO_INTSPARE12 = 6681, // VERIFIED
        INFO_INTSPARE13 = 6682, // VERIFIED
        INFO_INTSPARE14 = 6683, // VERIFIED
        INFO_INTSPARE15 = 6684, // VERIFIED
        INFO_DMA_HDR_STATUS_LOCAL = 6869, // VERIFIED
        INFO_DMA_HDR_STATUS = 6870,
        INFO_DMA_REBOOT = 6871, // VERIFIED
        INFO_DMA_NOT_READY = 6872, // VERIFIED
        INFO_DMA_GAP_INVERT = 6873, // VERIFIED
        INFO_DMA_GAPFORCE_INVERT = 6874, // VERIFIED
        INFO_DMA_BUTTON_DIM = 6875, // VERIFIED
        /// <summary>
        /// The DMA signal descriptions are ten slots per property, with each property 20 apart:
        /// STAT at 6880, NAME at 6900, UNITS at 6920, FORMAT at 6940, OBJ_ID at 6960, SCALE at
        /// 6980, OFFSET at 7000, VALUE at 7020. For example, slot 3's SCALE is 6980 + 3 = 6983, and
        /// slot 3's VALUE is 7023.
        /// </summary>
        INFO_DMA_SIG_STAT0 = 6880, // VERIFIED
        INFO_DMA_SIG_STAT1 = 6881, // VERIFIED
        INFO_DMA_SIG_STAT2 = 6882, // VERIFIED
        INFO_DMA_SIG_STAT3 = 6883, // VERIFIED
        INFO_DMA_SIG_STAT4 = 6884, // VERIFIED
        INFO_DMA_SIG_STAT5 = 6885, // VERIFIED
        INFO_DMA_SIG_STAT6 = 6886, // VERIFIED
        INFO_DMA_SIG_STAT7 = 6887, // VERIFIED
        INFO_DMA_SIG_STAT8 = 6888, // VERIFIED
        INFO_DMA_SIG_STAT9 = 6889, // VERIFIED
        INFO_DMA_SIG_NAME0 = 6900, // VERIFIED
        INFO_DMA_SIG_NAME1 = 6901, // VERIFIED
        INFO_DMA_SIG_NAME2 = 6902, // VERIFIED
        INFO_DMA_SIG_NAME3 = 6903, // VERIFIED
        INFO_DMA_SIG_NAME4 = 6904, // VERIFIED
        INFO_DMA_SIG_NAME5 = 6905, // VERIFIED
        INFO_DMA_SIG_NAME6 = 6906, // VERIFIED
        INFO_DMA_SIG_NAME7 = 6907, // VERIFIED
        INFO_DMA_SIG_NAME8 = 6908, // VERIFIED
        INFO_DMA_SIG_NAME9 = 6909, // VERIFIED
        INFO_DMA_SIG_UNITS0 = 6920, // VERIFIED
        INFO_DMA_SIG_UNITS1 = 6921, // VERIFIED
        INFO_DMA_SIG_UNITS2 = 6922, // VERIFIED
        INFO_DMA_SIG_UNITS3 = 6923, // VERIFIED
        INFO_DMA_SIG_UNITS4 = 6924, // VERIFIED
        INFO_DMA_SIG_UNITS5 = 6925, // VERIFIED
        INFO_DMA_SIG_UNITS6 = 6926, // VERIFIED
        INFO_DMA_SIG_UNITS7 = 6927, // VERIFIED
        INFO_DMA_SIG_UNITS8 = 6928, // VERIFIED
        INFO_DMA_SIG_UNITS9 = 6929, // VERIFIED
        INFO_DMA_SIG_FORMAT0 = 6940, // VERIFIED
        INFO_DMA_SIG_FORMAT1 = 6941, // VERIFIED
        INFO_DMA_SIG_FORMAT2 = 6942, // VERIFIED
        INFO_DMA_SIG_FORMAT3 = 6943, // VERIFIED
        INFO_DMA_SIG_FORMAT4 = 6944, // VERIFIED
        INFO_DMA_SIG_FORMAT5 = 6945, // VERIFIED
        INFO_DMA_SIG_FORMAT6 = 6946, // VERIFIED
        INFO_DMA_SIG_FORMAT7 = 6947, // VERIFIED
        INFO_DMA_SIG_FORMAT8 = 6948, // VERIFIED
        INFO_DMA_SIG_FORMAT9 = 6949, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_0 = 6960, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_1 = 6961, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_2 = 6962, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_3 = 6963, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_4 = 6964, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_5 = 6965, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_6 = 6966, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_7 = 6967, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_8 = 6968, // VERIFIED
        INFO_DMA_SIG_OBJ_ID_9 = 6969, // VERIFIED
        INFO_DMA_SIG_SCALE_0 = 6980, // VERIFIED
        INFO_DMA_SIG_SCALE_1 = 6981, // VERIFIED
        INFO_DMA_SIG_SCALE_2 = 6982, // VERIFIED
        INFO_DMA_SIG_SCALE_3 = 6983, // VERIFIED
        INFO_DMA_SIG_SCALE_4 = 6984, // VERIFIED
        INFO_DMA_SIG_SCALE_5 = 6985, // VERIFIED
        INFO_DMA_SIG_SCALE_6 = 6986, // VERIFIED
        INFO_DMA_SIG_SCALE_7 = 6987, // VERIFIED
        INFO_DMA_SIG_SCALE_8 = 6988, // VERIFIED
        INFO_DMA_SIG_SCALE_9 = 6989, // VERIFIED
        INFO_DMA_SIG_OFFSET_0 = 7000, // VERIFIED
        INFO_DMA_SIG_OFFSET_1 = 7001, // VERIFIED
        INFO_DMA_SIG_OFFSET_2 = 7002, // VERIFIED
        INFO_DMA_SIG_OFFSET_3 = 7003, // VERIFIED
        INFO_DMA_SIG_OFFSET_4 = 7004, // VERIFIED
        INFO_DMA_SIG_OFFSET_5 = 7005, // VERIFIED
        INFO_DMA_SIG_OFFSET_6 = 7006, // VERIFIED
        INFO_DMA_SIG_OFFSET_7 = 7007, // VERIFIED
        INFO_DMA_SIG_OFFSET_8 = 7008, // VERIFIED
        INFO_DMA_SIG_OFFSET_9 = 7009, // VERIFIED
        INFO_DMA_SIG_VALUE_0 = 7020, // VERIFIED
        INFO_DMA_SIG_VALUE_1 = 7021, // VERIFIED
        INFO_DMA_SIG_VALUE_2 = 7022, // VERIFIED
        INFO_DMA_SIG_VALUE_3 = 7023, // VERIFIED
        INFO_DMA_SIG_VALUE_4 = 7024, // VERIFIED
        INFO_DMA_SIG_VALUE_5 = 7025, // VERIFIED
        INFO_DMA_SIG_VALUE_6 = 7026, // VERIFIED
        INFO_DMA_SIG_VALUE_7 = 7027, // VERIFIED
        INFO_DMA_SIG_VALUE_8 = 7028, // VERIFIED
        INFO_DMA_SIG_VALUE_9 = 7029, // VERIFIED
        INFO_CAL_FLOAT = 7050, // VERIFIED
        INFO_CAL_INT = 7051, // VERIFIED
        INFO_MAX_ACQ_RATE_PRIMARY = 7052,
        INFO_MAX_ACQ_RATE_SECONDARY = 7053,
        INFO_LICENSE_FEATURE_LIST_0 = 7054,
        INFO_LICENSE_EXPIRATION_LIST_0 = 7055,

        /// <summary>
        /// STAT_TBL uses several ranges (27xx, 44xx, 55xx to 56xx, 78xx), so the table's members
        /// cannot be found by a single range check.
        /// </summary>
        STAT_TBL = 1208, // VERIFIED
        STAT_TIME = 2700, // VERIFIED
        STAT_TEMP = 2701, // VERIFIED
        STAT_GAP = 2702, // VERIFIED
        STAT_DELTAL = 2703, // VERIFIED
        STAT_DMA_IFACEBDTEMP2 = 2747, // VERIFIED
        STAT_DMA_PWRBDTEMP = 2748, // VERIFIED
        STAT_DMA_IFACEBDTEMP = 2749, // VERIFIED
        STAT_PWRBDTEMP = 2750, // VERIFIED
        STAT_LINCODRBDTEMP = 2751, // VERIFIED
        STAT_STEPBDTEMP = 2752, // VERIFIED
        STAT_MOTORPRTBDTEMP = 2753, // VERIFIED
        STAT_XDUCERPRTBDTEMP = 2754, // VERIFIED
        STAT_PHASEFIREBDTEMP = 2755, // VERIFIED
        STAT_PELTIERBDTEMP = 2756, // VERIFIED
        STAT_FCOPRTBDTEMP = 2757, // VERIFIED
        STAT_MOTORPWRAMPTEMP = 2758, // VERIFIED
        STAT_EXTPRTBOX0_TEMP = 2759, // VERIFIED
        STAT_EXTPRTBOX1_TEMP = 2760, //  VERIFIED
        STAT_EXTPRTBOX2_TEMP = 2761, // VERIFIED
        STAT_EXTPRTBOX3_TEMP = 2762, //  VERIFIED
        STAT_FCOLEDBDTEMP = 2763, // VERIFIED
        STAT_RAW_MOTOR_ANGLE = 2764, // VERIFIED
        STAT_REFERENCE_MOTOR_ANGLE = 2765, // VERIFIED
        STAT_RELATIVE_MOTOR_ANGLE = 2766, // VERIFIED
        STAT_OLD_MOTOR_ANGLE = 2767, // VERIFIED
        STAT_XDUCERMAGNETTEMP = 2768, // VERIFIED
        STAT_INLETAIRPRESS = 2770, // VERIFIED
        STAT_MOTORAIRPRESS = 2771, // VERIFIED
        STAT_XDUCERAIRPRESS = 2772, // VERIFIED
        STAT_OVENSRCAIRPRESS = 2773, // VERIFIED
        STAT_OVENGUNAIRPRESS = 2774, // VERIFIED
        STAT_EXTPRT0AIRPRESS = 2775, // VERIFIED
        STAT_EXTPRT1AIRPRESS = 2776, // VERIFIED
        STAT_EXTPRT2AIRPRESS = 2777, // VERIFIED
        STAT_EXTPRT3AIRPRESS = 2778, // VERIFIED
        /// <summary>
        /// STAT_DMA_XDUCER_PRESS at 2769 and STAT_FCOPURGEAIRPRESS at 2787 sit outside the 2770 to
        /// 2779 pressure run, next to unrelated fields.
        /// </summary>
        STAT_DMA_XDUCER_PRESS = 2769, // VERIFIED
        STAT_DMA_PURGE_GAS_PRESS = 2779, // VERIFIED
        STAT_FCOPURGEAIRPRESS = 2787, // VERIFIED
        STAT_RTDSPTORQUE = 2780, // VERIFIED
        STAT_RTDSPNORMAL = 2781, // VERIFIED
        STAT_RTDSPTIME = 2782, // VERIFIED
        STAT_RTDSPSTATUS = 2783, // VERIFIED
        STAT_DSP_STATUS2 = 2784, // VERIFIED
        STAT_MOT_REV_COUNT = 2785, // VERIFIED
        STAT_MOT_REV_FRACTION = 2786, // VERIFIED
        STAT_TOUCHGAINX = 2790, // VERIFIED
        STAT_TOUCHOFSTX = 2791, // VERIFIED
        STAT_TOUCHGAINY = 2792, // VERIFIED
        STAT_TOUCHOFSTY = 2793, // VERIFIED
        STAT_TCH_SCRN_X_RESIST = 2795, // VERIFIED
        STAT_FCOLEDINTENS = 2794, // VERIFIED
        /// <summary>
        /// The force, normal and torque raw/tare/scale fields are numbered 2717 to 2728, below
        /// STAT_TIME's neighbours, though they are listed after the 279x touch-screen fields.
        /// </summary>
        STAT_FORCE_OFFSET = 2717, // VERIFIED
        STAT_FORCE_LOW_OFFSET = 2718, // VERIFIED
        STAT_NORM_ZEROGAPTARE = 2719, // VERIFIED
        STAT_NORMAL_RAW = 2720, // VERIFIED
        STAT_NORMAL_TARE = 2721, // VERIFIED
        STAT_NORMAL_SCALE = 2722, // VERIFIED
        STAT_TORQUE_RAW = 2723, // VERIFIED
        STAT_TORQUE_TARE = 2724, // VERIFIED
        STAT_TORQUE_SCALE = 2725, // VERIFIED
        STAT_TORQUE_RANGE = 2726, // VERIFIED
        STAT_AVG_ALPHA = 2727,
        STAT_NORMAL_RAW_GMF = 2728, // VERIFIED
        STAT_FEATURES_AVAILABLE = 2740, // VERIFIED
        STAT_FEATURES_ENABLED = 2741, // VERIFIED
        STAT_ISE_VER = 2742, // VERIFIED
        STAT_TDB_VER = 2743, // VERIFIED
        STAT_MOT_PID_TYPE = 2745, // VERIFIED
        STAT_SUPERCHARGER = 2746, // VERIFIED
        STAT_OWNER_TTL1 = 4401, // VERIFIED
        STAT_OWNER_TTL2 = 4402, // VERIFIED
        STAT_OWNER_RELAY1 = 4403, // VERIFIED
        STAT_OWNER_RELAY2 = 4404, // VERIFIED
        STAT_OSP_OPTIONS = 4420, // VERIFIED
        STAT_OSP_MEAS_TEMP = 4421, // VERIFIED
        STAT_OSP_CAL_TEMP = 4422, // VERIFIED
        STAT_OSP_GAIN = 4423, // VERIFIED
        STAT_OSP_CORR_FACTOR = 4424, // VERIFIED
        STAT_OSP_ACCUM_FLAGS = 4425, // VERIFIED
        STAT_OSP_ACCUM_TEMP = 4426, // VERIFIED
        STAT_OSP_ACCUM_COUNT = 4427, // VERIFIED
        STAT_FIR_PEAK_DEV = 4428, // VERIFIED
        STAT_FIR_STD_DEV = 4429, // VERIFIED
        STAT_FIR_LSQ_SLOPE = 4430, // VERIFIED
        /// <summary>
        /// The power and boost board blocks use the same layout 20 apart: STATUS is 7800 and 7820,
        /// and M15V is 7813 and 7833. So field k of the boost block is 7820 + k.
        /// </summary>
        STAT_ARES3_PWR_STATUS = 7800, // VERIFIED
        STAT_ARES3_PWR_CASE_TEMP = 7801, // VERIFIED
        STAT_ARES3_PWR_AMP_TEMP = 7802, // VERIFIED
        STAT_ARES3_PWR_STBY_24V = 7803, // VERIFIED
        STAT_ARES3_PWR_HW_IDENT = 7804, // VERIFIED
        STAT_ARES3_PWR_CASE_FAN_CMD = 7805, // VERIFIED
        STAT_ARES3_PWR_CASE_FAN_MEAS = 7806, // VERIFIED
        STAT_ARES3_PWR_AMP_FAN_CMD = 7807, // VERIFIED
        STAT_ARES3_PWR_AMP_FAN_MEAS = 7808, // VERIFIED
        STAT_ARES3_PWR_LOOP_CNT = 7809, // VERIFIED
        STAT_ARES3_PWR_P24V = 7810, // VERIFIED
        STAT_ARES3_PWR_M24V = 7811, // VERIFIED
        STAT_ARES3_PWR_P15V = 7812, // VERIFIED
        STAT_ARES3_PWR_M15V = 7813, // VERIFIED
        STAT_ARES3_BOOST_STATUS = 7820, // VERIFIED
        STAT_ARES3_BOOST_CASE_TEMP = 7821, // VERIFIED
        STAT_ARES3_BOOST_AMP_TEMP = 7822, // VERIFIED
        STAT_ARES3_BOOST_STBY_24V = 7823, // VERIFIED
        STAT_ARES3_BOOST_HW_IDENT = 7824, // VERIFIED
        STAT_ARES3_BOOST_CASE_FAN_CMD = 7825, // VERIFIED
        STAT_ARES3_BOOST_CASE_FAN_MEAS = 7826, // VERIFIED
        STAT_ARES3_BOOST_AMP_FAN_CMD = 7827, // VERIFIED
        STAT_ARES3_BOOST_AMP_FAN_MEAS = 7828, // VERIFIED
        STAT_ARES3_BOOST_LOOP_CNT = 7829, // VERIFIED
        STAT_ARES3_BOOST_P24V = 7830, // VERIFIED
        STAT_ARES3_BOOST_M24V = 7831, // VERIFIED
        STAT_ARES3_BOOST_P15V = 7832, // VERIFIED
        STAT_ARES3_BOOST_M15V = 7833, // VERIFIED
        STAT_ARES3_DIAGNOSTIC_BITS = 7840, // VERIFIED
        STAT_ARES3_COMPMOD_33V = 7841, // VERIFIED
        STAT_ARES3_COMPMOD_11V = 7842, // VERIFIED
        STAT_ARES3_COMPMOD_25V = 7843, // VERIFIED
        STAT_ARES3_COMPMOD_15V = 7844, // VERIFIED
        STAT_ARES3_COMPMOD_DSPTEMP = 7845, // VERIFIED
        STAT_ARES3_COMPMOD_INTTEMP = 7846, // VERIFIED
        STAT_ARES3_COMPMOD_VCC = 7847, // VERIFIED
        STAT_ARES3_DAQ_AMBIENT_TEMP = 7848, // VERIFIED
        STAT_ARES3_DAQ_MOTOR_TEMP = 7849, // VERIFIED
        STAT_ARES3_DAQ_POWER_P5 = 7850, // VERIFIED
        STAT_ARES3_DAQ_POWER_P15 = 7851, // VERIFIED
        STAT_ARES3_DAQ_POWER_M15 = 7852, // VERIFIED

        /// <summary>
        /// The DMA voltage fields at 5680 to 5688 are placed before the 5500 STAT_BITS range in the
        /// listing but are numbered above it.
        /// </summary>
        STAT_DMA_POS12VMEAS = 5680, // VERIFIED
        STAT_DMA_NEG12VMEAS = 5681, // VERIFIED
        STAT_DMA_POS15VMEAS = 5682, // VERIFIED
        STAT_DMA_NEG15VMEAS = 5683, // VERIFIED
        STAT_DMA_POS20VMEAS = 5684, // VERIFIED
        STAT_DMA_NEG20VMEAS = 5685, // VERIFIED
        STAT_DMA_POS24VMEAS = 5686, // VERIFIED
        STAT_DMA_ERROR_STATE = 5687, // VERIFIED
        STAT_DMA_ERROR_STRING = 5688, // VERIFIED
        /// <summary>
        /// The STAT_BITS IDs are not consecutive and not in value order. STAT_BITS_LINCODER and
        /// STAT_BITS_KEYPAD are 5650 and 5651 among 55xx neighbours. STAT_ABORT_TIME takes 5595
        /// between the _L fields 5594 and 5596.
        /// </summary>
        STAT_BITS_PWR = 5500, // VERIFIED
        STAT_BITS_LINCODER = 5650,
        STAT_BITS_KEYPAD = 5651,
        STAT_BITS_AIRPRESS = 5512,
        STAT_BITS_UPPERENV = 5513,
        STAT_BITS_LOWERENV = 5514,
        STAT_BITS_ENV_DEVICE = 5515,
        STAT_BITS_STEPPER = 5520,
        STAT_BITS_USERADC1 = 5521,
        STAT_BITS_USERADC2 = 5522,
        STAT_BITS_TORQADC = 5523,
        STAT_BITS_NORMADC = 5524,
        STAT_BITS_MOTORPRT = 5530,
        STAT_BITS_XDUCERPRT = 5535,
        STAT_BITS_AIRPRT1 = 5540,
        STAT_BITS_AIRPRT2 = 5541,
        STAT_BITS_AIRPRT3 = 5542,
        STAT_BITS_FCO = 5543,
        STAT_BITS_OVENCTL = 5550,
        STAT_BITS_OVENTEMP = 5551,
        STAT_BITS_OVENLN2 = 5552,
        STAT_BITS_ENVHTR = 5560,
        STAT_BITS_ENVPRT1 = 5561,
        STAT_BITS_ENVPRT2 = 5562,
        STAT_BITS_ENVPRT3 = 5563,
        STAT_BITS_ENVGAS = 5564,
        STAT_BITS_ENVCTRL = 5565,
        STAT_BITS_MOTERR = 5566,
        STAT_BITS_DSPERR = 5567,
        STAT_BITS_DMA_PWR = 5568,
        STAT_BITS_DMA_IFACE_INPUTS = 5569,
        STAT_BITS_DMA_IFACE_OUTPUTS = 5570,
        STAT_BITS_DMA_GCA = 5571,
        STAT_BITS_DMA_RHDESIGN = 5574,
        STAT_BITS_DMA_RHSTAT = 5575,
        STAT_BITS_DMA_RHSYS = 5576,
        STAT_BITS_DMA_RHMFCTR = 5577,
        STAT_BITS_DMA_RHSAT = 5578,
        STAT_BITS_DMA_RHHCHBR = 5579,
        STAT_BITS_DMA_RHTXF = 5580,
        STAT_BITS_DMA_RHCHLR = 5581,
        STAT_DMA_NORMAL_TARED = 5582,
        STAT_BITS_DMA_FURNHTR_FAULTS = 5583,
        STAT_BITS_DMA_MTRENV_FAULTS = 5584,
        STAT_BITS_DMA_RHUNIT_FAULTS = 5585,
        STAT_BITS_DMA_THERMCPL_FAULTS = 5586,
        STAT_BITS_DMA_GCA_FAULTS = 5587,
        STAT_BITS_DMA_PWR_L = 5588,
        STAT_BITS_DMA_IFACE_INPUTS_L = 5589,
        STAT_BITS_DMA_GCA_L = 5590,
        STAT_BITS_DMA_THERMCPL_FAULTS_L = 5591,
        STAT_BITS_DMA_FURNHTR_FAULTS_L = 5592,
        STAT_BITS_DMA_MTRENV_FAULTS_L = 5593,
        STAT_BITS_DMA_GCA_FAULTS_L = 5594,
        STAT_BITS_DMA_RHUNIT_FAULTS_L = 5596,
        STAT_ABORT_TIME = 5595,
        STAT_CAL_ENCODER_MAP = 5597,

        /// <summary>
        /// The DSPSTAT fields 5630 to 5643 sit between the EVENT fields (56xx) and the G3
        /// personality fields at 5652. 5644 to 5651 are used for other fields or not at all.
        /// </summary>
        DSPSTAT_MOTORPOSITION = 5630, // VERIFIED
        DSPSTAT_MOTORVELOCITY = 5631, // VERIFIED
        DSPSTAT_MOTORTORQUE = 5632, // VERIFIED
        DSPSTAT_COMPLIANCE = 5633, // VERIFIED
        DSPSTAT_NORMALPOS = 5634, // VERIFIED
        DSPSTAT_TORQUE = 5635, // VERIFIED
        DSPSTAT_NORMALFORCE = 5636, // VERIFIED
        DSPSTAT_DSPINT = 5637, // VERIFIED
        DSPSTAT_DSPFLOAT = 5638, // VERIFIED
        DSPSTAT_ISTATUS = 5639, // VERIFIED
        DSPSTAT_FSTATUS = 5640, // VERIFIED
        DSPSTAT_COMMUTATIONANGLE = 5641, // VERIFIED
        DSPSTAT_MOTORCURRENT = 5642, // VERIFIED
        DSPSTAT_RAWAXIALFORCE = 5643, // VERIFIED
        STAT_G3_PERSONALITY_STAT1 = 5652, // VERIFIED
        STAT_G3_PERSONALITY_STAT2 = 5653, // VERIFIED
        STAT_G3_PERSONALITY_STAT3 = 5654, // VERIFIED
        STAT_G3_PERSONALITY_STAT4 = 5655, // VERIFIED
        STAT_TRANSIENT_TORQUE_MAX = 5656, // VERIFIED
        STAT_TRANSIENT_TORQUE_MIN = 5657, // VERIFIED
        STAT_CALIBRATION_STATUS = 5658, // VERIFIED
        STAT_CALIBRATION_MONITOR_FLOAT = 5659, // VERIFIED
        STAT_CALIBRATION_MONITOR_INT = 5660, // VERIFIED
        STAT_HYSTERESIS_TORQUE = 5661, // VERIFIED

        /// <summary>
        /// EVENT_HEAD and EVENT_TAIL come before EVENT_ARRAY at 5610, and each event record's
        /// fields run 5611 to 5619.
        /// </summary>
        EVENT_TBL = 1222, // VERIFIED
        EVENT_HEAD = 5601, // VERIFIED
        EVENT_TAIL = 5602, // VERIFIED
        EVENT_ARRAY = 5610, // VERIFIED
        EVENT_SEQNO = 5611, // VERIFIED
        EVENT_ID = 5612, // VERIFIED
        EVENT_TIME = 5613, // VERIFIED
        EVENT_PARAM1 = 5614, // VERIFIED
        EVENT_PARAM2 = 5615, // VERIFIED
        EVENT_CATEGORY = 5616, // VERIFIED
        EVENT_SEVERITY = 5617, // VERIFIED
        EVENT_STRINGID = 5618, // VERIFIED
        EVENT_COUNT = 5619, // VERIFIED

        TEMP_TBL = 1209, // VERIFIED
        TEMP_STAT = 2800, // VERIFIED
        TEMP_OP = 2801, // VERIFIED
        TEMP_SETPT = 2802, // VERIFIED
        TEMP_REPORTED = 2803, // VERIFIED
        TEMP_SAMPLE = 2804, // VERIFIED
        TEMP_TIMELEFT = 2805, // VERIFIED
        TEMP_UPPERTOOL = 2806, // VERIFIED
        TEMP_LOWERTOOL = 2807, // VERIFIED
        TEMP_FCOUPPER = 2808, // VERIFIED
        TEMP_FCOLOWER = 2809, // VERIFIED
        TEMP_FCOMID = 2810, // VERIFIED
        TEMP_ENVLOWER1 = 2811, // VERIFIED
        TEMP_ENVLOWER2 = 2812, // VERIFIED
        TEMP_ENVUPPER = 2813, // VERIFIED
        TEMP_ZONE = 2814, // VERIFIED
        TEMP_TIME = 2815, // VERIFIED
        TEMP_TIMEONTEMP = 2816, // VERIFIED
        TEMP_SETPT_DBL = 2817, // VERIFIED
        TEMP_FCOSTAT = 2820, // VERIFIED
        TEMP_FCOCMD = 2821, // VERIFIED
        TEMP_FCOSEQNUM = 2822, // VERIFIED
        TEMP_FCOFREQ = 2823, // VERIFIED
        TEMP_FCOVOLTS = 2824, // VERIFIED
        TEMP_FCOUPRPWR = 2825, // VERIFIED
        TEMP_FCOLWRPWR = 2826, // VERIFIED
        TEMP_LN2STAT = 2827, // VERIFIED
        TEMP_LN2PWR = 2828, // VERIFIED
        TEMP_BYPASSBITS = 2829, // VERIFIED
        TEMP_OPT = 2830, // VERIFIED
        TEMP_CMD = 2831, // VERIFIED
        TEMP_BITFLAGS = 2832, // VERIFIED
        TEMP_SET1 = 2833, // VERIFIED
        TEMP_SET2 = 2834, // VERIFIED
        TEMP_RATE = 2835, // VERIFIED
        TEMP_QTY = 2836, // VERIFIED
        TEMP_FREQ = 2837, // VERIFIED
        TEMP_AMP = 2838, // VERIFIED
        TEMP_CMDTIME = 2839, // VERIFIED
        TEMP_STARTUP_OPT = 2840, // VERIFIED
        TEMP_DMA_SAMP_CH = 2841, // VERIFIED
        TEMP_DMA_AIR_CH = 2842, // VERIFIED
        TEMP_DMA_HTEXCH_CH = 2843, // VERIFIED
        TEMP_DMA_FLANGE_CH = 2844, // VERIFIED
        TEMP_DMA_FRAME_UPR = 2845, // VERIFIED
        TEMP_DMA_FRAME_LWR = 2846, // VERIFIED
        TEMP_DMA_MAGNET = 2847, // VERIFIED
        TEMP_DMA_CJ_REF = 2848, // VERIFIED
        TEMP_DMA_HEATER_TEMP = 2854, // VERIFIED
        TEMP_MAX = 2855, // VERIFIED
        TEMP_MIN = 2856, // VERIFIED
        TEMP_MAX_RATE = 2857, // VERIFIED
        TEMP_USERMAX = 2858, // VERIFIED
        TEMP_STANDBY = 2859, // VERIFIED
        TEMP_ENV_HTR1_PWR = 2860, // VERIFIED
        TEMP_ENV_HTR2_PWR = 2861, // VERIFIED
        TEMP_ENV_HTR3_PWR = 2862, // VERIFIED
        TEMP_PELTIER_HEATSINK = 2864, // VERIFIED
        TEMP_CIRCULATOR_COOLANT = 2865, // VERIFIED
        TEMP_CIRCULATOR_COOLANT_HI = 2866, // VERIFIED
        TEMP_CIRCULATOR_COOLANT_LO = 2867, // VERIFIED
        TEMP_OLOOP_SOURCE = 2869, // VERIFIED
        TEMP_WINDOW = 2870, // VERIFIED
        TEMP_LN2_AIR = 2871, // VERIFIED
        TEMP_AIR_LN2 = 2872, // VERIFIED
        TEMP_LN2_FLAGS = 2873, // VERIFIED
        TEMP_LN2_MINPWR_LIMIT = 2874, // VERIFIED
        TEMP_LN2_MAXPWR_LIMIT = 2875, // VERIFIED
        TEMP_LN2_MINTEMP_LIMIT = 2876, // VERIFIED
        TEMP_LN2_MAXTEMP_LIMIT = 2877, // VERIFIED
        TEMPCORR_MEAS_UPPER = 2880, // VERIFIED
        TEMPCORR_OFST_UPPER = 2881, // VERIFIED
        TEMPCORR_MEAS_LOWER = 2882, // VERIFIED
        TEMPCORR_OFST_LOWER = 2883, // VERIFIED
        TEMPCORR_MEAS_MIDDLE = 2884, // VERIFIED
        TEMPCORR_OFST_MIDDLE = 2885, // VERIFIED
        TEMPCORR_MEAS_PELTPL = 2886, // VERIFIED
        TEMPCORR_OFST_PELTPL = 2887, // VERIFIED
        TEMPCORR_MEAS_EXTPRT4 = 2888, // VERIFIED
        TEMPCORR_OFST_EXTPRT4 = 2889, // VERIFIED
        /// <summary>
        /// TC_CAL_STARTUP_BITS is written in hex. 0x1000 is 4096, below the 4897 to 4936 TC range
        /// it is listed with.
        /// </summary>
        TC_CAL_STARTUP_BITS = 0x1000, // VERIFIED
        TEMP_DMA_Q800_SPLINE = 4897, // VERIFIED 
        TC_CAL_STAT_BITS = 4898, // VERIFIED
        TC_CAL_OPT_BITS = 4899, // VERIFIED 
        /// <summary>
        /// Each thermocouple channel has a block of ten: MEAS and OFST of the correction at +0 and
        /// +1, then TEMP_AMB, OFST_AMB, TEMP_N2, OFST_N2 and SLOPE at +2 to +6. The blocks start at
        /// 4900 (sample), 4910 (air), 4920 (heat exchanger) and 4930 (flange). The flange block
        /// lists only +2 to +6, with nothing at 4930 or 4931.
        /// </summary>
        TC_CORR_MEAS_SAMP_CH = 4900, // VERIFIED
        TC_CORR_OFST_SAMP_CH = 4901, // VERIFIED
        TC_CAL_SAMPLE_TEMP_AMB = 4902,  // VERIFIED
        TC_CAL_SAMPLE_OFST_AMB = 4903, // VERIFIED
        TC_CAL_SAMPLE_TEMP_N2 = 4904,  // VERIFIED
        TC_CAL_SAMPLE_OFST_N2 = 4905, // VERIFIED
        TC_CAL_SAMPLE_SLOPE = 4906, // VERIFIED
        TC_CORR_MEAS_AIR_CH = 4910, // VERIFIED
        TC_CORR_OFST_AIR_CH = 4911,  // VERIFIED
        TC_CAL_AIR_CH_TEMP_AMB = 4912, // VERIFIED
        TC_CAL_AIR_CH_OFST_AMB = 4913, // VERIFIED
        TC_CAL_AIR_CH_TEMP_N2 = 4914, // VERIFIED
        TC_CAL_AIR_CH_OFST_N2 = 4915, // VERIFIED
        TC_CAL_AIR_CH_SLOPE = 4916, // VERIFIED
        TC_CORR_MEAS_HTEXCH_CH = 4920, // VERIFIED
        TC_CORR_OFST_HTEXCH_CH = 4921, // VERIFIED
        TC_CAL_HTEXCH_CH_TEMP_AMB = 4922, // VERIFIED
        TC_CAL_HTEXCH_CH_OFST_AMB = 4923, // VERIFIED
        TC_CAL_HTEXCH_CH_TEMP_N2 = 4924, // VERIFIED
        TC_CAL_HTEXCH_CH_OFST_N2 = 4925, // VERIFIED
        TC_CAL_HTEXCH_CH_SLOPE = 4926, // VERIFIED
        TC_CAL_FLANGE_CH_TEMP_AMB = 4932, // VERIFIED
        TC_CAL_FLANGE_CH_OFST_AMB = 4933, // VERIFIED
        TC_CAL_FLANGE_CH_TEMP_N2 = 4934, // VERIFIED
        TC_CAL_FLANGE_CH_OFST_N2 = 4935, // VERIFIED
        TC_CAL_FLANGE_CH_SLOPE = 4936, // VERIFIED
        /// <summary>
        /// The temperature-correction tables use triples (INFO, MEAS, OFST) at base + 3*(n-1), with
        /// set A at 1500, B at 1600, C at 1700 and D at 1800, for table numbers 01 to 15. For
        /// example, TBL05C INFO is 1700 + 12 = 1712. TEMPCORR_CONTROL is 1499, one below the A set.
        /// </summary>
        TEMPCORR_CONTROL = 1499, // VERIFIED
        TEMPCORR_INFO_TBL01A = 1500, // VERIFIED
        TEMPCORR_MEAS_TBL01A = 1501, // VERIFIED
        TEMPCORR_OFST_TBL01A = 1502, // VERIFIED
        TEMPCORR_INFO_TBL02A = 1503, // VERIFIED
        TEMPCORR_MEAS_TBL02A = 1504, // VERIFIED
        TEMPCORR_OFST_TBL02A = 1505, // VERIFIED
        TEMPCORR_INFO_TBL03A = 1506, // VERIFIED
        TEMPCORR_MEAS_TBL03A = 1507, // VERIFIED
        TEMPCORR_OFST_TBL03A = 1508, // VERIFIED
        TEMPCORR_INFO_TBL04A = 1509, // VERIFIED
        TEMPCORR_MEAS_TBL04A = 1510,  // VERIFIED
        TEMPCORR_OFST_TBL04A = 1511, // VERIFIED
        TEMPCORR_INFO_TBL05A = 1512, // VERIFIED
        TEMPCORR_MEAS_TBL05A = 1513,  // VERIFIED
        TEMPCORR_OFST_TBL05A = 1514, // VERIFIED
        TEMPCORR_INFO_TBL06A = 1515,  // VERIFIED
        TEMPCORR_MEAS_TBL06A = 1516,  // VERIFIED
        TEMPCORR_OFST_TBL06A = 1517, // VERIFIED
        TEMPCORR_INFO_TBL07A = 1518,  // VERIFIED
        TEMPCORR_MEAS_TBL07A = 1519,  // VERIFIED
        TEMPCORR_OFST_TBL07A = 1520, // VERIFIED
        TEMPCORR_INFO_TBL08A = 1521,  // VERIFIED
        TEMPCORR_MEAS_TBL08A = 1522,  // VERIFIED
        TEMPCORR_OFST_TBL08A = 1523, // VERIFIED
        TEMPCORR_INFO_TBL09A = 1524,   // VERIFIED
        TEMPCORR_MEAS_TBL09A = 1525,   // VERIFIED
        TEMPCORR_OFST_TBL09A = 1526,  // VERIFIED
        TEMPCORR_INFO_TBL10A = 1527,   // VERIFIED
        TEMPCORR_MEAS_TBL10A = 1528,   // VERIFIED
        TEMPCORR_OFST_TBL10A = 1529,  // VERIFIED
        TEMPCORR_INFO_TBL11A = 1530,   // VERIFIED
        TEMPCORR_MEAS_TBL11A = 1531,   // VERIFIED
        TEMPCORR_OFST_TBL11A = 1532,  // VERIFIED
        TEMPCORR_INFO_TBL12A = 1533,   // VERIFIED
        TEMPCORR_MEAS_TBL12A = 1534,   // VERIFIED
        TEMPCORR_OFST_TBL12A = 1535,  // VERIFIED
        TEMPCORR_INFO_TBL13A = 1536,   // VERIFIED
        TEMPCORR_MEAS_TBL13A = 1537,   // VERIFIED
        TEMPCORR_OFST_TBL13A = 1538,  // VERIFIED
        TEMPCORR_INFO_TBL14A = 1539,   // VERIFIED
        TEMPCORR_MEAS_TBL14A = 1540,   // VERIFIED
        TEMPCORR_OFST_TBL14A = 1541,  // VERIFIED
        TEMPCORR_INFO_TBL15A = 1542,   // VERIFIED
        TEMPCORR_MEAS_TBL15A = 1543,   // VERIFIED
        TEMPCORR_OFST_TBL15A = 1544,  // VERIFIED
        TEMPCORR_INFO_TBL01B = 1600,   // VERIFIED
        TEMPCORR_MEAS_TBL01B = 1601,   // VERIFIED
        TEMPCORR_OFST_TBL01B = 1602,  // VERIFIED
        TEMPCORR_INFO_TBL02B = 1603,   // VERIFIED
        TEMPCORR_MEAS_TBL02B = 1604,   // VERIFIED
        TEMPCORR_OFST_TBL02B = 1605,  // VERIFIED
        TEMPCORR_INFO_TBL03B = 1606,   // VERIFIED
        TEMPCORR_MEAS_TBL03B = 1607,   // VERIFIED
        TEMPCORR_OFST_TBL03B = 1608,  // VERIFIED
        TEMPCORR_INFO_TBL04B = 1609,   // VERIFIED
        TEMPCORR_MEAS_TBL04B = 1610,   // VERIFIED
        TEMPCORR_OFST_TBL04B = 1611,  // VERIFIED
        TEMPCORR_INFO_TBL05B = 1612,   // VERIFIED
        TEMPCORR_MEAS_TBL05B = 1613,    // VERIFIED
        TEMPCORR_OFST_TBL05B = 1614,   // VERIFIED
        TEMPCORR_INFO_TBL06B = 1615,  // VERIFIED
        TEMPCORR_MEAS_TBL06B = 1616,   // VERIFIED
        TEMPCORR_OFST_TBL06B = 1617,  // VERIFIED
        TEMPCORR_INFO_TBL07B = 1618,   // VERIFIED
        TEMPCORR_MEAS_TBL07B = 1619,   // VERIFIED
        TEMPCORR_OFST_TBL07B = 1620,  // VERIFIED
        TEMPCORR_INFO_TBL08B = 1621,   // VERIFIED
        TEMPCORR_MEAS_TBL08B = 1622,   // VERIFIED
        TEMPCORR_OFST_TBL08B = 1623,  // VERIFIED
        TEMPCORR_INFO_TBL09B = 1624,   // VERIFIED
        TEMPCORR_MEAS_TBL09B = 1625,   // VERIFIED
        TEMPCORR_OFST_TBL09B = 1626,  // VERIFIED
        TEMPCORR_INFO_TBL10B = 1627,   // VERIFIED
        TEMPCORR_MEAS_TBL10B = 1628,   // VERIFIED
        TEMPCORR_OFST_TBL10B = 1629,  // VERIFIED
        TEMPCORR_INFO_TBL11B = 1630,   // VERIFIED
        TEMPCORR_MEAS_TBL11B = 1631,   // VERIFIED
        TEMPCORR_OFST_TBL11B = 1632,  // VERIFIED
        TEMPCORR_INFO_TBL12B = 1633,   // VERIFIED
        TEMPCORR_MEAS_TBL12B = 1634,    // VERIFIED
        TEMPCORR_OFST_TBL12B = 1635,  // VERIFIED
        TEMPCORR_INFO_TBL13B = 1636,   // VERIFIED
        TEMPCORR_MEAS_TBL13B = 1637,   // VERIFIED
        TEMPCORR_OFST_TBL13B = 1638,  // VERIFIED
        TEMPCORR_INFO_TBL14B = 1639,   // VERIFIED
        TEMPCORR_MEAS_TBL14B = 1640,   // VERIFIED
        TEMPCORR_OFST_TBL14B = 1641,  // VERIFIED
        TEMPCORR_INFO_TBL15B = 1642,   // VERIFIED
        TEMPCORR_MEAS_TBL15B = 1643,   // VERIFIED
        TEMPCORR_OFST_TBL15B = 1644,  // VERIFIED
        TEMPCORR_INFO_TBL01C = 1700,    // VERIFIED
        TEMPCORR_MEAS_TBL01C = 1701,   // VERIFIED
        TEMPCORR_OFST_TBL01C = 1702,  // VERIFIED
        TEMPCORR_INFO_TBL02C = 1703,   // VERIFIED
        TEMPCORR_MEAS_TBL02C = 1704,   // VERIFIED
        TEMPCORR_OFST_TBL02C = 1705,  // VERIFIED
        TEMPCORR_INFO_TBL03C = 1706,   // VERIFIED
        TEMPCORR_MEAS_TBL03C = 1707,   // VERIFIED
        TEMPCORR_OFST_TBL03C = 1708,  // VERIFIED
        TEMPCORR_INFO_TBL04C = 1709,   // VERIFIED
        TEMPCORR_MEAS_TBL04C = 1710,   // VERIFIED
        TEMPCORR_OFST_TBL04C = 1711,  // VERIFIED
        TEMPCORR_INFO_TBL05C = 1712,   // VERIFIED
        TEMPCORR_MEAS_TBL05C = 1713,   // VERIFIED
        TEMPCORR_OFST_TBL05C = 1714,  // VERIFIED
        TEMPCORR_INFO_TBL06C = 1715,   // VERIFIED
        TEMPCORR_MEAS_TBL06C = 1716,   // VERIFIED
        TEMPCORR_OFST_TBL06C = 1717,  // VERIFIED
        TEMPCORR_INFO_TBL07C = 1718,  // VERIFIED
        TEMPCORR_MEAS_TBL07C = 1719,  // VERIFIED
        TEMPCORR_OFST_TBL07C = 1720,  // VERIFIED
        TEMPCORR_INFO_TBL08C = 1721,  // VERIFIED
        TEMPCORR_MEAS_TBL08C = 1722,  // VERIFIED
        TEMPCORR_OFST_TBL08C = 1723,  // VERIFIED
        TEMPCORR_INFO_TBL09C = 1724,  // VERIFIED
        TEMPCORR_MEAS_TBL09C = 1725,  // VERIFIED
        TEMPCORR_OFST_TBL09C = 1726,  // VERIFIED
        TEMPCORR_INFO_TBL10C = 1727,  // VERIFIED
        TEMPCORR_MEAS_TBL10C = 1728,  // VERIFIED
        TEMPCORR_OFST_TBL10C = 1729,  // VERIFIED
        TEMPCORR_INFO_TBL11C = 1730,   // VERIFIED
        TEMPCORR_MEAS_TBL11C = 1731,  // VERIFIED
        TEMPCORR_OFST_TBL11C = 1732,  // VERIFIED
        TEMPCORR_INFO_TBL12C = 1733,   // VERIFIED
        TEMPCORR_MEAS_TBL12C = 1734,   // VERIFIED
        TEMPCORR_OFST_TBL12C = 1735,  // VERIFIED
        TEMPCORR_INFO_TBL13C = 1736,  // VERIFIED
        TEMPCORR_MEAS_TBL13C = 1737,  // VERIFIED
        TEMPCORR_OFST_TBL13C = 1738,  // VERIFIED
        TEMPCORR_INFO_TBL14C = 1739,  // VERIFIED
        TEMPCORR_MEAS_TBL14C = 1740,  // VERIFIED
        TEMPCORR_OFST_TBL14C = 1741,  // VERIFIED
        TEMPCORR_INFO_TBL15C = 1742,  // VERIFIED
        TEMPCORR_MEAS_TBL15C = 1743,  // VERIFIED
        TEMPCORR_OFST_TBL15C = 1744,  // VERIFIED
        TEMPCORR_INFO_TBL01D = 1800,  // VERIFIED
        TEMPCORR_MEAS_TBL01D = 1801,  // VERIFIED
        TEMPCORR_OFST_TBL01D = 1802,  // VERIFIED
        TEMPCORR_INFO_TBL02D = 1803,  // VERIFIED
        TEMPCORR_MEAS_TBL02D = 1804,  // VERIFIED
        TEMPCORR_OFST_TBL02D = 1805,  // VERIFIED
        TEMPCORR_INFO_TBL03D = 1806,  // VERIFIED
        TEMPCORR_MEAS_TBL03D = 1807,  // VERIFIED
        TEMPCORR_OFST_TBL03D = 1808,  // VERIFIED
        TEMPCORR_INFO_TBL04D = 1809,  // VERIFIED
        TEMPCORR_MEAS_TBL04D = 1810,  // VERIFIED
        TEMPCORR_OFST_TBL04D = 1811,  // VERIFIED
        TEMPCORR_INFO_TBL05D = 1812,  // VERIFIED
        TEMPCORR_MEAS_TBL05D = 1813,  // VERIFIED
        TEMPCORR_OFST_TBL05D = 1814,  // VERIFIED
        TEMPCORR_INFO_TBL06D = 1815, // VERIFIED
        TEMPCORR_MEAS_TBL06D = 1816,  // VERIFIED
        TEMPCORR_OFST_TBL06D = 1817, // VERIFIED
        TEMPCORR_INFO_TBL07D = 1818,  // VERIFIED
        TEMPCORR_MEAS_TBL07D = 1819,  // VERIFIED
        TEMPCORR_OFST_TBL07D = 1820,  // VERIFIED
        TEMPCORR_INFO_TBL08D = 1821,  // VERIFIED
        TEMPCORR_MEAS_TBL08D = 1822,  // VERIFIED
        TEMPCORR_OFST_TBL08D = 1823,  // VERIFIED
        TEMPCORR_INFO_TBL09D = 1824,  // VERIFIED
        TEMPCORR_MEAS_TBL09D = 1825,  // VERIFIED
        TEMPCORR_OFST_TBL09D = 1826,  // VERIFIED
        TEMPCORR_INFO_TBL10D = 1827,  // VERIFIED
        TEMPCORR_MEAS_TBL10D = 1828,  // VERIFIED
        TEMPCORR_OFST_TBL10D = 1829,  // VERIFIED
        TEMPCORR_INFO_TBL11D = 1830,  // VERIFIED
        TEMPCORR_MEAS_TBL11D = 1831,  // VERIFIED
        TEMPCORR_OFST_TBL11D = 1832,  // VERIFIED
        TEMPCORR_INFO_TBL12D = 1833,  // VERIFIED
        TEMPCORR_MEAS_TBL12D = 1834,  // VERIFIED
        TEMPCORR_OFST_TBL12D = 1835,  // VERIFIED
        TEMPCORR_INFO_TBL13D = 1836,  // VERIFIED
        TEMPCORR_MEAS_TBL13D = 1837,  // VERIFIED
        TEMPCORR_OFST_TBL13D = 1838,  // VERIFIED
        TEMPCORR_INFO_TBL14D = 1839,  // VERIFIED
        TEMPCORR_MEAS_TBL14D = 1840,  // VERIFIED
        TEMPCORR_OFST_TBL14D = 1841,  // VERIFIED
        TEMPCORR_INFO_TBL15D = 1842,  // VERIFIED
        TEMPCORR_MEAS_TBL15D = 1843,  // VERIFIED
        TEMPCORR_OFST_TBL15D = 1844,  // VERIFIED
        TEMP_BATH_TAU = 2890,  // VERIFIED
        TEMP_BATH_TRANSPORTDELAY = 2891,  // VERIFIED
        TEMP_BATH_GUESSCONST = 2892,  // VERIFIED
        TEMP_BATH_WINDOW = 2893,  // VERIFIED
        TEMP_BATH_MAXDELTA = 2894,  // VERIFIED
        TEMP_BATH_MINDELTA = 2895,  // VERIFIED
        TEMP_FCO_PID_FLAG = 2896,  // VERIFIED
        TEMP_FCO_P_VAL = 2897, // VERIFIED
        TEMP_FCO_I_VAL = 2898,  // VERIFIED
        TEMP_FCO_D_VAL = 2899,  // VERIFIED
        /// <summary>
        /// TEMP_FCO_OP_VAL to TEMP_FCO_POWER are 4796 to 4799, not next to the 2896 to 2899 FCO PID
        /// values they are listed after.
        /// </summary>
        TEMP_FCO_OP_VAL = 4796,  // VERIFIED
        TEMP_FCO_OI_VAL = 4797,  // VERIFIED
        TEMP_FCO_OD_VAL = 4798,  // VERIFIED
        TEMP_FCO_POWER = 4799,  // VERIFIED
        /// <summary>
        /// The upper and lower isothermal gains are four apart (4780 to 4783 upper, 4784 to 4787
        /// lower), followed by the ramp set at 4790 to 4792.
        /// </summary>
        EHP_UPR_PROP_ISO = 4780, // VERIFIED
        EHP_UPR_INTEG_ISO = 4781, // VERIFIED
        EHP_UPR_DERIV_ISO = 4782,  // VERIFIED
        EHP_UPR_TAU_ISO = 4783,  // VERIFIED
        EHP_LWR_PROP_ISO = 4784,  // VERIFIED
        EHP_LWR_INTEG_ISO = 4785, // VERIFIED
        EHP_LWR_DERIV_ISO = 4786, // VERIFIED
        EHP_LWR_TAU_ISO = 4787, // VERIFIED
        EHP_PROP_RAMP = 4790, // VERIFIED
        EHP_INTEG_RAMP = 4791, // VERIFIED
        EHP_DERIV_RAMP = 4792, // VERIFIED
        TEMP_EXTPRT1 = 4801, // VERIFIED
        TEMP_EXTPRT2 = 4802, // VERIFIED
        TEMP_EXTPRT3 = 4803, // VERIFIED
        TEMP_EXTPRT4 = 4804, // VERIFIED
        TEMP_EXTPRT5 = 4805, // VERIFIED
        TEMP_EXTPRT6 = 4806, // VERIFIED
        TEMP_EXTPRT7 = 4807, // VERIFIED
        TEMP_EXTPRT8 = 4808, // VERIFIED
        TEMP_EXTPRT9 = 4809, // VERIFIED
        TEMP_EXTPRT10 = 4810, // VERIFIED
        TEMP_EXTPRT11 = 4811, // VERIFIED
        TEMP_EXTPRT12 = 4812, // VERIFIED
        TEMP_PWM_DEBUG = 4840, // VERIFIED
        TEMP_UPR_PWM = 4841, // VERIFIED
        TEMP_LWR_PWM = 4842, // VERIFIED
        TEMP_DEBUG1 = 4843, // VERIFIED
        TEMP_DEBUG2 = 4844, // VERIFIED
        TEMP_DEBUG3 = 4845, // VERIFIED
        TEMP_DEBUG4 = 4846, // VERIFIED
        TEMP_DEBUG5 = 4847, // VERIFIED
        TEMP_DEBUG6 = 4848, // VERIFIED
        TEMP_DEBUG7 = 4849, // VERIFIED
        /// <summary>
        /// The history and time-history pairs are interleaved in the listing but numbered 20 apart:
        /// TEMP_HISTORYn = 4850 + n and TEMP_TIMEHISTn = 4870 + n, for n from 0 to 8.
        /// </summary>
        TEMP_HISTORY0 = 4850, // VERIFIED
        TEMP_TIMEHIST0 = 4870, // VERIFIED
        TEMP_HISTORY1 = 4851, // VERIFIED
        TEMP_TIMEHIST1 = 4871, // VERIFIED
        TEMP_HISTORY2 = 4852, // VERIFIED
        TEMP_TIMEHIST2 = 4872, // VERIFIED
        TEMP_HISTORY3 = 4853, // VERIFIED
        TEMP_TIMEHIST3 = 4873, // VERIFIED
        TEMP_HISTORY4 = 4854, // VERIFIED
        TEMP_TIMEHIST4 = 4874, // VERIFIED
        TEMP_HISTORY5 = 4855, // VERIFIED
        TEMP_TIMEHIST5 = 4875, // VERIFIED
        TEMP_HISTORY6 = 4856, // VERIFIED
        TEMP_TIMEHIST6 = 4876, // VERIFIED
        TEMP_HISTORY7 = 4857, // VERIFIED
        TEMP_TIMEHIST7 = 4877, // VERIFIED
        TEMP_HISTORY8 = 4858, // VERIFIED
        TEMP_TIMEHIST8 = 4878, // VERIFIED
        TEMP_ISOTEMP = 4890, // VERIFIED
        TEMP_ISOTIME = 4891, // VERIFIED
        TEMP_RAMPEND = 4892, // VERIFIED
        TEMP_RAMPTIME = 4893, // VERIFIED
        TEMP_RAMPRATE = 4894, // VERIFIED
        TEMP_DMARAMPRATEHOLD = 4940, // VERIFIED
        TEMP_DMARAMPEOTFLAG = 4941, // VERIFIED
        TEMP_DMARAMPEOTTEMP = 4942, // VERIFIED
        TEMP_DMA_PID_SLOPE = 4945, // VERIFIED
        TEMP_DMA_PIDGAIN = 4946, // VERIFIED
        TEMP_DMA_PIDGAIN_MIN = 4947, // VERIFIED
        TEMP_DMA_PIDGAIN_DELTA = 4948, // VERIFIED
        TEMP_DMA_SLOPE_FROZEN = 4949, // VERIFIED
        TEMP_DMAISOFLAG = 4950, // VERIFIED
        TEMP_DMAISOTEMP = 4951, // VERIFIED
        TEMP_DMAISOTIMELEN = 4952, // VERIFIED
        TEMP_DMARAMPSETPTFLAG = 4953, // VERIFIED
        TEMP_DMARAMPRATE = 4954, // VERIFIED
        TEMP_DMARAMPENDTEMP = 4955, // VERIFIED
        TEMP_DMARAMPTIME = 4956, // VERIFIED
        TEMP_DMAPCOEFF = 4957, // VERIFIED
        TEMP_DMAICOEFF = 4958, // VERIFIED
        TEMP_DMADCOEFF = 4959, // VERIFIED
        TEMP_DMAPTERM = 4960, // VERIFIED
        TEMP_DMAITERM = 4961, // VERIFIED
        TEMP_DMADTERM = 4962, // VERIFIED
        TEMP_DMAPERR = 4963, // VERIFIED
        TEMP_DMAPERROFST = 4964, // VERIFIED
        TEMP_DMAIERR = 4965, // VERIFIED
        TEMP_DMAIERROFST = 4966, // VERIFIED
        TEMP_DMA_TC_TYPE = 4967, // VERIFIED
        TEMP_DMA_CTRL_DIRECTION = 4968, // VERIFIED
        TEMP_PWRBRDPWRMEAS = 4969, // VERIFIED
        TEMP_PWRBRDHTRCUR = 4970, // VERIFIED
        TEMP_PWRBRDHTRVRMS = 4971, // VERIFIED
        TEMP_PWRBRDPWRCMD = 4972, // VERIFIED
        TEMP_PWRBRDLINEVRMS = 4973, // VERIFIED
        TEMP_PWRBRDLINEFREQ = 4974, // VERIFIED
        TEMP_IFCBRDMGTHTRCMD = 4975, // VERIFIED
        TEMP_IFCBRDUFRMHTRCMD = 4976, // VERIFIED
        TEMP_IFCBRDLFRMHTRCMD = 4977, // VERIFIED
        TEMP_DMAUFRMPCOEFF = 4978, // VERIFIED
        TEMP_DMAUFRMICOEFF = 4979, // VERIFIED
        TEMP_DMALFRMPCOEFF = 4980, // VERIFIED
        TEMP_DMALFRMICOEFF = 4981, // VERIFIED
        TEMP_DMAMGNTPCOEFF = 4982, // VERIFIED
        TEMP_DMAMGNTICOEFF = 4983, // VERIFIED
        TEMP_DMAUFRMPTERM = 4984, // VERIFIED
        TEMP_DMAUFRMITERM = 4985, // VERIFIED
        TEMP_DMALFRMPTERM = 4986, // VERIFIED
        TEMP_DMALFRMITERM = 4987, // VERIFIED
        TEMP_DMAMGNTPTERM = 4988, // VERIFIED
        TEMP_DMAMGNTITERM = 4989, // VERIFIED
        TEMP_DMAUFRMSETPT = 4990, // VERIFIED
        TEMP_DMALFRMSETPT = 4991, // VERIFIED
        TEMP_DMAMGNTSETPT = 4992, // VERIFIED
        /// <summary>
        /// The DMA frame and magnet control modes are 10 apart, with the open-loop command one
        /// above each: 8100/8101, 8110/8111, 8120/8121.
        /// </summary>
        TEMP_DMAUFRM_CTLMODE = 8100, // VERIFIED
        TEMP_DMAUFRM_OLCMD = 8101, // VERIFIED
        TEMP_DMALFRM_CTLMODE = 8110, // VERIFIED
        TEMP_DMALFRM_OLCMD = 8111, // VERIFIED
        TEMP_DMAMGNT_CTLMODE = 8120, // VERIFIED
        TEMP_DMAMGNT_OLCMD = 8121, // VERIFIED
        TEMP_DMA_HTRPWR_CMD = 8122, // VERIFIED
        TEMP_DMA_HTR_MAXPWR = 8123, // VERIFIED'
        /// <summary>
        /// The sample and air SG fields use the same five offsets 10 apart: 8150 to 8154 and 8160
        /// to 8164.
        /// </summary>
        SG_SAMP_DERIV_STABLE_RATIO = 8150, // VERIFIED
        SG_SAMP_SLOPE_RANGE = 8151, // VERIFIED
        SG_SAMP_FILTERED_TEMP = 8152, // VERIFIED
        SG_SAMP_DERIV = 8153, // VERIFIED
        SG_SAMP_DERIV_60SEC = 8154, // VERIFIED
        SG_AIR_DERIV_STABLE_RATIO = 8160, // VERIFIED
        SG_AIR_SLOPE_RANGE = 8161, // VERIFIED
        SG_AIR_FILTERED_TEMP = 8162, // VERIFIED
        SG_AIR_DERIV = 8163, // VERIFIED
        SG_AIR_DERIV_60SEC = 8164, // VERIFIED
        DMA_PID_GAIN = 8179,
        DMA_PROP_GAIN = 8180, // VERIFIED
        DMA_INTEG_GAIN = 8181, // VERIFIED
        DMA_DERIV_GAIN = 8182, // VERIFIED
        DMA_DERIV_RAMP_WATTS_CLAMP = 8183,
        DMA_DERIV_ISO_WATTS_CLAMP = 8184,
        DMA_PID_RAMP_GAIN = 8185, // VERIFIED
        DMA_PID_ISO_GAIN = 8186, // VERIFIED
        DMA_PID_FILM_GAIN = 8187, // VERIFIED
        DMA_INTEG_WINDOW = 8188, // VERIFIED
        DMA_INTEG_WINDOW_ACS = 8190, // VERIFIED
        DMA_ACS2_FEED_FWD_GAIN = 8191,
        DMA_ACS2_FEED_FWD_OFST = 8192,
        DMA_ACS3_FEED_FWD_GAIN = 8193,
        DMA_ACS3_FEED_FWD_OFST = 8194,
        DMA_Q800_INTEG_AGC = 8197, // VERIFIED
        DMA_TEMP_WATTS_MODE = 8200, // VERIFIED
        DMA_TEMP_WATTS_SETPT = 8201, // VERIFIED
        DMA_TEMP_WATTS_RATE = 8202, // VERIFIED
        DMA_TEMP_WATTS_TMAX = 8203, // VERIFIED
        DMA_TEMP_WATTS_OFST = 8204, // VERIFIED
        DMA_TEMP_WATTS_ON_TIME = 8205, // VERIFIED
        DMA_TEMP_WATTS_OFF_TIME = 8206, // VERIFIED
        DMA_PID_AGC_ENABLE = 8250, // VERIFIED
        DMA_PID_AGC_HIWATTS = 8251, // VERIFIED
        DMA_PID_AGC_LOWATTS = 8252, // VERIFIED
        DMA_PID_AGC_GAININC = 8253, // VERIFIED
        DMA_PID_AGC_GAINDEC = 8254, // VERIFIED
        DMA_PID_AGC_GAIN = 8255, // VERIFIED
        /// <summary>
        /// TEMP_GCABRDLNLEVEL to TEMP_DMA_TIME_ONEQUIL (4993 to 4999) continue the 49xx run broken
        /// off above. TEMP_DMA_EQ_STABILCNT then continues at 8000, not 5000.
        /// </summary>
        TEMP_GCABRDLNLEVEL = 4993, // VERIFIED
        TEMP_GCABRDTANKPRESS = 4994, // VERIFIED
        TEMP_GCABRDHTRPWR = 4995, // VERIFIED
        TEMP_DMA_TEMP_REPORT_FLAGS = 4996, // VERIFIED
        TEMP_DMA_TEMP_REPORT_AVG = 4997, // VERIFIED
        TEMP_DMA_TEMP_REPORT_COUNT = 4998, // VERIFIED
        TEMP_DMA_TIME_ONEQUIL = 4999, // VERIFIED
        TEMP_DMA_EQ_STABILCNT = 8000, // VERIFIED
        TEMP_DMA_INT_SETPT_MD = 8001, // VERIFIED
        TEMP_DMA_INT_TEMP_SETPT = 8002, // VERIFIED
        TEMP_DMA_SAMPMEAS_SLOPE = 8003, // VERIFIED
        TEMP_MAX_DMA = 8010, // VERIFIED
        TEMP_MIN_DMA = 8011, // VERIFIED
        TEMP_MAX_RATE_DMA = 8012, // VERIFIED
        TEMP_MAX_DMA_SUBMERSCLAMP = 8013, // VERIFIED
        WATTS_MAX_DMA_SUBMERSCLAMP = 8014, // VERIFIED
        WATTS_MAX_DMA_GCA_SUBMERSCLAMP = 8015, // VERIFIED
        TEMP_RAMP_UPD_STATUS = 8020, // VERIFIED
        TEMP_RAMP_NEW_TEMP = 8021, // VERIFIED
        TEMP_RAMP_NEW_TIME = 8022, // VERIFIED
        TEMP_RAMP_OLD_TEMP = 8023, // VERIFIED
        /// <summary>
        /// The HUMID IDs are not listed in value order: HUMID_OP_BITFLAGS 7515 is listed before
        /// HUMID_ISOHUMID 7511.
        /// </summary>
        HUMID_CMD = 7501, // VERIFIED
        HUMID_BITFLAGS = 7502, // VERIFIED
        HUMID_SET1 = 7503, // VERIFIED
        HUMID_SET2 = 7504, // VERIFIED
        HUMID_TIMESEC = 7505, // VERIFIED
        HUMID_OP = 7510, // VERIFIED
        HUMID_OP_BITFLAGS = 7515, // VERIFIED
        HUMID_ISOHUMID = 7511, // VERIFIED
        HUMID_RAMPSTART = 7512, // VERIFIED
        HUMID_RAMPEND = 7513, // VERIFIED
        HUMID_RAMPTIME = 7514, // VERIFIED
        HUMID_MARCO_POLO = 7519, // VERIFIED
        HUMID_STAT = 7520, // VERIFIED
        HUMID_SETPOINT = 7530, // VERIFIED
        HUMID_MEASURED = 7531, // VERIFIED
        HUMID_TIME = 7532, // VERIFIED
        HUMID_STBY = 7533, // VERIFIED
        HUMID_WINDOW = 7534, // VERIFIED
        HUMID_TIMEONHUM = 7535, // VERIFIED
        HUMID_CTRL_SETPOINT = 7536, // VERIFIED
        HUMID_DRY_MASSFLOW = 7537, // VERIFIED
        HUMID_WET_MASSFLOW = 7538, // VERIFIED
        HUMID_CHAMBER_TEMP = 7539, // VERIFIED
        HUMID_SATURATOR_TEMP = 7540, // VERIFIED
        HUMID_XFERLINE_TEMP = 7541, // VERIFIED
        HUMID_BAROM_PRESS = 7542, // VERIFIED
        HUMID_RHCTRL_WETSTATE = 7543, //VERIFIED
        HUMID_CHAMBERWALL_TEMP = 7544, // VERIFIED
        TEMP_GCACTL_PWR_CMD = 7550, // VERIFIED
        TEMP_GCACTL_ICHARGE = 7551, // VERIFIED
        TEMP_GCACTL_ICHARGE_INC = 7552, // VERIFIED
        TEMP_GCACTL_PRECHARGE = 7553, // VERIFIED
        TEMP_GCACTL_RATE = 7554, // VERIFIED
        TEMP_GCABRDLINEFREQ = 7555, // VERIFIED
        TEMP_GCABRDHTRPWRPCT = 7556, // VERIFIED
        TEMP_BISYNC_GID = 7570, // VERIFIED
        TEMP_BISYNC_UID = 7571, // VERIFIED
        TEMP_BVT_DEBUG = 7572, // VERIFIED
        TEMP_BVT_COM_PORT = 7573, // VERIFIED
        TEMP_BVT_BAUD_RATE = 7574, // VERIFIED
        TEMP_BVT_GAS_FLOW = 7575, // VERIFIED
        TEMP_BVT_N2_COLD_TEMP = 7576, // VERIFIED
        TEMP_BVT_N2_COLD_PWR = 7577, // VERIFIED
        TEMP_BVT_N2_HOT_TEMP = 7578, // VERIFIED
        TEMP_BVT_N2_HOT_PWR = 7579, // VERIFIED
        TEMP_BVT_MEASURED_TEMP = 7580, // VERIFIED
        TEMP_BVT_STATUS = 7581, // VERIFIED
        TEMP_BVT_STAT_GASFLOW = 7582, // VERIFIED
        TEMP_BVT_STAT_N2HTRPWR = 7583, // VERIFIED
        TEMP_BVT_HTR_STATE = 7584, // VERIFIED
        TEMP_BVT_ELAPSED_TIME = 7585, // VERIFIED
        TEMP_BVT_REMAINING_TIME = 7586, // VERIFIED
        /// <summary>
        /// The GAP fields are scattered across 2900 to 2998 with no fixed sub-block order.
        /// GAP_ACCEL 2969 is listed between 2961 and 2962, and GAP_ENCODER_CORR and GAP_CPL_CONST
        /// 2950 to 2951 are listed after 2998.
        /// </summary>
        GAP_TBL = 1210, // VERIFIED
        GAP_STAT = 2900, // VERIFIED
        GAP_OP = 2901, // VERIFIED
        GAP_MEASURED = 2902, // VERIFIED
        GAP_TIME = 2903, // VERIFIED
        GAP_RATE_DATA = 2904, // VERIFIED
        GAP_MOTION_MODE = 2905, // VERIFIED
        GAP_OPT = 2930, // VERIFIED
        GAP_CMD = 2931, // VERIFIED
        GAP_BITFLAGS = 2932, // VERIFIED
        GAP_FORCE = 2933, // VERIFIED
        GAP_RATE = 2934, // VERIFIED
        GAP_DIST = 2935, // VERIFIED
        GAP_CMDTIME = 2936, // VERIFIED
        GAP_WINDOW = 2937, // VERIFIED
        GAP_SUBCMD = 2938, // VERIFIED
        GAP_FAST = 2960, // VERIFIED
        GAP_SLOW = 2961, // VERIFIED
        GAP_ACCEL = 2969, // VERIFIED
        GAP_ZEROSETBACK = 2962, // VERIFIED
        GAP_MAXFORCE = 2963, // VERIFIED
        GAP_MAXRATE = 2964, // VERIFIED
        GAP_MAXTIME = 2966, // VERIFIED
        GAP_UPDIST = 2967, // VERIFIED
        GAP_DOWNDIST = 2968, // VERIFIED
        GAP_MAXLOADFORCE = 2959, // VERIFIED
        GAP_LASTAXIALFORCECMD = 2956, // VERIFIED 
        GAP_MAXLOADRATE = 2957, // VERIFIED
        GAP_DSPOFSTDELAY = 2958, // VERIFIED
        GAP_CALCBITS = 2970, // VERIFIED
        GAP_RAW = 2971, // VERIFIED 
        GAP_RAWFLOAT = 2972, // VERIFIED
        GAP_ZEROTEMP = 2974, // VERIFIED
        GAP_EXPANCOEFF = 2975, // VERIFIED
        GAP_TOOLEXPAN = 2976, // VERIFIED
        GAP_TTG_OFST = 2977, // VERIFIED
        GAP_ALPHASENS = 2979, // VERIFIED
        GAP_ALPHA = 2980, // VERIFIED
        GAP_ADJUSTED = 2981, // VERIFIED
        GAP_AT_NEW_PAGE = 2982, // VERIFIED
        GAP_OFFSET = 2983, // VERIFIED
        GAP_SPRING_OFST = 2984, // VERIFIED
        GAP_FRT_OFST = 2985, // VERIFIED
        GAP_XDUCER_COMPL = 2986, // VERIFIED
        GAP_SPRING_XDUCER_COMPL = 2987, // VERIFIED
        GAP_FRT_XDUCER_COMPL = 2988, // VERIFIED
        GAP_XDUCER_OFST = 2989, // VERIFIED
        GAP_SLOPE = 2990, // VERIFIED
        GAP_SAMPLE_EXPAN_RATE = 2991, // VERIFIED
        GAP_TOOL_EXPAN_RATE = 2992, // VERIFIED
        GAP_XDUCER_CAL_COMPL = 2993, // VERIFIED
        GAP_FILTERED = 2994, // VERIFIED
        GAP_FILT_SLOPE = 2995, // VERIFIED
        GAP_FILT_TIME = 2996, // VERIFIED
        GAP_LIMIT_STAT = 2997, // VERIFIED
        GAP_FILT_FORCE_SLOPE = 2998, // VERIFIED
        GAP_ENCODER_CORR = 2950, // VERIFIED
        GAP_CPL_CONST = 2951, // VERIFIED
     

        GAP_HOLD_BITS = 2920, // VERIFIED
        GAP_HOLD_SETPOINT = 2921, // VERIFIED
        GAP_HOLD_PROP_GAIN = 2922, // VERIFIED
        GAP_HOLD_INTEG_GAIN = 2923, // VERIFIED
        GAP_HOLD_INTEG_WINDOW =2924, // VERIFIED
        GAP_HOLD_PROP_RATE = 2925, // VERIFIED
        GAP_HOLD_INTEG_RATE = 2926, // VERIFIED
        GAP_HOLD_REF_TEMP = 2927, // VERIFIED
        GAP_HOLD_EXPANSION = 2928, // VERIFIED
        GAP_HOLD_GAPNOCPL = 2929, // VERIFIED
        GAP_DMA_ENC_CAL_STATE = 2939, // VERIFIED
        GAP_DMA_GOOD_LOCK = 2940, // VERIFIED
        GAP_DMA_QUAD_CNT = 2941, // VERIFIED
        GAP_DMA_QUAD_CNT_FROZEN = 2942, // VERIFIED
        GAP_DMA_ALWAYS_CAL_ENCODER = 2943, // VERIFIED
        GAP_DMA_MIN_COMPRESSION_LEN = 2944, // VERIFIED
        GAP_AXIAL_FORCE_SLOPE = 2945, // VERIFIED
        GAP_AXIAL_FORCE_INTERCEPT = 2946, // VERIFIED
        GAP_AXIAL_FORCE_OFFSET = 2947, // VERIFIED
        GAP_LASTGAPSETPT = 2948, // VERIFIED
        /// <summary>
        /// The AXIAL_FORCE fields 2910 to 2913 sit inside the GAP range and are listed with GAP,
        /// though their names have no GAP prefix.
        /// </summary>
        AXIAL_FORCE_DYN_LATCH_STATE = 2910, // VERIFIED 
        AXIAL_FORCE_DYN_LATCH_VAL = 2911, // VERIFIED
        AXIAL_FORCE_DYN_AVG = 2912, // VERIFIED
        AXIAL_FORCE_STDY_AVG = 2913, // VERIFIED
        MOT_TBL = 1211, // VERIFIED
        MOT_STAT = 3000, // VERIFIED
        MOT_OP = 3001, // VERIFIED
        MOT_POSIT = 3002, // VERIFIED
        MOT_RATE = 3003, // VERIFIED
        MOT_DYNMAG = 3004, // VERIFIED
        MOT_TEMP = 3005, // VERIFIED
        MOT_TIME = 3006, // VERIFIED
        MOT_RUNRATE1 = 3007, // VERIFIED
        MOT_RUNRATE2 = 3008, // VERIFIED
        MOT_RUNMAG1 = 3009, // VERIFIED
        MOT_RUNMAG2 = 3010, // VERIFIED
        MOT_STATE = 3011, // VERIFIED
        MOT_FLOAT1 = 3015, // VERIFIED
        MOT_FLOAT2 = 3016, // VERIFIED
        MOT_CURRENT = 3017, // VERIFIED
        MOT_OPT = 3030, // VERIFIED
        MOT_CMD = 3031, // VERIFIED
        MOT_BITFLAGS = 3032, // VERIFIED
        MOT_CMDRATE1 = 3033, // VERIFIED
        MOT_CMDRATE2 = 3034, // VERIFIED
        MOT_CMDMAG1 = 3035, // VERIFIED
        MOT_CMDMAG2 = 3036, // VERIFIED
        MOT_CMDTIME = 3037, // VERIFIED
        MOT_WAVERATE = 3038, // VERIFIED
        MOT_WAVESCALE = 3039, // VERIFIED
        MOT_WAVECYCLES = 3040, // VERIFIED
        MOT_MAXSTDYRATE = 3060, // VERIFIED
        MOT_MINSTDYRATE = 3061, // VERIFIED
        MOT_MAXDYNRATE = 3062, // VERIFIED
        MOT_MINDYNRATE = 3063, // VERIFIED
        MOT_MAXDYNSTRN = 3064, // VERIFIED
        MOT_MINDYNSTRN = 3065, // VERIFIED
        MOT_MAXTRANSTRN = 3066, // VERIFIED
        MOT_MINTRANSTRN = 3067, // VERIFIED
        MOT_MAXSTDYSTRESS = 3068, // VERIFIED
        MOT_MINSTDYSTRESS = 3069, // VERIFIED
        MOT_MAXDYNSTRESS = 3070, // VERIFIED
        MOT_MINDYNSTRESS = 3071, // VERIFIED
        /// <summary>
        /// The MOT_ fields at 3075 to 3121 are listed out of value order. For example,
        /// MOT_TORQUE_CONSTANT 3093 comes before MOT_VELREPORTTAU 3088.
        /// </summary>
        MOT_COMMOFSTANGLE = 3075, // VERIFIED
        MOT_TORQUE_CONSTANT = 3093, // VERIFIED
        MOT_TORQUE_OFFSET = 3094, // VERIFIED
        MOT_VELREPORTTAU = 3088, // VERIFIED
        MOT_TORQREPORTTAU = 3091, // VERIFIED
        MOT_POSNREPORTTAU = 3092, // VERIFIED
        MOT_NORMREPORTTAU = 3110, // VERIFIED
        MOT_TORQOFST = 3109, // VERIFIED
        MOT_STRN_PWR_LIM = 3120, //VERIFIED
        MOT_STRN_PWR_PUSH = 3121, // VERIFIED
        /// <summary>
        /// Each motor PID set n takes ten IDs starting at 5700 + 10*n, with P, I, D, K and TAU at
        /// +0 to +4. Sets 1, 9, 17, 25, 33, 41, 49 and 57 also have IN and KN at +5 and +6. For
        /// example, set 25 starts at 5700 + 250 = 5950, and MOT_PID25_KN is 5956.
        /// </summary>
        MOT_PID0_P = 5700, // VERIFIED
        MOT_PID0_I = 5701, // VERIFIED
        MOT_PID0_D = 5702, // VERIFIED
        MOT_PID0_K = 5703, // VERIFIED
        MOT_PID0_TAU = 5704, // VERIFIED
        MOT_PID1_P = 5710, // VERIFIED
        MOT_PID1_I = 5711, // VERIFIED
        MOT_PID1_D = 5712, // VERIFIED
        MOT_PID1_K = 5713, // VERIFIED
        MOT_PID1_TAU = 5714, // VERIFIED
        MOT_PID1_IN = 5715, // VERIFIED
        MOT_PID1_KN = 5716, // VERIFIED
        MOT_PID2_P = 5720, // VERIFIED
        MOT_PID2_I = 5721, // VERIFIED
        MOT_PID2_D = 5722, // VERIFIED
        MOT_PID2_K = 5723, // VERIFIED
        MOT_PID2_TAU = 5724, // VERIFIED
        MOT_PID3_P = 5730, // VERIFIED
        MOT_PID3_I = 5731, // VERIFIED
        MOT_PID3_D = 5732, // VERIFIED
        MOT_PID3_K = 5733, // VERIFIED
        MOT_PID3_TAU = 5734, // VERIFIED
        MOT_PID4_P = 5740, // VERIFIED
        MOT_PID4_I = 5741, // VERIFIED
        MOT_PID4_D = 5742, // VERIFIED
        MOT_PID4_K = 5743, // VERIFIED
        MOT_PID4_TAU = 5744, // VERIFIED
        MOT_PID5_P = 5750, // VERIFIED
        MOT_PID5_I = 5751, // VERIFIED
        MOT_PID5_D = 5752, // VERIFIED
        MOT_PID5_K = 5753, // VERIFIED
        MOT_PID5_TAU = 5754, // VERIFIED
        MOT_PID6_P = 5760, // VERIFIED
        MOT_PID6_I = 5761, // VERIFIED
        MOT_PID6_D = 5762, // VERIFIED
        MOT_PID6_K = 5763, // VERIFIED
        MOT_PID6_TAU = 5764, // VERIFIED
        MOT_PID7_P = 5770, // VERIFIED
        MOT_PID7_I = 5771, // VERIFIED
        MOT_PID7_D = 5772, // VERIFIED
        MOT_PID7_K = 5773, // VERIFIED
        MOT_PID7_TAU = 5774, // VERIFIED
        MOT_PID8_P = 5780, // VERIFIED
        MOT_PID8_I = 5781, // VERIFIED
        MOT_PID8_D = 5782, // VERIFIED
        MOT_PID8_K = 5783, // VERIFIED
        MOT_PID8_TAU = 5784, // VERIFIED
        MOT_PID9_P = 5790, // VERIFIED
        MOT_PID9_I = 5791, // VERIFIED
        MOT_PID9_D = 5792, // VERIFIED
        MOT_PID9_K = 5793, // VERIFIED
        MOT_PID9_TAU = 5794, // VERIFIED
        MOT_PID9_IN = 5795, // VERIFIED
        MOT_PID9_KN = 5796, // VERIFIED
        MOT_PID10_P = 5800, // VERIFIED
        MOT_PID10_I = 5801, // VERIFIED
        MOT_PID10_D = 5802, // VERIFIED
        MOT_PID10_K = 5803, // VERIFIED
        MOT_PID10_TAU = 5804, // VERIFIED
        MOT_PID11_P = 5810, // VERIFIED
        MOT_PID11_I = 5811, // VERIFIED
        MOT_PID11_D = 5812, // VERIFIED
        MOT_PID11_K = 5813, // VERIFIED
        MOT_PID11_TAU = 5814, // VERIFIED
        MOT_PID12_P = 5820, // VERIFIED
        MOT_PID12_I = 5821, // VERIFIED
        MOT_PID12_D = 5822, // VERIFIED
        MOT_PID12_K = 5823, // VERIFIED
        MOT_PID12_TAU = 5824, // VERIFIED
        MOT_PID13_P = 5830, // VERIFIED
        MOT_PID13_I = 5831, // VERIFIED
        MOT_PID13_D = 5832, // VERIFIED
        MOT_PID13_K = 5833, // VERIFIED
        MOT_PID13_TAU = 5834, // VERIFIED
        MOT_PID14_P = 5840, // VERIFIED
        MOT_PID14_I = 5841, // VERIFIED
        MOT_PID14_D = 5842, // VERIFIED
        MOT_PID14_K = 5843, // VERIFIED
        MOT_PID14_TAU = 5844, // VERIFIED
        MOT_PID15_P = 5850, // VERIFIED
        MOT_PID15_I = 5851, // VERIFIED
        MOT_PID15_D = 5852, // VERIFIED
        MOT_PID15_K = 5853, // VERIFIED
        MOT_PID15_TAU = 5854, // VERIFIED
        MOT_PID16_P = 5860, // VERIFIED
        MOT_PID16_I = 5861, // VERIFIED
        MOT_PID16_D = 5862, // VERIFIED
        MOT_PID16_K = 5863, // VERIFIED
        MOT_PID16_TAU = 5864, // VERIFIED
        MOT_PID17_P = 5870, // VERIFIED
        MOT_PID17_I = 5871, // VERIFIED
        MOT_PID17_D = 5872, // VERIFIED
        MOT_PID17_K = 5873, // VERIFIED
        MOT_PID17_TAU = 5874, // VERIFIED
        MOT_PID17_IN = 5875, // VERIFIED
        MOT_PID17_KN = 5876, // VERIFIED
        MOT_PID18_P = 5880, // VERIFIED
        MOT_PID18_I = 5881, // VERIFIED
        MOT_PID18_D = 5882, // VERIFIED
        MOT_PID18_K = 5883, // VERIFIED
        MOT_PID18_TAU = 5884, // VERIFIED
        MOT_PID19_P = 5890, // VERIFIED
        MOT_PID19_I = 5891, // VERIFIED
        MOT_PID19_D = 5892, // VERIFIED
        MOT_PID19_K = 5893, // VERIFIED
        MOT_PID19_TAU = 5894, // VERIFIED
        MOT_PID20_P = 5900, // VERIFIED
        MOT_PID20_I = 5901, // VERIFIED
        MOT_PID20_D = 5902, // VERIFIED
        MOT_PID20_K = 5903, // VERIFIED
        MOT_PID20_TAU = 5904, // VERIFIED
        MOT_PID21_P = 5910, // VERIFIED
        MOT_PID21_I = 5911, // VERIFIED
        MOT_PID21_D = 5912, // VERIFIED
        MOT_PID21_K = 5913, // VERIFIED
        MOT_PID21_TAU = 5914, // VERIFIED
        MOT_PID22_P = 5920, // VERIFIED
        MOT_PID22_I = 5921, // VERIFIED
        MOT_PID22_D = 5922, // VERIFIED
        MOT_PID22_K = 5923, // VERIFIED
        MOT_PID22_TAU = 5924, // VERIFIED
        MOT_PID23_P = 5930, // VERIFIED
        MOT_PID23_I = 5931, // VERIFIED
        MOT_PID23_D = 5932, // VERIFIED
        MOT_PID23_K = 5933, // VERIFIED
        MOT_PID23_TAU = 5934, // VERIFIED
        MOT_PID24_P = 5940, // VERIFIED
        MOT_PID24_I = 5941, // VERIFIED
        MOT_PID24_D = 5942, // VERIFIED
        MOT_PID24_K = 5943, // VERIFIED
        MOT_PID24_TAU = 5944, // VERIFIED
        MOT_PID25_P = 5950, // VERIFIED
        MOT_PID25_I = 5951, // VERIFIED
        MOT_PID25_D = 5952, // VERIFIED
        MOT_PID25_K = 5953, // VERIFIED
        MOT_PID25_TAU = 5954, // VERIFIED
        MOT_PID25_IN = 5955, // VERIFIED
        MOT_PID25_KN = 5956, // VERIFIED
        MOT_PID26_P = 5960, // VERIFIED
        MOT_PID26_I = 5961, // VERIFIED
        MOT_PID26_D = 5962, // VERIFIED
        MOT_PID26_K = 5963, // VERIFIED
        MOT_PID26_TAU = 5964, // VERIFIED
        MOT_PID27_P = 5970, // VERIFIED
        MOT_PID27_I = 5971, // VERIFIED
        MOT_PID27_D = 5972, // VERIFIED
        MOT_PID27_K = 5973, // VERIFIED
        MOT_PID27_TAU = 5974, // VERIFIED
        MOT_PID28_P = 5980, // VERIFIED
        MOT_PID28_I = 5981, // VERIFIED
        MOT_PID28_D = 5982, // VERIFIED
        MOT_PID28_K = 5983, // VERIFIED
        MOT_PID28_TAU = 5984, // VERIFIED
        MOT_PID29_P = 5990, // VERIFIED
        MOT_PID29_I = 5991, // VERIFIED
        MOT_PID29_D = 5992, // VERIFIED
        MOT_PID29_K = 5993, // VERIFIED
        MOT_PID29_TAU = 5994, // VERIFIED
        MOT_PID30_P = 6000, // VERIFIED
        MOT_PID30_I = 6001, // VERIFIED
        MOT_PID30_D = 6002, // VERIFIED
        MOT_PID30_K = 6003, // VERIFIED
        MOT_PID30_TAU = 6004, // VERIFIED
        MOT_PID31_P = 6010, // VERIFIED
        MOT_PID31_I = 6011, // VERIFIED
        MOT_PID31_D = 6012, // VERIFIED
        MOT_PID31_K = 6013, // VERIFIED
        MOT_PID31_TAU = 6014, // VERIFIED
        MOT_PID32_P = 6020, // VERIFIED
        MOT_PID32_I = 6021, // VERIFIED
        MOT_PID32_D = 6022, // VERIFIED
        MOT_PID32_K = 6023, // VERIFIED
        MOT_PID32_TAU = 6024, // VERIFIED
        MOT_PID33_P = 6030, // VERIFIED
        MOT_PID33_I = 6031, // VERIFIED
        MOT_PID33_D = 6032, // VERIFIED
        MOT_PID33_K = 6033, // VERIFIED
        MOT_PID33_TAU = 6034, // VERIFIED
        MOT_PID33_IN = 6035, // VERIFIED
        MOT_PID33_KN = 6036, // VERIFIED
        MOT_PID34_P = 6040, // VERIFIED
        MOT_PID34_I = 6041, // VERIFIED
        MOT_PID34_D = 6042, // VERIFIED
        MOT_PID34_K = 6043, // VERIFIED
        MOT_PID34_TAU = 6044, // VERIFIED
        MOT_PID35_P = 6050, // VERIFIED
        MOT_PID35_I = 6051, // VERIFIED
        MOT_PID35_D = 6052, // VERIFIED
        MOT_PID35_K = 6053, // VERIFIED
        MOT_PID35_TAU = 6054, // VERIFIED
        MOT_PID36_P = 6060, // VERIFIED
        MOT_PID36_I = 6061, // VERIFIED
        MOT_PID36_D = 6062, // VERIFIED
        MOT_PID36_K = 6063, // VERIFIED
        MOT_PID36_TAU = 6064, // VERIFIED
        MOT_PID37_P = 6070, // VERIFIED
        MOT_PID37_I = 6071, // VERIFIED
        MOT_PID37_D = 6072, // VERIFIED
        MOT_PID37_K = 6073, // VERIFIED
        MOT_PID37_TAU = 6074, // VERIFIED
        MOT_PID38_P = 6080, // VERIFIED
        MOT_PID38_I = 6081, // VERIFIED
        MOT_PID38_D = 6082, // VERIFIED
        MOT_PID38_K = 6083, // VERIFIED
        MOT_PID38_TAU = 6084, // VERIFIED
        MOT_PID39_P = 6090, // VERIFIED
        MOT_PID39_I = 6091, // VERIFIED
        MOT_PID39_D = 6092, // VERIFIED
        MOT_PID39_K = 6093, // VERIFIED
        MOT_PID39_TAU = 6094, // VERIFIED
        MOT_PID40_P = 6100, // VERIFIED
        MOT_PID40_I = 6101, // VERIFIED
        MOT_PID40_D = 6102, // VERIFIED
        MOT_PID40_K = 6103, // VERIFIED
        MOT_PID40_TAU = 6104, // VERIFIED
        MOT_PID41_P = 6110, // VERIFIED
        MOT_PID41_I = 6111, // VERIFIED
        MOT_PID41_D = 6112, // VERIFIED
        MOT_PID41_K = 6113, // VERIFIED
        MOT_PID41_TAU = 6114, // VERIFIED
        MOT_PID41_IN = 6115, // VERIFIED
        MOT_PID41_KN = 6116, // VERIFIED
        MOT_PID42_P = 6120, // VERIFIED
        MOT_PID42_I = 6121, // VERIFIED
        MOT_PID42_D = 6122, // VERIFIED
        MOT_PID42_K = 6123, // VERIFIED
        MOT_PID42_TAU = 6124, // VERIFIED
        MOT_PID43_P = 6130, // VERIFIED
        MOT_PID43_I = 6131, // VERIFIED
        MOT_PID43_D = 6132, // VERIFIED
        MOT_PID43_K = 6133, // VERIFIED
        MOT_PID43_TAU = 6134, // VERIFIED
        MOT_PID44_P = 6140, // VERIFIED
        MOT_PID44_I = 6141, // VERIFIED
        MOT_PID44_D = 6142, // VERIFIED
        MOT_PID44_K = 6143, // VERIFIED
        MOT_PID44_TAU = 6144, // VERIFIED
        MOT_PID45_P = 6150, // VERIFIED
        MOT_PID45_I = 6151, // VERIFIED
        MOT_PID45_D = 6152, // VERIFIED
        MOT_PID45_K = 6153, // VERIFIED
        MOT_PID45_TAU = 6154, // VERIFIED
        MOT_PID46_P = 6160, // VERIFIED
        MOT_PID46_I = 6161, // VERIFIED
        MOT_PID46_D = 6162, // VERIFIED
        MOT_PID46_K = 6163, // VERIFIED
        MOT_PID46_TAU = 6164, // VERIFIED
        MOT_PID47_P = 6170, // VERIFIED
        MOT_PID47_I = 6171, // VERIFIED
        MOT_PID47_D = 6172, // VERIFIED
        MOT_PID47_K = 6173, // VERIFIED
        MOT_PID47_TAU = 6174, // VERIFIED
        /// <summary>
        /// MOT_PID48 starts at 6190, not 5700 + 480 = 6180. From set 48 to 63 the base is 5700 +
        /// 10*n + 10, so the formula valid up to set 47 must not be applied past it. For example,
        /// set 63 is at 6340.
        /// </summary>
        MOT_PID48_P = 6190, // VERIFIED
        MOT_PID48_I = 6191, // VERIFIED
        MOT_PID48_D = 6192, // VERIFIED
        MOT_PID48_K = 6193, // VERIFIED
        MOT_PID48_TAU = 6194, // VERIFIED
        MOT_PID49_P = 6200, // VERIFIED
        MOT_PID49_I = 6201, // VERIFIED
        MOT_PID49_D = 6202, // VERIFIED
        MOT_PID49_K = 6203, // VERIFIED
        MOT_PID49_TAU = 6204, // VERIFIED
        MOT_PID49_IN = 6205, // VERIFIED
        MOT_PID49_KN = 6206, // VERIFIED
        MOT_PID50_P = 6210, // VERIFIED
        MOT_PID50_I = 6211, // VERIFIED
        MOT_PID50_D = 6212, // VERIFIED
        MOT_PID50_K = 6213, // VERIFIED
        MOT_PID50_TAU = 6214, // VERIFIED
        MOT_PID51_P = 6220, // VERIFIED
        MOT_PID51_I = 6221, // VERIFIED
        MOT_PID51_D = 6222, // VERIFIED
        MOT_PID51_K = 6223, // VERIFIED
        MOT_PID51_TAU = 6224, // VERIFIED
        MOT_PID52_P = 6230, // VERIFIED
        MOT_PID52_I = 6231, // VERIFIED
        MOT_PID52_D = 6232, // VERIFIED
        MOT_PID52_K = 6233, // VERIFIED
        MOT_PID52_TAU = 6234, // VERIFIED
        MOT_PID53_P = 6240, // VERIFIED
        MOT_PID53_I = 6241, // VERIFIED
        MOT_PID53_D = 6242, // VERIFIED
        MOT_PID53_K = 6243, // VERIFIED
        MOT_PID53_TAU = 6244, // VERIFIED
        MOT_PID54_P = 6250, // VERIFIED
        MOT_PID54_I = 6251, // VERIFIED
        MOT_PID54_D = 6252, // VERIFIED
        MOT_PID54_K = 6253, // VERIFIED
        MOT_PID54_TAU = 6254, // VERIFIED
        MOT_PID55_P = 6260, // VERIFIED
        MOT_PID55_I = 6261, // VERIFIED
        MOT_PID55_D = 6262, // VERIFIED
        MOT_PID55_K = 6263, // VERIFIED
        MOT_PID55_TAU = 6264, // VERIFIED
        MOT_PID56_P = 6270, // VERIFIED
        MOT_PID56_I = 6271, // VERIFIED
        MOT_PID56_D = 6272, // VERIFIED
        MOT_PID56_K = 6273, // VERIFIED
        MOT_PID56_TAU = 6274, // VERIFIED
        MOT_PID57_P = 6280, // VERIFIED
        MOT_PID57_I = 6281, // VERIFIED
        MOT_PID57_D = 6282, // VERIFIED
        MOT_PID57_K = 6283, // VERIFIED
        MOT_PID57_TAU = 6284, // VERIFIED
        MOT_PID57_IN = 6285, // VERIFIED
        MOT_PID57_KN = 6286, // VERIFIED
        MOT_PID58_P = 6290, // VERIFIED
        MOT_PID58_I = 6291, // VERIFIED
        MOT_PID58_D = 6292, // VERIFIED
        MOT_PID58_K = 6293, // VERIFIED
        MOT_PID58_TAU = 6294, // VERIFIED
        MOT_PID59_P = 6300, // VERIFIED
        MOT_PID59_I = 6301, // VERIFIED
        MOT_PID59_D = 6302, // VERIFIED
        MOT_PID59_K = 6303, // VERIFIED
        MOT_PID59_TAU = 6304, // VERIFIED
        MOT_PID60_P = 6310, // VERIFIED
        MOT_PID60_I = 6311, // VERIFIED
        MOT_PID60_D = 6312, // VERIFIED
        MOT_PID60_K = 6313, // VERIFIED
        MOT_PID60_TAU = 6314, // VERIFIED
        MOT_PID61_P = 6320, // VERIFIED
        MOT_PID61_I = 6321, // VERIFIED
        MOT_PID61_D = 6322, // VERIFIED
        MOT_PID61_K = 6323, // VERIFIED
        MOT_PID61_TAU = 6324, // VERIFIED
        MOT_PID62_P = 6330, // VERIFIED
        MOT_PID62_I = 6331, // VERIFIED
        MOT_PID62_D = 6332, // VERIFIED
        MOT_PID62_K = 6333, // VERIFIED
        MOT_PID62_TAU = 6334, // VERIFIED
        MOT_PID63_P = 6340, // VERIFIED
        MOT_PID63_I = 6341, // VERIFIED
        MOT_PID63_D = 6342, // VERIFIED
        MOT_PID63_K = 6343, // VERIFIED
        MOT_PID63_TAU = 6344, // VERIFIED
        MOT_DMA_BANDWIDTH_SEL = 6700, // VERIFIED
        MOT_DMA_LOW_BANDWIDTH = 6701, // VERIFIED
        MOT_DMA_HIGH_BANDWIDTH = 6702, // VERIFIED
        MOT_DMA_BANDWIDTH_TIME = 6703, // VERIFIED
        MOT_DMA_DSP_BANDWIDTH = 6704, // VERIFIED
        MOT_DMA_STOP_MODE = 6710, // VERIFIED
        MOT_DMA_FLOAT_FORCE = 6711, // VERIFIED
        MOT_DMA_DAMP_FORCE = 6712, // VERIFIED
        MOT_DMA_BUCKED_FORCE = 6720, // VERIFIED
        MOT_DMA_SHAFT_WEIGHT = 6721, // VERIFIED
        MOT_DMA_OLOAD_TIME = 6722, // VERIFIED
        MOT_ITERATIVE_STRAIN_CMD = 6725, // VERIFIED
        MOT_ITERATIVE_STRAIN_OP = 6726, // VERIFIED
        MOT_DMA_POSIT_CC = 6730, // VERIFIED
        MOT_DMA_SYSCMPL_DIST = 6731, // VERIFIED
        /// <summary>
        /// The ACQ2 fields are the ACQ fields plus 100 for OP through SYSOPT (3201 to 3301, 3243 to
        /// 3343). ACQ2_STAT is 3320, not 3300, because 3300 is taken by ACQ_STRN_COMPLIANCE.
        /// </summary>
        ACQ_TBL = 1212, // VERIFIED
        ACQ_STAT = 3200, // VERIFIED
        ACQ_OP = 3201, // VERIFIED
        ACQ_POINTS = 3202, // VERIFIED
        ACQ_TIME = 3203, // VERIFIED
        ACQ_ZONE = 3204, // VERIFIED
        /// <summary>
        /// The channel data IDs 3205 to 3210 run in steps of one though the channel names are 0, 1,
        /// 8, 9, 10 and 11. Channel number and ID offset are not the same.
        /// </summary>
        ACQ_CH0 = 3205, // VERIFIED
        ACQ_CH1 = 3206, // VERIFIED
        ACQ_CH8 = 3207, // VERIFIED
        ACQ_CH9 = 3208, // VERIFIED
        ACQ_CH10 = 3209, // VERIFIED
        ACQ_CH11 = 3210, // VERIFIED
        ACQ_OPT = 3230, // VERIFIED
        ACQ_CMD = 3231, // VERIFIED
        ACQ_BITFLAGS = 3232, // VERIFIED
        ACQ_CHANNEL = 3233, // VERIFIED
        ACQ_DLYCYCLES = 3234, // VERIFIED
        ACQ_DLYSEC = 3235, // VERIFIED
        ACQ_CORRELATE2CYC = 3236, // VERIFIED
        ACQ_CMDTIME = 3237, // VERIFIED
        ACQ_CMDPOINTS = 3238, // VERIFIED
        ACQ_AUTOSS = 3239, // VERIFIED
        ACQ_AVGTIME = 3240, // VERIFIED
        ACQ_CMDZONE = 3241, // VERIFIED
        ACQ_WAVEMINTIME = 3242, // VERIFIED
        ACQ_SYSOPT = 3243, // VERIFIED
        ACQ_XDUCER_RANGE = 3250, // VERIFIED
        ACQ_TORQ_XDUCER = 3251, // VERIFIED
        /// <summary>
        /// The CH0 and CH1 calibration fields use the same eight offsets 10 apart (3260 to 3267 and
        /// 3270 to 3277). ACQ_NORMAL_XDUCER 3252 is listed between them but belongs with 3250 to
        /// 3251.
        /// </summary>
        ACQ_CH0_CAL = 3260, // VERIFIED
        ACQ_CH0_MAX = 3261, // VERIFIED
        ACQ_CH0_MIN = 3262, // VERIFIED
        ACQ_CH0_COMPL = 3263, // VERIFIED
        ACQ_CH0_INERTIA = 3264, // VERIFIED
        ACQ_CH0_PHASEGAIN = 3265, // VERIFIED
        ACQ_CH0_PHASEOFST = 3266, // VERIFIED
        ACQ_CH0_MOTORFC = 3267, // VERIFIED
        ACQ_NORMAL_XDUCER = 3252, // VERIFIED
        ACQ_CH1_CAL = 3270, // VERIFIED
        ACQ_CH1_MAX = 3271, // VERIFIED
        ACQ_CH1_MIN = 3272, // VERIFIED
        ACQ_CH1_COMPL = 3273, // VERIFIED
        ACQ_CH1_INERTIA = 3274, // VERIFIED
        ACQ_CH1_PHASEGAIN = 3275, // VERIFIED
        ACQ_CH1_PHASEOFST = 3276, // VERIFIED
        ACQ_CH1_MOTORFC = 3277, // VERIFIED
        /// <summary>
        /// The offset/gain pairs for channels 8 to 11 are two apart starting at 3280: channel c's
        /// OFST is 3280 + 2*(c-8). For example, CH10_OFST is 3284.
        /// </summary>
        ACQ_CH8_OFST = 3280, // VERIFIED
        ACQ_CH8_GAIN = 3281, // VERIFIED
        ACQ_CH9_OFST = 3282, // VERIFIED
        ACQ_CH9_GAIN = 3283, // VERIFIED
        ACQ_CH10_OFST = 3284, // VERIFIED
        ACQ_CH10_GAIN = 3285, // VERIFIED
        ACQ_CH11_OFST = 3286, // VERIFIED
        ACQ_CH11_GAIN = 3287, // VERIFIED
        ACQ_TORQ_MAG_STAT = 3290, // VERIFIED
        ACQ_TORQ_MAG_CAL_TEMP = 3291, // VERIFIED
        ACQ_TORQ_MAG_GAIN = 3292, // VERIFIED
        ACQ_TORQ_MAG_TC = 3293, // VERIFIED
        ACQ_WAVE = 3295, // VERIFIED
        ACQ_SUM_AVG_CNT = 3296, // VERIFIED
        ACQ_STRN_COMPLIANCE = 3300,  // VERIFIED 
        ACQ2_STAT = 3320, // VERIFIED
        ACQ2_OP = 3301, // VERIFIED
        ACQ2_POINTS = 3302, // VERIFIED
        ACQ2_TIME = 3303, // VERIFIED
        ACQ2_ZONE = 3304, // VERIFIED
        ACQ2_CH0 = 3305, // VERIFIED
        ACQ2_CH1 = 3306, // VERIFIED
        ACQ2_CH8 = 3307, // VERIFIED
        ACQ2_CH9 = 3308, // VERIFIED
        ACQ2_CH10 = 3309, // VERIFIED
        ACQ2_CH11 = 3310, // VERIFIED
        ACQ2_OPT = 3330, // VERIFIED
        ACQ2_CMD = 3331, // VERIFIED
        ACQ2_BITFLAGS = 3332, // VERIFIED
        ACQ2_CHANNEL = 3333, // VERIFIED
        ACQ2_DLYCYCLES = 3334, // VERIFIED
        ACQ2_DLYSEC = 3335, // VERIFIED
        ACQ2_CORRELATE2CYC = 3336, // VERIFIED
        ACQ2_CMDTIME = 3337, // VERIFIED
        ACQ2_CMDPOINTS = 3338, // VERIFIED
        ACQ2_AUTOSS = 3339, // VERIFIED
        ACQ2_AVGTIME = 3340, // VERIFIED
        ACQ2_CMDZONE = 3341, // VERIFIED
        ACQ2_WAVEMINTIME = 3342, // VERIFIED
        ACQ2_SYSOPT = 3343, // VERIFIED
        ACQ_DSP_STATE = 3350, // VERIFIED
        ACQ_MSGR1 = 3351, // VERIFIED
        ACQ_MSGL1 = 3352, // VERIFIED
        ACQ_MSGR6 = 3353, // VERIFIED
        ACQ_CMD_TYPE = 3354, // VERIFIED
        ACQ_CMD_RTN_STATUS = 3355, // VERIFIED
        ACQ_DSP_NORMAL_FORCE = 3360, // VERIFIED
        ACQ_DSP_RAW_AXIAL_FORCE = 3361, // VERIFIED
        ACQ_ZERO_TARED_NORMAL_FORCE = 3362, // VERIFIED
        ACQ_ZERO_RAW_NORMAL_FORCE = 3363, // VERIFIED
        ACQ_ZERO_AXIAL_OFFSET = 3364, // VERIFIED

        MOTWAVE_TBL = 1213, // VERIFIED
        MOTWAVE_COUNT = 3400, // VERIFIED
        MOTWAVE_DATA = 3401, // VERIFIED
        MOTWAVE_BITS = 3405, // VERIFIED
        MOTWAVE_PAYLOAD_TYPE = 3406, // VERIFIED
        MOTWAVE_STATUS = 3407, // VERIFIED
        MOTWAVE_SETUP = 3408, // VERIFIED
        MOTWAVE_EQN_TBL = 3409, // VERIFIED
        MOTWAVE_EQN_FLAGS = 3410, // VERIFIED
        MOTWAVE_EQN_PLAYRATE = 3411, // VERIFIED
        MOTWAVE_EQN_STARTIX = 3412, // VERIFIED
        MOTWAVE_EQN_ENDIX = 3413, // VERIFIED
        MOTWAVE_EQN_LOOP_CNT = 3414, // VERIFIED
        MOTWAVE_EQN_LOOP_RTN = 3415, // VERIFIED
        MOTWAVE_EQN_STN_MULT = 3416, // VERIFIED
        MOTWAVE_EQN_START_TIME = 3417, // VERIFIED
        MOTWAVE_EQN_END_TIME = 3418, // VERIFIED
        MOTWAVE_EQN_CONSTANT_A = 3419, // VERIFIED
        MOTWAVE_EQN_CONSTANT_B = 3420, // VERIFIED
        MOTWAVE_EQN_CONSTANT_C = 3421, // VERIFIED
        MOTWAVE_EQN_CONSTANT_D = 3422, // VERIFIED
        /// <summary>
        /// The equation strings are 3430 + n for n from 0 to 7, followed by the chirp parameters
        /// from 3438.
        /// </summary>
        MOTWAVE_EQN0_STRING = 3430, // VERIFIED
        MOTWAVE_EQN1_STRING = 3431, // VERIFIED
        MOTWAVE_EQN2_STRING = 3432, // VERIFIED
        MOTWAVE_EQN3_STRING = 3433, // VERIFIED
        MOTWAVE_EQN4_STRING = 3434, // VERIFIED
        MOTWAVE_EQN5_STRING = 3435, // VERIFIED
        MOTWAVE_EQN6_STRING = 3436, // VERIFIED
        MOTWAVE_EQN7_STRING = 3437, // VERIFIED
        MOTWAVE_CHIRP_FREQ_START = 3438, // VERIFIED
        MOTWAVE_CHIRP_FREQ_END = 3439, // VERIFIED
        MOTWAVE_CHIRP_PHASE_OFFSET = 3440, // VERIFIED
        MOTWAVE_CHIRP_PHASE_ALTERNATION = 3441, // VERIFIED
        MOTWAVE_CHIRP_MAX_FREQ_FRACTION = 3442, // VERIFIED
        MOTWAVE_CHIRP_BASELINE_TIME_START = 3443, // VERIFIED
        MOTWAVE_CHIRP_BASELINE_TIME_END = 3444, // VERIFIED
        MOTWAVE_CHIRP_AUTOSTRAIN_FREQ = 3445, // VERIFIED
        MOTWAVE_CHIRP_TAPER_PERCENTAGE = 3446, // VERIFIED
        MOTWAVE_CHIRP_OSC_MAG_SCALE = 3447, // VERIFIED
        TEMPWAVE_TBL = 1214, // VERIFIED
        TEMPWAVE_COUNT = 3500, // VERIFIED
        /// <summary>
        /// TEMPWAVE_INITIAL and TEMPWAVE_FLAGS (3503 to 3504) are listed before DATA and TIME (3501
        /// to 3502).
        /// </summary>
        TEMPWAVE_INITIAL = 3503, // VERIFIED
        TEMPWAVE_FLAGS = 3504, // VERIFIED
        TEMPWAVE_DATA = 3501, // VERIFIED
        TEMPWAVE_TIME = 3502, // VERIFIED
        TRACE_TBL = 1215, // VERIFIED
        TRACE_HEAD = 3600, // VERIFIED
        TRACE_TAIL = 3601, // VERIFIED
        TRACE_WRAP = 3602, // VERIFIED
        TRACE_DATA = 3603,
        TRACE_DSP_LOG = 3650, // VERIFIED
        TRACE_DSP_LINK = 3651, // VERIFIED
        TRACE_DSP_SIZE = 3652, // VERIFIED
        TRACE_DSP_INDEX = 3653, // VERIFIED
        ENCODER_TBL = 1216, // VERIFIED
        ENCODER_MAP = 3700, // VERIFIED
        ENCODER_SLOPE = 3701, // VERIFIED
        ENCODER_SIN_GAIN = 3710, // VERIFIED
        ENCODER_SIN_OFST = 3711, // VERIFIED
        ENCODER_SIN_PHASE = 3712, // VERIFIED
        ENCODER_COS_GAIN = 3720, // VERIFIED
        ENCODER_COS_OFST = 3721, // VERIFIED
        ENCODER_COS_PHASE = 3722, // VERIFIED
        CAN_TBL = 1217, // VERIFIED
        /// <summary>
        /// Each CAN entry has a partner with a T suffix at a fixed offset within its block. The
        /// offset is +300 for the 8390 to 8620 run, +200 for the 4120 to 4197 run and the 7101 to
        /// 7153 run, +20 for the 8300 to 8315 run, and +3200 for CAN_0e0 and CAN_202 to CAN_20B
        /// (4200 to 4208 to 7400 to 7408). Find a partner by name, not by one fixed offset.
        /// </summary>
        CAN_001 = 8390, // VERIFIED
        CAN_001T = 8690, // VERIFIED
        CAN_002 = 8391, // VERIFIED
        CAN_002T = 8691, // VERIFIED
        CAN_003 = 8392, // VERIFIED
        CAN_003T = 8692, // VERIFIED
        /// <summary>
        /// Within each 0x20-style group, the hex digits of the name count up with the ID: CAN_020
        /// to CAN_034 map to 8400 to 8420. The groups for 04x, 06x, 08x, 0ax and 0cx start at 8441,
        /// 8481, 8521, 8561 and 8601, 40 apart, with the first suffix ...1 at the start.
        /// </summary>
        CAN_020 = 8400, // VERIFIED
        CAN_020T = 8700, // VERIFIED
        CAN_021 = 8401, // VERIFIED
        CAN_021T = 8701, // VERIFIED
        CAN_022 = 8402, // VERIFIED
        CAN_022T = 8702, // VERIFIED
        CAN_023 = 8403, // VERIFIED
        CAN_023T = 8703, // VERIFIED
        CAN_024 = 8404, // VERIFIED
        CAN_024T = 8704, // VERIFIED
        CAN_025 = 8405, // VERIFIED
        CAN_025T = 8705, // VERIFIED
        CAN_026 = 8406, // VERIFIED
        CAN_026T = 8706, // VERIFIED
        CAN_027 = 8407, // VERIFIED
        CAN_027T = 8707, // VERIFIED
        CAN_028 = 8408, // VERIFIED
        CAN_028T = 8708, // VERIFIED
        CAN_029 = 8409, // VERIFIED
        CAN_029T = 8709, // VERIFIED
        /// <summary>
        /// The name suffixes here mix lower-case hex (02a) with the upper-case T marker. Elsewhere
        /// upper-case hex is used (CAN_73A, CAN_17E). Lookups by name are case-sensitive in
        /// Enum.Parse unless ignoreCase is passed, so the exact spelling matters.
        /// </summary>
        CAN_02a = 8410, // VERIFIED
        CAN_02aT = 8710, // VERIFIED
        CAN_02b = 8411, // VERIFIED
        CAN_02bT = 8711, // VERIFIED
        CAN_02c = 8412, // VERIFIED
        CAN_02cT = 8712, // VERIFIED
        CAN_02d = 8413, // VERIFIED
        CAN_02dT = 8713, // VERIFIED
        CAN_02e = 8414,
        CAN_02eT = 8714,
        CAN_02f = 8415, // VERIFIED
        CAN_02fT = 8715, // VERIFIED
        CAN_030 = 8416, // VERIFIED
        CAN_030T = 8716, // VERIFIED
        CAN_031 = 8417, // VERIFIED
        CAN_031T = 8717, // VERIFIED
        CAN_032 = 8418, // VERIFIED
        CAN_032T = 8718, // VERIFIED
        CAN_033 = 8419, // VERIFIED
        CAN_033T = 8719, // VERIFIED
        CAN_034 = 8420, // VERIFIED
        CAN_034T = 8720, // VERIFIED

        CAN_041 = 8441, // VERIFIED
        CAN_041T = 8741, // VERIFIED
        CAN_042 = 8442, // VERIFIED
        CAN_042T = 8742, // VERIFIED
        CAN_043 = 8443, // VERIFIED
        CAN_043T = 8743, // VERIFIED
        CAN_044 = 8444, // VERIFIED
        CAN_044T = 8744, // VERIFIED
        CAN_045 = 8445, // VERIFIED
        CAN_045T = 8745, // VERIFIED
        CAN_046 = 8446, // VERIFIED
        CAN_046T = 8746, // VERIFIED
        CAN_047 = 8447, // VERIFIED
        CAN_047T = 8747, // VERIFIED
        CAN_048 = 8448, // VERIFIED
        CAN_048T = 8748, // VERIFIED
        CAN_049 = 8449, // VERIFIED
        CAN_049T = 8749, // VERIFIED
        CAN_04a = 8450, // VERIFIED
        CAN_04aT = 8750, // VERIFIED
        CAN_04b = 8451, // VERIFIED
        CAN_04bT = 8751, // VERIFIED
        CAN_04c = 8452, // VERIFIED
        CAN_04cT = 8752, // VERIFIED
        CAN_04d = 8453, // VERIFIED
        CAN_04dT = 8753, // VERIFIED
        CAN_04e = 8454, // VERIFIED
        CAN_04eT = 8754, // VERIFIED
        CAN_04f = 8455, // VERIFIED
        CAN_04fT = 8755,  // VERIFIED
        CAN_050 = 8456, // VERIFIED
        CAN_050T = 8756, // VERIFIED
        CAN_051 = 8457, // VERIFIED
        CAN_051T = 8757, // VERIFIED
        CAN_052 = 8458, // VERIFIED
        CAN_052T = 8758, // VERIFIED
        CAN_053 = 8459, // VERIFIED
        CAN_053T = 8759, // VERIFIED
        CAN_054 = 8460, // VERIFIED
        CAN_054T = 8760, // VERIFIED

        CAN_061 = 8481, // VERIFIED
        CAN_061T = 8781, // VERIFIED
        CAN_062 = 8482, // VERIFIED
        CAN_062T = 8782, // VERIFIED
        CAN_063 = 8483, // VERIFIED
        CAN_063T = 8783, // VERIFIED
        CAN_064 = 8484, // VERIFIED
        CAN_064T = 8784, // VERIFIED
        CAN_065 = 8485, // VERIFIED
        CAN_065T = 8785, // VERIFIED
        CAN_066 = 8486, // VERIFIED
        CAN_066T = 8786, // VERIFIED
        CAN_067 = 8487, // VERIFIED
        CAN_067T = 8787, // VERIFIED
        CAN_068 = 8488, // VERIFIED
        CAN_068T = 8788, // VERIFIED
        CAN_069 = 8489, // VERIFIED
        CAN_069T = 8789, // VERIFIED
        CAN_06a = 8490, // VERIFIED
        CAN_06aT = 8790, // VERIFIED
        CAN_06b = 8491, // VERIFIED
        CAN_06bT = 8791, // VERIFIED
        CAN_06c = 8492, // VERIFIED
        CAN_06cT = 8792, // VERIFIED
        CAN_06d = 8493, // VERIFIED
        CAN_06dT = 8793, // VERIFIED
        CAN_06e = 8494, // VERIFIED
        CAN_06eT = 8794, // VERIFIED
        CAN_06f = 8495, // VERIFIED
        CAN_06fT = 8795, // VERIFIED
        CAN_070 = 8496, // VERIFIED
        CAN_070T = 8796, // VERIFIED
        CAN_071 = 8497, // VERIFIED
        CAN_071T = 8797, // VERIFIED
        CAN_072 = 8498, // VERIFIED
        CAN_072T = 8798, // VERIFIED
        CAN_073 = 8499, // VERIFIED
        CAN_073T = 8799, // VERIFIED
        CAN_074 = 8500, // VERIFIED
        CAN_074T = 8800, // VERIFIED

        CAN_081 = 8521, // VERIFIED
        CAN_081T = 8821, // VERIFIED
        CAN_082 = 8522, // VERIFIED
        CAN_082T = 8822, // VERIFIED
        CAN_083 = 8523, // VERIFIED
        CAN_083T = 8823, // VERIFIED
        CAN_084 = 8524, // VERIFIED
        CAN_084T = 8824, // VERIFIED
        CAN_085 = 8525, // VERIFIED
        CAN_085T = 8825, // VERIFIED
        CAN_086 = 8526, // VERIFIED
        CAN_086T = 8826, // VERIFIED
        CAN_087 = 8527, // VERIFIED
        CAN_087T = 8827, // VERIFIED
        CAN_088 = 8528, // VERIFIED
        CAN_088T = 8828, // VERIFIED
        CAN_089 = 8529, // VERIFIED
        CAN_089T = 8829, // VERIFIED
        CAN_08a = 8530, // VERIFIED
        CAN_08aT = 8830, // VERIFIED
        CAN_08b = 8531, // VERIFIED
        CAN_08bT = 8831, // VERIFIED
        CAN_08c = 8532, // VERIFIED
        CAN_08cT = 8832, // VERIFIED
        CAN_08d = 8533, // VERIFIED
        CAN_08dT = 8833, // VERIFIED
        CAN_08e = 8534, // VERIFIED
        CAN_08eT = 8834, // VERIFIED
        CAN_08f = 8535, // VERIFIED
        CAN_08fT = 8835, // VERIFIED
        CAN_090 = 8536, // VERIFIED
        CAN_090T = 8836, // VERIFIED
        CAN_091 = 8537, // VERIFIED
        CAN_091T = 8837, // VERIFIED
        CAN_092 = 8538, // VERIFIED
        CAN_092T = 8838, // VERIFIED
        CAN_093 = 8539, // VERIFIED
        CAN_093T = 8839, // VERIFIED
        CAN_094 = 8540, // VERIFIED
        CAN_094T = 8840, // VERIFIED
        CAN_0a1 = 8561, // VERIFIED
        CAN_0a1T = 8861, // VERIFIED
        CAN_0a2 = 8562, // VERIFIED
        CAN_0a2T = 8862, // VERIFIED
        CAN_0a3 = 8563, // VERIFIED
        CAN_0a3T = 8863, // VERIFIED
        CAN_0a4 = 8564, // VERIFIED
        CAN_0a4T = 8864, // VERIFIED
        CAN_0a5 = 8565, // VERIFIED
        CAN_0a5T = 8865, // VERIFIED
        CAN_0a6 = 8566, // VERIFIED
        CAN_0a6T = 8866, // VERIFIED
        CAN_0a7 = 8567, // VERIFIED
        CAN_0a7T = 8867, // VERIFIED
        CAN_0a8 = 8568,  // VERIFIED
        CAN_0a8T = 8868, // VERIFIED
        CAN_0a9 = 8569, // VERIFIED
        CAN_0a9T = 8869, // VERIFIED
        CAN_0aa = 8570, // VERIFIED
        CAN_0aaT = 8870, // VERIFIED
        CAN_0ab = 8571, // VERIFIED
        CAN_0abT = 8871,  // VERIFIED
        CAN_0ac = 8572, // VERIFIED
        CAN_0acT = 8872, // VERIFIED
        CAN_0ad = 8573, // VERIFIED
        CAN_0adT = 8873, // VERIFIED
        CAN_0ae = 8574,  // VERIFIED
        CAN_0aeT = 8874, // VERIFIED
        CAN_0af = 8575,  // VERIFIED
        CAN_0afT = 8875, // VERIFIED
        CAN_0b0 = 8576, // VERIFIED
        CAN_0b0T = 8876, // VERIFIED
        CAN_0b1 = 8577, // VERIFIED
        CAN_0b1T = 8877, // VERIFIED
        CAN_0b2 = 8578, // VERIFIED
        CAN_0b2T = 8878, // VERIFIED
        CAN_0b3 = 8579, // VERIFIED
        CAN_0b3T = 8879, // VERIFIED
        CAN_0b4 = 8580, // VERIFIED
        CAN_0b4T = 8880,  // VERIFIED

        CAN_0c1 = 8601, // VERIFIED
        CAN_0c1T = 8901, // VERIFIED
        CAN_0c2 = 8602, // VERIFIED
        CAN_0c2T = 8902, // VERIFIED
        CAN_0c3 = 8603, // VERIFIED
        CAN_0c3T = 8903, // VERIFIED
        CAN_0c4 = 8604, // VERIFIED
        CAN_0c4T = 8904, // VERIFIED
        CAN_0c5 = 8605, // VERIFIED
        CAN_0c5T = 8905, // VERIFIED
        CAN_0c6 = 8606, // VERIFIED
        CAN_0c6T = 8906,  // VERIFIED
        CAN_0c7 = 8607, // VERIFIED
        CAN_0c7T = 8907, // VERIFIED
        CAN_0c8 = 8608, // VERIFIED
        CAN_0c8T = 8908, // VERIFIED
        CAN_0c9 = 8609, // VERIFIED
        CAN_0c9T = 8909, // VERIFIED
        CAN_0ca = 8610, // VERIFIED
        CAN_0caT = 8910,  // VERIFIED
        CAN_0cb = 8611, // VERIFIED
        CAN_0cbT = 8911, // VERIFIED
        CAN_0cc = 8612, // VERIFIED
        CAN_0ccT = 8912, // VERIFIED
        CAN_0cd = 8613, // VERIFIED
        CAN_0cdT = 8913, // VERIFIED
        CAN_0ce = 8614, // VERIFIED
        CAN_0ceT = 8914, // VERIFIED
        CAN_0cf = 8615, // VERIFIED
        CAN_0cfT = 8915, // VERIFIED
        CAN_0d0 = 8616, // VERIFIED
        CAN_0d0T = 8916,  // VERIFIED
        CAN_0d1 = 8617,  // VERIFIED
        CAN_0d1T = 8917,  // VERIFIED
        CAN_0d2 = 8618,  // VERIFIED
        CAN_0d2T = 8918,  // VERIFIED
        CAN_0d3 = 8619, // VERIFIED
        CAN_0d3T = 8919, // VERIFIED
        CAN_0d4 = 8620, // VERIFIED
        CAN_0d4T = 8920,  // VERIFIED

        /// <summary>
        /// CAN_0e0 is numbered 4208/7408 with the CAN_20x block, not in the 86xx run of the other
        /// 0-prefixed groups.
        /// </summary>
        CAN_0e0 = 4208, // VERIFIED
        CAN_0e0T = 7408, // VERIFIED

        CAN_501 = 4120, // VERIFIED
        CAN_501T = 4320, // VERIFIED

        CAN_301 = 4121, // VERIFIED
        CAN_301T = 4321, // VERIFIED
        CAN_302 = 4122, // VERIFIED
        CAN_302T = 4322, // VERIFIED
        CAN_303 = 4123, // VERIFIED
        CAN_303T = 4323, // VERIFIED
        CAN_160 = 4124, // VERIFIED
        CAN_160T = 4324, // VERIFIED
        CAN_17E = 4196, // VERIFIED
        CAN_17ET = 4396, // VERIFIED
        CAN_17F = 4164, // VERIFIED
        CAN_17FT = 4364, // VERIFIED

        CAN_730 = 8300, // VERIFIED
        CAN_730T = 8320, // VERIFIED
        CAN_731 = 8301, // VERIFIED
        CAN_731T = 8321, // VERIFIED
        CAN_732 = 8302, // VERIFIED
        CAN_732T = 8322, // VERIFIED
        CAN_733 = 8303, // VERIFIED
        CAN_733T = 8323, // VERIFIED
        CAN_734 = 8304, // VERIFIED
        CAN_734T = 8324, // VERIFIED
        CAN_735 = 8305, // VERIFIED
        CAN_735T = 8325, // VERIFIED
        CAN_736 = 8306, // VERIFIED
        CAN_736T = 8326, // VERIFIED
        CAN_737 = 8307, // VERIFIED
        CAN_737T = 8327, // VERIFIED
        CAN_738 = 8308, // VERIFIED
        CAN_738T = 8328, // VERIFIED
        CAN_739 = 8309, // VERIFIED
        CAN_739T = 8329, // VERIFIED
        CAN_73A = 8310, // VERIFIED
        CAN_73AT = 8330, // VERIFIED
        CAN_73B = 8311, // VERIFIED
        CAN_73BT = 8331, // VERIFIED
        CAN_73C = 8312, // VERIFIED
        CAN_73CT = 8332, // VERIFIED
        CAN_73D = 8313, // VERIFIED
        CAN_73DT = 8333, // VERIFIED
        /// <summary>
        /// There is no CAN_73E. CAN_73F takes 8314 right after CAN_73D at 8313, so the ID does not
        /// follow the hex value of the name here.
        /// </summary>
        CAN_73F = 8314, // VERIFIED
        CAN_73FT = 8334, // VERIFIED
        CAN_74A = 8315, // VERIFIED
        CAN_74AT = 8335, // VERIFIED

        CAN_320 = 4125, // VERIFIED
        CAN_320T = 4325, // VERIFIED

        CAN_700 = 4126, // VERIFIED
        CAN_700T = 4326, // VERIFIED

        CAN_340 = 4127, // VERIFIED
        CAN_340T = 4327, // VERIFIED

        CAN_120 = 4128, // VERIFIED
        CAN_120T = 4328, // VERIFIED

        CAN_710 = 4129, // VERIFIED
        CAN_710T = 4329, // VERIFIED
        CAN_711 = 4130, // VERIFIED
        CAN_711T = 4330, // VERIFIED
        CAN_712 = 4131, // VERIFIED
        CAN_712T = 4331, // VERIFIED
        CAN_713 = 4132, // VERIFIED
        CAN_713T = 4332, // VERIFIED
        CAN_640 = 4150, // VERIFIED
        CAN_640T = 4350, // VERIFIED

        CAN_200 = 4133, // VERIFIED
        CAN_200T = 4333, // VERIFIED
        CAN_201 = 4192, // VERIFIED
        CAN_201T = 4392, // VERIFIED
        CAN_202 = 4200,  // VERIFIED
        CAN_202T = 7400,  // VERIFIED
        CAN_203 = 4201,  // VERIFIED
        CAN_203T = 7401,  // VERIFIED
        CAN_204 = 4202,  // VERIFIED
        CAN_204T = 7402,  // VERIFIED
        CAN_205 = 4203,  // VERIFIED
        CAN_205T = 7403,  // VERIFIED
        CAN_208 = 4204,  // VERIFIED
        CAN_208T = 7404,  // VERIFIED
        CAN_209 = 4205,  // VERIFIED
        CAN_209T = 7405,  // VERIFIED
        CAN_20A = 4206,  // VERIFIED
        CAN_20AT = 7406,  // VERIFIED
        CAN_20B = 4207,  // VERIFIED
        CAN_20BT = 7407,  // VERIFIED

        CAN_100 = 4134, // VERIFIED
        CAN_100T = 4334, // VERIFIED
        CAN_101 = 4193, // VERIFIED
        CAN_101T = 4393, // VERIFIED
        CAN_105 = 4191, // VERIFIED
        CAN_105T = 4391, // VERIFIED

        CAN_401 = 4135, // VERIFIED
        CAN_401T = 4335, // VERIFIED
        CAN_402 = 4136, // VERIFIED
        CAN_402T = 4336, // VERIFIED
        CAN_403 = 4137, // VERIFIED
        CAN_403T = 4337, // VERIFIED
        CAN_140 = 4138, // VERIFIED
        CAN_140T = 4338, // VERIFIED
        CAN_404 = 4139, // VERIFIED
        CAN_404T = 4339, // VERIFIED
        CAN_1A0 = 4140, // VERIFIED
        CAN_1A0T = 4340, // VERIFIED
        CAN_405 = 4141, // VERIFIED
        CAN_405T = 4341, // VERIFIED
        CAN_180 = 4142, // VERIFIED
        CAN_180T = 4342, // VERIFIED
        CAN_380 = 4143, // VERIFIED
        CAN_380T = 4343, // VERIFIED
        CAN_381 = 7153, // VERIFIED
        CAN_381T = 7353, // VERIFIED
        CAN_681 = 4144, // VERIFIED
        CAN_681T = 4344, // VERIFIED
        CAN_682 = 4145, // VERIFIED
        CAN_682T = 4345, // VERIFIED
        CAN_683 = 4146, // VERIFIED
        CAN_683T = 4346, // VERIFIED
        CAN_684 = 4147, // VERIFIED
        CAN_684T = 4347, // VERIFIED
        CAN_68E = 4197, // VERIFIED
        CAN_68ET = 4397, // VERIFIED
        CAN_68F = 4194, // VERIFIED
        CAN_68FT = 4394, // VERIFIED
        CAN_1C1 = 4148, // VERIFIED
        CAN_1C1T = 4348, // VERIFIED
        CAN_1C2 = 4149, // VERIFIED
        CAN_1C2T = 4349, // VERIFIED
        CAN_1DE = 4195, // VERIFIED
        CAN_1DET = 4395, // VERIFIED
        CAN_1DF = 4165, // VERIFIED
        CAN_1DFT = 4365, // VERIFIED
        CAN_360 = 4151, // VERIFIED
        CAN_360T = 4351, // VERIFIED
        CAN_1E0 = 4152, // VERIFIED
        CAN_1E0T = 4352, // VERIFIED
        CAN_720 = 4153, // VERIFIED
        CAN_720T = 4353, // VERIFIED
        CAN_721 = 4154, // VERIFIED
        CAN_721T = 4354, // VERIFIED
        CAN_722 = 4155, // VERIFIED
        CAN_722T = 4355, // VERIFIED
        CAN_723 = 4156, // VERIFIED
        CAN_723T = 4356, // VERIFIED
        CAN_724 = 4157, // VERIFIED
        CAN_724T = 4357, // VERIFIED
        CAN_725 = 4158, // VERIFIED
        CAN_725T = 4358, // VERIFIED
        CAN_660 = 4159, // VERIFIED
        CAN_660T = 4359, // VERIFIED
        CAN_406 = 4160, // VERIFIED
        CAN_406T = 4360, // VERIFIED
        CAN_407 = 4161, // VERIFIED
        CAN_407T = 4361, // VERIFIED
        CAN_408 = 4162, // VERIFIED
        CAN_408T = 4362, // VERIFIED
        CAN_220 = 4163, // VERIFIED
        CAN_220T = 4363, // VERIFIED
        CAN_780 = 4188, // VERIFIED
        CAN_780T = 4388, // VERIFIED
        CAN_781 = 4166, // VERIFIED
        CAN_781T = 4366, // VERIFIED
        CAN_782 = 4167, // VERIFIED
        CAN_782T = 4367, // VERIFIED
        CAN_783 = 4168, // VERIFIED
        CAN_783T = 4368, // VERIFIED
        CAN_784 = 4169, // VERIFIED
        CAN_784T = 4369, // VERIFIED
        CAN_785 = 4170, // VERIFIED
        CAN_785T = 4370, // VERIFIED
        CAN_786 = 4171, // VERIFIED
        CAN_786T = 4371, // VERIFIED
        CAN_787 = 4172, // VERIFIED
        CAN_787T = 4372, // VERIFIED
        CAN_788 = 4173, // VERIFIED
        CAN_788T = 4373, // VERIFIED
        CAN_789 = 4174, // VERIFIED
        CAN_789T = 4374, // VERIFIED
        CAN_78a = 4175, // VERIFIED
        CAN_78aT = 4375, // VERIFIED
        CAN_790 = 4186, // VERIFIED
        CAN_790T = 4386, // VERIFIED
        CAN_791 = 4187, // VERIFIED
        CAN_791T = 4387, // VERIFIED
        CAN_7a0 = 4189, // VERIFIED
        CAN_7a0T = 4389, // VERIFIED
        CAN_7a1 = 4176, // VERIFIED
        CAN_7a1T = 4376, // VERIFIED
        CAN_7a2 = 4177, // VERIFIED
        CAN_7a2T = 4377, // VERIFIED
        CAN_7a3 = 4178, // VERIFIED
        CAN_7a3T = 4378, // VERIFIED
        CAN_7a4 = 4179, // VERIFIED
        CAN_7a4T = 4379, // VERIFIED
        CAN_7a5 = 4180, // VERIFIED
        CAN_7a5T = 4380, // VERIFIED
        CAN_7a6 = 4181, // VERIFIED
        CAN_7a6T = 4381, // VERIFIED
        CAN_7a7 = 4182, // VERIFIED
        CAN_7a7T = 4382, // VERIFIED
        CAN_7a8 = 4183, // VERIFIED
        CAN_7a8T = 4383, // VERIFIED
        CAN_7a9 = 4184, // VERIFIED
        CAN_7a9T = 4384, // VERIFIED
        CAN_7aa = 4185, // VERIFIED
        CAN_7aaT = 4385, // VERIFIED
        CAN_7bf = 4190, // VERIFIED
        CAN_7bfT = 4390, // VERIFIED
        /// <summary>
        /// The CAN entries from 7101 to 7153 are not in name order by value. For example, CAN_257
        /// is 7151 and CAN_2b7 is 7152, after the 714x values. Their T partners are always +200.
        /// </summary>
        CAN_409 = 7101, // VERIFIED
        CAN_409T = 7301, // VERIFIED
        CAN_40a = 7102, // VERIFIED
        CAN_40aT = 7302, // VERIFIED
        CAN_40b = 7103, // VERIFIED
        CAN_40bT = 7303, // VERIFIED
        CAN_40c = 7104, // VERIFIED
        CAN_40cT = 7304, // VERIFIED
        CAN_40d = 7105, // VERIFIED
        CAN_40dT = 7305, // VERIFIED
        CAN_40e = 7106, // VERIFIED
        CAN_40eT = 7306, // VERIFIED
        CAN_40f = 7107, // VERIFIED
        CAN_40fT = 7307, // VERIFIED
        CAN_410 = 7108, // VERIFIED
        CAN_410T = 7308, // VERIFIED
        CAN_411 = 7109, // VERIFIED
        CAN_411T = 7309, // VERIFIED
        CAN_412 = 7110, // VERIFIED
        CAN_412T = 7310, // VERIFIED
        CAN_413 = 7111, // VERIFIED
        CAN_413T = 7311, // VERIFIED
        CAN_414 = 7112, // VERIFIED
        CAN_414T = 7312, // VERIFIED
        CAN_1E7 = 7113, // VERIFIED
        CAN_1E7T = 7313, // VERIFIED
        CAN_41F = 7114, // VERIFIED
        CAN_41FT = 7314, // VERIFIED
        CAN_240 = 7115, // VERIFIED
        CAN_240T = 7315, // VERIFIED
        CAN_245 = 7116, // VERIFIED
        CAN_245T = 7316, // VERIFIED
        CAN_24a = 7117, // VERIFIED
        CAN_24aT = 7317, // VERIFIED
        CAN_24b = 7118, // VERIFIED
        CAN_24bT = 7318, // VERIFIED
        CAN_250 = 7119, // VERIFIED
        CAN_250T = 7319, // VERIFIED
        CAN_257 = 7151, // VERIFIED
        CAN_257T = 7351, // VERIFIED
        CAN_280 = 7120, // VERIFIED
        CAN_280T = 7320, // VERIFIED
        CAN_281 = 7121,  // VERIFIED
        CAN_281T = 7321,  // VERIFIED
        CAN_282 = 7122, // VERIFIED
        CAN_282T = 7322, // VERIFIED
        CAN_283 = 7123, // VERIFIED
        CAN_283T = 7323, // VERIFIED
        CAN_284 = 7124, // VERIFIED
        CAN_284T = 7324, // VERIFIED
        CAN_2a0 = 7125, // VERIFIED
        CAN_2a0T = 7325, // VERIFIED
        CAN_2a1 = 7126, // VERIFIED
        CAN_2a1T = 7326, // VERIFIED
        CAN_2a2 = 7127, // VERIFIED
        CAN_2a2T = 7327, // VERIFIED
        CAN_2a3 = 7128, // VERIFIED
        CAN_2a3T = 7328, // VERIFIED
        CAN_2a4 = 7129, // VERIFIED
        CAN_2a4T = 7329, // VERIFIED
        CAN_2a5 = 7130, // VERIFIED
        CAN_2a5T = 7330, // VERIFIED
        CAN_2a6 = 7145, // VERIFIED
        CAN_2a6T = 7345, // VERIFIED
        CAN_2b7 = 7152, // VERIFIED
        CAN_2b7T = 7352, // VERIFIED
        CAN_260 = 7131, // VERIFIED
        CAN_260T = 7331, // VERIFIED
        CAN_261 = 7132, // VERIFIED
        CAN_261T = 7332, // VERIFIED
        CAN_262 = 7133, // VERIFIED
        CAN_262T = 7333, // VERIFIED
        CAN_263 = 7134, // VERIFIED
        CAN_263T = 7334, // VERIFIED
        CAN_2c0 = 7135, // VERIFIED
        CAN_2c0T = 7335, // VERIFIED
        CAN_2c1 = 7136, // VERIFIED
        CAN_2c1T = 7336, // VERIFIED
        CAN_2c2 = 7137, // VERIFIED
        CAN_2c2T = 7337, // VERIFIED
        CAN_2c3 = 7138, // VERIFIED
        CAN_2c3T = 7338, // VERIFIED
        CAN_2c4 = 7146, // VERIFIED
        CAN_2c4T = 7346, // VERIFIED
        CAN_420 = 7139, // VERIFIED
        CAN_420T = 7339, // VERIFIED
        CAN_421 = 7140, // VERIFIED
        CAN_421T = 7340, // VERIFIED
        CAN_422 = 7141, // VERIFIED
        CAN_422T = 7341, // VERIFIED
        CAN_423 = 7147, // VERIFIED
        CAN_423T = 7347, // VERIFIED
        CAN_424 = 7148, // VERIFIED
        CAN_424T = 7348, // VERIFIED
        CAN_440 = 7142, // VERIFIED
        CAN_440T = 7342, // VERIFIED
        CAN_441 = 7143, // VERIFIED
        CAN_441T = 7343, // VERIFIED
        CAN_442 = 7144, // VERIFIED
        CAN_442T = 7344, // VERIFIED
        CAN_443 = 7149, // VERIFIED
        CAN_443T = 7349, // VERIFIED
        CAN_444 = 7150, // VERIFIED
        CAN_444T = 7350, // VERIFIED

        /// <summary>
        /// The file IDs are 4501 to 4509 and sit under FILE_TABLE 1218.
        /// </summary>
        FILE_TABLE = 1218, // VERIFIED
        FILE_TRACE = 4501, // VERIFIED
        FILE_WINCE = 4502, // VERIFIED
        FILE_LINCODR = 4503, // VERIFIED
        FILE_PHASEFIRE = 4504, // VERIFIED
        FILE_POWER = 4505, // VERIFIED
        FILE_FCOPRT = 4506, // VERIFIED
        FILE_STATOR = 4507, // VERIFIED
        FILE_STEPPERBNC = 4508, // VERIFIED
        FILE_PELTIER = 4509, // VERIFIED
        /// <summary>
        /// OPTION_TBL groups GPIB, UV, BIT, ADC, DAC, ERR and DMA environment fields in the 4600 to
        /// 4748 range. GPIB_HVMINF 4655 is listed before 4652, out of value order.
        /// </summary>
        OPTION_TBL = 1224, // VERIFIED
        GPIB_CMD = 4601, // VERIFIED
        GPIB_OPTBITS = 4602,
        GPIB_REG = 4603, // VERIFIED
        GPIB_TXSTRING = 4604, // VERIFIED
        GPIB_RXPREFIX = 4605, // VERIFIED
        GPIB_RXSUFFIX = 4606, // VERIFIED
        GPIB_RXSTRING = 4607, // VERIFIED
        GPIB_RXFORMAT = 4608, // VERIFIED
        GPIB_STATUS = 4609, // VERIFIED
        GPIB_TXSTRLEN = 4610, // VERIFIED
        GPIB_TXCHKSUM = 4611, // VERIFIED
        GPIB_RXSTRLEN = 4612, // VERIFIED
        GPIB_RXCHKSUM = 4613, // VERIFIED
        GPIB_RXHDRSTRLEN = 4614, // VERIFIED
        GPIB_RXHDRCHKSUM = 4615, // VERIFIED
        GPIB_TEMP = 4616, // VERIFIED
        GPIB_INFO = 4617, // VERIFIED
        GPIB_DETACMD = 4620,  // VERIFIED
        GPIB_DETAOPTBITS = 4621, // VERIFIED
        GPIB_DETAADDR = 4622, // VERIFIED
        GPIB_DETAFREQ = 4623, // VERIFIED
        GPIB_DETAVOLTS = 4624, // VERIFIED
        GPIB_DETAAPERTURE = 4625, // VERIFIED
        GPIB_DETAUPDTIME = 4626, // VERIFIED
        GPIB_DETAIDENT = 4627, // VERIFIED
        GPIB_DETASETUP = 4628, // VERIFIED
        GPIB_DETASTATUS = 4629, // VERIFIED
        GPIB_DETAOPSTATUS = 4630, // VERIFIED
        GPIB_HVCMD = 4640, // VERIFIED
        GPIB_HVOPTBITS = 4641, // VERIFIED
        GPIB_HVADDR = 4642, // VERIFIED
        GPIB_HVDCVOLTS = 4643, // VERIFIED
        GPIB_HVACFREQ = 4644, // VERIFIED
        GPIB_HVACVOLTS = 4645, // VERIFIED
        GPIB_HVTIME = 4646, // VERIFIED
        GPIB_HVSCALE = 4647, // VERIFIED
        GPIB_HVIDENT = 4648, // VERIFIED
        GPIB_HVSETUP = 4649, // VERIFIED
        GPIB_HVMAXV = 4650, // VERIFIED
        GPIB_HVMAXF = 4651, // VERIFIED
        GPIB_HVMINF = 4655, // VERIFIED
        GPIB_HVMASCALE = 4652, // VERIFIED
        GPIB_HVDELAY = 4653, // VERIFIED
        GPIB_HVDEFAULTS = 4654, // VERIFIED
        GPIB_HVSTATUS = 4656, // VERIFIED
        UV_CMD = 4660, // VERIFIED
        UV_OPTBITS = 4661, // VERIFIED
        UV_DELAY = 4662, // VERIFIED
        UV_TIME = 4663, // VERIFIED
        UV_APERTUREOUT = 4664, // VERIFIED
        UV_APERTUREIN = 4665, // VERIFIED
        UV_STATUS = 4666, // VERIFIED
        UV_SCALE = 4667, // VERIFIED
        UV_OFFSET = 4668, // VERIFIED
        BIT_CMD = 4670, // VERIFIED
        BIT_OPTBITS = 4671, // VERIFIED
        BIT_OUTPUT = 4672, // VERIFIED
        BIT_INPUT = 4673, // VERIFIED
        ADC_CMD = 4680, // VERIFIED
        ADC_OPTBITS = 4681, // VERIFIED
        ADC_SCALE = 4682, // VERIFIED
        ADC_OFFSET = 4683, // VERIFIED
        ADC_RATE = 4684, // VERIFIED
        ADC1_RAW = 4685, // VERIFIED
        ADC2_RAW = 4686, // VERIFIED
        ADC3_RAW = 4687, // VERIFIED
        ADC4_RAW = 4688, // VERIFIED
        DAC_CMD = 4690, // VERIFIED
        DAC_OPTBITS = 4691, // VERIFIED
        DAC_SCALE = 4692, // VERIFIED
        DAC_OFFSET = 4693, // VERIFIED
        DAC_OUTVAL = 4694, // VERIFIED
        DAC_OUTNORMVAL = 4695,
        DAC_OUTBINVAL = 4696,
        ERR_DETARXFREQ = 4701, // VERIFIED
        ERR_DETAREQFREQ = 4702, // VERIFIED
        ERR_DETARXCDSTAT = 4703, // VERIFIED
        ERR_DETATXTRIG = 4704, // VERIFIED
        ERR_DETADATA = 4705, // VERIFIED
        /// <summary>
        /// ERR_GPIB_n is 4710 + n for n from 1 to 9.
        /// </summary>
        ERR_GPIB_1 = 4711, // VERIFIED
        ERR_GPIB_2 = 4712, // VERIFIED
        ERR_GPIB_3 = 4713, // VERIFIED
        ERR_GPIB_4 = 4714, // VERIFIED
        ERR_GPIB_5 = 4715, // VERIFIED
        ERR_GPIB_6 = 4716, // VERIFIED
        ERR_GPIB_7 = 4717, // VERIFIED
        ERR_GPIB_8 = 4718, // VERIFIED
        ERR_GPIB_9 = 4719, // VERIFIED
        ERR_DETAABORT = 4720, // VERIFIED
        ERR_DETAINIT1 = 4721, // VERIFIED
        ERR_DETAINIT2 = 4722, // VERIFIED
        ERR_DETAINIT3 = 4723, // VERIFIED
        ERR_DETAINIT4 = 4724, // VERIFIED
        ERR_DETAGETDATA = 4725, // VERIFIED
        ERR_DETAAPERTURE = 4726, // VERIFIED
        ERR_DETASETUP1 = 4727, // VERIFIED
        ERR_DETASETUP2 = 4728, // VERIFIED
        ERR_DETASETUP3 = 4729, // VERIFIED
        ERR_DETASTOP = 4730, // VERIFIED
        DMA_ENV_AVAIL = 4740, // VERIFIED
        DMA_ENV_SELECT = 4741, // VERIFIED
        DMA_RS232_ENV_RUNNING = 4742, // VERIFIED
        DMA_EVENT_TIMER_DELAY = 4745, // VERIFIED
        DMA_EVENT_TIMER_DURATION = 4746, // VERIFIED
        DMA_EVENT_TIME_LEFT_DELAY = 4747, // VERIFIED
        DMA_EVENT_TIME_LEFT_DURATION = 4748, // VERIFIED
        /// <summary>
        /// The SP fields run 5000 to 5511 with gaps. Several sub-ranges hold arrays whose ID marks
        /// only the start. SP_SPLINE_FREQ at 5275 and SP_SPLINE_MAG at 5307 are 32 apart, as are
        /// the MAG, MAG_DERIV, PHASE and PHASE_DERIV starts.
        /// </summary>
        SP_TABLE = 1219, // VERIFIED
        SP_SPARES1 = 5000, // VERIFIED
        SP_MAG_TEMP_SCALE = 5029, // VERIFIED
        SP_FRT_SF_LOW = 5030, // VERIFIED
        SP_FRT_SF_MID = 5031, // VERIFIED
        SP_FRT_SF_HI = 5032, // VERIFIED
        SP_CMPSCALE = 5033, // VERIFIED
        SP_NRMSCALE = 5034, // VERIFIED
        SP_FRQSCALE = 5035, // VERIFIED
        SP_END_AROUND_FLAG = 5036, // VERIFIED
        SP_XDUCERINERTIA = 5037, // VERIFIED
        SP_TOOLINERTIA = 5038, // VERIFIED
        SP_MOTORINERTIA = 5039, // VERIFIED
        SP_IIR_FILTER_Q = 5040, // VERIFIED
        SP_POSN_FILTER_Q = 5041, // VERIFIED
        SP_POSN_FILTER_OMEGA = 5042, // VERIFIED
        SP_FRICTION_FEEDFWD = 5043, // VERIFIED
        SP_BATH_INERTIA = 5044, // VERIFIED
        SP_USER_TQ_PHASE = 5045, // VERIFIED
        SP_TRQ_LAG_LOW_FREQ_A0 = 5046, // VERIFIED
        SP_TRQ_LAG_LOW_FREQ_A1 = 5047, // VERIFIED
        SP_TRQ_LAG_LOW_FREQ_A2 = 5048, // VERIFIED
        SP_TRQ_LAG_MID_FREQ_A0 = 5049, // VERIFIED
        SP_TRQ_LAG_MID_FREQ_A1 = 5050, // VERIFIED
        SP_TRQ_LAG_MID_FREQ_A2 = 5051, // VERIFIED
        SP_TRQ_LAG_HIGH_FREQ_A0 = 5052, // VERIFIED
        SP_TRQ_LAG_HIGH_FREQ_A1 = 5053, // VERIFIED
        SP_TRQ_LAG_HIGH_FREQ_A2 = 5054, // VERIFIED
        SP_TRQ_MAG_CORR_A0 = 5055, // VERIFIED
        SP_TRQ_MAG_CORR_A1 = 5056, // VERIFIED
        SP_TRQ_MAG_CORR_A2 = 5057, // VERIFIED
        SP_TRQ_MAG_CORR_A3 = 5058, // VERIFIED
        SP_TRQ_MAG_CORR_A4 = 5059, // VERIFIED
        SP_TRQ_PHASE_CORR_A0 = 5060, // VERIFIED
        SP_TRQ_PHASE_CORR_A1 = 5061, // VERIFIED
        SP_TRQ_PHASE_CORR_A2 = 5062, // VERIFIED
        SP_TRQ_PHASE_CORR_A3 = 5063, // VERIFIED
        SP_TRQDISP = 5064, // VERIFIED
        SP_PHASECORRSELECT = 5065, // VERIFIED
        SP_PGA_PHASECORR = 5066, // VERIFIED
        SP_PGA_PHASEOFST = 5067, // VERIFIED
        SP_XDUCERCMPCORR = 5068, // VERIFIED
        SP_MOTOR_COMPLIANCE = 5069, // VERIFIED
        SP_FRT_COMPLIANCE = 5070, // VERIFIED
        SP_MAGNETCALTEMP = 5071, // VERIFIED
        SP_FORCETEMPFACTOR = 5072, // VERIFIED
        SP_SPAREAA = 5073, // VERIFIED
        SP_SPAREAB = 5074, // VERIFIED
        SP_SPAREAC = 5075, // VERIFIED
        SP_TRQ_MAG_CORR_FL_A0 = 5076, // VERIFIED
        SP_TRQ_MAG_CORR_FL_A1 = 5077, // VERIFIED
        SP_TRQ_MAG_CORR_FL_A2 = 5078, // VERIFIED
        SP_TRQ_MAG_CORR_FL_A3 = 5079, // VERIFIED
        SP_TRQ_MAG_CORR_FL_A4 = 5080, // VERIFIED
        SP_TRQ_PHASE_CORR_FL_A0 = 5081, // VERIFIED
        SP_TRQ_PHASE_CORR_FL_A1 = 5082, // VERIFIED
        SP_TRQ_PHASE_CORR_FL_A2 = 5083, // VERIFIED
        SP_TRQ_PHASE_CORR_FL_A3 = 5084, // VERIFIED
        SP_TRQ_PHASE_CORR_FL_A4 = 5085,  // VERIFIED
        SP_INIT_ITER_STRESS = 5086,
        SP_STATIC_FORCE_INTEGRAL_GAIN = 5087,
        SP_DMA_MOT_FORCE_MAG_A0 = 5088,
        SP_DMA_MOT_FORCE_MAG_A1 = 5089,
        SP_DMA_MOT_FORCE_MAG_A2 = 5090,
        SP_DMA_MOT_FORCE_PHASE_A0 = 5091,
        SP_DMA_MOT_FORCE_PHASE_A1 = 5092,
        SP_DMA_MOT_FORCE_PHASE_A2 = 5093,
        SP_INERTIA_COMP = 5094, // VERIFIED
        SP_TENSION_FORCE = 5095, // VERIFIED
        SP_DACAAOFST = 5096, // VERIFIED
        SP_DACBBOFST = 5097, // VERIFIED
        SP_DACCCOFST = 5098, // VERIFIED
        SP_DACDDOFST = 5099, // VERIFIED
        SP_SPARES6 = 5100, // VERIFIED
        SP_NOTCHFRQ = 5102, // VERIFIED
        SP_MOT_PID_SET_SEL = 5103, // VERIFIED
        SP_MAPENA = 5104,  // VERIFIED
        SP_MAPPASS1 = 5105,  // VERIFIED
        SP_MAPPASS2 = 5106,  // VERIFIED
        SP_DOIMPAIRMENTS = 5107,   // VERIFIED
        SP_DOENCREMAIN = 5108,  // VERIFIED
        SP_NUM_MAP_REVS = 5109, // VERIFIED
        SP_INNER_VEL_LOOP_ENA = 5110, // VERIFIED
        SP_TQRANGE = 5111, // VERIFIED
        SP_USEIMPAIRMENTS = 5112, // VERIFIED
        SP_MAXGAINIX = 5113, // VERIFIED
        SP_TQFILTSEL = 5114, // VERIFIED
        SP_VELLOOPCLAMP = 5115, // VERIFIED
        SP_STRN_DAC_SCALE = 5116, // VERIFIED
        SP_PGA_PHASECORR_STN = 5117,
        SP_PGA_PHASEOFST_STN = 5118,
        SP_ENCINDXTESTEN = 5119,
        SP_ZEROINPUTAVGTIME = 5120,
        SP_COMPLIANCE_DIR = 5121,
        SP_DMA_ENC_CAL_FLAGS = 5122,  // VERIFIED
        SP_MOTOR_FLAGS = 5123, // VERIFIED
        SP_DMA_QUAD_CNT_OFST = 5124, // VERIFIED
        SP_SPARE8 = 5125, // VERIFIED
        SP_SQUARE_WAVE_FLAG = 5200, // VERIFIED
        SP_SAVE_HEATER_SIGNALS_FLAG = 5201, // VERIFIED
        SP_SINE_STRAIN_FILTER_FLAG = 5202, // VERIFIED
        SP_BYPASS_TORQUE_CORRECTIONS_FLAG = 5203, // VERIFIED
        SP_BYPASS_TORQUE_OFFSETS_FLAG = 5204, // VERIFIED
        SP_FREQ_DISPLAY = 5205, // VERIFIED
        SP_END_AROUND_SWAP = 5206,  // VERIFIED
        SP_FLOAT1_INDEX = 5207, // VERIFIED
        SP_TRANS_AVG_WINDOW = 5208, // VERIFIED
        SP_INT9 = 5209,  // VERIFIED
        SP_OPEN_LOOP_STRS = 5210,  // VERIFIED
        SP_NORM_STRN_DAC_SCALE = 5211,
        SP_SUPERCHARGER = 5212,  // VERIFIED
        SP_CURRENT_PID_IX = 5213,
        SP_SPARES42 = 5214, // VERIFIED
        /// <summary>
        /// SP_SPLINE_TBL_LEN and SP_SPLINE_NORM_TBL_LEN are listed here, while the spline starts
        /// are 5275 and up and 5435 and up. The 32-ID spacing of the spline starts and the 24-ID
        /// spacing of the normal-spline starts set the largest index that does not run into the
        /// next array.
        /// </summary>
        SP_SPLINE_TBL_LEN = 5215,  // VERIFIED
        SP_SPLINE_NORM_TBL_LEN = 5216,  // VERIFIED
        SP_GAP_LIM_DIS = 5217,  // VERIFIED
        SP_SPARES46 = 5218,
        SP_SPARES47 = 5219,
        SP_SPARES48 = 5220,
        SP_SPARES49 = 5221,
        SP_SPARES50 = 5222,
        SP_SPARES51 = 5223,
        SP_SPARES52 = 5224,
        SP_SPARES53 = 5225,
        SP_SPARES54 = 5226,
        SP_SPARES55 = 5227,
        SP_SPARES9 = 5228, // VERIFIED
        SP_NRM_LAG_LO_FREQ = 5256, // VERIFIED
        SP_NRM_LAG_MID_FREQ = 5257, // VERIFIED
        SP_NRM_LAG_HI_FREQ = 5258, // VERIFIED
        SP_NORMPHASEOFST = 5259,  // VERIFIED
        SP_XDUCERMASS = 5260,  // VERIFIED
        SP_XDUCERNORMDAMPING = 5261, // VERIFIED
        SP_XDUCERNORMSPRINGCONST = 5262,  // VERIFIED
        SP_TOOLMASS = 5263, // VERIFIED
        SP_NORM_POSN_CORR1 = 5264,  // VERIFIED
        SP_NORM_POSN_CORR2 = 5265, // VERIFIED
        SP_DAMPED_FORCE_THRESHOLD = 5266,  // VERIFIED
        SP_ITERATIVE_STRESS_GAIN = 5267, // VERIFIED
        SP_BW_SCALE_FACTOR = 5268,   // VERIFIED
        SP_SPARES30 = 5269,
        SP_DMA_ENC_SIN_OFST = 5270,   // VERIFIED
        SP_DMA_ENC_COS_OFST = 5271,   // VERIFIED
        SP_DMA_ENC_COS_GAIN = 5272,   // VERIFIED
        SP_DMA_ENC_COS_PHASE = 5273,    // VERIFIED
        SP_STATIC_POSN_INTEGRAL_GAIN = 5274,     // VERIFIED
        SP_SPLINE_FREQ = 5275,   // VERIFIED
        SP_SPLINE_MAG = 5307,  // VERIFIED
        SP_SPLINE_MAG_DERIV = 5339,   // VERIFIED
        SP_SPLINE_PHASE = 5371,   // VERIFIED
        SP_SPLINE_PHASE_DERIV = 5403,  // VERIFIED
        /// <summary>
        /// The normal-force spline starts are 24 apart: FREQ is 5435, PHASE is 5459, PHASE_DERIV is
        /// 5483. The last array ends at 5506, one below SP_GAP_FORCE_LIM at 5507.
        /// </summary>
        SP_SPL_NRM_FREQ = 5435,  // VERIFIED
        SP_SPL_NRM_PHASE = 5459,  // VERIFIED
        SP_SPL_NRM_PHASE_DERIV = 5483, // VERIFIED
        SP_GAP_FORCE_LIM = 5507, // VERIFIED
        SP_GAP_RATE_LIM = 5508,   // VERIFIED
        SP_GAP_UP_POSN_LIM = 5509, // VERIFIED
        SP_GAP_DN_POSN_LIM = 5510, // VERIFIED
        SP_OSP_STRN_FACTOR = 5511, // VERIFIED
        /// <summary>
        /// CAL_TBL is 9500 and its fields are 9501 to 9533, with CAL_SPARES at 9599. So, unlike
        /// other tables, the table ID sits in the same hundred as its fields.
        /// </summary>
        CAL_TBL = 9500, // VERIFIED
        CAL_MOT_TQ_CONST = 9501, //VERIFIED
        CAL_XDUCER_TQ_CONST = 9502, //VERIFIED
        CAL_XDUCER_NORMAL_CONST = 9503, // VERIFIED
        CAL_TQ_DAC_OFST = 9504,
        CAL_NORM_DAC_OFST = 9505,
        CAL_MOT_DAC0_OFST = 9506,
        CAL_MOT_DAC120_OFST = 9507,
        CAL_COMMUTATION_ANGLE = 9508, // VERIFIED
        CAL_TQ_INPUT_GAIN = 9509, // VERIFIED
        CAL_NORM_INPUT_GAIN = 9510, // VERIFIED
        CAL_NORM_POS_INPUT_GAIN = 9511, // VERIFIED
        CAL_CMPL_INPUT_GAIN = 9512, // VERIFIED
        CAL_NORM_POSN_SCALE_FACTOR = 9515, // VERIFIED
        CAL_CMPL_POSN_SCALE_FACTOR = 9516, //VERIFIED
        CAL_XDCR_SHAFT_WEIGHT = 9517, //VERIFIED
        CAL_XDCR_KK_FRT_TORQUE = 9518, // VERIFIED
        CAL_XDCR_KK_FRT_NORMAL = 9519, // VERIFIED
        CAL_XDCR_KK_SPRING_TORQUE = 9520, // VERIFIED
        CAL_XDCR_KK_SPRING_NORMAL = 9521, // VERIFIED
        CAL_XDCR_NORMAL_SPRING_POS_OFFSET = 9522, // VERIFIED
        CAL_ENC_SIN_OFFSET = 9523, // VERIFIED
        CAL_ENC_SIN_SCALE = 9524, // VERIFIED
        CAL_ENC_COS_OFFSET = 9525, // VERIFIED
        CAL_ENC_COS_SCALE = 9526, // VERIFIED
        CAL_SF_TORQUE_LOW = 9527, // VERIFIED
        CAL_SF_TORQUE_MID = 9528, // VERIFIED
        CAL_SF_TORQUE_HIGH = 9529, // VERIFIED
        CAL_SF_NORMAL = 9530, // VERIFIED
        CAL_OFST_TORQ_POSITION = 9531, // VERIFIED
        CAL_OFST_NORM_POSITION = 9532, // VERIFIED
        CAL_BUCK_DAC_SHAFT = 9533,
        CAL_SPARES = 9599, // VERIFIED
        /// <summary>
        /// ZONE and ZONE1 have the same layout with ZONE1 = ZONE + 5400 (3800 to 9200, 3890 to
        /// 9290). DATA and DATA1 use the same offset, 3900 to 9300, but DATA1 has no fields for
        /// DATA's 3990 to 3998 scale and stress IDs.
        /// </summary>
        ZONE_TBL = 1220, // VERIFIED
        ZONE_COUNT = 3800, // VERIFIED
        ZONE_SIZE = 3801, // VERIFIED
        ZONE_GOODCOUNT = 3802,  // VERIFIED
        ZONE_OFST = 3820, // VERIFIED
        ZONE_CONT = 3830, // VERIFIED
        ZONEDEF_DYN_STRAIN = 3850,  // VERIFIED
        ZONEDEF_DYN_STRESS = 3851,  // VERIFIED
        ZONEDEF_STEADY_RATE = 3852, // VERIFIED
        ZONEDEF_STEADY_STRESS = 3853, // VERIFIED
        ZONEDEF_TRANS_STRAIN = 3854,  // VERIFIED
        ZONEDEF_TRANS_STRESS = 3855, // VERIFIED
        ZONEDEF_START_TEST = 3856, // VERIFIED
        ZONEDEF_APPEND = 3890, // VERIFIED
        /// <summary>
        /// DATA_FIRSTIX/LASTIX (3910 to 3911), the GOODIX pair (3915 to 3916) and the FLATDATA
        /// GOODIX pair (3917 to 3918) are separate fields. Each index pair is first and last, one
        /// apart.
        /// </summary>
        DATA_TBL = 1221, // VERIFIED
        DATA_STATUS = 3900, // VERIFIED
        DATA_FLAGS = 3901, // VERIFIED
        DATA_QTYPTS = 3902, // VERIFIED
        DATA_QTYEVENTS = 3903, // VERIFIED
        DATA_QTYZONES = 3904, // VERIFIED
        DATA_QTYRECORDS = 3905, // VERIFIED
        DATA_INSTNEWPAGE = 3906, // VERIFIED
        DATA_HOSTNEWPAGE = 3907, // VERIFIED
        DATA_FIRSTIX = 3910, // VERIFIED
        DATA_LASTIX = 3911, // VERIFIED
        DATA_FIRSTGOODIX = 3915, // VERIFIED
        DATA_LASTGOODIX = 3916, // VERIFIED
        FLATDATA_FIRSTGOODIX = 3917, // VERIFIED
        FLATDATA_LASTGOODIX = 3918, // VERIFIED
        DATA_HEAD = 3920, // VERIFIED
        DATA_TAIL = 3921, // VERIFIED
        DATA_HEADOFST = 3922, // VERIFIED
        DATA_TAILOFST = 3923, // VERIFIED
        DATA_CONT = 3930, // VERIFIED
        DATA_TIMEPERCYCLE = 3990, // VERIFIED
        DATA_SCALETRQSTRESS = 3991, // VERIFIED
        DATA_SCALEMOTSTRAIN = 3992, // VERIFIED
        DATA_SCALENRMSTRESS = 3993, // VERIFIED
        DATA_SCALENRMSTRAIN = 3994, // VERIFIED
        DATA_TRQSTRESS = 3995, // VERIFIED
        DATA_MOTSTRAIN = 3996, // VERIFIED
        DATA_NRMSTRESS = 3997, // VERIFIED
        DATA_NRMSTRAIN = 3998, // VERIFIED
        ZONE1_TBL = 1226, // VERIFIED
        ZONE1_COUNT = 9200, // VERIFIED
        ZONE1_SIZE = 9201, // VERIFIED
        ZONE1_GOODCOUNT = 9202, // VERIFIED
        ZONE1_OFST = 9220, // VERIFIED
        ZONE1_CONT = 9230, // VERIFIED
        ZONE1DEF_DYN_STRAIN = 9250, // VERIFIED
        ZONE1DEF_DYN_STRESS = 9251, // VERIFIED
        ZONE1DEF_STEADY_RATE = 9252, // VERIFIED
        ZONE1DEF_STEADY_STRESS = 9253, // VERIFIED
        ZONE1DEF_TRANS_STRAIN = 9254, // VERIFIED
        ZONE1DEF_TRANS_STRESS = 9255, // VERIFIED
        ZONE1DEF_START_TEST = 9256, // VERIFIED
        ZONE1DEF_APPEND = 9290, // VERIFIED
        DATA1_TBL = 1227, // VERIFIED
        DATA1_STATUS = 9300, // VERIFIED
        DATA1_FLAGS = 9301, // VERIFIED
        DATA1_QTYPTS = 9302, // VERIFIED
        DATA1_QTYEVENTS = 9303, // VERIFIED
        DATA1_QTYZONES = 9304, // VERIFIED
        DATA1_QTYRECORDS = 9305, // VERIFIED
        DATA1_INSTNEWPAGE = 9306, // VERIFIED
        DATA1_HOSTNEWPAGE = 9307, // VERIFIED
        DATA1_FIRSTIX = 9310, // VERIFIED
        DATA1_LASTIX = 9311,  // VERIFIED
        DATA1_FIRSTGOODIX = 9315, // VERIFIED
        DATA1_LASTGOODIX = 9316, // VERIFIED
        FLATDATA1_FIRSTGOODIX = 9317, // VERIFIED
        FLATDATA1_LASTGOODIX = 9318, // VERIFIED
        DATA1_HEAD = 9320, // VERIFIED
        DATA1_TAIL = 9321, // VERIFIED
        DATA1_HEADOFST = 9322, // VERIFIED
        DATA1_TAILOFST = 9323, // VERIFIED
        DATA1_CONT = 9330, // VERIFIED
        SCALAR_TBL = 1225, // VERIFIED
        SCALAR_ID = 7900, // VERIFIED
        SCALAR_ZONE = 7901, // VERIFIED
        SCALAR_POINT = 7902, // VERIFIED
        SCALAR_TIME = 7903, // VERIFIED
        SCALAR_INT = 7904, // VERIFIED
        SCALAR_FLOAT = 7905, // VERIFIED

        /// <summary>
        /// DISPLAY_TBL is 9000, and its field groups are 10 apart from 9100: GAP 9100, TEMP 9110,
        /// MOTACQ 9120, CONFIG 9130, TEST 9140. Each group has CMD, OPT, PARAM, STAT and STR at +0
        /// to +4.
        /// </summary>
        DISPLAY_TBL = 9000, // VERIFIED
        DISP_GAP_CMD = 9100, // VERIFIED
        DISP_GAP_OPT = 9101, // VERIFIED
        DISP_GAP_PARAM = 9102, // VERIFIED
        DISP_GAP_STAT = 9103, // VERIFIED 
        DISP_GAP_STR = 9104, // VERIFIED
        DISP_TEMP_CMD = 9110, // VERIFIED
        DISP_TEMP_OPT = 9111, // VERIFIED
        DISP_TEMP_PARAM = 9112, // VERIFIED
        DISP_TEMP_STAT = 9113, // VERIFIED
        DISP_TEMP_STR = 9114, // VERIFIED
        DISP_MOTACQ_CMD = 9120, // VERIFIED
        DISP_MOTACQ_OPT = 9121, // VERIFIED
        DISP_MOTACQ_PARAM = 9122, // VERIFIED
        DISP_MOTACQ_STAT = 9123, // VERIFIED
        DISP_MOTACQ_STR = 9124, // VERIFIED
        DISP_CONFIG_CMD = 9130, // VERIFIED
        DISP_CONFIG_OPT = 9131, // VERIFIED
        DISP_CONFIG_PARAM = 9132, // VERIFIED
        DISP_CONFIG_STAT = 9133, // VERIFIED
        DISP_CONFIG_STR = 9134, // VERIFIED
        /// <summary>
        /// The CONFIG extras 9180 to 9184 and the TEST_ZONE fields 9170 to 9175 sit beyond the 9100
        /// to 9144 groups, so a group's fields are not all within its ten-ID block.
        /// </summary>
        DISP_CONFIG_TEMPSET = 9180, // VERIFIED
        DISP_CONFIG_GAPSET = 9181, // VERIFIED
        DISP_CONFIG_TRIOSKEY = 9182, // VERIFIED
        DISP_CONFIG_GEOM_TXT = 9183, // VERIFIED
        DISP_CONFIG_STATUS_OPT = 9184, // VERIFIED
        DISP_TEST_CMD = 9140, // VERIFIED
        DISP_TEST_OPT = 9141, // VERIFIED
        DISP_TEST_PARAM = 9142, // VERIFIED
        DISP_TEST_STAT = 9143, // VERIFIED
        DISP_TEST_STR = 9144, // VERIFIED

        /// <summary>
        /// The TRIOSMSG IDs are spread over 9150 to 9159 with gaps (9151 to 9153, 9156, 9158 are
        /// not named), so they cannot be looped as a consecutive run.
        /// </summary>
        DISP_TRIOSMSG_PROMPT = 9150, // VERIFIED
        DISP_TRIOSMSG_RTN = 9154, // VERIFIED
        DISP_TRIOSMSG_VALUE = 9155, // VERIFIED
        DISP_TRIOSMSG_RESPONSE = 9157, // VERIFIED
        DISP_TRIOSMSG_FORM_CONTENT = 9159, // VERIFIED
        DISP_TEST_ZONE_INDEX = 9170, // VERIFIED
        DISP_TEST_ZONE_TIME = 9171, // VERIFIED
        DISP_TEST_ZONE_OPT = 9172, // VERIFIED
        DISP_TEST_ZONE_TXT = 9173, // VERIFIED
        DISP_TEST_ZONE_POINTS = 9174, // VERIFIED
        DISP_TEST_ZONE_STEPS = 9175, // VERIFIED
        DISP_TRIOS_UNITS = 9190, // VERIFIED
        DISP_FIRMWARE_UPDATE_COMPONENT = 9191,
        DISP_FIRMWARE_UPDATE_PROGRESS = 9192,
        DISP_FIRMWARE_UPDATE_STATE = 9193,
        DISP_TRIOS_STATUS_MIRROR = 9194,
        DISP_GAP_ZERO_LAST_STATUS = 9195,
        DISP_ARESLINK_STATUS = 9196,
    };

}
