using System;
using System.Drawing;
using System.Windows.Forms;
using CalroVex.CommonComponents.ApplicationSupport;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.InstrumentGeneralUI.Properties;
using CalroVex.Utils;

namespace CalroVex.InstrumentGeneralUI
{
  /// <summary>
  /// A custom list panel listing the available calibration tests.
  /// </summary>
  public class CalibrationsListPanel : Panel
  {
    /// <summary>
    /// Set only for owner-draw instruments. The first ActiveDocumentChanged after construction then
    /// skips reselection and clears this flag.
    /// </summary>
    private bool duringInitialUpdate;
    private ListView listView;
    private ColumnHeader columnHeader1;
    private ImageList imageList1;
    private Label offlineLabel;
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Initializes a new instance of the <see cref="CalroVex.InstrumentGeneralUI.CalibrationsListPanel"/> class.
    /// </summary>
    /// <param name="documentManager">The document manager.</param>
    public CalibrationsListPanel(ICalibrationDocuments documentManager)
    {
      CommonComponents.General.CheckParameter.ForNull(documentManager, null);
      DocumentManager = documentManager;
      documentManager.CalibrationStateChanged += DocumentManagerCalibrationStateChanged;
      ApplicationHelper.DocViewApp.ActiveDocumentChanged += CalibrationsListPanelActiveDocumentChanged;
      InitializeComponent();

      SuspendLayout();

      // Update the list from the current list of calibrations.
      if (documentManager.Instrument.IsOnline)
      {
        for (int i = 0; i < DocumentManager.Count; i++)
        {
          ICalibrationDocumentSettings doc = DocumentManager[i];

          // Set the text and tag of the list item.
          var listItem = new ListViewItem(doc.Title, imageList1.Images.Count);
          // Stores doc.Type, which the handlers unbox as int, so it must be a boxed int or the
          // casts throw.
          listItem.Tag = doc.Type;
          // Each item adds two images, idle then calibrating. Item i therefore owns indexes 2*i
          // and 2*i+1; the third item gets 4 and 5. OnCalibrationStateChanged depends on this
          // pairing.
          imageList1.Images.Add(doc.Image);
          imageList1.Images.Add(CalibrationBaseDoc.MakeFullImage(doc.Image, true));
          listItem.ToolTipText = doc.Description;
          listView.Items.Add(listItem);
        }
      }
      // When offline the list stays empty and hidden, and only the offline label shows.
      listView.Visible = documentManager.Instrument.IsOnline;
      offlineLabel.Visible = !documentManager.Instrument.IsOnline;

      // Enable no-animation blue frame behavior
      if (documentManager.Instrument is IOwnerDrawInstrument)
      {
        duringInitialUpdate = true;
        // Owner-draw instruments open a test on selection instead of double-click.
        listView.MouseDoubleClick -= ListViewMouseDoubleClick;
        // Subscribed before item 0 is selected, so that selection already calls ShowDocument for
        // the first test.
        listView.SelectedIndexChanged += ListViewSelectedIndexChanged;
        if (listView.Items.Count > 0)
        {
          listView.Items[0].Selected = true;
        }
      }
      ResumeLayout(false);
    }

    private void CalibrationsListPanelActiveDocumentChanged(object sender, DocumentEventArgs e)
    {
      // Casts without checking, so an active document that is not IAppDocEx throws here.
      if (!duringInitialUpdate && e.Document != null && ((IAppDocEx) e.Document).Type == AppDocType.Calibration)
      {
        // We test here using the document's file name as the name is not set from inside the calibration doc.
        foreach (ListViewItem item in listView.Items)
        {
          // Matches the item title against the document's file name. The first match wins.
          if (item.Text == ((IAppDocMain) e.Document).FileName)
          {
            // show the document going from hidden to visible for the "no animation blue frame".
            item.Selected = true;
            break;
          }
        }
      }
      // Cleared on every event, including ignored ones, so only the first event after construction
      // is suppressed.
      duringInitialUpdate = false;
    }

    /// <summary>
    /// Gets or sets the document manager.
    /// </summary>
    /// <value>The document manager.</value>
    private ICalibrationDocuments DocumentManager
    {
      get;
      set;
    }

    /// <summary>
    /// Handles the SizeChanged event of the listView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ListViewSizeChanged(object sender, EventArgs e)
    {
      // Keeps the single header-less column 2 pixels narrower than the list as it resizes.
      columnHeader1.Width = listView.Width - 2;
    }

