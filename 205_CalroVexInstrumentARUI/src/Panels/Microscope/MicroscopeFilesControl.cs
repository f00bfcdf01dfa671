/*
 * Lists microscope image and video files, shows the selected one through the playback control, and
 * enables file actions (save, load, delete, close, show metadata, extract video) according to
 * selection, instrument and capture state. On Load, when an Instrument is set, it subscribes to
 * instrument run-state and microscope status events, then builds an ImageFilesDisplay around the
 * list view and the instrument's image file manager. Selection changes flow through
 * ChangeSelectedImage to ShowSelectedImage, which either renders a bitmap or starts the player. A
 * shared flag suppresses selection handling while files are removed and during disposal, and
 * file-list changes are re-raised to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using CalroVex.CommonComponents.InstrumentAR;
using CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope;
using CalroVex.CommonComponents.InstrumentAR.Interfaces;
using CalroVex.CommonComponents.ResultsHandler.InstrumentGeneral;
using CalroVex.Rheology.AR.InstrumentARUI.Properties;
using CalroVex.Utils;
using static CalroVex.Utils.MainApp;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.CommonComponents.ResultsHandler;
using ImageHelper = CalroVex.CommonComponents.InstrumentAR.Accessories.Microscope.ImageHelper;
using ColorPaletteType = CalroVex.InstrumentARUI.Panels.Microscope.FalseColorPalette.PaletteType;

namespace CalroVex.InstrumentARUI.Panels.Microscope
{
  public class MicroscopeFilesControl : UserControl
  {
    #region Private Delegates

    /// <summary>
    /// Lets parameterless UI updates be queued onto the UI thread through App.BeginInvokeForUI.
    /// </summary>
    private delegate void NoParametersDelegate();

    #endregion Private Delegates

    #region Designer Fields

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button buttonSaveTemporaryFile;
    private System.Windows.Forms.FlowLayoutPanel panelTemporaryFiles;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.FlowLayoutPanel panelFiles;
    private System.Windows.Forms.FlowLayoutPanel imageSettingsPanel;
    private System.Windows.Forms.FlowLayoutPanel panelFilesButtons;
    private System.Windows.Forms.Button buttonDeleteFile;
    private System.Windows.Forms.ImageList imageList1;
    private System.Windows.Forms.TableLayoutPanel imagesPanel;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripFiles;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemDelete;
    private System.Windows.Forms.Button buttonCloseFile;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemClose;
    private System.Windows.Forms.Button buttonShowMetadata;
    private ImageFilesListView listViewFiles;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemExtractVideo;
    private System.Windows.Forms.Button buttonExtractVideo;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemShowMetadata;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemSave;
    private System.Windows.Forms.Button buttonLoad;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemLoad;

    #endregion Designer Fields

    #region Public Constructors

    public MicroscopeFilesControl()
    {
      InitializeComponent();
    }

    #endregion Public Constructors

    #region Public Events

    /// <summary>
    /// Raised by ShowSelectedImage only after the file has been shown and its objective calibration
    /// copied into the image control; UpdateSelectedImage does not raise it.
    /// </summary>
    public event EventHandler SelectedImageChanged;

    /// <summary>
    /// Re-raises the file manager's FileListChanged with the same arguments, but with this control
    /// as sender.
    /// </summary>
    public event EventHandler<ImageFileListChangedEventArgs> FileListChanged;

    #endregion Public Events

    #region Internal Properties

    /// <summary>
    /// Used without null checks when an image is shown or files are removed, so it must be set
    /// before any selection reaches those paths.
    /// </summary>
    internal MicroscopePlaybackControl MicroscopePlaybackControl { get; set; }

    internal MicroscopeImageUiSupport ImageSettingsSupport { get; set; }

    internal bool ShowingLiveImage { get; set; }

    #endregion Internal Properties

    #region Public Properties

    [Browsable(false)]
    public IMicroscopeAccessory Microscope { get; set; }

    [Browsable(false)]
    public IInstrumentAr Instrument { get; set; }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Returns null when nothing is selected.
    /// </summary>
    public ImageFileInformation GetFirstSelectedFile()
    {
      List<ImageFileInformation> selectedItems = GetSelectedFiles();
      return selectedItems.Count > 0 ? selectedItems[0] : null;
    }

    public List<ImageFileInformation> GetSelectedFiles()
    {
      // Before Load, or when no Instrument was set, the display does not exist and an empty list
      // is returned, so callers see no selection.
      return ImageFilesDisplay != null ? ImageFilesDisplay.GetSelectedFiles() : new List<ImageFileInformation>();
    }

    /// <summary>
    /// Zoom is ended and button states are refreshed first; the image itself is only replaced when
    /// no video is being captured and no test is running.
    /// </summary>
    public void ChangeSelectedImage()
    {
      EndZoom();
      EnableControls();
      if (!CapturingVideo && !IsTestRunning)
      {
        ShowSelectedImage();
      }
    }

    public void SelectDocument(IAppDoc document)
    {
      if (document != null)
      {
        // If no file is associated with the document's file name, the current selection is left
        // unchanged.
        ImageFileInformation info = ImageFilesDisplay.FileManager.FindAssociated(document.FileName);
        if (info != null)
        {
          ImageFilesDisplay.Select(info);
        }
      }
    }

    public bool IsMicroscopeVideoDocument(IAppDoc document)
    {
      // Returns false before the display has been created on Load.
      if (ImageFilesDisplay != null && ImageFilesDisplay.FileManager != null)
      {
        return ImageFilesDisplay.FileManager.IsMicroscopeVideoDocument(document);
      }
      return false;
    }

    /// <summary>
    /// Refreshes the display of the selected image file.
    /// </summary>
    public bool UpdateSelectedImage()
    {
      // Unlike ShowSelectedImage, this does not call EnsureLoaded or start the player; for a video
      // it only reapplies the current palette to an existing player. It returns true whenever the
      // selected file exists on disk, even when no player is open.
      bool imageSelected = false;
      ImageFileInformation selectedItem = GetFirstSelectedFile();
      if (selectedItem != null)
      {
        // If the selected file no longer exists, then do not update.
        if (File.Exists(selectedItem.FileName))
        {
          if (selectedItem.IsBitmap)
          {
            ShowSelectedBitmap(selectedItem);
          }
          else
          {
            // For unloaded movie files, the player is null.
            if (MicroscopePlaybackControl.Player != null)
            {
              MicroscopePlaybackControl.Player.ColorPalette = ImageSettingsSupport.ColorPalette;
            }
          }
          imageSelected = true;
        }
      }
      return imageSelected;
    }

    #endregion Public Methods

    #region Private Properties

    private ImageFilesDisplay ImageFilesDisplay { get; set; }

    /// <summary>
    /// Null when the instrument does not implement IArImageProvider.
    /// </summary>
    private IImageFileManager ImageFileManager
    {
      get
      {
        IArImageProvider provider = Instrument as IArImageProvider;
        return provider != null ? provider.ImageFileManager : null;
      }
    }

    private bool IsOnline
    {
      get { return Instrument != null && Instrument.IsOnline; }
    }

    private bool CapturingVideo
    {
      get { return Microscope != null && Microscope.CapturingVideo; }
    }

    /// <summary>
    /// Falls back to Standard when no microscope is set, which hides the save button in
    /// EnableControls.
    /// </summary>
    private MicroscopeConfigurationType ConfigurationType
    {
      get
      {
        MicroscopeConfigurationType configurationType = MicroscopeConfigurationType.Standard;
        if (Microscope != null)
        {
          configurationType = Microscope.ConfigurationType;
        }
        return configurationType;
      }
    }

    /// <summary>
    /// Set during RemoveSelectedFiles and, for good, in DisposeMain; while true, list selection
    /// changes do not reload the image.
    /// </summary>
    private bool IgnoreFileSelectionChanged { get; set; }

    private bool IsTestRunning
    {
      get { return Instrument != null && Instrument.IsRunning; }
    }

    #endregion Private Properties

    #region Private Methods

    /// <summary>
    /// Nothing is wired when Instrument is null, leaving ImageFilesDisplay null. EnableControls
    /// runs last, after the display exists.
    /// </summary>
    private void MicroscopeFilesControl_Load(object sender, EventArgs e)
    {
      if (Instrument != null)
      {
        ConnectEvents();
        ImageFilesDisplay = new ImageFilesDisplay(ImageFileManager, this.listViewFiles, this);
        ImageFilesDisplay.SelectedIndexChanged += ImageFilesDisplay_SelectedIndexChanged;
        ImageFilesDisplay.FileManager.FileListChanged += ImageFileManager_FileListChanged;
        EnableControls();
      }
    }

    /// <summary>
    /// Run-state events may arrive off the UI thread; BeginInvokeForUI queues EnableControls there
    /// without waiting for it.
    /// </summary>
    private void InstrumentRunStateChanged(object sender, RunStateEventArgs e)
    {
      if (App.InvokeRequiredForUI)
      {
        App.BeginInvokeForUI(new NoParametersDelegate(EnableControls));
      }
      else
      {
        EnableControls();
      }
    }

    private void Microscope_StatusChanged(object sender, EventArgs e)
    {
      if (App.InvokeRequiredForUI)
      {
        App.BeginInvokeForUI(new NoParametersDelegate(MicroscopeStatusChanged));
      }
      else
      {
        MicroscopeStatusChanged();
      }
    }

    private void MicroscopeStatusChanged()
    {
      EnableControls();
    }

    /// <summary>
    /// Operations are allowed only when an instrument is set and neither busy nor running. Because
    /// of the short-circuit &amp;&amp;, the Can... checks that use ImageFilesDisplay run only when
    /// that holds. Example: online, non-Standard configuration, idle instrument, a savable file
    /// selected and no capture gives a visible, enabled save button.
    /// </summary>
    private void EnableControls()
    {
      bool allowsOperations = false;
      if (Instrument != null)
      {
        allowsOperations = !Instrument.IsBusy && !Instrument.IsRunning;
      }
      List<ImageFileInformation> selectedItems = GetSelectedFiles();

      // Visibility and enabling are separate: the button appears only online with a non-Standard
      // configuration, but is enabled only by idle state and the selection.
      buttonSaveTemporaryFile.Visible = IsOnline && ConfigurationType != MicroscopeConfigurationType.Standard;
      buttonSaveTemporaryFile.Enabled = allowsOperations && CanSaveFile(selectedItems);
      buttonDeleteFile.Enabled = allowsOperations && CanDeleteFile(selectedItems);
      buttonCloseFile.Enabled = allowsOperations && CanCloseFile(selectedItems);
      buttonShowMetadata.Enabled = allowsOperations && CanShowMetadata(selectedItems);
      buttonExtractVideo.Enabled = allowsOperations && CanExtractVideoAndMetadata(selectedItems);
      buttonLoad.Enabled = allowsOperations && !CapturingVideo;
    }

    /// <summary>
    /// The flag is set first so selection events raised during teardown are ignored. Unsubscribing
    /// from the display and manager stops them from calling back into a disposed control; event
    /// disconnection is skipped in design mode.
    /// </summary>
    private void DisposeMain()
    {
      IgnoreFileSelectionChanged = true;
      if (!this.DesignMode)
      {
        DisconnectMicroscopeEvents();
        DisconnectInstrumentEvents();
      }
      if (ImageFilesDisplay != null)
      {
        ImageFilesDisplay.SelectedIndexChanged -= ImageFilesDisplay_SelectedIndexChanged;
        if (ImageFilesDisplay.FileManager != null)
        {
          ImageFilesDisplay.FileManager.FileListChanged -= ImageFileManager_FileListChanged;
        }
      }
    }

    private void buttonSaveTemporaryFile_Click(object sender, EventArgs e)
    {
      SaveSelectedTemporaryFile();
    }

    private void toolStripMenuItemSave_Click(object sender, EventArgs e)
    {
      SaveSelectedTemporaryFile();
    }

    /// <summary>
    /// Button states are refreshed only when the display reports a successful save.
    /// </summary>
    private void SaveSelectedTemporaryFile()
    {
      if (ImageFilesDisplay.SaveSelectedTemporaryFile(MicroscopePlaybackControl))
      {
        EnableControls();
      }
    }

    private void buttonLoad_Click(object sender, EventArgs e)
    {
      ImageFilesDisplay.LoadImageFiles();
    }

    private void toolStripMenuItemLoad_Click(object sender, EventArgs e)
    {
      ImageFilesDisplay.LoadImageFiles();
    }

    private void buttonDeleteFile_Click(object sender, EventArgs e)
    {
      RemoveSelectedFiles();
    }

    private void buttonCloseFile_Click(object sender, EventArgs e)
    {
      RemoveSelectedFiles();
    }

    private void toolStripMenuItemDelete_Click(object sender, EventArgs e)
    {
      RemoveSelectedFiles();
    }

    private void toolStripMenuItemClose_Click(object sender, EventArgs e)
    {
      RemoveSelectedFiles();
    }

    private void RemoveSelectedFiles()
    {
      // Close the Player explicitly before attempt to delete, since if somehow recording is still going on
      // then the file can not be deleted 
      bool ignoreFileSelectionChangedTemp = IgnoreFileSelectionChanged;
      bool filesRemoved;
      try
      {
        // Suppresses ImageFilesDisplay_SelectedIndexChanged while items are removed, so
        // intermediate selection changes do not trigger ChangeSelectedImage; the previous flag
        // value is restored in the finally block, keeping any outer suppression.
        IgnoreFileSelectionChanged = true;
        MicroscopePlaybackControl.ClosePlayer();
        filesRemoved = ImageFilesDisplay.RemoveSelectedFiles(MicroscopePlaybackControl);
      }
      finally
      {
        IgnoreFileSelectionChanged = ignoreFileSelectionChangedTemp;
      }
      // Update selection only when files were actually removed and no exceptions were thrown
      if (filesRemoved)
      {
        ChangeSelectedImage();
      }
    }

    private void buttonShowMetadata_Click(object sender, EventArgs e)
    {
      ShowMetadata();
    }

    private void toolStripMenuItemShowMetadata_Click(object sender, EventArgs e)
    {
      ShowMetadata();
    }

    private void ShowMetadata()
    {
      ImageFilesDisplay.ShowMetadata();
    }

    private void buttonExtractVideo_Click(object sender, EventArgs e)
    {
      ExtractVideo();
    }

    private void toolStripMenuItemExtractVideo_Click(object sender, EventArgs e)
    {
      ExtractVideo();
    }

    private void ExtractVideo()
    {
      ImageFilesDisplay.ExtractVideoAndMetadata();
    }

    /// <summary>
    /// Recomputed each time the menu opens so the items match the current selection and instrument
    /// state, using the same rules as EnableControls.
    /// </summary>
    private void contextMenuStripFiles_Opening(object sender, CancelEventArgs e)
    {
      bool allowsOperations = false;
      if (Instrument != null)
      {
        allowsOperations = !Instrument.IsBusy && !Instrument.IsRunning;
      }
      List<ImageFileInformation> selectedItems = GetSelectedFiles();

      toolStripMenuItemSave.Enabled = allowsOperations && CanSaveFile(selectedItems);
      toolStripMenuItemDelete.Enabled = allowsOperations && CanDeleteFile(selectedItems);
      toolStripMenuItemClose.Enabled = allowsOperations && CanCloseFile(selectedItems);
      // Like the button, this item depends on the selection and on the instrument being idle.
      toolStripMenuItemShowMetadata.Enabled = allowsOperations && CanShowMetadata(selectedItems);
      toolStripMenuItemExtractVideo.Enabled = allowsOperations && CanExtractVideoAndMetadata(selectedItems);
      toolStripMenuItemLoad.Enabled = allowsOperations && !CapturingVideo;
    }

    /// <summary>
    /// Saving, deleting, closing and extracting are all blocked while video is being captured, in
    /// addition to the display's own selection checks.
    /// </summary>
    private bool CanSaveFile(List<ImageFileInformation> selectedItems)
    {
      return !CapturingVideo && ImageFilesDisplay.CanSaveFile(selectedItems);
    }

    private bool CanDeleteFile(List<ImageFileInformation> selectedItems)
    {
      return !CapturingVideo && ImageFilesDisplay.CanDeleteFile(selectedItems);
    }

    private bool CanCloseFile(List<ImageFileInformation> selectedItems)
    {
      return !CapturingVideo && ImageFilesDisplay.CanCloseFile(selectedItems);
    }

    /// <summary>
    /// Unlike the other checks, capture state is not consulted, so metadata can be shown during a
    /// capture when the instrument is idle.
    /// </summary>
    private bool CanShowMetadata(List<ImageFileInformation> selectedItems)
    {
      return ImageFilesDisplay.CanShowMetadata(selectedItems);
    }

    private bool CanExtractVideoAndMetadata(IEnumerable<ImageFileInformation> selectedItems)
    {
      return !CapturingVideo && ImageFilesDisplay.CanExtractVideoAndMetadata(selectedItems);
    }

    /// <summary>
    /// EnsureLoaded is called before the existence check. If the file is missing, nothing is shown
    /// and SelectedImageChanged is not raised; otherwise a bitmap is drawn directly or a video is
    /// started with the current palette.
    /// </summary>
    private void ShowSelectedImage()
    {
      ImageFileInformation selectedItem = GetFirstSelectedFile();
      if (selectedItem != null)
      {
        ImageFilesDisplay.FileManager.EnsureLoaded(selectedItem);
        if (File.Exists(selectedItem.FileName))
        {
          if (selectedItem.IsBitmap)
          {
            ShowSelectedBitmap(selectedItem);
          }
          else
          {
            MicroscopePlaybackControl.StartPlayer(selectedItem, ImageSettingsSupport.ColorPalette);
          }
          // Get the objective calibration from the file.
          MicroscopePlaybackControl.ImageControl.ObjectiveCalibration = selectedItem.ObjectiveCalibrationValue;

          // Update the quadrant controls.
          if (SelectedImageChanged != null)
          {
            SelectedImageChanged(this, EventArgs.Empty);
          }
        }
      }
    }

    /// <summary>
    /// A missing file produces a warning dialog. Other load failures produce an error dialog naming
    /// the file and the exception message, while OutOfMemoryException is rethrown.
    /// </summary>
    private void ShowSelectedBitmap(ImageFileInformation selectedItem)
    {
      if (File.Exists(selectedItem.FileName))
      {
        try
        {
          // The file-backed bitmap lives only inside this using block; the control is given an
          // 8bpp grayscale clone, so it does not hold the bitmap opened from the file.
          using (Bitmap bitmap = new Bitmap(selectedItem.FileName))
          {
            // Any open video player is closed before the still image replaces its output.
            MicroscopePlaybackControl.ClosePlayer();
            MicroscopePlaybackControl.ImageSize = bitmap.Size;
            Bitmap clonedImage = ImageHelper.Clone8BppGrayScaleImage(bitmap, null, true);
            // The false-colour palette is applied to the clone only when one exists and is not set
            // to Off; otherwise the grayscale palette is kept.
            if (ImageSettingsSupport.ColorPalette != null &&
                ImageSettingsSupport.ColorPalette.CurrentPalette != ColorPaletteType.Off)
            {
              ImageSettingsSupport.ColorPalette.ReplaceColorPalette(clonedImage);
            }
            MicroscopePlaybackControl.ImageControl.EndZoom();
            // The previous image is captured before ShowImage and disposed only afterwards, so the
            // control is never left displaying a disposed image.
            Image oldImage = MicroscopePlaybackControl.ImageControl.Image;
            MicroscopePlaybackControl.ImageControl.ShowImage(clonedImage, false);
            oldImage?.Dispose();
          }
        }
        catch (OutOfMemoryException)
        {
          throw;
        }
        catch (Exception ex)
        {
          MainAppNotify.NotifyDialog(NotificationLevel.Error, (ushort)TriosErrorCodes.MicroscopeFailLoadBitmap,
                                     string.Format(Resources.MicroscopeFailLoadBitmap, selectedItem.FileName,
                                                   ex.Message), ex);
        }
      }
      else
      {
        MainAppNotify.NotifyDialog(NotificationLevel.Warning, (ushort)TriosErrorCodes.MicroscopeBitmapFileNotFound,
                                   string.Format(Resources.MicroscopeBitmapFileNotFound, selectedItem.FileName), null);
      }
    }

    /// <summary>
    /// Skipped while IgnoreFileSelectionChanged is set, during file removal or after disposal has
    /// begun.
    /// </summary>
    private void ImageFilesDisplay_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (!IgnoreFileSelectionChanged)
      {
        ChangeSelectedImage();
      }
    }

    private void ImageFileManager_FileListChanged(object sender, ImageFileListChangedEventArgs e)
    {
      if (FileListChanged != null)
      {
        FileListChanged(this, e);
      }
    }

    /// <summary>
    /// Called only from Load; the matching Disconnect methods run from DisposeMain.
    /// </summary>
    private void ConnectEvents()
    {
      ConnectInstrumentEvents();
      ConnectMicroscopeEvents();
    }

    private void ConnectMicroscopeEvents()
    {
      if (Microscope != null)
      {
        Microscope.StatusChanged += Microscope_StatusChanged;
      }
    }

    private void DisconnectMicroscopeEvents()
    {
      if (Microscope != null)
      {
        Microscope.StatusChanged -= Microscope_StatusChanged;
      }
    }

    private void ConnectInstrumentEvents()
    {
      if (Instrument != null)
      {
        Instrument.RunStateChanged += InstrumentRunStateChanged;
      }
    }

    private void DisconnectInstrumentEvents()
    {
      if (Instrument != null)
      {
        Instrument.RunStateChanged -= InstrumentRunStateChanged;
      }
    }

    private void EndZoom()
    {
      ImageSettingsSupport.EndZoom();
    }

    /// <summary>
    /// DisposeMain runs for either value of disposing, before the base class releases the control.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      DisposeMain();
      base.Dispose(disposing);
    }

    #endregion Private Methods

    #region Component Designer generated code

    /// <summary>
    /// Designer layout: the list view uses the context menu and image list, text and sizes come
    /// from the resource file, and the Load handler wired here starts all runtime wiring.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MicroscopeFilesControl));
      this.panelTemporaryFiles = new System.Windows.Forms.FlowLayoutPanel();
      this.listViewFiles = new ImageFilesListView();
      this.contextMenuStripFiles = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemSave = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemLoad = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemDelete = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemClose = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemShowMetadata = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemExtractVideo = new System.Windows.Forms.ToolStripMenuItem();
      this.imageList1 = new System.Windows.Forms.ImageList(this.components);
      this.buttonSaveTemporaryFile = new System.Windows.Forms.Button();
      this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
      this.imagesPanel = new System.Windows.Forms.TableLayoutPanel();
      this.panelFiles = new System.Windows.Forms.FlowLayoutPanel();
      this.panelFilesButtons = new System.Windows.Forms.FlowLayoutPanel();
      this.buttonLoad = new System.Windows.Forms.Button();
      this.buttonDeleteFile = new System.Windows.Forms.Button();
      this.buttonCloseFile = new System.Windows.Forms.Button();
      this.buttonShowMetadata = new System.Windows.Forms.Button();
      this.buttonExtractVideo = new System.Windows.Forms.Button();
      this.imageSettingsPanel = new System.Windows.Forms.FlowLayoutPanel();
      this.panelTemporaryFiles.SuspendLayout();
      this.contextMenuStripFiles.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.imagesPanel.SuspendLayout();
      this.panelFiles.SuspendLayout();
      this.panelFilesButtons.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelTemporaryFiles
      // 
      this.panelTemporaryFiles.BackColor = System.Drawing.SystemColors.Window;
      this.panelTemporaryFiles.Controls.Add(this.listViewFiles);
      resources.ApplyResources(this.panelTemporaryFiles, "panelTemporaryFiles");
      this.panelTemporaryFiles.Name = "panelTemporaryFiles";
      // 
      // listViewFiles
      // 
      this.listViewFiles.BackColor = System.Drawing.SystemColors.Window;
      this.listViewFiles.ContextMenuStrip = this.contextMenuStripFiles;
      this.listViewFiles.FullRowSelect = true;
      this.listViewFiles.GridLines = true;
      this.listViewFiles.HideSelection = false;
      resources.ApplyResources(this.listViewFiles, "listViewFiles");
      this.listViewFiles.Name = "listViewFiles";
      this.listViewFiles.ShowItemToolTips = true;
      this.listViewFiles.SmallImageList = this.imageList1;
      this.listViewFiles.UseCompatibleStateImageBehavior = false;
      this.listViewFiles.View = System.Windows.Forms.View.Details;
      // 
      // contextMenuStripFiles
      // 
      this.contextMenuStripFiles.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemSave,
            this.toolStripMenuItemLoad,
            this.toolStripMenuItemDelete,
            this.toolStripMenuItemClose,
            this.toolStripMenuItemShowMetadata,
            this.toolStripMenuItemExtractVideo});
      this.contextMenuStripFiles.Name = "contextMenuStripFiles";
      resources.ApplyResources(this.contextMenuStripFiles, "contextMenuStripFiles");
      this.contextMenuStripFiles.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripFiles_Opening);
      // 
      // toolStripMenuItemSave
      // 
      this.toolStripMenuItemSave.Name = "toolStripMenuItemSave";
      resources.ApplyResources(this.toolStripMenuItemSave, "toolStripMenuItemSave");
      this.toolStripMenuItemSave.Click += new System.EventHandler(this.toolStripMenuItemSave_Click);
      // 
      // toolStripMenuItemLoad
      // 
      this.toolStripMenuItemLoad.Name = "toolStripMenuItemLoad";
      resources.ApplyResources(this.toolStripMenuItemLoad, "toolStripMenuItemLoad");
      this.toolStripMenuItemLoad.Click += new System.EventHandler(this.toolStripMenuItemLoad_Click);
      // 
      // toolStripMenuItemDelete
      // 
      this.toolStripMenuItemDelete.Name = "toolStripMenuItemDelete";
      resources.ApplyResources(this.toolStripMenuItemDelete, "toolStripMenuItemDelete");
      this.toolStripMenuItemDelete.Click += new System.EventHandler(this.toolStripMenuItemDelete_Click);
      // 
      // toolStripMenuItemClose
      // 
      this.toolStripMenuItemClose.Name = "toolStripMenuItemClose";
      resources.ApplyResources(this.toolStripMenuItemClose, "toolStripMenuItemClose");
      this.toolStripMenuItemClose.Click += new System.EventHandler(this.toolStripMenuItemClose_Click);
      // 
      // toolStripMenuItemShowMetadata
      // 
      this.toolStripMenuItemShowMetadata.Name = "toolStripMenuItemShowMetadata";
      resources.ApplyResources(this.toolStripMenuItemShowMetadata, "toolStripMenuItemShowMetadata");
      this.toolStripMenuItemShowMetadata.Click += new System.EventHandler(this.toolStripMenuItemShowMetadata_Click);
      // 
      // toolStripMenuItemExtractVideo
      // 
      this.toolStripMenuItemExtractVideo.Name = "toolStripMenuItemExtractVideo";
      resources.ApplyResources(this.toolStripMenuItemExtractVideo, "toolStripMenuItemExtractVideo");
      this.toolStripMenuItemExtractVideo.Click += new System.EventHandler(this.toolStripMenuItemExtractVideo_Click);
      // 
      // imageList1
      // 
      this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
      this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
      this.imageList1.Images.SetKeyName(0, "disk_blue.png");
      this.imageList1.Images.SetKeyName(1, "nav_plain_red.png");
      // 
      // buttonSaveTemporaryFile
      // 
      resources.ApplyResources(this.buttonSaveTemporaryFile, "buttonSaveTemporaryFile");
      this.buttonSaveTemporaryFile.Name = "buttonSaveTemporaryFile";
      this.buttonSaveTemporaryFile.UseVisualStyleBackColor = true;
      this.buttonSaveTemporaryFile.Click += new System.EventHandler(this.buttonSaveTemporaryFile_Click);
      // 
      // tableLayoutPanel1
      // 
      resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
      this.tableLayoutPanel1.Controls.Add(this.imagesPanel, 1, 0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      // 
      // imagesPanel
      // 
      resources.ApplyResources(this.imagesPanel, "imagesPanel");
      this.imagesPanel.BackColor = System.Drawing.SystemColors.Window;
      this.imagesPanel.Controls.Add(this.panelFiles, 0, 6);
      this.imagesPanel.Controls.Add(this.imageSettingsPanel, 0, 1);
      this.imagesPanel.Name = "imagesPanel";
      // 
      // panelFiles
      // 
      resources.ApplyResources(this.panelFiles, "panelFiles");
      this.panelFiles.Controls.Add(this.panelTemporaryFiles);
      this.panelFiles.Controls.Add(this.panelFilesButtons);
      this.panelFiles.Name = "panelFiles";
      // 
      // panelFilesButtons
      // 
      this.panelFilesButtons.Controls.Add(this.buttonSaveTemporaryFile);
      this.panelFilesButtons.Controls.Add(this.buttonLoad);
      this.panelFilesButtons.Controls.Add(this.buttonDeleteFile);
      this.panelFilesButtons.Controls.Add(this.buttonCloseFile);
      this.panelFilesButtons.Controls.Add(this.buttonShowMetadata);
      this.panelFilesButtons.Controls.Add(this.buttonExtractVideo);
      resources.ApplyResources(this.panelFilesButtons, "panelFilesButtons");
      this.panelFilesButtons.Name = "panelFilesButtons";
      // 
      // buttonLoad
      // 
      resources.ApplyResources(this.buttonLoad, "buttonLoad");
      this.buttonLoad.Name = "buttonLoad";
      this.buttonLoad.UseVisualStyleBackColor = true;
      this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
      // 
      // buttonDeleteFile
      // 
      resources.ApplyResources(this.buttonDeleteFile, "buttonDeleteFile");
      this.buttonDeleteFile.Name = "buttonDeleteFile";
      this.buttonDeleteFile.UseVisualStyleBackColor = true;
      this.buttonDeleteFile.Click += new System.EventHandler(this.buttonDeleteFile_Click);
      // 
      // buttonCloseFile
      // 
      resources.ApplyResources(this.buttonCloseFile, "buttonCloseFile");
      this.buttonCloseFile.Name = "buttonCloseFile";
      this.buttonCloseFile.UseVisualStyleBackColor = true;
      this.buttonCloseFile.Click += new System.EventHandler(this.buttonCloseFile_Click);
      // 
      // buttonShowMetadata
      // 
      resources.ApplyResources(this.buttonShowMetadata, "buttonShowMetadata");
      this.buttonShowMetadata.Name = "buttonShowMetadata";
      this.buttonShowMetadata.UseVisualStyleBackColor = true;
      this.buttonShowMetadata.Click += new System.EventHandler(this.buttonShowMetadata_Click);
      // 
      // buttonExtractVideo
      // 
      resources.ApplyResources(this.buttonExtractVideo, "buttonExtractVideo");
      this.buttonExtractVideo.Name = "buttonExtractVideo";
      this.buttonExtractVideo.UseVisualStyleBackColor = true;
      this.buttonExtractVideo.Click += new System.EventHandler(this.buttonExtractVideo_Click);
      // 
      // imageSettingsPanel
      // 
      resources.ApplyResources(this.imageSettingsPanel, "imageSettingsPanel");
      this.imageSettingsPanel.Name = "imageSettingsPanel";
      // 
      // MicroscopeFilesControl
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Window;
      this.Controls.Add(this.tableLayoutPanel1);
      this.Name = "MicroscopeFilesControl";
      this.Load += new System.EventHandler(this.MicroscopeFilesControl_Load);
      this.panelTemporaryFiles.ResumeLayout(false);
      this.contextMenuStripFiles.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.imagesPanel.ResumeLayout(false);
      this.imagesPanel.PerformLayout();
      this.panelFiles.ResumeLayout(false);
      this.panelFilesButtons.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Component Designer generated code
  }
}
