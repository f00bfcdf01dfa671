/*
 * Gathers the ushort notification codes used by the ARES G2 components as public constants in the
 * info range starting at 29001.
 */
namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// Ares error/event codes
    /// </summary>
    public class AresNotificationNumber
	{
        #region Info >= 29001
        /// <summary>
        /// Run state error code, apart from the procedure and file codes starting at 29210.
        /// </summary>
        public const ushort RunStateError = 29003;
		public const ushort BadProcedure = 29210;
		public const ushort StartTestFailed = 29211;
		public const ushort BadInstrumentEventsFile = 29212;
		public const ushort BadFirmwareFolder = 29213;
		/// <summary>
		/// Manual DMA control codes form the consecutive block 29280 to 29284.
		/// </summary>
		public const ushort DMAManualBegin = 29280;
		public const ushort DMAManualUpdate = 29281;
		public const ushort DMAManualTransition = 29282;
		public const ushort DMAManualKill = 29283;
		public const ushort DMAManualNext = 29284;
		public const ushort DMATestCheckFail = 29285;
		public const ushort DMAEquilibriumAbort = 29286;
        /// <summary>
        /// Temperature ramp modify codes sit at 29287 to 29289 and 29291 to 29293, with
        /// GuardianStopTest between them.
        /// </summary>
        public const ushort DMAModifyTempRamp = 29287;
        public const ushort DMAModifyTempRamp2 = 29288;
        public const ushort DMAModifyTempRampStatus = 29289;
        public const ushort GuardianStopTest = 29290;
        public const ushort DMAModifyTempRampSuccess = 29291;
        public const ushort DMAModifyTempRampFailed = 29292;
        public const ushort DMAModifyTempRampInvalid = 29293;
		public const ushort TransferData = 29294;
		public const ushort NewPageProcedureFailed = 29295;
        /// <summary>
        /// Step termination event and its suppressed variant, at 29300 and 29301.
        /// </summary>
        public const ushort StepTermEvent = 29300;
        public const ushort StepTermSupressed = 29301;
        
        /// <summary>
        /// OrcheProxy codes start at 29500.
        /// </summary>
        public const ushort OrcheProxyLoad = 29500;
        public const ushort OrcheProxyEx = 29501;
        public const ushort OrcheProxySendCmd = 29501;
        #endregion
	}
}
