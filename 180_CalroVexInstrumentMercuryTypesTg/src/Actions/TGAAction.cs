/*
 * Holds the text identifiers for TGA actions as compile-time string constants, grouped into GDM,
 * TGA, PCU and autosampler regions. Each constant's value spells out exactly the name of the
 * constant itself, so the string that travels with an action and the symbol that code refers to
 * read the same. Nothing here runs or keeps state; the class only gives senders and receivers one
 * shared set of names to agree on. Many entries come as Set and Get pairs for the same setting,
 * and the rest are single requests such as status reads, resets, motion moves or weight
 * calibration steps.
 */
namespace CalroVex.InstrumentMercuryTypesTga.Actions {
    /// <summary>
    /// Static and made only of const fields, so it can't be instantiated and has no setup or call
    /// order to respect. Because these are const rather than static readonly, the C# compiler
    /// copies each value into every assembly that uses it. Changing a value here leaves
    /// already-built callers sending the old text until they are rebuilt, so adding new entries is
    /// lower risk than editing existing ones. Every value here equals its own name, which is
    /// exactly what nameof would return for that constant. Keeping the value and the name identical
    /// means a renamed constant must also get its text changed, or the two will drift apart.
    /// </summary>
    public static class TGAAction {
			#region GDM

			//---------------------------
			//
			public const string TGAGDMSetSourceOneGasCommand = "TGAGDMSetSourceOneGasCommand";

			//---------------------------
			//
			public const string TGAGDMGetSourceOneGasCommand = "TGAGDMGetSourceOneGasCommand";

			//---------------------------
			//
			public const string TGAGDMSetBalanceFlowRateCommand = "TGAGDMSetBalanceFlowRateCommand";

			//---------------------------
			//
			public const string TGAGDMGetBalanceFlowRateCommand = "TGAGDMGetBalanceFlowRateCommand";

			//---------------------------
			//
			public const string TGACmdGDMSetInstrumentType = "TGACmdGDMSetInstrumentType";

			//---------------------------
			//
			public const string TGACmdGDMGetInstrumentType = "TGACmdGDMGetInstrumentType";

		#endregion

		#region TGA
		//---------------------------
		//
		public const string TGACmdGetProcedureAction = "TGACmdGetProcedureAction";

			//---------------------------
			//
			public const string TGACmdSetProcedureAction = "TGACmdSetProcedureAction";

			//---------------------------
			//
			public const string TGACmdModifyProcedureCommand = "TGACmdModifyProcedureCommand";

			//---------------------------
			//
			public const string TGACmdGetModifyProcedureCommand = "TGACmdGetModifyProcedureCommand";

			//---------------------------
			//
			public const string TGACmdSetTemperatureCalibrationCommand = "TGACmdSetTemperatureCalibrationCommand";

			//---------------------------
			//
			public const string TGACmdGetTemperatureCalibrationCommand = "TGACmdGetTemperatureCalibrationCommand";

			//---------------------------
			//
			public const string TGACmdSetRoomTemperatureCommand = "TGACmdSetRoomTemperatureCommand";

			//---------------------------
			//
			public const string TGACmdGetRoomTemperatureCommand = "TGACmdGetRoomTemperatureCommand";

			//---------------------------
			//
			public const string TGACmdSetExothermDownCommand = "TGACmdSetExothermDownCommand";

			//---------------------------
			//
			public const string TGACmdGetExothermDownCommand = "TGACmdGetExothermDownCommand";

			//---------------------------
			//
			public const string TGACmdGetInitialWeightCommand = "TGACmdGetInitialWeightCommand";

			//---------------------------
			//
			public const string TGACmdIsHiResEnabledCommand = "TGACmdIsHiResEnabledCommand";

			//---------------------------
			//
			public const string TGACmdGetDtaCalibrationCommand = "TGACmdGetDtaCalibrationCommand";

			//---------------------------
			//
			public const string TGACmdSetDtaCalibrationCommand = "TGACmdSetDtaCalibrationCommand";

			//---------------------------
			//
			public const string TGACmdSetInertPanDataCommand = "TGACmdSetInertPanDataCommand";

			//---------------------------
			//
			public const string TGACmdGetInertPanEnabledCommand = "TGACmdGetInertPanEnabledCommand";

			//---------------------------
			//
			public const string TGACmdSetBulbKitSelectionCommand = "TGACmdSetBulbKitSelectionCommand";

			//---------------------------
			//
			public const string TGACmdGetBulbKitSelectionCommand = "TGACmdGetBulbKitSelectionCommand";

			//---------------------------
			//
			public const string TGACmdIsDTAEnabledCommand = "TGACmdIsDTAEnabledCommand";

			//---------------------------
			//
			public const string TGATransducerSelectTrayLocationForTareCommand = "TGATransducerSelectTrayLocationForTareCommand";

