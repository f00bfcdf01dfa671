using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data.Readers;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
    /// <summary>
    /// Reads timed MACS data blocks.
    /// </summary>
    public static class TimedMacsReader
    {
        /// <summary>
        /// This is the size the block must reach before any field is read. The read below pulls
        /// fields one after another, so the stored layout and this size must change together.
        /// </summary>
        public const uint MinimumSize = 88;
        private const uint TotalBoolSize = 4;
        private const uint TotalFloatSize = 80;
        private const uint TotalIntSize = 4;

        /// <summary>
        /// Reads the block to produce a parsed buffer.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <returns>A timed MACS data.</returns>
        public static TimedMacsData Read(EsgDataBlock block)
        {
            DataReadHelper.ValidateBlock(block, EsgBlockType.Timed_Macs, MinimumSize);

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                // The fields are packed with no padding and read in exactly this order: a flag,
                // then four singles, for each control group. Reordering any read shifts every
                // later value.
                var MACS_Pres_Control = reader.ReadBoolean();
                var MACS_Inlet_P = reader.ReadSingle();
                var MACS_Inlet_Pref = reader.ReadSingle();
                var MACS_Inlet_Vref = reader.ReadSingle();
                var MACS_Inlet_PID_output = reader.ReadSingle();
                var MACS_InletAM_Control = reader.ReadBoolean();
                var MACS_InletAM_P = reader.ReadSingle();
                var MACS_InletAM_Pref = reader.ReadSingle();
                var MACS_InletAM_Vref = reader.ReadSingle();
                var MACS_InletAM_PID_output = reader.ReadSingle();
                var MACS_Humid_Control = reader.ReadBoolean();
                var MACS_Humid_RH = reader.ReadSingle();
                var MACS_Humid_RHref = reader.ReadSingle();
                var MACS_Humid_Vref = reader.ReadSingle();
                var MACS_Humid_PID_output = reader.ReadSingle();
                var MACS_Humid_A_Control = reader.ReadBoolean();
                var MACS_Humid_RH_A = reader.ReadSingle();
                var MACS_Humid_RHref_A = reader.ReadSingle();
                var MACS_Humid_Vref_A = reader.ReadSingle();
                var MACS_Humid_PID_output_A = reader.ReadSingle();
                // The second humidity group carries three extra singles after its PID output, so
                // it does not follow the four-single pattern.
                var MACS_Humid_Power_A = reader.ReadSingle();
                var MACS_Humid_Preheat_Temp = reader.ReadSingle();
                var MACS_Humid_Sample_Temp = reader.ReadSingle();
                var MACS_Humid_Chamber_Temp = reader.ReadSingle();
                // The error code is the final field; nothing after it is read.
                var MACS_ErrorCode = reader.ReadInt32();

                // Arguments are passed positionally, so this order must match the constructor's
                // parameter order.
                return new TimedMacsData(
                    MACS_Pres_Control,
                    MACS_Inlet_P,
                    MACS_Inlet_Pref,
                    MACS_Inlet_Vref,
                    MACS_Inlet_PID_output,
                    MACS_InletAM_Control,
                    MACS_InletAM_P,
                    MACS_InletAM_Pref,
                    MACS_InletAM_Vref,
                    MACS_InletAM_PID_output,
                    MACS_Humid_Control,
                    MACS_Humid_RH,
                    MACS_Humid_RHref,
                    MACS_Humid_Vref,
                    MACS_Humid_PID_output,
                    MACS_Humid_A_Control,
                    MACS_Humid_RH_A,
                    MACS_Humid_RHref_A,
                    MACS_Humid_Vref_A,
                    MACS_Humid_PID_output_A,
                    MACS_Humid_Power_A,
                    MACS_Humid_Preheat_Temp,
                    MACS_Humid_Sample_Temp,
                    MACS_Humid_Chamber_Temp,
                    MACS_ErrorCode);
            }
        }
    }
}
