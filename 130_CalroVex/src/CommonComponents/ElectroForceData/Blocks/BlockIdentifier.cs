/*
 * Maps a raw short block id to an EsgBlockType through an explicit switch. Every listed id returns
 * the enum member with that same numeric value: for example, 33 gives Scan_Separator and 126 gives
 * DateTime. Any id without a case returns Unrecognized (-1). That includes gaps such as 16 to 19,
 * ids above 126 and negative ids, so every input yields a defined member rather than an
 * out-of-range cast.
 */
namespace CalroVex.CommonComponents.ElectroForceData.Blocks
{
    public static class BlockIdentifier
    {
        /// <summary>
        /// Holds no state, so the same id always yields the same type. Status (127), EndOfIdBlocks
        /// (129), ResourceChanges (130), Data_Block_Begin (-4) and Data_Block_Partial (-3) are
        /// never returned, since none of them has a case here.
        /// </summary>
        public static EsgBlockType IdentifyBlock(short id)
        {
            switch (id)
            {
                // Ids 1 to 15 form a contiguous run, and 16 to 19 fall through to the default.
                case 1:
                    return EsgBlockType.Id;
                case 2:
                    return EsgBlockType.Hdr;
                case 3:
                    return EsgBlockType.Sco_Scan_Info;
                case 4:
                    return EsgBlockType.Time_Stamp_Cycle_Counts;
                case 5:
                    return EsgBlockType.Data;
                case 6:
                    return EsgBlockType.Constant;
                case 7:
                    return EsgBlockType.Timed_Dacq;
                case 8:
                    return EsgBlockType.Timed_Scan_Info;
                case 9:
                    return EsgBlockType.PV_Dacq;
                case 10:
                    return EsgBlockType.PV_Points_Info;
                case 11:
                    return EsgBlockType.Level_Dacq;
                case 12:
                    return EsgBlockType.Level_Scan_Info;
                case 13:
                    return EsgBlockType.Time_Stamp;
                case 14:
                    return EsgBlockType.Count_Stamp;
                case 15:
                    return EsgBlockType.String;

                // Only 20 and 21 are listed here, so 22 to 24 return Unrecognized.
                case 20:
                    return EsgBlockType.TestTypeCyclic;
                case 21:
                    return EsgBlockType.TestTypeMonotonic;

                // This range is sparse: 25, 33 to 36 and 40 are listed, while 26 to 32 and 37 to
                // 39 return Unrecognized.
                case 25:
                    return EsgBlockType.FileDataSize;
                case 33:
                    return EsgBlockType.Scan_Separator;
                case 34:
                    return EsgBlockType.UserId;
                case 35:
                    return EsgBlockType.WaveformInfo;
                case 36:
                    return EsgBlockType.Tuning_Info;
                case 40:
                    return EsgBlockType.FilePath;
                // Ids 65 to 90 are contiguous, with no gaps through the specimen cases.
                case 65:
                    return EsgBlockType.Begin_Clamped_Sine;
                case 66:
                    return EsgBlockType.Clamped_Sine;
                case 67:
                    return EsgBlockType.End_Clamp;
                case 68:
                    return EsgBlockType.End_Clamped_Sine;
                case 69:
                    return EsgBlockType.Auto_Tune;
                case 70:
                    return EsgBlockType.Dma_Sine;
                case 71:
                    return EsgBlockType.Timed_Macs;
                case 72:
                    return EsgBlockType.WaveformData;
                case 73:
                    return EsgBlockType.WaveformLabel;
                case 74:
                    return EsgBlockType.TuningSetupData;
                case 75:
                    return EsgBlockType.TuningSetupLabel;
                case 76:
                    return EsgBlockType.EndCap;

                case 77:
                    return EsgBlockType.DataAcqSetup;
                case 78:
                    return EsgBlockType.DataAcqSetupLabel;
                case 79:
                    return EsgBlockType.DataAcqSetupBlockWave;

                case 80:
                    return EsgBlockType.Security;

                case 81:
                    return EsgBlockType.SpecimenLabel;
                case 82:
                    return EsgBlockType.SpecimenData;

                case 83:
                    return EsgBlockType.NoneSpecimen;
                case 84:
                    return EsgBlockType.RectangularSpecimen;
                case 85:
                    return EsgBlockType.CylindricalSpecimen;
                case 86:
                    return EsgBlockType.ThreePtBendSpecimen;
                case 87:
                    return EsgBlockType.ClampBendingDualSpecimen;
                case 88:
                    return EsgBlockType.ShearSandwichSpecimen;
                case 89:
                    return EsgBlockType.FourPtBendingSpecimen;
                case 90:
                    return EsgBlockType.SpecialGeometrySpecimen;

                // Ids 100 to 103 are listed, while 91 to 99 and 104 to 123 return Unrecognized.
                case 100:
                    return EsgBlockType.MonotonicPreloadStep;
                case 101:
                    return EsgBlockType.MonotonicTemperatureSoakStep;
                case 102:
                    return EsgBlockType.MonotonicPrecycleStep;
                case 103:
                    return EsgBlockType.MonotonicTestStep;

                // 124 and 126 are listed singly, so 125 returns Unrecognized.
                case 124:
                    return EsgBlockType.Text;

                case 126:
                    return EsgBlockType.DateTime;

                // Unrecognized is -1, which lies outside every listed id, so callers can test for
                // it instead of catching an exception.
                default:
                    return EsgBlockType.Unrecognized;
            }
        }
    }
}
