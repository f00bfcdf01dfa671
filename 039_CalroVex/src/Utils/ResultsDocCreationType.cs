namespace CalroVex.Utils
{
  /// <summary>
  /// CreateViews, Add, and Display combine; for example, CreateViewsAddDisplay does all three.
  /// </summary>
  public enum ResultsDocCreationType
  {
    NoAction = 0,
    Add = 1,
    AddDisplay = 2,
    CreateViews = 3,
    CreateViewsAdd = 4,
    CreateViewsAddDisplay = 5,
    BatchingExperiment = 6,
    ContinuousExperiment = 7,
    Report = 8,
    External = 9,
    Internal = 10,
    Default = NoAction,
    Blank = NoAction,
    Load = NoAction,
    FromFile = NoAction,
    FromTemplate = NoAction,
    FromAppDocs = NoAction,
    ExportReport = NoAction,
    Manual = Internal,
    New = Internal,
    NewOverlay = Internal,
    User = Internal,
  }
}
