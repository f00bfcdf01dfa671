namespace CalroVex.Utils
{
  /// <summary>
  /// Instrument control exposed to scripts for building and running experiments.
  /// </summary>
  public interface IScriptableInstrument
  {
    //method to enter a brand new experiment into the environment
    void NewExperiment();

    // method to force load of a procedure
    bool LoadProcedureFile(string procedureFileName);

    /// <summary>
    /// Runs a script and then pauses
    /// </summary>
    bool RunAndPauseAtEnd();

    /// <summary>
    /// Insert a step into the runtab at the end of an experiment being run
    /// </summary>
    /// <param name="stepName">The name of the step</param>
    /// <param name="parameters">The parameters of the step</param>
    void InsertStep(string stepName, object parameters);

    /// <summary>
    /// ContinueFromPause is meaningful only while Paused is true.
    /// </summary>
    bool Paused { get; }
    /// <summary>
    /// Restart an experiment after a pause step
    /// </summary>
    void ContinueFromPause();

    /// <summary>
    /// Sets all sample fields together in one call.
    /// </summary>
    void SetSampleInformation(string name, string operatorsName, string notes, string project);

    /// <summary>
    /// Set sample Pan information
    /// </summary>
    void SetSamplePanInformation(int sample_number, double sample_size, double sample_mass, int ref_number, double ref_mass);
  }
}
