/*
 * Puts a reload button on the geometry node of a dialog tree and removes it again on Dispose. Its
 * handler logs the reload to the results log and then asks the document's results to reload the
 * geometry. DuringReload is true for the length of that reload.
 */
using System;

using CalroVex.Misc.CustomControls.XAMLDialogTreeControl;
using CalroVex.Utils;
using CalroVex.CommonComponents.ResultsHandler.ResultsLog;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;

using Trios.Properties;

namespace Trios.DocTabs
{
  internal class ExperimentTabGeometry : IDisposable
  {
    /// <summary>
    /// Sets the length of the image, handler and tooltip arrays, which must all match.
    /// </summary>
    private const int NumberOfGeometryButtons = 1;
    private bool _geometryButtonsAdded;

    public bool DuringReload { get; set; }
    public CDialogNode GeometryNode { get; set; }
    public ResultsDoc ResultsDoc { get; set; }
    public IDialogTreeControl DialogTreeControl { get; set; }
    public DocTabBase DocTab { get; set; }
    public IExperimentTab ExperimentTab { get; set; }
    public IGeometry Geometry { get; set; }
    public bool UsesClamps { get; set; }

    public void AddGeometryBarButtons(ExperimentTabEnableHelper tabHelper)
    {
      // The button is added at most once, and only after the document has completed a run.
      if (!_geometryButtonsAdded && tabHelper.IsDocumentRun)
      {
        Uri[] imageUris = new Uri[NumberOfGeometryButtons] {new Uri("pack://application:,,,/" + CalroVex.Misc.CustomControls.XAMLDialogTreeControl.Constants.ThisAssemblyName + ";component/Resources/refresh.png")};
        System.Windows.RoutedEventHandler[] handlers = new System.Windows.RoutedEventHandler[NumberOfGeometryButtons] {ButtonReloadGeometryClick};
        // The tooltip wording depends on whether the geometry uses clamps.
        string[] toolTips = new string[NumberOfGeometryButtons] {UsesClamps ? Resources.ClampBarReload : Resources.GeometryBarReload};

        DialogTreeControl.SetParentNodeMisc(GeometryNode, new string[0], imageUris, handlers, toolTips);
        _geometryButtonsAdded = true;
      }
    }

    /// <summary>
    /// Removes the button only if it was added. It passes a fresh delegate to the same method,
    /// which is equal to the one registered.
    /// </summary>
    public void Dispose()
    {
      if (GeometryNode != null)
      {
        if (_geometryButtonsAdded)
        {
          System.Windows.RoutedEventHandler[] handlers = new System.Windows.RoutedEventHandler[NumberOfGeometryButtons] { ButtonReloadGeometryClick };
          DialogTreeControl.DisposeParentNodeMisc(GeometryNode, handlers);
        }
      }
    }

    private void ButtonReloadGeometryClick(object sender, System.Windows.RoutedEventArgs e)
    {
      if (ResultsDoc != null && ResultsDoc.Results != null)
      {
        try
        {
          // The flag is cleared in finally, so it does not stay set if logging or the reload
          // throws.
          DuringReload = true;
          // The log record is written before the reload starts, so it is present even if the
          // reload fails.
          ResultsLogHelper.AddResultsLogRecord(ResultsDoc, ResultsLogItemType.GUI, ResultsLogMessageType.UIMessage_GeometryReloaded, UsesClamps ? Resources.ResultsLogClampReloaded : Resources.ResultsLogGeometryReloaded);
          ResultsDoc.Results.ReloadGeometry();
        }
        finally
        {
          DuringReload = false;
        }
      }
    }
  }
}
