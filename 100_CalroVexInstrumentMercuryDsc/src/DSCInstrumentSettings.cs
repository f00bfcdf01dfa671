namespace CalroVex.InstrumentMercuryDSC
{
    using System.ComponentModel;
    using System.IO;
    using System.Runtime.CompilerServices;
    using CommonComponents.General;
    using Common.MercuryDeviceSupport;
    using MercuryDeviceSupport;
    using InstrumentMercuryDsc.Annotations;
    using Thermal.Mercury.InstrumentSupport;

    /// <summary> Class for holding the instrument settings</summary>
    public class DSCInstrumentSettings : InstrumentItemBase, IMercuryInstrumentSettings
    {
        #region Class Data Members

        /// <summary>Field to hold flag auto sampler enabled</summary>
        private bool _autoSamplerEnabled = true;

        /// <summary>
        /// Stored only from version 2 onward in the binary layout; older files leave it false.
        /// </summary>
        private bool _autoDiscardPan;
        /// <summary>Field to hold serialize version</summary>
        private int _serializeVersion = 2;
        /// <summary>Field to hold stabilization Mode</summary>
        private int _data = 7;

        /// <summary>Field to hold min mfg stabilize runs</summary>
        private int _minMfgStabilizeRuns = 4;

        /// <summary>Field to hold max mfg stabilization runs</summary>
        private int _maxMfgStabilizationRuns = 16;


        /// <summary>Field to hold mfg stabilization threshold Delta T low iso</summary>
        private float _mfgStabilizationThresholdDeltaTnVLowIso = 10;

        /// <summary>Field to hold  mfg stabilization threshold Delta T ramp</summary>
        private float _mfgStabilizationThresholdDeltaTnVRamp = 10;

        /// <summary>Field to hold  mfg stabilization threshold Delta T high iso</summary>
        private float _mfgStabilizationThresholdDeltaTnVHighIso = 10;

        /// <summary>Field to hold mfg stabilization threshold Delta T0 low iso</summary>
        private float _mfgStabilizationThresholdDeltaT0nVLowIso = 10;

        /// <summary>Field to hold  mfg stabilization threshold Delta T0 ramp</summary>
        private float _mfgStabilizationThresholdDeltaT0nVRamp = 10;

        /// <summary>  Field to hold mfg stabilization threshold Delta T0 high iso</summary>
        private float _mfgStabilizationThresholdDeltaT0nVHighIso = 10;

        #endregion

        #region Class Properties

        
        /// <summary>Property to get / set flag that the auto sampler is enabled</summary>
        public bool AutoSamplerEnabled
        {
            get { return _autoSamplerEnabled; }
            set
            {
                _autoSamplerEnabled = value;
                OnPropertyChanged("AutoSamplerEnabled");
            }
        }



        public bool AutoDiscardPan
        {
            get { return _autoDiscardPan; }
            set
            {
                _autoDiscardPan = value; 
                OnPropertyChanged("AutoDiscardPan");
            }
        }

        /// <summary>Property to get / set DSC stabilization type (Auto / Manual)</summary>
        public int Data
        {
            // Stored as a raw integer with default 7; any value is accepted without checking.
            get { return _data; }
            set
            {
                _data = value;
                OnPropertyChanged("Data");
            }
        }

        /// <summary>
        /// No check keeps this at or below MaxMfgStabilizationRuns; defaults are 4 and 16.
        /// </summary>
        public int MinMfgStabilizeRuns
        {
            get { return _minMfgStabilizeRuns; }
            set
            {
                _minMfgStabilizeRuns = value;
                OnPropertyChanged("MinMfgStabilizeRuns");
            }
        }

        /// <summary>Property to get / set max mfg stabilization runs</summary>
        public int MaxMfgStabilizationRuns
        {
            get { return _maxMfgStabilizationRuns; }
            set
            {
                _maxMfgStabilizationRuns = value;
                OnPropertyChanged("MaxMfgStabilizationRuns");
            }
        }


        /// <summary>Property to get / set mfg stabilization threshold for delta TnV low iso</summary>
        public float MfgStabilizationThresholdDeltaTnVLowIso
        {
            get { return _mfgStabilizationThresholdDeltaTnVLowIso; }
            set
            {
                _mfgStabilizationThresholdDeltaTnVLowIso = value;
                OnPropertyChanged("MfgStabilizationThresholdDeltaTnVLowIso");
            }
        }

        /// <summary>Property to get / set mfg stabilization threshold for delta TnV ramp</summary>
        public float MfgStabilizationThresholdDeltaTnVRamp
        {
            get { return _mfgStabilizationThresholdDeltaTnVRamp; }
            set
            {
                _mfgStabilizationThresholdDeltaTnVRamp = value;
                OnPropertyChanged("MfgStabilizationThresholdDeltaTnVRamp");
            }
        }

        /// <summary>Property to get / set mfg stabilization threshold for delta TnV high iso</summary>
        public float MfgStabilizationThresholdDeltaTnVHighIso
        {
            get { return _mfgStabilizationThresholdDeltaTnVHighIso; }
            set
            {
                _mfgStabilizationThresholdDeltaTnVHighIso = value;
                OnPropertyChanged("MfgStabilizationThresholdDeltaTnVHighIso");
            }
        }

        /// <summary>Property to get / set mfg stabilization threshold for delta T0nV low iso</summary>
        public float MfgStabilizationThresholdDeltaT0nVLowIso
        {
            get { return _mfgStabilizationThresholdDeltaT0nVLowIso; }
            set
            {
                _mfgStabilizationThresholdDeltaT0nVLowIso = value;
                OnPropertyChanged("MfgStabilizationThresholdDeltaT0nVLowIso");
            }
        }

        /// <summary>Property to get / set mfg stabilization threshold for delta T0nV ramp</summary>
        public float MfgStabilizationThresholdDeltaT0nVRamp
        {
            get { return _mfgStabilizationThresholdDeltaT0nVRamp; }
            set
            {
                _mfgStabilizationThresholdDeltaT0nVRamp = value;
                OnPropertyChanged("MfgStabilizationThresholdDeltaT0nVRamp");
            }
        }

        /// <summary>Property to get / set mfg stabilization threshold for delta T0nV high iso</summary>
        public float MfgStabilizationThresholdDeltaT0nVHighIso
        {
            get { return _mfgStabilizationThresholdDeltaT0nVHighIso; }
            set
            {
                _mfgStabilizationThresholdDeltaT0nVHighIso = value;
                OnPropertyChanged("MfgStabilizationThresholdDeltaT0nVHighIso");
            }
        }

        #endregion

        #region Class Public Methods

        /// <summary>Method to read the settings from binary</summary>
        /// <param name="reader">Reader formated file</param>
        public void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {

            // read instrument item base 
            ReadFromBinary((IMercuryVersionable)this, reader);

            // read version 
            _serializeVersion = reader.ReadInt32();

            // read auto sampler flag
            this._autoSamplerEnabled = reader.ReadBoolean();

            // read stabilization mode
            this._data = reader.ReadInt32();

            // read threshold settings
            this._mfgStabilizationThresholdDeltaTnVLowIso = reader.ReadSingle();
            this._mfgStabilizationThresholdDeltaTnVRamp = reader.ReadSingle();
            this._mfgStabilizationThresholdDeltaTnVHighIso = reader.ReadSingle();
            this._mfgStabilizationThresholdDeltaT0nVLowIso = reader.ReadSingle();
            this._mfgStabilizationThresholdDeltaT0nVRamp = reader.ReadSingle();
            this._mfgStabilizationThresholdDeltaT0nVHighIso = reader.ReadSingle();

            // read max stabilization runs
            this._maxMfgStabilizationRuns  = reader.ReadInt32();

            // read min stabilize runs
            this._minMfgStabilizeRuns = reader.ReadInt32();
            
            // AutoDiscardPan exists in the stream only for instrumentVersion 2 or later; reading
            // it for older data would consume bytes past this record.
            if( instrumentVersion >= 2)
            {
                this._autoDiscardPan = reader.ReadBoolean();
            }
        }

        /// <summary>Method to write the settings to binary</summary>
        /// <param name="writer">Writer for the file</param>
        public void WriteToBinary( BinaryWriter writer, int instrumentVersion)
        {
            // write instrument item base 
            WriteToBinary((IInstrumentItemBinaryWritable)this, writer);

            // write version 
            writer.Write(this._serializeVersion);

            // write auto sampler flag
            writer.Write(this.AutoSamplerEnabled);

            // write stabilization mode
            writer.Write(this.Data);

            // write threshold settings
            writer.Write(this._mfgStabilizationThresholdDeltaTnVLowIso);
            writer.Write(this._mfgStabilizationThresholdDeltaTnVRamp);
            writer.Write(this._mfgStabilizationThresholdDeltaTnVHighIso);
            writer.Write(this._mfgStabilizationThresholdDeltaT0nVLowIso);
            writer.Write(this._mfgStabilizationThresholdDeltaT0nVRamp);
            writer.Write(this._mfgStabilizationThresholdDeltaT0nVHighIso);

            // write max stabilization runs 
            writer.Write(this._maxMfgStabilizationRuns );

            // write min stabilize runs
            writer.Write(this._minMfgStabilizeRuns );

            // Written last, only for version 2 or later, so readers find it after the run counts.
            if( instrumentVersion >= 2)
            {
                writer.Write( this.AutoDiscardPan);
            }
            
        }

        /// <summary>
        /// New instance starts from field defaults, then takes every setting from this one.
        /// </summary>
        public override object Clone()
        {
            var clone = new DSCInstrumentSettings();
            clone.CopyFrom(this);
            return clone;
        }

        /// <summary>
        /// Fields are set directly, so copying raises no property change notifications.
        /// </summary>
        public override void CopyFrom(object o)
        {
            // Base copy runs before the null check, so a null argument reaches the base class
            // first.
            base.CopyFrom(o);

            // Guard
            CheckParameter.ForNull(o, "Parameter is null.");

            // cast and check for proper type
            var implementation = o as DSCInstrumentSettings;
            // Anything not a DSCInstrumentSettings fails here despite the message naming another
            // type.
            CheckParameter.ForAsFailure(implementation, "Parameter can not be null and have to be of type MercuryFitCommand.");

            this._autoSamplerEnabled = implementation.AutoSamplerEnabled;
            this._data = implementation.Data;
            this._mfgStabilizationThresholdDeltaTnVLowIso = implementation.MfgStabilizationThresholdDeltaTnVLowIso;
            this._mfgStabilizationThresholdDeltaTnVRamp = implementation.MfgStabilizationThresholdDeltaTnVRamp;
            this._mfgStabilizationThresholdDeltaTnVHighIso = implementation.MfgStabilizationThresholdDeltaTnVHighIso;
            this._mfgStabilizationThresholdDeltaT0nVLowIso = implementation.MfgStabilizationThresholdDeltaT0nVLowIso;
            this._mfgStabilizationThresholdDeltaT0nVRamp = implementation.MfgStabilizationThresholdDeltaT0nVRamp;
            this._mfgStabilizationThresholdDeltaT0nVHighIso = implementation.MfgStabilizationThresholdDeltaT0nVHighIso;
            this._maxMfgStabilizationRuns = implementation.MaxMfgStabilizationRuns ;
            this._minMfgStabilizeRuns = implementation.MinMfgStabilizeRuns ;
            this._autoDiscardPan = implementation.AutoDiscardPan;
        }

        #endregion

        #region Class Events and Delegates

        /// <summary>Event to send out property changed notification</summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Method to Raise the Notify Property changed event</summary>
        /// <param name="propertyName">name of property that is changing</param>
        [NotifyPropertyChangedInvocator]

        // ReSharper disable once ExplicitCallerInfoArgument
        protected void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            // Handler is copied to a local so an unsubscribe on another thread between check and
            // call cannot leave it null.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if( handler != null)
            {
                handler( this , new PropertyChangedEventArgs( propertyName));
            }
        }

        #endregion
    }
}
