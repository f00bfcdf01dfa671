namespace CalroVex.InstrumentARComms
{
	/// <summary>
	/// Flags for dtermining what things to take into account when sending messages
	/// </summary>
	[System.Flags]
	public enum CommsRequestFlags
	{
		/// <summary>
		/// Use to specify that a connection has already been made
		/// </summary>
		AlreadyHaveComms = 1, // 0x0000 0001

		/// <summary>
		/// Flag indicating that the instrument should be checked for an user abort after receiving data
		/// </summary>
		CheckUserAbort = 2,
		// 0x0000 0010

		/// <summary>
		/// Flag indicating that instrument errors should not be checked on command send
		/// </summary>
		IgnoreInstrumentErrors = 4,		// 0x0000 0100

		/// <summary>
		/// Flag to indicate that the instrument should be flagged as inuse
		/// </summary>
		ClearCommsInUse = 8,	// 0x0000 1000

		/// <summary>
		/// A simple convenience flag used to mark communications dealing with a connected instrument
		/// </summary>
		DuringConnection = AlreadyHaveComms | IgnoreInstrumentErrors,

		/// <summary>
		/// None of the flags
		/// </summary>
		None = 0,
		WaitForCompletion = 16,
		OPTION = 32,
		Modal = 64,
		Sync = 0x80,
		Immediate = 0x100,
		PreventForceLock = 0x200,
		LongTimeout = 0x400,
		kShowMessageBoxOnError = 0x800,
		NonQueued = 0x1000,
		Internal = 0x2000,
		NoResponseCheck = 0x4000,
		LockPort = 0x8000,
		ThrowExceptionOnCommsError = 0x10000,
		Queue = 0x20000,
		SendImmediately = 0x40000,
		Verify = 0x80000,
		IsVolatile = 0x100000,
		WaitForAck = 0x200000,
		SkipInternalFlags = 0x400000,
		LastRequestSeen = 0x800000,
		ForStep = 0x1000000,
		AppendResponse = 0x2000000,
		Valid = 0x4000000,
		TempNoClearPendingOpsFlag = 0x8000000,
		ReportError = 0x10000000,
		LogError = 0x20000000,
		CloseInstrument = 0x40000000,
		AddToDataStore = 0, // no bit left; no code tests this flag
		LowPriority = 0, // no bit left; no code tests this flag
		FlushOrExecute = 0, // no bit left; no code tests this flag
		AvoidInterruption = 0, // no bit left; no code tests this flag
		WaitAndCheck = 0, // no bit left; no code tests this flag
		SingleCommand = 0, // no bit left; no code tests this flag
		SendOnlyWhenFree = 0, // no bit left; no code tests this flag
		NoScreenUpdate = 0, // no bit left; no code tests this flag
		ForceReadTransEnd = 0, // no bit left; no code tests this flag
		DoNotSerialize = 0, // no bit left; no code tests this flag
		kNoFlags = None,
		Uniquify = 0, // no bit left; no code tests this flag
		Typical = 0, // no bit left; no code tests this flag
		Scaling = 0, // no bit left; no code tests this flag
		RequestInstrumentReply = 0, // no bit left; no code tests this flag
		Mandatory = 0, // no bit left; no code tests this flag
		LogCommunications = 0, // no bit left; no code tests this flag
		ImportantCheckError = 0, // no bit left; no code tests this flag
		ImmediateCommand = 0, // no bit left; no code tests this flag
		ForceWrite = 0, // no bit left; no code tests this flag
		Critical = 0, // no bit left; no code tests this flag
		Async = 0, // no bit left; no code tests this flag
		ApplyPlatformTemperatureAdjustment = 0, // no bit left; no code tests this flag
		SupressQeFillOtherwiseQmIsSet = 0, // no bit left; no code tests this flag
		SetCmd = 0, // no bit left; no code tests this flag
		SendToInstrument = 0, // no bit left; no code tests this flag
		ResyncMessage = 0, // no bit left; no code tests this flag
		Quick = 0, // no bit left; no code tests this flag
		OperationImportant = 0, // no bit left; no code tests this flag
		NotVisible = 0, // no bit left; no code tests this flag
		NoFlags = None,
		MultipleInstructionSkipStart = 0, // no bit left; no code tests this flag
		Log = 0, // no bit left; no code tests this flag
		Implicit = 0, // no bit left; no code tests this flag
		ForceCommsAsRequired = 0, // no bit left; no code tests this flag
		External = 0, // no bit left; no code tests this flag
		DontUseAsyncs = 0, // no bit left; no code tests this flag
		DoNotWaitForCompleteStatus = 0, // no bit left; no code tests this flag
		CancelOnFail = 0, // no bit left; no code tests this flag
		BinaryCommand = 0, // no bit left; no code tests this flag
		Background = 0, // no bit left; no code tests this flag
		ArbitratePrintRequests = 0, // no bit left; no code tests this flag
		WaitForResponse = 0, // no bit left; no code tests this flag
		Secondary = 0, // no bit left; no code tests this flag
		SampleData = 0, // no bit left; no code tests this flag
		ReturnToAirBearingWindow = 0, // no bit left; no code tests this flag
		Precondition = 0, // no bit left; no code tests this flag
		OkToIgnoreNotifier = 0, // no bit left; no code tests this flag
		NotReady = 0, // no bit left; no code tests this flag
		NoWaitForReply = 0, // no bit left; no code tests this flag
		NoResponseRequired = 0, // no bit left; no code tests this flag
		NoErrorDisplay = 0, // no bit left; no code tests this flag
		ModeOscillation = 0, // no bit left; no code tests this flag
		LastInBatch = 0, // no bit left; no code tests this flag
		GeometryAndModeSpecific = 0, // no bit left; no code tests this flag
		FireAndForgetBackgroundDischargeCoalesce = 0, // no bit left; no code tests this flag
		DeviceCheck = 0, // no bit left; no code tests this flag
		Default = None,
		CreateAndSend = 0, // no bit left; no code tests this flag
		CommsAlreadyReserved = 0, // no bit left; no code tests this flag
		CommandMode = 0, // no bit left; no code tests this flag
		BackgroundSend = 0, // no bit left; no code tests this flag
		AllowLocalButton = 0, // no bit left; no code tests this flag
		AcceptError = 0, // no bit left; no code tests this flag
	}
}
