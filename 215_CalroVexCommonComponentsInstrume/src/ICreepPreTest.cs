namespace CalroVex.CommonComponents.InstrumentAresG2
{
    /// <summary>
    /// CreepPreTest:  Ares creep test setup tool
    /// 
    /// File            : ICreepPreTest.cs
    /// 
    /// Created         : 2010 07
    /// </summary>

    public interface ICreepPreTest
    {

        // setter must ensure file opens and type extraction is creep

        string SourceFileName { get; set; }

        // write m_file contents to output file

        bool Save( string fileName );

        // download to instrument

        bool Send( AresG2Instrument intr );

        // data ready in-memory, send to instr

        bool IsValid { get; }

        // set to reset some ui *_Done flag

        CreepPreTestState State { get; set; }

    }


}
