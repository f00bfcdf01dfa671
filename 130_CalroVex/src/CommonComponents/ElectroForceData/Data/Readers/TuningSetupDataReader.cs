using System.IO;
using CalroVex.CommonComponents.ElectroForceData.Blocks;
using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.CommonComponents.ElectroForceData.Data.Readers
{
    /// <summary>
    /// Reads the tuning setup data structure.
    /// </summary>
    public static class TuningSetupDataReader
    {
        /// <summary>
        /// The fixed prefix is three Int32 values (12 bytes) and three doubles (24 bytes), giving
        /// 36. The tail after it depends on the setup type.
        /// </summary>
        public const uint MinimumSize = 36;

        /// <summary>
        /// Reads the specified block.
        /// </summary>
        /// <param name="block">The block.</param>
        /// <returns>The tuning setup data read from the block.</returns>
        public static TuningSetupData Read(EsgDataBlock block)
        {
            Rheology.EvmeLio.ElectroForceData.Data.Readers.DataReadHelper.ValidateBlock(block, EsgBlockType.TuningSetupData, MinimumSize);

            using (var stream = new MemoryStream(block.Data))
            using (var reader = new BinaryReader(stream))
            {
                var forwardFrequency = reader.ReadInt32();
                var coastFrequency = reader.ReadInt32();
                var tuningSetupType = reader.ReadInt32();
                var coastTime = reader.ReadDouble();
                var glideTime = reader.ReadDouble();
                var trackTime = reader.ReadDouble();

                // Types 0 and 1 are both auto and share the same 24-byte tail. Type 2 is manual
                // with a 4-byte tail. Any other value is rejected below.
                var isAuto = tuningSetupType == 0 || tuningSetupType == 1;
                var isManual = tuningSetupType == 2;

                if (isAuto)
                {
                    var autoTuningSetup = ReadAutoTuneSetup(reader);
                    return new TuningSetupData(forwardFrequency, coastFrequency, coastTime, glideTime, trackTime, autoTuningSetup);
                }

                if (isManual)
                {
                    // The prefix check did not cover this trailing int, so the remaining length is
                    // checked before it is read.
                    Rheology.EvmeLio.ElectroForceData.Data.Readers.DataReadHelper.AssertMinimumBytes(sizeof(int), "Int32", reader);
                    var manualTuning = reader.ReadInt32();
                    return new TuningSetupData(forwardFrequency, coastFrequency, coastTime, glideTime, trackTime, manualTuning);
                }

                throw new InvalidBlockException($"Invalid tuning setup type: {tuningSetupType}. Expected 0 or 1 for auto, 2 for manual.");
            }
        }

        private static AutoTuningSetup ReadAutoTuneSetup(BinaryReader reader)
        {
            // The auto tail is three doubles, so 24 bytes must remain.
            Rheology.EvmeLio.ElectroForceData.Data.Readers.DataReadHelper.AssertMinimumBytes(3 * sizeof(double), "AutoTuningSetup", reader);
            var setAndHold = reader.ReadDouble();
            var progressionRate = reader.ReadDouble();
            var progressionDamping = reader.ReadDouble();
            return new AutoTuningSetup(setAndHold, progressionRate, progressionDamping);
        }
    }
}
