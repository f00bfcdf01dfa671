  /*
   * Defines the result states and source kinds for the creep pre-test, and an interface to save
   * it, send it to an instrument and report whether it is valid.
   */
  namespace CalroVex.CommonComponents.InstrumentAresG3
  {
    public enum CreepPreTestState
    {
      ErrorUnknown = 0,
      ErrorInit,
      ErrorRange,
      ErrorSend,
      ErrorFileSave,
      ErrorFileLoad,
      ErrorData,
      ErrorVersion,
      /// <summary>
      /// OkCalc and OkSend are the only non-error states.
      /// </summary>
      OkCalc,
      OkSend,
      ErrorConfig,
      ErrorInstrType
    };

    public enum CreepSourceMode
    {
      Unknown,
      TriosFile,
      CreepFile
    }

    public interface ICreepPreTest
    {
      string SourceFileName { get; set; }
      bool Save(string fileName);
      bool Send(AresG3Instrument intr);
      bool IsValid { get; }
      CreepPreTestState State { get; set; }

    }

}
