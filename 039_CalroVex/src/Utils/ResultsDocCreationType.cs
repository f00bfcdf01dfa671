/*
 * Declares six distinct document creation modes with explicit values from 0 to 5.
 */
namespace CalroVex.Utils
{
  public enum ResultsDocCreationType
  {
    NoAction = 0,
    Add = 1,
    AddDisplay = 2,
    CreateViews = 3,
    CreateViewsAdd = 4,
    CreateViewsAddDisplay = 5,
    /// <summary>
    /// Every member from here is an alias: Report, New and User all equal 5, Blank equals Add (1)
    /// and Load equals NoAction (0), so a switch cannot tell aliases apart.
    /// </summary>
    BatchingExperiment = CreateViews,
    ContinuousExperiment = CreateViewsAdd,
    Report = CreateViewsAddDisplay,
    External = Add,
    Internal = AddDisplay,
    Default = NoAction,
    Blank = Add,
    Load = NoAction,
    FromFile = CreateViewsAddDisplay,
    FromTemplate = CreateViewsAddDisplay,
    FromAppDocs = CreateViewsAddDisplay,
    ExportReport = CreateViewsAddDisplay,
    Manual = CreateViewsAddDisplay,
    New = CreateViewsAddDisplay,
    NewOverlay = CreateViewsAddDisplay,
    User = CreateViewsAddDisplay,
  }
}
