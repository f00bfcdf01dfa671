/*
 * Decodes the instrument's reply describing the current test procedure into flat properties.
 * ReadFromBinary reads 22 consecutive 4-byte values in a fixed wire order, 88 bytes in all. Only
 * UsePostTestTempWindow becomes a bool; every other on/off setting stays the raw uint received.
 * CopyFrom duplicates all 22 values after the base class copies its own state, and Clone builds a
 * fresh instance through CopyFrom.
 */
using CalroVex.CommonComponents.General;
using CalroVex.MercuryDeviceSupport;
using System.IO;

namespace CalroVex.InstrumentMercuryTypesTma.Actions.Commands.CORTEX
{
    public class TMACmdGetProcedureResponse : MercuryResponse
    {
        #region Properties

        public uint SetupLength { get; set; }

        public float ProcedureID { get; set; }

        public uint SampleShape { get; set; }

        public float SampleSizeParam1 { get; set; }

        public float SampleSizeParam2 { get; set; }

        public float SampleSizeParam3 { get; set; }

        public uint ProcedureMode { get; set; }

        public uint ProcedureMethod { get; set; }

        public float MethodParameter { get; set; }

        /// <summary>
        /// This is the only flag held as a bool. It is backed by _usePostTestTempWindow rather than
        /// an auto-property.
        /// </summary>
        public bool UsePostTestTempWindow
        {
            get => _usePostTestTempWindow;
            set => _usePostTestTempWindow = value;
        }

        public float MinPostTestTempWindowVal { get; set; }

        public float MaxPostTestTempWindowVal { get; set; }

        public uint PostTestOpenFurnace { get; set; }

        public uint AirCoolEnable { get; set; }

        public uint PostTestProbeUp { get; set; }

        public uint PostTestCoolerOff { get; set; }

        public uint PreTestAutoZeroDimension { get; set; }

        public float MinPostTestProbeUpTempVal { get; set; }

        public float MaxPostTestProbeUpTempVal { get; set; }
      
        public float PreLoadForce { get; set; }

        public float StaticTrayWeight { get; set; }

        public uint UseDefaultPreloadForce { get; set; }

        #endregion


        #region Public Methods

        // IMercuryBinaryReadable
        public override void ReadFromBinary( BinaryReader reader, int instrumentVersion )
        {
            // The order of these reads is the wire layout: 22 fields of 4 bytes each, 88 bytes in
            // total. Moving one line would shift every field read after it.
            SetupLength = reader.ReadUInt32();
            // The procedure id is read here as a 4-byte float, not as a wider identifier.
            ProcedureID = reader.ReadSingle();
            SampleShape = reader.ReadUInt32();
            SampleSizeParam1 = reader.ReadSingle();
            SampleSizeParam2 = reader.ReadSingle();
            SampleSizeParam3 = reader.ReadSingle();
            ProcedureMode = reader.ReadUInt32();
            ProcedureMethod = reader.ReadUInt32();
            MethodParameter = reader.ReadSingle();
            // Maps a raw wire value of 0 to false and every other value to true.
            UsePostTestTempWindow = reader.ReadUInt32() != 0;
            MinPostTestTempWindowVal = reader.ReadSingle();
            MaxPostTestTempWindowVal = reader.ReadSingle();
            PostTestOpenFurnace = reader.ReadUInt32();
            PostTestProbeUp = reader.ReadUInt32();
            PostTestCoolerOff = reader.ReadUInt32();
            PreTestAutoZeroDimension = reader.ReadUInt32();
            MinPostTestProbeUpTempVal = reader.ReadSingle();
            MaxPostTestProbeUpTempVal = reader.ReadSingle();
            // AirCoolEnable is read after the probe-up temperatures, even though it is declared
            // earlier among the properties. Wire order, not declaration order, decides this.
            AirCoolEnable = reader.ReadUInt32();
            PreLoadForce = reader.ReadSingle();
            StaticTrayWeight = reader.ReadSingle();
            UseDefaultPreloadForce = reader.ReadUInt32();
            
        }

        // IMercuryInstrumentResponse
        public override string ToString()
        {
            // The text covers SetupLength, ProcedureID, sample shape and sizes, ProcedureMethod,
            // MethodParameter and UseDefaultPreloadForce. ProcedureMode, the post-test settings,
            // AirCoolEnable, PreLoadForce and StaticTrayWeight are left out.
            return
                $"Room Temperature Response: Setup Length {SetupLength} Procedure ID: {ProcedureID}, Sample Shape: {SampleShape} Sample Size param 1: {SampleSizeParam1} Sample Size param 2: {SampleSizeParam2} Sample Size param 3: {SampleSizeParam3}  Procedure Method: {ProcedureMethod} Method Parameter: {MethodParameter} UseDefaultPreloadForce: {UseDefaultPreloadForce}";
        }

        public override void CopyFrom( object o )
        {
            base.CopyFrom( o );

            // Null or wrong-type arguments are checked only after base.CopyFrom has already run on
            // them.
            CheckParameter.ForNull( o );

            var r = o as TMACmdGetProcedureResponse;
            CheckParameter.ForAsFailure( r );

            SetupLength = r.SetupLength;
            ProcedureID = r.ProcedureID;
            SampleShape = r.SampleShape;
            SampleSizeParam1 = r.SampleSizeParam1;
            SampleSizeParam2 = r.SampleSizeParam2;
            SampleSizeParam3 = r.SampleSizeParam3;
            ProcedureMode = r.ProcedureMode;
            ProcedureMethod = r.ProcedureMethod;
            MethodParameter = r.MethodParameter;
            UsePostTestTempWindow = r.UsePostTestTempWindow;
            MinPostTestTempWindowVal = r.MinPostTestTempWindowVal;
            MaxPostTestTempWindowVal = r.MaxPostTestTempWindowVal;
            PostTestOpenFurnace = r.PostTestOpenFurnace;
            PostTestProbeUp = r.PostTestProbeUp;
            PostTestCoolerOff = r.PostTestCoolerOff;
            PreTestAutoZeroDimension = r.PreTestAutoZeroDimension;
            MinPostTestProbeUpTempVal = r.MinPostTestProbeUpTempVal;
            MaxPostTestProbeUpTempVal = r.MaxPostTestProbeUpTempVal;
            AirCoolEnable = r.AirCoolEnable;
            PreLoadForce = r.PreLoadForce;
            StaticTrayWeight = r.StaticTrayWeight;
            UseDefaultPreloadForce = r.UseDefaultPreloadForce;
        }

        /// <summary>
        /// The copy holds exactly the values that CopyFrom transfers.
        /// </summary>
        public override object Clone()
        {
            var ret = new TMACmdGetProcedureResponse();
            ret.CopyFrom( this );

            return ret;
        }

        #region Private Data

        /// <summary>
        /// Stays false until ReadFromBinary or CopyFrom assigns it.
        /// </summary>
        private bool _usePostTestTempWindow = false;

        #endregion

        #endregion

    }
}