    /// <summary>
    /// Handles the MouseDoubleClick event of the listView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.Windows.Forms.MouseEventArgs"/> instance containing the event data.</param>
    private void ListViewMouseDoubleClick(object sender, MouseEventArgs e)
    {
      // Display document corresponding to the empty test.
      if (listView.SelectedItems.Count > 0 && listView.SelectedItems[0] != null)
      {
        DocumentManager.ShowDocument((int) listView.SelectedItems[0].Tag);
      }
    }

    /// <summary>
    /// Handles the SelectedIndexChanged event of the listView control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
    private void ListViewSelectedIndexChanged(object sender, EventArgs e)
    {
      // Display document corresponding to the empty test.
      if (listView.SelectedItems.Count > 0 && listView.SelectedItems[0] != null)
      {
        DocumentManager.ShowDocument((int) listView.SelectedItems[0].Tag);
      }
    }

    #region Calibration State Management

    /// <summary>
    /// Parameterless delegate so the update can be queued with an empty argument array.
    /// </summary>
    private delegate void CalibrationStateChangedDelegate();

    /// <summary>
    /// Handles the calibration state changed.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral.CalibrationDocumentStateChangedEventArgs"/> instance containing the event data.</param>
    private void DocumentManagerCalibrationStateChanged(object sender, CalibrationDocumentStateChangedEventArgs e)
    {
      // The event may arrive off the UI thread. BeginInvoke queues the update without blocking the
      // thread that raised the event.
      if (MainApp.App.InvokeRequiredForUI)
      {
        var invokeMethod = new CalibrationStateChangedDelegate(OnCalibrationStateChanged);
        MainApp.App.BeginInvokeForUI(invokeMethod, new object[0]);
      }
      else
      {
        OnCalibrationStateChanged();
      }
    }

    /// <summary>
    /// Called when calibration state changed.
    /// </summary>
    private void OnCalibrationStateChanged()
    {
      int index = 0;
      foreach (ListViewItem item in listView.Items)
      {
        bool isCalibrating = DocumentManager.IsDocumentCalibrating((int) item.Tag);
        // Assumes items are still in insertion order, as the image pairs were added in that order.
        int itemImageIndex = index * 2;
        if (isCalibrating)
        {
          itemImageIndex += 1;
        }

        item.ImageIndex = itemImageIndex;
        index++;
      }
    }

    /// <summary>
    /// Unsubscribes from the document manager so it no longer calls back into a disposed panel.
    /// </summary>
    private void DisposeMain(bool disposing)
    {
      if (disposing && DocumentManager != null)
      {
        DocumentManager.CalibrationStateChanged -= DocumentManagerCalibrationStateChanged;
      }
      if (disposing && ApplicationHelper.DocViewApp != null)
      {
        ApplicationHelper.DocViewApp.ActiveDocumentChanged -= CalibrationsListPanelActiveDocumentChanged;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      // Runs after the components are disposed and before the base class dispose.
      DisposeMain(disposing);

      base.Dispose(disposing);
    }

    #endregion Calibration State Management

    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      var resources = new System.ComponentModel.ComponentResourceManager(typeof(CalibrationsListPanel));
      listView = new ListView();
      columnHeader1 = new ColumnHeader();
      imageList1 = new ImageList(components);
      offlineLabel = new Label();
      SuspendLayout();
      // 
      // listView
      // 
      listView.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
      resources.ApplyResources(listView, "listView");
      listView.HeaderStyle = ColumnHeaderStyle.None;
      listView.LargeImageList = imageList1;
      listView.MultiSelect = false;
      listView.Name = "listView";
      listView.ShowItemToolTips = true;
      listView.SmallImageList = imageList1;
      listView.UseCompatibleStateImageBehavior = false;
      listView.View = View.Details;
      listView.SizeChanged += ListViewSizeChanged;
      listView.MouseDoubleClick += ListViewMouseDoubleClick;
      // 
      // columnHeader1
      // 
      resources.ApplyResources(columnHeader1, "columnHeader1");
      // 
      // imageList1
      // 
      imageList1.ColorDepth = ColorDepth.Depth8Bit;
      resources.ApplyResources(imageList1, "imageList1");
      imageList1.TransparentColor = Color.Transparent;
      // 
      // offlineLabel
      // 
      resources.ApplyResources(offlineLabel, "offlineLabel");
      offlineLabel.Name = "offlineLabel";
      // 
      // CalibrationsListPanel
      // 
      BackColor = SystemColors.Window;
      Controls.Add(offlineLabel);
      Controls.Add(listView);
      Name = "CalibrationsListPanel";
      resources.ApplyResources(this, "$this");
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
