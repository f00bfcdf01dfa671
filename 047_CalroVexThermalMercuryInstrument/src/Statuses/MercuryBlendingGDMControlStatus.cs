/*
 * Decodes a blending gas-module control record. ReadFromBinary reads seven 32-bit enum codes and
 * then eight numeric readings for gas 4 and gas 3, 60 bytes in all. The properties have private
 * setters, so only ReadFromBinary and CopyFrom change them. Clone creates an empty instance and
 * copies into it through CopyFrom. ToString reports the type name, not the values.
 */
using System.IO;

using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.CommonComponents.General;
namespace CalroVex.Thermal.Mercury.InstrumentMercuryTypes.Statuses
{
    public class MercuryBlendingGDMControlStatus : CalroVex.MercuryDeviceSupport.MercuryStatus
    {
        #region Properties

        public MercurySourceTwoGasType Gas3Type { get; private set; }

        public MercurySourceTwoGasType Gas4Type { get; private set; }

        public BlendingGasInput SampleGasInput { get; private set; }

        public MercurySolenoidState Gas3SolenoidSetting { get; private set; }

        public MercurySolenoidState Gas3SolenoidSensor { get; private set; }

        public MercurySolenoidState Gas4SolenoidSetting { get; private set; }

        public MercurySolenoidState Gas4SolenoidSensor { get; private set; }

        public float Gas4FlowSetting { get; private set; }

        public int Gas4MfcCounts { get; private set; }

        public float Gas4MfcDacSetting { get; private set; }

        public float Gas4MfcReading { get; private set; }

        public float Gas3FlowSetting { get; private set; }

        public int Gas3MfcCounts { get; private set; }
        public float Gas3MfcDacSetting { get; private set; }

        public float Gas3MfcReading { get; private set; }


        #endregion
        #region Constructor
        public MercuryBlendingGDMControlStatus()
            : base(50491395u, "MercuryBlendingGDMControlStatus")
        {
        }
        #endregion
        #region Methods
        public override void ReadFromBinary(BinaryReader reader, int instrumentVersion)
        {
            // Each enum is read as a little-endian Int32 and cast without a range check, so a code
            // outside the enum's names is kept as an unnamed value.
            Gas3Type = (MercurySourceTwoGasType)reader.ReadInt32();
            Gas4Type = (MercurySourceTwoGasType)reader.ReadInt32();
            SampleGasInput = (BlendingGasInput)reader.ReadInt32();
            Gas3SolenoidSetting = (MercurySolenoidState)reader.ReadInt32();
            Gas3SolenoidSensor = (MercurySolenoidState)reader.ReadInt32();
            Gas4SolenoidSetting = (MercurySolenoidState)reader.ReadInt32();
            Gas4SolenoidSensor = (MercurySolenoidState)reader.ReadInt32();
            // From here the gas 4 block comes before the gas 3 block, the reverse of the enum
            // fields above. Each block is a float setting, an Int32 count and two floats, 16
            // bytes, so swapping reads would mix the two gases' values. For example, moving
            // Gas3FlowSetting up would give it the bytes meant for Gas4FlowSetting.
            Gas4FlowSetting = reader.ReadSingle();
            Gas4MfcCounts = reader.ReadInt32();
            Gas4MfcDacSetting = reader.ReadSingle();
            Gas4MfcReading = reader.ReadSingle();
            Gas3FlowSetting = reader.ReadSingle();
            Gas3MfcCounts = reader.ReadInt32();
            Gas3MfcDacSetting = reader.ReadSingle();
            Gas3MfcReading = reader.ReadSingle();
        }
        public override string ToString()
        {
            // Returns a fixed name only, so no property values appear in output built from this
            // method.
            return "MercuryBlendingGDMControlStatus";
        }
        public override void CopyFrom(object o)
        {

            // The base part is copied first, then the argument is cast. The as-cast gives null
            // when o is not a MercuryBlendingGDMControlStatus, and that result goes to the check
            // before any property of src is read.
            base.CopyFrom(o);
            CheckParameter.ForNull(o);
            MercuryBlendingGDMControlStatus src = o as MercuryBlendingGDMControlStatus;
            CheckParameter.ForAsFailure(src);

            Gas3Type = src.Gas3Type;
            Gas4Type = src.Gas4Type;
            SampleGasInput = src.SampleGasInput;
            Gas3SolenoidSetting = src.Gas3SolenoidSetting;
            Gas3SolenoidSensor = src.Gas3SolenoidSensor;
            Gas4SolenoidSetting = src.Gas4SolenoidSetting;
            Gas4SolenoidSensor = src.Gas4SolenoidSensor;
            Gas4FlowSetting = src.Gas4FlowSetting;
            Gas4MfcCounts = src.Gas4MfcCounts;
            Gas4MfcDacSetting = src.Gas4MfcDacSetting;
            Gas4MfcReading = src.Gas4MfcReading;
            Gas3FlowSetting = src.Gas3FlowSetting;
            Gas3MfcCounts = src.Gas3MfcCounts;
            Gas3MfcDacSetting = src.Gas3MfcDacSetting;
            Gas3MfcReading = src.Gas3MfcReading;
        }

        public override object Clone()
        {
            MercuryBlendingGDMControlStatus clone = new MercuryBlendingGDMControlStatus();
            // The copy gets all fifteen values from this instance, because CopyFrom assigns each
            // property in turn.
            clone.CopyFrom(this);

            return clone;
        }
        #endregion
    }
}
