/*
 * Hosts an editable report view inside a document tab and keeps it in step with the tab's
 * ReportViewSettings and the results documents it reports on. The Load handler builds the view and
 * wires its events (Init, Hook), then LoadContents registers the view with the document report
 * service and deserializes the stored content, unless loading is deferred until ClearDeferLoad.
 * Ribbon items are enabled and checked by TweakMenuItem from the access level and the view's
 * state, and HandleCmd carries them out. While the tab is active and its document is the active
 * one, an idle callback polls the report service for updates and copies the view's dirty flag to
 * the document. UpdateSettings serializes the view back into the settings, and dropped results
 * documents are added to the report or offered as a new multi-document report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Divelements.SandRibbon;
using Trios.DocumentManagers;
using Trios.Properties;
using Trios.Reports.Classes.Factory;
using Trios.Reports.Classes.Graph;
using Trios.Reports.Classes.Helpers;
using Trios.Reports.Classes.Settings;
using Trios.Reports.Classes.ViewSupport;
using Trios.Reports.Enums;
using Trios.Reports.Interfaces;
using CalroVex.Common.General.ModalDialogSentinel;
using CalroVex.Common.General.ModalDialogSentinel.WinForms;
using CalroVex.Common.Guardian.Utilities;
using CalroVex.Common.LegacyTriFileFormat;
using CalroVex.Common.PublicInterfaces.Core.Enums;
using CalroVex.Common.PublicInterfaces.Core.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Enums;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.Graph;
using CalroVex.Common.PublicInterfaces.Reports.Model.Interfaces.LegacySerialize;
using CalroVex.Common.PublicInterfaces.Reports.View.Enums;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces;
using CalroVex.Common.PublicInterfaces.Reports.View.Interfaces.Blocks;
using CalroVex.Common.PublicInterfaces.Utils.Enums;
using CalroVex.Common.ReportViews.Classes.Views;
using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.Graph;
using CalroVex.CommonComponents.Graph.Controls;
using CalroVex.CommonComponents.Graph.Other;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.RibbonSupport;
using CalroVex.RibbonSupport.SandRibbon;
using CalroVex.Utils;
using Button = Divelements.SandRibbon.Button;
using ComboBox = Divelements.SandRibbon.ComboBox;
using Orientation = CalroVex.Common.PublicInterfaces.Core.Enums.Orientation;
using AppViewType = CalroVex.Utils.AppViewType;
namespace Trios.DocTabs
{
	/// <summary>
	/// ReportView stays null until the Load handler runs Init, and DisposeMain sets it back to null
	/// once the tab has loaded, so members that reach into ReportView assume the Load handler has
	/// already run.
	/// </summary>
	public class ReportTab : DocTabBase, ICmdConsumerExtended, IReportTab, IDisposable, IScripting, IDisposing
	{
		/// <summary>
		/// Assigned once by ConnectDocument and cleared by DisposeMain; the idle check, Export and
		/// the context-menu request handler read its ResultsDoc.
		/// </summary>
		private IDocumentReportService _documentReportService = null;
		/// <summary>
		/// Per-view service returned by AddReportView; it is cast to IReportViewService for update
		/// checks, block loading and the view-released event.
		/// </summary>
		private IReportService _reportService = null;
		/// <summary>
		/// Keeps the last picked text colour; the two names passed here are the command strings
		/// that TweakMenuItem and HandleCmd route to this handler.
		/// </summary>
		private ColorPickerGalleryHandler _colorHandler = new ColorPickerGalleryHandler("ReportTextColorPickerMenu", "ReportTextColorPickerMenuItem");
		/// <summary>
		/// Same arrangement as the text colour handler, but for the highlight (text background)
		/// colour commands.
		/// </summary>
		private ColorPickerGalleryHandler _highlightColorHandler = new ColorPickerGalleryHandler("ReportTextHighlightColorPickerMenu", "ReportTextHighlightColorPickerMenuItem");
		/// <summary>
		/// Disposed in Dispose only when it is not null.
		/// </summary>
		private IContainer components = null;

		/// <summary>
		/// Set only by the constructor that takes a document; the parameterless constructor leaves
		/// it null.
		/// </summary>
		private ITieredAccess ReportAccess
		{
			get;
		}

		private IReport2<ElementType> ReportView
		{
			get;
			set;
		}

		/// <summary>
		/// Shows graph editing when the document raises RequestEdit and handles the text-size
		/// buttons; its ActiveGraphEditing and GraphItemSelected flags gate the selected-text size
		/// commands.
		/// </summary>
		private GraphEditHandler<ElementType, PreviewGraphControl, GraphPresentationLoadInformation> GraphEditHandler
		{
			get;
			set;
		}

		/// <summary>
		/// Set at the end of a successful Load; UpdateSettings, ClearDeferLoad and the service
		/// release in DisposeMain all do nothing while it is false.
		/// </summary>
		private bool AlreadyLoaded
		{
			get;
			set;
		} = false;


		/// <summary>
		/// Set after the first deserialization in LoadContents; OnSettingsChanged ignores changes
		/// before that, and WaitForThisViewLoaded polls it.
		/// </summary>
		private bool ContentsLoaded
		{
			get;
			set;
		} = false;


		/// <summary>
		/// Re-entrancy guard so a nested call to CheckForUpdatesRequired returns at once instead of
		/// running a second update check.
		/// </summary>
		private bool InCheckForUpdates
		{
			get;
			set;
		} = false;


		/// <summary>
		/// Records whether ApplicationIdle is registered with the idle scheduler, so connecting and
		/// disconnecting can each be called repeatedly without adding or removing it twice.
		/// </summary>
		private bool IdleAdded
		{
			get;
			set;
		} = false;


		/// <summary>
		/// Parameterless signature used to marshal OnSettingsChanged and OnDocumentsChanged onto
		/// the control's thread with BeginInvoke.
		/// </summary>
		private delegate void SettingsChangedDelegate();

		/// <summary>
		/// Builds only the designer layout; the access object, title and graph handler stay unset.
		/// </summary>
		public ReportTab()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Sets the tab's icon, title and tooltip; for a ReportViewSettings with ReportNumber 3 the
		/// title comes from ReportTitleWithNumber formatted with 3, while 0 or a negative number
		/// keeps the plain report title.
		/// </summary>
		public ReportTab(IAppDoc document, IAppViewSettings settings)
			: base(document, settings)
		{
			InitializeComponent();
			ReportAccess = new ReportAccess(EuphylliaAppWrap.Instance.Guardian);
			base.Image = Resources.document_notebook;
			base.Title = Resources.ReportTitle;
			if (base.Settings is ReportViewSettings)
			{
				base.Title = MakeReportTitle(((ReportViewSettings)base.Settings).ReportNumber);
			}
			base.ToolTipText = Resources.ReportToolTip;
			GraphEditHandler = new GraphEditHandler<ElementType, PreviewGraphControl, GraphPresentationLoadInformation>();
		}

		/// <summary>
		/// Creates the report view named after the document, passing it an 18-image list, a
		/// serialization helper factory and a notifier, adds it to the tab's controls and then
		/// subscribes to its events.
		/// </summary>
		private void Init(string name)
		{
			ImageList imageList = new ImageList();
			imageList.Images.Add(Resources.running16);
			imageList.Images.Add(Resources.fieldnavigatornodefield);
			imageList.Images.Add(Resources.fieldnavigatornodeblock);
			imageList.Images.Add(Resources.fieldnavigatornodeblock);
			imageList.Images.Add(Resources.fieldnavigatornodeblock);
			imageList.Images.Add(Resources.experiment16);
			imageList.Images.Add(Resources.spreadTab);
			imageList.Images.Add(Resources.graphTab);
			imageList.Images.Add(Resources.running16);
			imageList.Images.Add(Resources.fieldnavigatornodefield);
			imageList.Images.Add(Resources.scalers16);
			imageList.Images.Add(Resources.scroll_information16);
			imageList.Images.Add(Resources.fieldnavigatornodefield);
			imageList.Images.Add(Resources.fieldnavigatornodefield);
			imageList.Images.Add(Resources.document16);
			imageList.Images.Add(Resources.fieldnavigatornodefield);
			imageList.Images.Add(Resources.fieldnavigatornodefield);
			imageList.Images.Add(Resources.running16);
			ReportView = new ReportView<ElementType, ReportElementType, PreviewGraphControl, GraphPresentationLoadInformation>(name, imageList, new FastSerializationHelperFactory(), new Trios.Reports.Classes.Notifier.Notifier(), null);
			// If the thread runs under the invariant culture, the UI culture is used as the
			// current culture just while the view control is added, and the saved culture is put
			// back straight after.
			bool isInvariantCulture = Thread.CurrentThread.CurrentCulture == CultureInfo.InvariantCulture;
			CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
			if (isInvariantCulture)
			{
				Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;
			}
			base.Controls.Add((Control)ReportView);
			if (isInvariantCulture)
			{
				Thread.CurrentThread.CurrentCulture = currentCulture;
			}
			// Hook must come after the view exists, because it subscribes to events on
			// ReportView.Tree and ReportView.Document.
			Hook();
		}

		/// <summary>
		/// Stops a later Load from running Init, removes all subscriptions, and after a completed
		/// load releases the view service and drops the references to the view and both services.
		/// </summary>
		private void DisposeMain()
		{
			Load -= ReportTab_Load;
			Unhook();
			if (AlreadyLoaded)
			{
				// The released-view handler is removed before Dispose so that disposing the
				// service cannot call back into this tab; the null check covers a deferred load
				// where ConnectDocument never ran.
				IReportViewService obj = _reportService as IReportViewService;
				if (obj != null)
				{
					obj.OnViewReleased -= ReportTab_OnViewReleased;
					obj.Dispose();
				}
				ReportView = null;
				_documentReportService = null;
				_reportService = null;
			}
		}

		/// <summary>
		/// Tree and document both send drag events to the same handlers, so a drop behaves the same
		/// on either pane; the application-wide subscriptions on the current user and active
		/// document keep the tab reachable until Unhook removes them.
		/// </summary>
		private void Hook()
		{
			base.Settings.Events.OnChanged += viewSettings_Changed;
			ReportView.Tree.DragDropEvents.DragEnter += DragDropEvents_DragEnter;
			ReportView.Tree.DragDropEvents.DragOver += DragDropEvents_DragOver;
			ReportView.Tree.DragDropEvents.DragDrop += DragDropEvents_DragDrop;
			ReportView.Document.DragDropEvents.DragEnter += DragDropEvents_DragEnter;
			ReportView.Document.DragDropEvents.DragOver += DragDropEvents_DragOver;
			ReportView.Document.DragDropEvents.DragDrop += DragDropEvents_DragDrop;
			ReportView.Document.GraphEvents.RequestEdit += GraphEvents_RequestEdit;
			ReportView.Document.ContextMenuEvents.Command += ContextMenuEvents_Command;
			ReportView.Document.ContextMenuEvents.Request += ContextMenuEvents_Request;
			ReportView.Document.IsDirty.ValueChanged += IsDirty_ValueChanged;
			EuphylliaAppWrap.Instance.Guardian.CurrentUser.PropertyChanged += CurrentUser_PropertyChanged;
			EuphylliaAppWrap.Instance.ActiveDocumentChanged += App_ActiveDocumentChanged;
		}

		/// <summary>
		/// The view's events are removed only when a view exists, because Dispose can run before
		/// Load has created one; settings and application events are removed unconditionally, since
		/// removing an absent handler does nothing.
		/// </summary>
		private void Unhook()
		{
			base.Settings.Events.OnChanged -= viewSettings_Changed;
			if (ReportView != null)
			{
				ReportView.Tree.DragDropEvents.DragEnter -= DragDropEvents_DragEnter;
				ReportView.Tree.DragDropEvents.DragOver -= DragDropEvents_DragOver;
				ReportView.Tree.DragDropEvents.DragDrop -= DragDropEvents_DragDrop;
				ReportView.Document.DragDropEvents.DragEnter -= DragDropEvents_DragEnter;
				ReportView.Document.DragDropEvents.DragOver -= DragDropEvents_DragOver;
				ReportView.Document.DragDropEvents.DragDrop -= DragDropEvents_DragDrop;
				ReportView.Document.GraphEvents.RequestEdit -= GraphEvents_RequestEdit;
				ReportView.Document.ContextMenuEvents.Command -= ContextMenuEvents_Command;
				ReportView.Document.ContextMenuEvents.Request -= ContextMenuEvents_Request;
				ReportView.Document.IsDirty.ValueChanged -= IsDirty_ValueChanged;
			}
			EuphylliaAppWrap.Instance.Guardian.CurrentUser.PropertyChanged -= CurrentUser_PropertyChanged;
			EuphylliaAppWrap.Instance.ActiveDocumentChanged -= App_ActiveDocumentChanged;
		}

		/// <summary>
		/// Each activation starts idle polling; ConnectIdleScheduler does nothing if polling is
		/// already running.
		/// </summary>
		public override void OnViewActivated(bool viewTypeChanged)
		{
			base.OnViewActivated(viewTypeChanged);
			ConnectIdleScheduler();
		}

		/// <summary>
		/// Runs one update check straight away, then registers ApplicationIdle with the scheduler
		/// using the priority 6 and a 5-second interval as given.
		/// </summary>
		private void ConnectIdleScheduler()
		{
			if (!IdleAdded)
			{
				CheckForUpdatesRequired();
				EuphylliaAppWrap.Instance.IdleScheduler.AddClientForIdleProcessing(6, TimeSpan.FromSeconds(5.0), ApplicationIdle);
				IdleAdded = true;
			}
		}

		/// <summary>
		/// Polling stops before the base class handles deactivation.
		/// </summary>
		public override void OnViewDeactivated(bool viewTypeChanged)
		{
			DisconnectIdleScheduler();
			base.OnViewDeactivated(viewTypeChanged);
		}

		private void DisconnectIdleScheduler()
		{
			if (IdleAdded)
			{
				EuphylliaAppWrap.Instance.IdleScheduler.RemoveClientForIdleProcessing(ApplicationIdle);
				IdleAdded = false;
			}
		}

		/// <summary>
		/// Any change to the current user's properties re-evaluates whether the report may be
		/// edited.
		/// </summary>
		private void CurrentUser_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			GuardianEnable();
		}

		/// <summary>
		/// Editing is allowed only when the user has at least Partial access.
		/// </summary>
		private void GuardianEnable()
		{
			ReportView.EnableEdit = ReportAccess.IsAuthorized(AccessLevel.Partial);
		}

		/// <summary>
		/// Another document becoming active stops polling; this tab's own document becoming active
		/// starts it again. When both the event document and this tab's document are null, neither
		/// branch acts.
		/// </summary>
		private void App_ActiveDocumentChanged(object sender, DocumentEventArgs e)
		{
			if (e.Document != base.Doc)
			{
				DisconnectIdleScheduler();
			}
			else if (e.Document != null)
			{
				ConnectIdleScheduler();
			}
		}

		/// <summary>
		/// Update checks run only while this tab's settings are the results document's active view;
		/// the dirty flag is copied to the document only when it is set, so this path never clears
		/// the document's dirty state.
		/// </summary>
		private void ApplicationIdle(object sender, EventArgs e)
		{
			if (_documentReportService != null && _documentReportService.ResultsDoc.ActiveView == base.Settings)
			{
				CheckForUpdatesRequired();
			}
			if (IsDirty && !base.Doc.Dirty)
			{
				base.Doc.Dirty = IsDirty;
			}
		}

		/// <summary>
		/// Failures are reported without a dialog and swallowed, and the guard flag is reset in
		/// finally so a failure does not block later checks.
		/// </summary>
		private void CheckForUpdatesRequired()
		{
			if (InCheckForUpdates)
			{
				return;
			}
			try
			{
				InCheckForUpdates = true;
				IReportViewService obj = _reportService as IReportViewService;
				if (obj != null)
				{
					obj.CheckForUpdatesRequired();
				}
			}
			catch (Exception ex)
			{
				string message = string.Format(Resources.NotifyReportUpdateFailed, ex.Message);
				MainAppNotify.NotifyNoDialog(NotificationLevel.BugCheck, 12622, message, ex);
			}
			finally
			{
				InCheckForUpdates = false;
			}
		}

		/// <summary>
		/// Clipboard availability comes straight from the view's ribbon support.
		/// </summary>
		public override bool CanCut => ReportView.RibbonSupport.Clipboard.CanCut;

		public override bool CanCopy => ReportView.RibbonSupport.Clipboard.CanCopy;

		public override bool CanPaste => ReportView.RibbonSupport.Clipboard.CanPaste;

		/// <summary>
		/// Sets each item's Enabled and Checked state for the ribbon. With no view the item is
		/// disabled and false is returned. Otherwise flag keeps the true value from the first line
		/// for the cases handled here, and takes the base result for file commands with ReadOnly
		/// access and for unknown commands. Change logging is suspended for the whole switch and
		/// resumed in finally, even when a case throws.
		/// </summary>
		public override bool TweakMenuItem(MenuItemWrapper mi)
		{
			bool flag = mi.Enabled = ReportView != null;
			if (!mi.Enabled)
			{
				return mi.Enabled;
			}
			try
			{
				SuspendLoggingChanges();
				switch (mi.MenuCmd)
				{
				case "FilePrintPDF":
				case "FilePrintPDFAllViews":
				case "FileExportMSWordJelly":
				case "FileExportCSVJelly":
				case "FileExportTextJelly":
				case "FileExportFullTextJelly":
				case "FileSaveJelly":
				case "FileSaveAll":
					// File, print and export commands fall through to the base class only when the
					// user has ReadOnly access; otherwise the item is disabled here.
					if (ReportAccess.IsAuthorized(AccessLevel.ReadOnly))
					{
						flag = false;
						if (!flag)
						{
							flag = base.TweakMenuItem(mi);
						}
					}
					else
					{
						mi.Enabled = false;
					}
					break;
				case "ReportCmdBtnPaste":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial) && CanPaste;
					break;
				case "ReportCmdBtnCut":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial) && CanCut;
					break;
				case "ReportCmdBtnCopy":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial) && CanCopy;
					break;
				case "ReportCmdTglBtnHorAlignLeft":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.Alignment == Align.Left);
					break;
				case "ReportCmdTglBtnHorAlignCenter":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.Alignment == Align.Centered);
					break;
				case "ReportCmdTglBtnHorAlignRight":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.Alignment == Align.Right);
					break;
				case "ReportCmdTglBtnHorAlignJust":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.Alignment == Align.Justified);
					break;
				// The font-family button must be a Button with a popup; anything else throws out
				// of TweakMenuItem. The button text shows the current font family.
				case "FontFamily":
					{
						if (!(mi.ContainedClass is Button button))
						{
							throw new Exception();
						}
						Popup popupWidget = button.PopupWidget;
						if (popupWidget == null)
						{
							throw new Exception();
						}
						mi.Text = ReportView.RibbonSupport.Text.FontFamily;
						button.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
						popupWidget.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
						mi.Enabled = ReportAccess.IsAuthorized(CalroVex.CommonComponents.General.AccessLevel.Partial);
						break;
					}
				case "FontFamilyItem":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				// The font gallery is filled only the first time it is seen empty, using a
				// Graphics object from the view control to draw the items; item enablement is set
				// during that fill, and later calls leave the items as they are.
				case "FontFamilyItems":
					{
						Gallery gallery = mi.ContainedClass as Gallery;
						mi.Enabled = true;
						if (gallery != null && gallery.Items.Count <= 0)
						{
							gallery.PerformActivate();
							gallery.Enabled = true;
							using (Graphics graphics = ((Control)ReportView).CreateGraphics())
							{
								FontHandler.FillFontFamilyItems(gallery, graphics);
							}
							foreach (object item in gallery.Items)
							{
								if (!(item is FontGalleryButton fontGalleryButton))
								{
									throw new Exception();
								}
								fontGalleryButton.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
							}
						}
						break;
					}
				// With Partial access the colour handler sets up the picker; without it the picker
				// is just disabled.
				case "ReportTextColorPickerMenu":
				case "ReportTextColorPickerMenuItem":
					if (ReportAccess.IsAuthorized(AccessLevel.Partial))
					{
						_colorHandler.TweakMenuItem(mi, true);
					}
					else
					{
						mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					}
					break;
				case "ReportTextColor":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportTextHighlightColorPickerMenu":
				case "ReportTextHighlightColorPickerMenuItem":
					if (ReportAccess.IsAuthorized(AccessLevel.Partial))
					{
						_highlightColorHandler.TweakMenuItem(mi, true);
					}
					else
					{
						mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					}
					break;
				case "ReportTextHighlightColor":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				// The size combo is filled once, then the entry whose text equals the current size
				// is selected, so size 12 selects the item "12".
				case "FontSize":
					{
						mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
						if (!(mi.ContainedClass is ComboBox comboBox))
						{
							break;
						}
						if (comboBox.Items.Count == 0)
						{
							FontHandler.FillFontSizeComboBox(comboBox);
						}
						// A selection with mixed sizes gives no value; -1 then matches no entry,
						// so the previous selection stays.
						int num = ReportView.RibbonSupport.Text.FontSize.Value ?? (-1);
						foreach (GalleryButton item2 in comboBox.Items)
						{
							if (item2.Text == num.ToString())
							{
								comboBox.SelectedItem = item2;
								break;
							}
						}
						break;
					}
				case "FontLarger":
				case "FontSmaller":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "FontBold":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.IsBold.Value ?? false);
					break;
				case "FontItalic":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.IsItalic.Value ?? false);
					break;
				case "FontUnderline":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.IsUnderline.Value ?? false);
					break;
				case "ReportCmdFontStrikethrough":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.IsStrikeout.Value ?? false);
					break;
				case "Subscript":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.IsSubscript.Value ?? false);
					break;
				case "Superscript":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.Text.IsSuperscript.Value ?? false);
					break;
				case "ReportOrientation":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportPortrait":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.PageSetup.Orientation == Orientation.Portrait);
					break;
				case "ReportLandscape":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.PageSetup.Orientation == Orientation.Landscape);
					break;
				case "ReportCmdPageLayoutBreaks":
				case "ReportCmdPageBreaks":
				case "ReportCmdSectionBreaks":
				case "ReportCmdPageLayoutMarginsPaper":
				case "ReportCmdPageLayoutMoreColumns":
				case "ReportCmdPageLayoutBreakPage":
				case "ReportCmdPageLayoutBreakColumn":
				case "ReportCmdPageLayoutBreakTextWrap":
				case "ReportCmdPageLayoutBreakNextPage":
				case "ReportCmdPageLayoutBreakContinuous":
				case "ReportCmdPageLayoutBreakPageBorders":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportCmdPageLayoutColumns":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				// The one-, two- and three-column items are checked only when the page setup's
				// column count is exactly that number.
				case "ReportCmdPageLayoutOneColumn":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.PageSetup.ColumnCount == 1);
					break;
				case "ReportCmdPageLayoutTwoColumns":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.PageSetup.ColumnCount == 2);
					break;
				case "ReportCmdPageLayoutThreeColumns":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					mi.Checked = (ReportView.RibbonSupport.PageSetup.ColumnCount == 3);
					break;
				case "ReportCmdBtnHeader":
				case "ReportCmdBtnEditHeader":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportCmdBtnRemoveHeader":
					// Removing the header also needs the header to report that it can be deleted.
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial) && ReportView.RibbonSupport.HeaderFooter.Header.CanDelete;
					break;
				case "ReportCmdBtnFooter":
				case "ReportCmdBtnEditFooter":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportCmdBtnRemoveFooter":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial) && ReportView.RibbonSupport.HeaderFooter.Footer.CanDelete;
					break;
				// All three page-number items, including removal, are gated on
				// PageNumbers.CanInsert.
				case "ReportCmdBtnPageNum":
				case "ReportCmdBtnPgNumInsert":
				case "ReportCmdBtnPgNumRemove":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial) && ReportView.RibbonSupport.HeaderFooter.PageNumbers.CanInsert;
					break;
				case "ReportCmdBtnDateTime":
				case "ReportCmdBtnDateInsert":
				case "ReportCmdBtnTimeInsert":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportCmdBtnSizeTextUp":
				case "ReportCmdBtnSizeTextDown":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				case "ReportCmdBtnSizeSelectedTextUp":
				case "ReportCmdBtnSizeSelectedTextDown":
					// Resizing selected text applies only inside an active graph edit with a graph
					// item selected.
					mi.Enabled = (ReportAccess.IsAuthorized(AccessLevel.Partial) && GraphEditHandler.ActiveGraphEditing && GraphEditHandler.GraphItemSelected);
					break;
				case "ReportCmdInsertImage":
				case "ReportCmdInsertTable":
				case "ReportCmdInsertTextFrame":
					// Objects can be inserted only when the view reports a valid insertion point
					// and the user has Partial access.
					mi.Enabled = (ReportAccess.IsAuthorized(AccessLevel.Partial) && ReportView.RibbonSupport.Objects.CanInsert);
					break;
				case "SaveAsReportView":
					mi.Enabled = ReportAccess.IsAuthorized(AccessLevel.Partial);
					break;
				default:
					flag = false;
					if (!flag)
					{
						flag = base.TweakMenuItem(mi);
					}
					break;
				}
				return flag;
			}
			finally
			{
				ResumeLoggingChanges();
			}
		}

		/// <summary>
		/// Runs a ribbon command against the view and returns true for every case handled here,
		/// except FileSaveJelly on a document that is not a report. It checks no access level
		/// itself; permission gating happens only through the enabling done in TweakMenuItem.
		/// </summary>
		public override bool HandleCmd(MenuItemWrapper mi)
		{
			bool result = true;
			switch (mi.MenuCmd)
			{
			case "ReportCmdBtnPaste":
				ReportView.RibbonSupport.Clipboard.Paste();
				break;
			case "ReportCmdBtnCut":
				ReportView.RibbonSupport.Clipboard.Cut();
				break;
			case "ReportCmdBtnCopy":
				ReportView.RibbonSupport.Clipboard.Copy();
				break;
			case "ReportCmdTglBtnHorAlignLeft":
				ReportView.RibbonSupport.Text.Alignment = Align.Left;
				break;
			case "ReportCmdTglBtnHorAlignCenter":
				ReportView.RibbonSupport.Text.Alignment = Align.Centered;
				break;
			case "ReportCmdTglBtnHorAlignRight":
				ReportView.RibbonSupport.Text.Alignment = Align.Right;
				break;
			case "ReportCmdTglBtnHorAlignJust":
				ReportView.RibbonSupport.Text.Alignment = Align.Justified;
				break;
			case "FontBold":
				ReportView.RibbonSupport.Text.IsBold.Toggle();
				break;
			case "FontItalic":
				ReportView.RibbonSupport.Text.IsItalic.Toggle();
				break;
			case "FontUnderline":
				ReportView.RibbonSupport.Text.IsUnderline.Toggle();
				break;
			case "ReportCmdFontStrikethrough":
				ReportView.RibbonSupport.Text.IsStrikeout.Toggle();
				break;
			case "Subscript":
				ReportView.RibbonSupport.Text.IsSubscript.Toggle();
				break;
			case "Superscript":
				ReportView.RibbonSupport.Text.IsSuperscript.Toggle();
				break;
			case "FontLarger":
				ReportView.RibbonSupport.Text.FontSize.Inc();
				break;
			case "FontSmaller":
				ReportView.RibbonSupport.Text.FontSize.Dec();
				break;
			case "FontFamilyItem":
				ReportView.RibbonSupport.Text.FontFamily = mi.Text;
				break;
			case "ReportLandscape":
				ReportView.RibbonSupport.PageSetup.Orientation = Orientation.Landscape;
				break;
			case "ReportPortrait":
				ReportView.RibbonSupport.PageSetup.Orientation = Orientation.Portrait;
				break;
			// Margins are written to the user settings only when the setup dialog returns true.
			case "ReportCmdPageLayoutMarginsPaper":
				if (ReportView.RibbonSupport.PageSetup.ShowSetupDialog())
				{
					SaveUserPageSettings();
				}
				break;
			case "ReportCmdPageLayoutOneColumn":
				ReportView.RibbonSupport.PageSetup.ColumnCount = 1;
				break;
			case "ReportCmdPageLayoutTwoColumns":
				ReportView.RibbonSupport.PageSetup.ColumnCount = 2;
				break;
			case "ReportCmdPageLayoutThreeColumns":
				ReportView.RibbonSupport.PageSetup.ColumnCount = 3;
				break;
			case "ReportCmdPageLayoutMoreColumns":
				ReportView.RibbonSupport.PageSetup.ColumnCount = 0;
				break;
			case "ReportCmdPageLayoutBreakPage":
				ReportView.RibbonSupport.PageSetup.InsertBreak(BreakType.Page);
				break;
			case "ReportCmdPageLayoutBreakColumn":
				ReportView.RibbonSupport.PageSetup.InsertBreak(BreakType.Column);
				break;
			case "ReportCmdPageLayoutBreakTextWrap":
				ReportView.RibbonSupport.PageSetup.InsertBreak(BreakType.NextLine);
				break;
			case "ReportCmdPageLayoutBreakNextPage":
				ReportView.RibbonSupport.PageSetup.InsertBreak(BreakType.SectionNextPage);
				break;
			case "ReportCmdPageLayoutBreakContinuous":
				ReportView.RibbonSupport.PageSetup.InsertBreak(BreakType.SectionContinuous);
				break;
			// The token id comes from the item's Parameter as an integer; a missing or non-numeric
			// parameter is ignored, while "42" inserts element 42.
			case "ReportCmdInsertToken":
				if (!string.IsNullOrEmpty(mi.Parameter) && int.TryParse(mi.Parameter, out var result2))
				{
					ReportView.Scripting.InsertElement(result2);
				}
				break;
			case "ReportCmdBtnEditHeader":
				ReportView.RibbonSupport.HeaderFooter.Header.Edit();
				break;
			case "ReportCmdBtnRemoveHeader":
				ReportView.RibbonSupport.HeaderFooter.Header.Delete();
				break;
			case "ReportCmdBtnEditFooter":
				ReportView.RibbonSupport.HeaderFooter.Footer.Edit();
				break;
			case "ReportCmdBtnRemoveFooter":
				ReportView.RibbonSupport.HeaderFooter.Footer.Delete();
				break;
			case "ReportCmdBtnPgNumInsert":
				ReportView.RibbonSupport.HeaderFooter.PageNumbers.Insert();
				break;
			case "ReportCmdBtnPgNumRemove":
				ReportView.RibbonSupport.HeaderFooter.PageNumbers.Delete();
				break;
			case "ReportCmdBtnDateInsert":
				ReportView.RibbonSupport.HeaderFooter.Date.Insert();
				break;
			case "ReportCmdBtnTimeInsert":
				ReportView.RibbonSupport.HeaderFooter.Time.Insert();
				break;
			// The picked colour becomes the handler's current colour and is applied to the text as
			// an IColor.
			case "ReportTextColorPickerMenuItem":
			{
				Color color2 = (_colorHandler.CurrentColor = _colorHandler.GetColor(mi));
				ReportView.RibbonSupport.Text.TextColor.Value = MakeColor(color2);
				break;
			}
			case "ReportTextHighlightColorPickerMenuItem":
			{
				Color color = (_highlightColorHandler.CurrentColor = _highlightColorHandler.GetColor(mi));
				ReportView.RibbonSupport.Text.TextBackColor.Value = MakeColor(color);
				break;
			}
			case "ReportCmdInsertImage":
				ReportView.RibbonSupport.Objects.Insert(FrameObjects.Image);
				break;
			case "ReportCmdInsertTable":
				ReportView.RibbonSupport.Objects.Insert(FrameObjects.Table);
				break;
			case "ReportCmdInsertTextFrame":
				ReportView.RibbonSupport.Objects.Insert(FrameObjects.TextFrame);
				break;
			// On a report document, save is turned into the SaveReportView command through the
			// printing helper; for any other document false is returned so the caller handles it.
			case "FileSaveJelly":
				if (!(base.Doc is IResultsDoc { IsReportDoc: not false }))
				{
					result = false;
					break;
				}
				new AppPrintingHelper(EuphylliaAppWrap.Instance, new ModalFormCounter()).HandleCmd(new MenuItemWrapper("SaveReportView"));
				break;
			case "SaveAsReportView":
				new AppPrintingHelper(EuphylliaAppWrap.Instance, new ModalFormCounter()).HandleCmd(mi);
				break;
			// All four text-size commands are passed to the graph edit handler with the command
			// string.
			case "ReportCmdBtnSizeTextUp":
			case "ReportCmdBtnSizeTextDown":
			case "ReportCmdBtnSizeSelectedTextUp":
			case "ReportCmdBtnSizeSelectedTextDown":
				GraphEditHandler.FontButtonPressed(mi.MenuCmd);
				break;
			default:
				result = base.HandleCmd(mi);
				break;
			}
			return result;
		}

		/// <summary>
		/// Scripting entry points that forward directly to the view's scripting interface.
		/// </summary>
		public void InsertElement(long id)
		{
			ReportView.Scripting.InsertElement(id);
		}

		public void InsertText(string text, InsertTextLocation location)
		{
			ReportView.Scripting.InsertText(text, location);
		}

		/// <summary>
		/// Applies a full text format in one call. Subscript wins when both script flags are true:
		/// superscript is cleared before subscript is set, and otherwise subscript is cleared
		/// before superscript is applied. Both colours are HTML colour strings parsed with
		/// ColorTranslator.FromHtml, such as "#FF0000".
		/// </summary>
		public void ApplyFormat(Align alignment, string fontFamily, int fontSize, bool isBold, bool isItalic, bool isStrikeout, bool isSubscript, bool isSuperscript, bool isUnderline, string textBackColor, string textColor)
		{
			ReportView.RibbonSupport.Text.Alignment = alignment;
			ReportView.RibbonSupport.Text.FontFamily = fontFamily;
			ReportView.RibbonSupport.Text.FontSize.Value = fontSize;
			ReportView.RibbonSupport.Text.IsBold.Value = isBold;
			ReportView.RibbonSupport.Text.IsItalic.Value = isItalic;
			ReportView.RibbonSupport.Text.IsStrikeout.Value = isStrikeout;
			if (isSubscript)
			{
				ReportView.RibbonSupport.Text.IsSuperscript.Value = false;
				ReportView.RibbonSupport.Text.IsSubscript.Value = true;
			}
			else
			{
				ReportView.RibbonSupport.Text.IsSubscript.Value = false;
				ReportView.RibbonSupport.Text.IsSuperscript.Value = isSuperscript;
			}
			ReportView.RibbonSupport.Text.IsUnderline.Value = isUnderline;
			ReportView.RibbonSupport.Text.TextBackColor.Value = MakeColor(textBackColor);
			ReportView.RibbonSupport.Text.TextColor.Value = MakeColor(textColor);
		}

		/// <summary>
		/// Waits up to about 30 seconds for the contents to load, then imports only files whose
		/// extension maps to an export type; other files are silently skipped.
		/// </summary>
		public void LoadTextTemplate(string fileName)
		{
			if (!WaitForThisViewLoaded())
			{
				return;
			}
			ExportType? streamTypeForFile = GetStreamTypeForFile(fileName);
			if (streamTypeForFile.HasValue)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.Info, 12642, string.Format(Resources.NotifyReportLoadTextFile, fileName));
				ReportView.Document.Exporter.Import(streamTypeForFile.Value, fileName);
			}
		}

		/// <summary>
		/// Forwards to the report service only when the contents loaded in time and a service
		/// exists, with change logging suspended for the call.
		/// </summary>
		public void AddItemForView(IAppViewSettings view)
		{
			if (WaitForThisViewLoaded() && _reportService != null)
			{
				SuspendLoggingChanges();
				try
				{
					_reportService.AddItemForView(view, this);
				}
				finally
				{
					ResumeLoggingChanges();
				}
			}
		}

		/// <summary>
		/// After exporting, a .tdoc file name on a report document becomes the document's file name
		/// and the documents manager is told; any failure in the export or that update is shown in
		/// a dialog.
		/// </summary>
		public void Export(ExportType exportType, string filename)
		{
			try
			{
				ReportView.Document.Exporter.Export(exportType, filename);
				if (SetFileName(filename) && _documentReportService.ResultsDoc != null)
				{
					EuphylliaAppWrap.Instance.DocumentsManager.OnResultsFileLoadedOrSaved(_documentReportService.ResultsDoc);
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.BugCheck, 12661, string.Format(Resources.ReportSaveFailed, filename), ex);
			}
		}

		/// <summary>
		/// A missing file shows a message and imports nothing; otherwise the file is read in the
		/// native Trios format and, if asked, becomes the document's file name.
		/// </summary>
		public void Import(string filename, bool doSetFileName)
		{
			if (!File.Exists(filename))
			{
				TAMessageBox.Show(MainApp.App.MainForm, Resources.ReportLoadTitle, string.Format(Resources.ReportFileNotExist, filename), MessageBoxIcon.Exclamation);
				return;
			}
			try
			{
				ReportView.Document.Exporter.Import(ExportType.Trios, filename);
				if (doSetFileName)
				{
					SetFileName(filename);
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyDialog(NotificationLevel.BugCheck, 12660, string.Format(Resources.ReportLoadFailed, filename), ex);
			}
		}

		/// <summary>
		/// Reads false while no view or document exists; the setter needs a view to be present.
		/// </summary>
		public bool IsDirty
		{
			get
			{
				if (ReportView == null || ReportView.Document == null)
				{
					return false;
				}
				return ReportView.Document.IsDirty.Value;
			}
			set
			{
				ReportView.Document.IsDirty.Value = value;
			}
		}

		/// <summary>
		/// Closing a dirty tab prompts unless its settings are an analysis template.
		/// </summary>
		public bool PromptOnCloseDirty => !(base.Settings as ReportViewSettings).IsAnalysisTemplate;

		/// <summary>
		/// No native file name is tracked, so this always returns null.
		/// </summary>
		public string LastNativeFilename => null;

		/// <summary>
		/// Selecting a combo item is handled exactly like editing its value.
		/// </summary>
		public bool SelectedItemChanged(MenuItemWrapper mi)
		{
			return ValueEdited(mi);
		}

		/// <summary>
		/// Applies the selected font-size entry, converting its text to an integer such as "14" to
		/// 14. Both the view's and the document's dirty flags are saved first and restored
		/// afterwards, so changing the size through the combo leaves neither marked dirty. Any
		/// other control returns false.
		/// </summary>
		public bool ValueEdited(MenuItemWrapper mi)
		{
			if (!(mi.ContainedClass is ComboBox comboBox))
			{
				return false;
			}
			if (!(comboBox.SelectedItem is GalleryButton galleryButton))
			{
				return false;
			}
			bool isDirty = IsDirty;
			bool dirty = base.Doc.Dirty;
			ReportView.RibbonSupport.Text.FontSize.Value = Convert.ToInt32(galleryButton.Text);
			IsDirty = isDirty;
			base.Doc.Dirty = dirty;
			return true;
		}

		/// <summary>
		/// Drop-downs always open, colour picks are not handled here, and no live preview is
		/// offered.
		/// </summary>
		public bool BeforeDropDown(MenuItemWrapper mi)
		{
			return true;
		}

		public bool ColorPicked(MenuItemWrapper mi, Color color)
		{
			return false;
		}

		public LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
		{
			return null;
		}

		/// <summary>
		/// Init runs each time Load fires; the remaining set-up is skipped once loaded or when the
		/// tab is marked for disposal. Missing presentation settings throw, content is loaded
		/// unless deferred, and the split ratio and edit permission are applied. A failure is
		/// reported without a dialog and leaves AlreadyLoaded false.
		/// </summary>
		private void ReportTab_Load(object sender, EventArgs e)
		{
			Init(base.Doc.DisplayFileName());
			if (AlreadyLoaded || WillDispose)
			{
				return;
			}
			try
			{
				ContextMenuStrip = new ContextMenuStrip
				{
					Visible = false
				};
				ReportPresentationSettings presentationSettings = GetPresentationSettings();
				CheckParameter.ForNull(presentationSettings, "Unable to get PresentationSettings.");
				if (!GetDeferLoad())
				{
					LoadContents();
				}
				ReportView.SplitRatio = presentationSettings.TokenWindowSplit;
				AlreadyLoaded = true;
				GuardianEnable();
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.BugCheck, 11952, "Failed to load report definition", ex);
			}
		}

		/// <summary>
		/// Handles a batch of settings events, acting only on those that carry this tab's
		/// ReportViewSettings. Presentation changes reload the content, and data changes on a
		/// report document refresh its results documents. Off the UI thread the work is queued with
		/// BeginInvoke, so it runs later, outside this handler's suspended logging. Errors are
		/// reported and then rethrown.
		/// </summary>
		private void viewSettings_Changed(object sender, MultipleEventArgs e)
		{
			try
			{
				SuspendLoggingChanges();
				for (int i = 0; i < e.Count; i++)
				{
					AppViewSettingsEventArgs appViewSettingsEventArgs = e[i] as AppViewSettingsEventArgs;
					if (appViewSettingsEventArgs == null || !(appViewSettingsEventArgs.ViewSettings is ReportViewSettings) || appViewSettingsEventArgs.ViewSettings != base.Settings)
					{
						continue;
					}
					if (appViewSettingsEventArgs.Part == AppViewSettingsPart.Presentation)
					{
						SettingsChangedDelegate method = OnSettingsChanged;
						if (base.InvokeRequired)
						{
							SettingsChangedDelegate method2 = method;
							object[] args = new object[0];
							BeginInvoke(method2, args);
						}
						else
						{
							OnSettingsChanged();
						}
					}
					else
					{
						if (appViewSettingsEventArgs.Part != AppViewSettingsPart.Data || !(base.Doc is IResultsDoc { IsReportDoc: not false }))
						{
							continue;
						}
						SettingsChangedDelegate method3 = OnDocumentsChanged;
						if (base.InvokeRequired)
						{
							SettingsChangedDelegate method4 = method3;
							object[] args = new object[0];
							BeginInvoke(method4, args);
						}
						else
						{
							OnDocumentsChanged();
						}
					}
				}
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(NotificationLevel.BugCheck, 12631, Resources.ReportViewSettingsChangedFailed, ex);
				throw;
			}
			finally
			{
				ResumeLoggingChanges();
			}
		}

		/// <summary>
		/// Ignored until the first load; afterwards the whole content is deserialized again from
		/// the stored text and blocks, with LoadBlocks as the callback for the block definitions.
		/// </summary>
		private void OnSettingsChanged()
		{
			if (!ContentsLoaded)
			{
				return;
			}
			SuspendLoggingChanges();
			try
			{
				ReportPresentationSettings presentationSettings = GetPresentationSettings();
				CheckParameter.ForNull(presentationSettings, "Unable to get PresentationSettings.");
				ReportDataSettings dataSettings = GetDataSettings();
				CheckParameter.ForNull(dataSettings, "Unable to get DataSettings.");
				(ReportView.Document.Serializer as ILegacySerialize<ElementType, ElementType>).Deserialize(presentationSettings.SerializedTextControlContent, dataSettings.Blocks, LoadBlocks, dataSettings.Blocks_DoRemoveFromReport);
			}
			finally
			{
				ResumeLoggingChanges();
			}
		}

		/// <summary>
		/// Pushes the settings' results documents to the service only when it is a report-document
		/// service.
		/// </summary>
		private void OnDocumentsChanged()
		{
			ReportViewSettings reportViewSettings = base.Settings as ReportViewSettings;
			CheckParameter.ForNull(reportViewSettings, "Unable to get ReportViewSettings.");
			if (reportViewSettings != null && _documentReportService is IReportDocReportService reportDocReportService)
			{
				reportDocReportService.SetResultsDocuments(reportViewSettings.ResultsDocuments);
			}
		}

		/// <summary>
		/// Each call resolves a fresh IColor from the view and copies alpha, red, green and blue
		/// into it.
		/// </summary>
		private IColor MakeColor(Color color)
		{
			IColor iColor = ReportView.Utility.Resolve<IColor>();
			iColor.SetARGB(color.A, color.R, color.G, color.B);
			return iColor;
		}

		private IColor MakeColor(string color)
		{
			return MakeColor(ColorTranslator.FromHtml(color));
		}

		private ReportPresentationSettings GetPresentationSettings()
		{
			ReportPresentationSettings result = null;
			if (base.Settings is ReportViewSettings)
			{
				result = (base.Settings.PresentationSettings as ReportPresentationSettings);
			}
			return result;
		}

		private ReportDataSettings GetDataSettings()
		{
			ReportDataSettings result = null;
			if (base.Settings is ReportViewSettings)
			{
				result = (base.Settings.DataSettings as ReportDataSettings);
			}
			return result;
		}

		private ReportViewSettings GetReportViewSettings()
		{
			return base.Settings as ReportViewSettings;
		}

		/// <summary>
		/// Called by the deserializer. When blocks are stored, their view ids are first remapped to
		/// the current views, then the blocks go to the view service with the original and new
		/// model id maps.
		/// </summary>
		private void LoadBlocks(IBlockDefinitions<ElementType> blocks)
		{
			ReportDataSettings dataSettings = GetDataSettings();
			if (dataSettings.Blocks != null)
			{
				FixViewsInBlocks(dataSettings);
				if (_reportService != null && _reportService is IReportViewService reportViewService)
				{
					reportViewService.LoadBlocks(blocks, dataSettings.OriginalModelIds, dataSettings.NewModelIds);
				}
			}
		}

		/// <summary>
		/// Rebinds each block to a current view. The block's stored view id is looked up in
		/// AllViews, saved by UpdateSettings, to get a view type and instance number, and the
		/// current view with that type and instance supplies the new Guid. Blocks whose type comes
		/// back as Default, or whose view is not found (Guid.Empty), keep their id.
		/// </summary>
		private void FixViewsInBlocks(ReportDataSettings dataSettings)
		{
			ViewsAndTypes viewsAndTypes = GetViewsAndTypes();
			foreach (IBlockDefinition<ElementType> block in dataSettings.Blocks)
			{
				int instance;
				AppViewType viewTypeAndIndex = dataSettings.AllViews.GetViewTypeAndIndex(block.ViewId, out instance);
				if (viewTypeAndIndex != AppViewType.Default)
				{
					Guid guid = viewsAndTypes.FindView(viewTypeAndIndex, instance);
					if (guid != Guid.Empty)
					{
						block.ViewId = guid;
					}
				}
			}
		}

		/// <summary>
		/// Both helpers do nothing while no view exists, so they are safe to pair around code that
		/// may run before Load.
		/// </summary>
		private void SuspendLoggingChanges()
		{
			if (ReportView != null)
			{
				ReportView.LogState.Suspend();
			}
		}

		private void ResumeLoggingChanges()
		{
			if (ReportView != null)
			{
				ReportView.LogState.Resume();
			}
		}

		/// <summary>
		/// False unless the settings are a ReportViewSettings with DeferLoad set.
		/// </summary>
		private bool GetDeferLoad()
		{
			ReportViewSettings obj = base.Settings as ReportViewSettings;
			bool result = obj != null && obj.DeferLoad;
			return result;
		}

		/// <summary>
		/// ConnectDocument runs on every call and registers only once, while the content is
		/// deserialized only on the first call. The user's page size and margins are applied before
		/// the content is loaded.
		/// </summary>
		private void LoadContents()
		{
			ConnectDocument();
			if (!ContentsLoaded)
			{
				LoadUserPageSettings();
				ReportPresentationSettings presentationSettings = GetPresentationSettings();
				CheckParameter.ForNull(presentationSettings, "Unable to get PresentationSettings.");
				ReportDataSettings dataSettings = GetDataSettings();
				CheckParameter.ForNull(dataSettings, "Unable to get DataSettings.");
				(ReportView.Document.Serializer as ILegacySerialize<ElementType, ElementType>).Deserialize(presentationSettings.SerializedTextControlContent, dataSettings.Blocks, LoadBlocks, dataSettings.Blocks_DoRemoveFromReport);
				ContentsLoaded = true;
			}
		}

		/// <summary>
		/// The stored page size and margins are applied only when both width and height are
		/// positive; with an unset width of 0 the view keeps its own defaults for both.
		/// </summary>
		private void LoadUserPageSettings()
		{
			ISize<double> iSize = ReportView.Utility.Resolve<ISize<double>>();
			iSize.Width = Trios.Properties.Settings.Default.ReportPageWidth;
			iSize.Height = Trios.Properties.Settings.Default.ReportPageHeight;
			if (!(iSize.Width <= 0.0) && !(iSize.Height <= 0.0))
			{
				ReportView.RibbonSupport.PageSetup.PageSize = iSize;
				IRect<double> iRect = ReportView.Utility.Resolve<IRect<double>>();
				iRect.Top = Trios.Properties.Settings.Default.ReportMarginTop;
				iRect.Left = Trios.Properties.Settings.Default.ReportMarginLeft;
				iRect.Bottom = Trios.Properties.Settings.Default.ReportMarginBottom;
				iRect.Right = Trios.Properties.Settings.Default.ReportMarginRight;
				ReportView.RibbonSupport.PageSetup.PageMargins = iRect;
			}
		}

		/// <summary>
		/// Only the four margins are written back and saved; the page size is not.
		/// </summary>
		private void SaveUserPageSettings()
		{
			Trios.Properties.Settings.Default.ReportMarginLeft = ReportView.RibbonSupport.PageSetup.PageMargins.Left;
			Trios.Properties.Settings.Default.ReportMarginTop = ReportView.RibbonSupport.PageSetup.PageMargins.Top;
			Trios.Properties.Settings.Default.ReportMarginRight = ReportView.RibbonSupport.PageSetup.PageMargins.Right;
			Trios.Properties.Settings.Default.ReportMarginBottom = ReportView.RibbonSupport.PageSetup.PageMargins.Bottom;
			Trios.Properties.Settings.Default.Save();
		}

		/// <summary>
		/// Returns true only when a report document gets a .tdoc name, compared without regard to
		/// case, so "a.TDOC" is accepted and "a.pdf" is not. Any report document is marked clean
		/// either way.
		/// </summary>
		private bool SetFileName(string fileName)
		{
			bool result = false;
			if (base.Doc is IResultsDoc { IsReportDoc: not false } resultsDoc)
			{
				string extension = Path.GetExtension(fileName);
				if (extension != null && string.Compare(".tdoc", extension, ignoreCase: true) == 0)
				{
					((IAppDocMain)resultsDoc).FileName = fileName;
					result = true;
				}
				resultsDoc.Dirty = false;
			}
			return result;
		}

		/// <summary>
		/// Registers the view once with the document report service under the settings id and keeps
		/// the per-view service it returns, then listens for views being released.
		/// </summary>
		private void ConnectDocument()
		{
			if (_documentReportService == null)
			{
				IResultsDoc resultsDoc = base.Doc as IResultsDoc;
				_documentReportService = EuphylliaAppWrap.Instance.ReportDocumentsService.AddDocument(ReportView, resultsDoc, base.Settings.Id);
				_reportService = _documentReportService.AddReportView(base.Settings.Id, ReportView);
				(_reportService as IReportViewService).OnViewReleased += ReportTab_OnViewReleased;
			}
		}

		/// <summary>
		/// When the service releases a view, the results document found for its Guid is removed
		/// from this report's settings.
		/// </summary>
		private void ReportTab_OnViewReleased(Guid guid)
		{
			ReportViewSettings reportViewSettings = base.Settings as ReportViewSettings;
			CheckParameter.ForNull(reportViewSettings, "Unable to get ReportViewSettings.");
			if (reportViewSettings != null && _documentReportService is IReportDocReportService reportDocReportService)
			{
				IResultsDoc item = reportDocReportService.FindResultsDoc(guid);
				reportViewSettings.RemoveResultsDocuments(new List<IResultsDoc>
				{
					item
				});
			}
		}

		private void SetDeferLoad(bool deferLoad)
		{
			ReportViewSettings obj = base.Settings as ReportViewSettings;
			if (obj != null)
			{
				obj.DeferLoad = deferLoad;
			}
		}

		/// <summary>
		/// Clears the defer flag; if Load has already run and skipped the content, the content is
		/// loaded now, otherwise a later Load picks it up.
		/// </summary>
		public void ClearDeferLoad()
		{
			SetDeferLoad(false);
			if (AlreadyLoaded)
			{
				LoadContents();
			}
		}

		/// <summary>
		/// Matches exact, case-sensitive extensions: "x.docx" gives DOCX, while "x.DOCX" or a file
		/// with no extension gives null.
		/// </summary>
		private ExportType? GetStreamTypeForFile(string fileName)
		{
			ExportType? result = null;
			if (Path.HasExtension(fileName))
			{
				string extension = Path.GetExtension(fileName);
				if (!(extension == ".doc"))
				{
					if (!(extension == ".docx"))
					{
						if (extension == ".pdf")
						{
							result = ExportType.PDF;
						}
					}
					else
					{
						result = ExportType.DOCX;
					}
				}
				else
				{
					result = ExportType.DOC;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true at once if the content is loaded; otherwise sleeps the calling thread in
		/// one-second steps and gives up with false once more than 30 seconds have passed.
		/// </summary>
		private bool WaitForThisViewLoaded()
		{
			bool result = true;
			DateTime now = DateTime.Now;
			while (!ContentsLoaded)
			{
				Thread.Sleep(1000);
				if (now.AddSeconds(30.0) < DateTime.Now)
				{
					result = false;
					break;
				}
			}
			return result;
		}

		public override bool CanPrint => true;

		/// <summary>
		/// When set before Load, the Load handler runs only Init and skips loading the content.
		/// </summary>
		public bool WillDispose
		{
			get;
			set;
		}

		/// <summary>
		/// Without a dialog it prints straight away; with one, the user may pick some pages or the
		/// current page but not a selection, and printing happens only on OK. The lambda passed to
		/// the dialog wrapper supplies its default result.
		/// </summary>
		public override void Print(bool showPrintDialog)
		{
			IReportDocument2<ElementType> document = ReportView.Document;
			using (PrintDocument printDocument = document.PrinterEx.GetPrintDocument() as PrintDocument)
			{
				if (showPrintDialog)
				{
					PrintDialog commonDialog = new PrintDialog
					{
						Document = printDocument,
						AllowSelection = false,
						AllowCurrentPage = true,
						AllowSomePages = true
					};
					using DialogWrapper<PrintDialog> dialogWrapper = DialogWrapper.CreateFromCommonDialog(commonDialog);
					DialogResult dialogResult = dialogWrapper.ShowDialog(() => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_ReportTab_GetPrintDialogResult(printDocument));
					if (dialogResult == DialogResult.OK)
					{
						document.PrinterEx.Print(printDocument);
					}
				}
				else
				{
					document.PrinterEx.Print(printDocument);
				}
			}
		}

		/// <summary>
		/// The document is first rendered through a PreviewPrintController, then shown in an 800 by
		/// 600 preview dialog owned by this tab.
		/// </summary>
		public override void PrintPreview()
		{
			IReportDocument2<ElementType> document = ReportView.Document;
			using (PrintDocument printDocument = document.PrinterEx.GetPrintDocument() as PrintDocument)
			{
				printDocument.PrintController = new PreviewPrintController();
				document.PrinterEx.Print(printDocument);
				PrintPreviewDialogEx form = new PrintPreviewDialogEx
				{
					Name = Resources.PrintPreviewName,
					Document = printDocument,
					ClientSize = new Size(800, 600)
				};
				using DialogWrapper<PrintPreviewDialogEx> dialogWrapper = DialogWrapper.CreateFromForm(form);
				dialogWrapper.ShowDialog(this, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().DocTabs_ReportTab_GetPrintPreviewDialogResult(printDocument));
			}
		}

		/// <summary>
		/// Writes the view back into the settings after load: the text content and split ratio go
		/// to the presentation settings, and the blocks to the data settings. The stored block list
		/// becomes the serialized special blocks with the application blocks appended.
		/// ReportViewsOnly keeps only the views those blocks reference, while AllViews records
		/// every view for FixViewsInBlocks to use on a later load.
		/// </summary>
		public void UpdateSettings()
		{
			if (!AlreadyLoaded)
			{
				return;
			}
			ILegacySerialize<ElementType, ElementType> obj = ReportView.Document.Serializer as ILegacySerialize<ElementType, ElementType>;
			if (obj == null)
			{
				return;
			}
			ISerializedContent<ElementType, ElementType> content = obj.Serialize();
			ReportPresentationSettings presentationSettings = GetPresentationSettings();
			if (presentationSettings != null)
			{
				if (ReportView != null && ReportView.Document != null)
				{
					presentationSettings.SerializedTextControlContent = content.SerializedTextControlContent;
				}
				presentationSettings.TokenWindowSplit = ReportView.SplitRatio;
			}
			ReportDataSettings dataSettings = GetDataSettings();
			if (dataSettings != null)
			{
				dataSettings.Blocks = content.SpecialBlocks;
				foreach (IBlockDefinition<ElementType> appBlock in content.AppBlocks)
				{
					dataSettings.Blocks.Add(appBlock);
				}
				dataSettings.ReportViewsOnly = GetViewsAndTypes(dataSettings.Blocks);
				dataSettings.AllViews = GetViewsAndTypes();
			}
		}

		/// <summary>
		/// Lists each distinct, non-empty view id that the blocks reference and that matches an
		/// existing view, so three blocks on views A, A and B give two entries. The result is empty
		/// when the service is not a results-document service.
		/// </summary>
		private ViewsAndTypes GetViewsAndTypes(IBlockDefinitions<ElementType> blocks)
		{
			ViewsAndTypes viewsAndTypes = new ViewsAndTypes();
			List<Guid> list = new List<Guid>();
			if (_documentReportService is IResultsDocReportService resultsDocReportService)
			{
				List<IAppViewSettings> views = resultsDocReportService.GetViews();
				foreach (IBlockDefinition<ElementType> block in blocks)
				{
					if (!(block.ViewId != Guid.Empty) || list.Contains(block.ViewId))
					{
						continue;
					}
					foreach (IAppViewSettings item in views)
					{
						if (block.ViewId == item.Id)
						{
							viewsAndTypes.Add((AppViewType)item.Type, item.Id);
							list.Add(block.ViewId);
						}
					}
				}
			}
			return viewsAndTypes;
		}

		/// <summary>
		/// Lists every view of the results document with its type, or nothing when the service is
		/// not a results-document service.
		/// </summary>
		private ViewsAndTypes GetViewsAndTypes()
		{
			ViewsAndTypes viewsAndTypes = new ViewsAndTypes();
			if (_documentReportService is IResultsDocReportService resultsDocReportService)
			{
				List<IAppViewSettings> views = resultsDocReportService.GetViews();
				foreach (IAppViewSettings item in views)
				{
					viewsAndTypes.Add((AppViewType)item.Type, item.Id);
				}
			}
			return viewsAndTypes;
		}

		public static IAppViewSettings CreateDefaultViewSettings()
		{
			return new ReportViewSettings();
		}

		/// <summary>
		/// Report number 2 gives the numbered title; zero or a negative number gives the plain one.
		/// </summary>
		public static string MakeReportTitle(int reportNumber)
		{
			return (reportNumber > 0) ? string.Format(Resources.ReportTitleWithNumber, reportNumber) : Resources.ReportTitle;
		}

		private void DragDropEvents_DragEnter(object sender, object e)
		{
			CheckDragEnterResults(e as DragEventArgs);
		}

		/// <summary>
		/// App-started drags show the Copy effect; other drags keep whatever effect the event
		/// already carries.
		/// </summary>
		private void DragDropEvents_DragOver(object sender, object e)
		{
			DragEventArgs dragEventArgs = e as DragEventArgs;
			if (EuphylliaAppWrap.Instance.ResultsManager.InitiatedDragDrop(dragEventArgs))
			{
				dragEventArgs.Effect = DragDropEffects.Copy;
			}
		}

		private void DragDropEvents_DragDrop(object sender, object e)
		{
			DragDropResults(e as DragEventArgs);
		}

		private void GraphEvents_RequestEdit(object sender, IGraphEditRequestArgs<ElementType> e)
		{
			GraphEditHandler.Show(e);
		}

		/// <summary>
		/// Only the "SaveReportTemplateActive" request is decided here, and it is allowed only for
		/// a report document; other requests are left unchanged.
		/// </summary>
		private void ContextMenuEvents_Request(object sender, IRequest<string> e)
		{
			string text;
			switch (text = e.Object)
			{
			case "SaveReportTemplateActive":
				e.AllowRequest = (_documentReportService != null && _documentReportService.ResultsDoc != null && _documentReportService.ResultsDoc.IsReportDoc);
				break;
			}
		}

		/// <summary>
		/// Only these two context-menu commands are passed on to the main application.
		/// </summary>
		private void ContextMenuEvents_Command(object sender, string e)
		{
			string text;
			switch (text = e)
			{
			case "ReportCmdInsertImage":
			case "SaveReportTemplateActive":
				SendCommandForProcessing(e);
				break;
			}
		}

		/// <summary>
		/// Copies only a change to dirty; the view becoming clean never clears the document.
		/// </summary>
		private void IsDirty_ValueChanged(object sender, bool e)
		{
			if (!base.Doc.Dirty && e)
			{
				base.Doc.Dirty = e;
			}
		}

		/// <summary>
		/// Shows Copy when at least one dragged document is valid and None otherwise; it returns
		/// true for any app-started drag, whatever the effect.
		/// </summary>
		private bool CheckDragEnterResults(DragEventArgs e)
		{
			bool result = false;
			if (EuphylliaAppWrap.Instance.ResultsManager.InitiatedDragDrop(e))
			{
				result = true;
				if (base.Doc is IResultsDoc thisDoc)
				{
					List<IResultsDoc> validDraggedDocuments = GetValidDraggedDocuments(e, thisDoc);
					e.Effect = ((validDraggedDocuments.Count > 0) ? DragDropEffects.Copy : DragDropEffects.None);
				}
			}
			return result;
		}

		/// <summary>
		/// Keeps dragged documents that are not null, not this document, not experiments, not
		/// reports and not running.
		/// </summary>
		private static List<IResultsDoc> GetValidDraggedDocuments(DragEventArgs e, IResultsDoc thisDoc)
		{
			List<SelectedItem> dragDropItems = EuphylliaAppWrap.Instance.ResultsManager.GetDragDropItems(e, true);
			List<IResultsDoc> list = new List<IResultsDoc>();
			foreach (SelectedItem item in dragDropItems)
			{
				ResultsDoc document = item.Document;
				if (document != null && document != thisDoc && !document.IsExperimentDoc && !document.IsReportDoc && !document.IsRunning)
				{
					list.Add(document);
				}
			}
			return list;
		}

		/// <summary>
		/// Report documents take the dropped results directly; any other results document is
		/// offered a new multi-document report.
		/// </summary>
		private bool DragDropResults(DragEventArgs e)
		{
			bool result = false;
			if (EuphylliaAppWrap.Instance.ResultsManager.InitiatedDragDrop(e))
			{
				result = true;
				if (base.Doc is IResultsDoc { IsReportDoc: not false })
				{
					DragDropResultsOntoReportDocument(e);
				}
				else
				{
					DragDropResultsOntoResultsDocument(e);
				}
			}
			return result;
		}

		/// <summary>
		/// Adds each valid dragged document and, for overlay documents, their foreign documents not
		/// already listed. Dragging A and then an overlay holding A and B gives A, the overlay, B.
		/// </summary>
		private void DragDropResultsOntoReportDocument(DragEventArgs e)
		{
			if (!(base.Doc is IResultsDoc thisDoc))
			{
				return;
			}
			ReportViewSettings reportViewSettings = GetReportViewSettings();
			if (reportViewSettings != null)
			{
				List<IResultsDoc> validDraggedDocuments = GetValidDraggedDocuments(e, thisDoc);
				List<IResultsDoc> list = new List<IResultsDoc>();
				foreach (IResultsDoc item in validDraggedDocuments)
				{
					list.Add(item);
					if (item.IsOverlayDoc && item is IResultsDocOverlay resultsDocOverlay)
					{
						List<IResultsDoc> foreignResultsDocs = resultsDocOverlay.GetForeignResultsDocs();
						foreach (IResultsDoc item2 in from foreignDocument in foreignResultsDocs
							where !list.Contains(foreignDocument)
							select foreignDocument)
						{
							list.Add(item2);
						}
					}
				}
				reportViewSettings.AddResultsDocuments(list);
			}
		}

		/// <summary>
		/// After a Yes answer, a new report is built from this document followed by the dragged
		/// ones; if it is created, this tab's settings are serialized first so the copy into the
		/// new report's settings is current.
		/// </summary>
		private void DragDropResultsOntoResultsDocument(DragEventArgs e)
		{
			if (!(base.Doc is IResultsDoc resultsDoc))
			{
				return;
			}
			ReportViewSettings reportViewSettings = GetReportViewSettings();
			if (reportViewSettings == null)
			{
				return;
			}
			List<IResultsDoc> validDraggedDocuments = GetValidDraggedDocuments(e, resultsDoc);
			if (validDraggedDocuments.Count > 0)
			{
				DialogResult dialogResult = TAMessageBox.Show(MainApp.App.MainForm, Resources.ReportTitle, "You are dragging results documents onto a single file Report. Do you want to create a multi-document report with these files?", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, () => ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_DocTabs_ReportTab_PromptMultiDocumentReportFile());
				if (dialogResult == DialogResult.Yes)
				{
					List<IResultsDoc> docs = new List<IResultsDoc> { resultsDoc };
					docs.AddRange(validDraggedDocuments);
					ReportViewSettings reportViewSettings2 = ReportMenuHelper.GenerateNewReport(docs);
					if (reportViewSettings2 != null)
					{
						UpdateSettings();
						ReportTemplateLoadHelper.CopySettings(reportViewSettings, reportViewSettings2);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing when the main application is not a command consumer.
		/// </summary>
		private static void SendCommandForProcessing(string command)
		{
			if (MainApp.App is ICmdConsumer cmdConsumer)
			{
				cmdConsumer.HandleCmd(new MenuItemWrapper(command));
			}
		}

		/// <summary>
		/// DisposeMain runs whatever the disposing argument is, before the designer components and
		/// the base class are disposed.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			DisposeMain();
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Only names the control and wires the Load handler, which is where the report view is
		/// actually built.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			base.Name = "ReportTab";
			base.Load += ReportTab_Load;
			ResumeLayout(false);
		}
	}
}
