using CalroVex.Rheology.EvmeLio.ElectroForceData.Data;

namespace CalroVex.Rheology.EvmeLio.InstrumentLS1UI.ViewModel
{
    /// <summary>
    /// Block the factory.
    /// </summary>
    public static class BlockWaveformFactory
    {
        // creates and initializes instance of LevelCrossingChannelSetup
        public static LevelCrossingChannelSetup CreateLevelCrossingChannelSetup()
        {
            // The count of 2 matches the length of both arrays that follow.
            return new LevelCrossingChannelSetup(2, new int[2] { 1, 2 },
              new double[2] {1, 2});
        }
        // creates and initializes instance of PeakValleyBlockSetup
        public static PeakValleyBlockSetup CreatePeakValleySetup()
        {
            // 9999 is shared as the default upper value by several setups. Keep the copies
            // consistent when changing it.
            int max = 9999;

            return new PeakValleyBlockSetup(1000, max, 0, 1, 0.1);
        }
        // creates and initializes instance of TimeDataBlockSetup
        public static TimeDataBlockSetup CreateTimeDataSetup()
        {
            int max = 9999;

            return new TimeDataBlockSetup(max, max, max, 0.1);
        }
        // creates and initializes instance of BlockSetup
        public static BlockSetup CreateBlockSetup(BlockWaveType waveType, int index)
        {
            int max = 9999;

            // Ramp type is passed as the integer value of BlockWaveRampType.Linear, not the enum
            // itself.
            return new BlockSetup(waveType, (int)BlockWaveRampType.Linear, index, 
                new BlockWaveformSetup(1, 2, max, 1000));
        }
        // creates and initializes instance of CycleIndirectSetup
        public static CycleIndirectSetup CreateCyclicalIndirectSetup()
        {
            int max = 9999;

            return new CycleIndirectSetup(1, 2, 0, 0, 1000, max, 1);
        }
        // creates and initializes instance of DOutSetup
        public static DOutSetup CreateDOutSetup()
        {
            // The enum is passed as its integer value, so the constructor depends on
            // DigitalOutputType's numbering.
            return new DOutSetup(1, (int)DigitalOutputType.FalseByte);
        }
        // creates and initializes instance of DwellSetup
        public static DwellSetup CreateDwellSetup()
        {
            return new DwellSetup(1);
        }
        // creates and initializes instance of HaversineSetup
        public static HaversineSetup CreateHaversineSetup()
        {
            return new HaversineSetup(1, 1000);
        }
        // creates and initializes instance of RampSetup
        public static RampSetup CreateRampSetup()
        {
            return new RampSetup(1, 1);
        }
        // creates and initializes instance of RampToLevelSetup
        public static RampToLevelSetup CreateRampToLevelSetup()
        {
            // RampToLevelType.Compliance is passed as an int, as for the other enum-typed setup
            // arguments.
            return new RampToLevelSetup(1, 1, (int)RampToLevelType.Compliance);
        }
        // creates and initializes instance of RepeatSetup
        public static RepeatSetup CreateRepeatSetup()
        {
            return new RepeatSetup(1, 1);
        }
        // creates and initializes instance of SyncSetup
        public static SyncSetup CreateSyncSetup()
        {
            return new SyncSetup(1);
        }
    }
}
