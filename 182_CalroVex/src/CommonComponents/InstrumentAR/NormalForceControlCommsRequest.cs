namespace CalroVex.CommonComponents.InstrumentAR
{
    using CalroVex.CommonComponents.General;
    using InstrumentARComms;

    /// <summary>This version of ScalarCommsRequest sorts out DMA vs Steady state and whether the normal force is 0 and the scalars should not change</summary>
    internal class NormalForceControlCommsRequest : ScalarCommsRequest
    {
        /// <summary>Initializes a new instance of the <see cref="NormalForceControlCommsRequest" /> class.</summary>
        /// <param name="requestFlags">Request flags</param>
        /// <param name="instrument">Instrument instance</param>
        /// <param name="scalarBucket">Scalar bucket to operate on</param>
        public NormalForceControlCommsRequest(CommsRequestFlags requestFlags, ArInstrument instrument, ScalarBucket scalarBucket)
            : base("LASTCONTROLNF", requestFlags, instrument, NormalForceScalarIds, scalarBucket)
        {
            // The factors line up with NormalForceScalarIds by position, so the two gap change
            // limits are scaled by 1e-6 and the force, tolerance and flags word are kept as sent.
            this.Factors = new[] { 1d, 1d, 1e-6, 1e-6, 1d };
        }

        /// <summary>Initializes a new instance of the <see cref="NormalForceControlCommsRequest" /> class.</summary>
        /// <param name="instrument">ArInstrument instance</param>
        public NormalForceControlCommsRequest(ArInstrument instrument)
            : base(instrument)
        {
            this.ScalarIds = NormalForceScalarIds;
            // This mirrors the other constructor; keep the factors, scalar ids and command in step
            // with it.
            this.Factors = new[] { 1d, 1d, 1e-6, 1e-6, 1d };
            this.Command = "LASTCONTROLNF";
        }

        /// <summary>Prevents a default instance of the <see cref="NormalForceControlCommsRequest"/> class from being created.</summary>
        protected NormalForceControlCommsRequest()
        {
        }

        /// <summary>Gets or sets a value indicating whether only normal force and flags are required from the instrument.
        /// Important for explicitly requested normal force, where the controller settings are to remain unchanged.</summary>
        public bool OnlyGetForceAndFlags { get; set; }

        /// <summary>Sends the comms request</summary>
        /// <param name="commandToSend">Command string to send</param>
        /// <returns>Actual error</returns>
        public override ActualCommsError Request(string commandToSend)
        {
            // The flag is cleared before each request so a DMA result from an earlier reply cannot
            // suppress storing on this one; StoreValuesToLocalArray sets it again from the options
            // word.
            this.IsDmaMode = false;
            return base.Request(commandToSend);
        }

        /// <summary>Utility method that takes the string array of responses from the instrument and stores those values that are appropriate.</summary>
        /// <param name="replies">String array containing the responses</param>
        /// <returns>Comms error code</returns>
        protected override ArCommsErrorCode StoreValuesToLocalArray([System.ComponentModel.Localizable(false)] string[] replies)
        {
            ArCommsErrorCode err = ArCommsErrorCode.CouldNotParseString;
            // With fewer than five replies the options word is absent, so nothing is stored and
            // CouldNotParseString is returned.
            if (replies.Length >= 5)
            {
                // The options word at index 4 has to be parsed before the base class stores
                // anything, because IsDmaMode decides whether the limit values at indices 1 to 3
                // are kept.
                err = this.GetIntValueToStore(replies[4], out int intValue);

                if (err == ArCommsErrorCode.None)
                {
                    var controlNormalForceOptions = (ControlNormalForceOptions)intValue;
                    // Either DMA flag counts as oscillation mode, and in that mode tolerance and
                    // gap change limits are left unchanged.
                    this.IsDmaMode = (controlNormalForceOptions & ControlNormalForceOptions.DmaMode) != 0 || (controlNormalForceOptions & ControlNormalForceOptions.DmaModeAbsoluteLimits) != 0;
                    // The base class is only called once the options parse, so a bad options word
                    // stores nothing at all.
                    err = base.StoreValuesToLocalArray(replies);
                }
            }

            return err;
        }

        /// <summary>Takes a double value and its corresponding parameter GUID and stores it in the storedValues list</summary>
        /// <param name="reply">Instrument reply that is to be the new value</param>
        /// <param name="scalarId">Scalar Id for the given reply</param>
        /// <param name="index">Reply index</param>
        /// <returns>Comms error code</returns>
        protected override ArCommsErrorCode StoreDoubleValueToArray([System.ComponentModel.Localizable(false)] string reply, System.Guid scalarId, int index)
        {
            ArCommsErrorCode errCode = this.GetDoubleValueToStore(reply, index, out double value);
            if (errCode == ArCommsErrorCode.None)
            {
                switch (index)
                {
                    // The force is always stored, even in DMA mode or when only force and flags
                    // are wanted.
                    case 0:
                        this.StoreNormalForceValue(value);
                        break;
                    default:
                        // Skipping these keeps the existing controller settings when only the
                        // force was asked for or the instrument is in DMA mode.
                        if (!this.IsDmaMode && !this.OnlyGetForceAndFlags)
                        {
                            this.StoredValues.Add(new ScalarStore { ScalarId = scalarId, Value = value, StorageType = ValueStorageType.OvenDouble });
                        }

                        break;
                }
            }
            else
            {
                // A value that fails to parse is still added, with whatever GetDoubleValueToStore
                // put in it, and the error code is passed back.
                this.StoredValues.Add(new ScalarStore { ScalarId = scalarId, Value = value, StorageType = ValueStorageType.OvenDouble });
            }

            return errCode;
        }

        /// <summary>Takes a normal force value and stores it in the storedValues list with the corresponding tension or compression information</summary>
        /// <param name="normalForce">Normal force value from the instrument</param>
        protected void StoreNormalForceValue(double normalForce)
        {
            // The magnitude and the sign are stored as two scalars, so -2.5 becomes 2.5 with flag
            // 0 and 2.5 becomes 2.5 with flag 1.
            this.StoredValues.Add(new ScalarStore { ScalarId = ARScalarIds.ControlNormalForce, Value = System.Math.Abs(normalForce), StorageType = ValueStorageType.OvenDouble });

            // Zero counts as 1, the same as a positive force.
            int normalForceTensionOrCompression = normalForce < 0 ? 0 : 1;
            this.StoredValues.Add(new ScalarStore { ScalarId = ARScalarIds.ControlNormalForceTensionOrCompression, Value = normalForceTensionOrCompression, StorageType = ValueStorageType.OvenInt32 });
        }

        /// <summary>Takes an int value and its corresponding parameter GUID and stores it in the storedValues list</summary>
        /// <param name="reply">Instrument reply that is to be the new value</param>
        /// <param name="scalarId">Scalar Id for the given reply</param>
        /// <param name="index">Reply index</param>
        /// <returns>Comms error code</returns>
        protected override ArCommsErrorCode StoreIntValueToArray([System.ComponentModel.Localizable(false)] string reply, System.Guid scalarId, int index)
        {
            ArCommsErrorCode errCode = this.GetIntValueToStore(reply, out int value);
            if (errCode == ArCommsErrorCode.None)
            {
                switch (index)
                {
                    // The options word is split into two scalars instead of being stored under its
                    // own id.
                    case 4:
                        var controlNormalForceOptions = (ControlNormalForceOptions)value;
                        // Bit 0 of the options word is the set-initial flag, so 5 gives 1 and 4
                        // gives 0.
                        this.StoredValues.Add(new ScalarStore { ScalarId = ARScalarIds.ControlNormalForceSetInitial, Value = (int)controlNormalForceOptions & 1, StorageType = ValueStorageType.OvenInt32 });
                        // The value is inverted: 0 when ReturnToWindow is set, otherwise 1.
                        this.StoredValues.Add(new ScalarStore { ScalarId = ARScalarIds.ControlNormalForceActionOutsideRange, Value = (controlNormalForceOptions & ControlNormalForceOptions.ReturnToWindow) != 0 ? 0 : 1, StorageType = ValueStorageType.OvenInt32 });
                        break;
                    default:
                        if (!this.IsDmaMode && !this.OnlyGetForceAndFlags)
                        {
                            this.StoredValues.Add(new ScalarStore { ScalarId = scalarId, Value = value, StorageType = ValueStorageType.OvenDouble });
                        }

                        break;
                }
            }
            else
            {
                // Unlike the double path, an int that fails to parse stores nothing and always
                // reports CouldNotParseString.
                errCode = ArCommsErrorCode.CouldNotParseString;
            }

            return errCode;
        }

        /// <summary>Gets or sets a value indicating whether normal force action is set to DMA</summary>
        private bool IsDmaMode { get; set; }

        /// <summary>Array containing the scalar Ids for the parameters we are recovering from the instrument</summary>
        private static readonly System.Guid[] NormalForceScalarIds = new[]
        {
                ARScalarIds.ControlNormalForce, ARScalarIds.ControlNormalForceTolerance,
                ARScalarIds.ControlNormalForceGapChangeLimitDown, ARScalarIds.ControlNormalForceGapChangeLimitUp,
                ARScalarIds.ControlNormalForceSetInitial
            };
    }
}