			//---------------------------
			//
			public const string TGAStartWeightCalCommand = "TGAStartWeightCalCommand";

			//---------------------------
			//
			public const string TGAContinueWeightCalCommand = "TGAContinueWeightCalCommand";

			//---------------------------
			//
			public const string TGAStopWeightCalCommand = "TGAStopWeightCalCommand";

			//---------------------------
			//
			public const string TGATransducerGetWeightCalStatusCommand = "TGATransducerGetWeightCalStatusCommand";

			//---------------------------
			//
			public const string TGATransducerGetWeightCalCommand = "TGATransducerGetWeightCalCommand";

			//---------------------------
			//
			public const string TGATransducerGetPreWeighData = "TGATransducerGetPreWeighData";

			//---------------------------
			//
			public const string TGATransducerGetIdleWeightState = "TGATransducerGetIdleWeightState";

			//---------------------------
			//
			public const string TGATransducerSetMagnetCalCommand = "TGATransducerSetMagnetCalCommand";

			//---------------------------
			//
			public const string TGATransducerGetMagnetCalCommand = "TGATransducerGetMagnetCalCommand";

			//---------------------------
			//
			public const string TGATransducerGetWeightCalResultsCommand = "TGATransducerGetWeightCalResultsCommand";

			/// <summary>
			/// Like the others, the value is the constant's own name written out exactly. A default
			/// string comparison with == or string.Equals is ordinal and case-sensitive, so a
			/// receiver comparing this way matches only this exact spelling and casing. Note that
			/// the text carries the Transducer prefix used by the weight calibration, pre-weigh and
			/// magnet entries, not the Cmd prefix used by the procedure and calibration entries.
			/// This matters when searching for related commands by prefix: a search on TGACmd finds
			/// the furnace lifespan entries that follow but not this one, while a search on
			/// TGATransducer finds it.
			/// </summary>
			public const string TGATransducerGetTareSequenceStateCommand = "TGATransducerGetTareSequenceStateCommand";

			//---------------------------
			//
			public const string TGACmdResetFurnaceLifespanCommand = "TGACmdResetFurnaceLifespanCommand";

			//---------------------------
			//
			public const string TGACmdGetFurnaceLifespanCommand = "TGACmdGetFurnaceLifespanCommand";

		#endregion TGA

		#region PCU
		//---------------------------
		//
		public const string TGAPCUSetAutoSamplerOption = "TGAPCUSetAutoSamplerOption";

		//---------------------------
		//
		public const string TGAPCUGetAutoSamplerOption = "TGAPCUGetAutoSamplerOption";

		//---------------------------
		//
		public const string TGAPCUMotionControlCommand = "TGAPCUMotionControlCommand";

		//---------------------------
		//
		public const string TGAPCUSetPanPunchAvailableCommand = "TGAPCUSetPanPunchAvailableCommand";

		//---------------------------
		//
		public const string TGAPCUGetPanPunchAvailableCommand = "TGAPCUGetPanPunchAvailableCommand";

		//---------------------------
		//
		public const string TGAPCUSetAuxilaryHeaterEnableCommand = "TGAPCUSetAuxilaryHeaterEnableCommand";

		//---------------------------
		//
		public const string TGAPCUGetAuxilaryHeaterEnableCommand = "TGAPCUGetAuxilaryHeaterEnableCommand";

		//---------------------------
		//
		public const string TGAPCUSetLoadPanCommand = "TGAPCUSetLoadPanCommand";

		//---------------------------
		//
		public const string TGAPCUSetUnloadPanCommand = "TGAPCUSetUnloadPanCommand";

		//---------------------------
		//
		public const string TGAPCUSetPanToFrontCommand = "TGAPCUSetPanToFrontCommand";

		//---------------------------
		//
		public const string TGAPCUSetPunchPanCommand = "TGAPCUSetPunchPanCommand";

		//---------------------------
		//
		public const string TGAPCUGetFurnaceTypeCommand = "TGAPCUGetFurnaceTypeCommand";

		//---------------------------
		//
		public const string TGAPCUSetPanPunchCalCommand = "TGAPCUSetPanPunchCalCommand";

		//---------------------------
		//
		public const string TGAPCUGetPanPunchCalCommand = "TGAPCUGetPanPunchCalCommand";

		//---------------------------
		//
		public const string TGACmdResetAllMotorsCommand = "TGACmdResetAllMotorsCommand";
        #endregion // PCU

        #region Autosampler


        //---------------------------
        //
        public const string TGAPCUAutoSamplerSetContinueOnErrorCommand = "TGAPCUAutoSamplerSetContinueOnErrorCommand";

        //---------------------------
        //
        public const string TGAPCUAutoSamplerGetContinueOnErrorCommand = "TGAPCUAutoSamplerGetContinueOnErrorCommand";

        #endregion // Autosampler
    }
}
