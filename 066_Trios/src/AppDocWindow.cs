/*
 * Shows an IAppDoc as a docking document window whose body is a tab host, with one tab per
 * document view. The base constructor creates the host, and the constructor fetches it back as the
 * first control. The constructor then fills the host from the document's view settings and
 * subscribes to the document's change events. DocumentChanged replays each change onto the host:
 * views added, removed or activated, plus icon and title updates. Menu and ribbon commands are
 * handled here first when they concern tabs, then passed to the active view, then to the document.
 * Dispose detaches the host and the document subscription.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.Dock;

using CalroVex.CommonComponents.General;
using CalroVex.CommonComponents.ResultsHandler;
using CalroVex.RibbonSupport;
using CalroVex.Utils;

using Trios.DocTabs;

namespace Trios
{
	/// <summary>
	/// A Document Window which references an <see cref="IAppDoc"/>.
	/// </summary>
	public class AppDocWindow : DocumentWindow, IAppDocWindow, ICmdConsumerExtended, ICmdConsumer
    {
		//--------------------------------------------
		#region Private Variables
		//--------------------------------------------
		// Host that displays the tabs
		private IDocTabHost _host;
		#endregion
		//--------------------------------------------
		#region Properties
		//--------------------------------------------
		#region "Documents Properties"
		private bool IsOverlayDoc
		{
			// False for any document that is not a ResultsDoc. TweakMenuItem uses it to hide the
			// export-to-overlay command.
			get 
			{
				ResultsDoc doc = Doc as ResultsDoc;
				if (doc != null)
				{
					return doc.IsOverlayDoc;
				}
				return false;
			}
		}

		/// <summary>
		/// False for any document that is not a ResultsDoc, like IsOverlayDoc.
		/// </summary>
		private bool IsReportDoc
		{
			get 
			{
				ResultsDoc doc = Doc as ResultsDoc;
				if (doc != null)
				{
					return doc.IsReportDoc;
				}
				return false;
			}
		}

		/// <summary>
		/// True only while the constructor builds the initial tabs. It is reset in a finally block,
		/// so it goes back to false even if creating a view throws.
		/// </summary>
		private bool DuringInitialization { get; set; }
		#endregion "Documents Properties"
		#endregion Properties
		//--------------------------------------------
		#region Constructors
		//--------------------------------------------
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="document">The Method Doc to show tabs for, not <c>null</c>.</param>
		/// <param name="dockManager">The dock manager that this window is part of, not <c>null</c>.</param>
		public AppDocWindow(IAppDoc document, DockManager dockManager) : 
			base(dockManager, "Key TODO", document.DisplayFileName(DisplayFileNameType.Short), document.Image16, new Trios.DocTabs.DocTabHost())
		{
			CheckParameter.ForNull(document, null);
			CheckParameter.ForNull(dockManager, null);

			// Results documents are titled with their signed file name, not the short display name
			// passed to the base constructor.
			if (document is IResultsDoc doc)
			{
				this.Text = doc.DisplaySignedFileName;
			}

			Doc = document;
			Tag = document;
			ToolTipText = document.DisplayFileName(DisplayFileNameType.Long);
			// Add the doc Tabs
			_host = (IDocTabHost)this.Controls[0];
			_host.HideSingleTab = document.HideSingleTab;

			// This subscription is removed again in Dispose when disposing is true.
			Doc.Events.OnChanged += Doc_DocumentChanged;

			DuringInitialization = true;
			try
			{
				List<IAppViewSettings> views = document.Views;

				foreach (IAppViewSettings view in views)
				{
					// Spirometry views never get a tab in this window.
					if(view.Type == (int)AppViewType.Spirometry)
					{
						continue;
					}

					// When the results manager is set not to load saved view settings, each view's
					// presentation settings are reset to defaults before its tab is created.
					if (!EuphylliaAppWrap.Instance.ResultsManager.LoadViewSettingsOnOpen)
					{
						view.SetPresentationSettingsToDefault();
					}
					IDocTab doctab = document.CreateView(document, view);
					_host.Add(doctab);
				}

				// Activates the document's remembered active view if there is one, otherwise the
				// first tab. If no views produced tabs, nothing is activated.
				if (Doc.ActivePhysicalView != null)
				{
					_host.MakeActive(Doc.ActivePhysicalView as IDocTab, true);
				}
				else if (_host.Count > 0)
				{
					_host.MakeActive(_host[0], true);
				}
			}
			finally
			{
				DuringInitialization = false;
			}
		}
		#endregion
		//--------------------------------------------
		#region Dispose
		//--------------------------------------------
		/// <summary>
		/// Dispose of resources.
		/// </summary>
		/// <param name="disposing">Whether to perform full disposal.</param>
		protected override void Dispose(bool disposing)
		{
			// The host's handlers are stripped and _host is nulled whatever the value of
			// disposing. DocumentChanged tests _host for null, so a change that arrives after
			// disposal does nothing.
			EventFreeHelper.RemoveAllEventHandlers(_host as System.ComponentModel.Component);
            _host = null;

			if (disposing)
			{
				if (this.Doc != null && this.Doc.Events != null)
					this.Doc.Events.OnChanged -= Doc_DocumentChanged;
			}

			base.Dispose(disposing);
		}
		#endregion	
		//--------------------------------------------
		#region Event Handlers
		//--------------------------------------------
		private void TabSelectMenu_Click(object sender, EventArgs e)
		{
			// The menu item's Tag holds the command string, which is wrapped and routed through
			// HandleCmd.
			HandleCmd(new MenuItemWrapper((string)(sender as ToolStripMenuItem).Tag));
		}

		/// <summary>
		/// Called when the document that this window is looking at changes.
		/// </summary>
		private delegate void DocumentChangedDelegate(MultipleEventArgs e);
		/// <summary>
		/// Called when the document that this window is looking at changes.
		/// </summary>
		/// <param name="sender">The object raising the event.</param>
		/// <param name="e">Arguments.</param>
		public void Doc_DocumentChanged(object sender, MultipleEventArgs e)
		{
			// Document events may arrive off the UI thread. They are then queued with BeginInvoke,
			// so DocumentChanged can run after the window is disposed.
			if (MainApp.App.InvokeRequiredForUI)
			{
				MainApp.App.BeginInvokeForUI(new DocumentChangedDelegate(DocumentChanged), e);
			}
			else
			{
				DocumentChanged(e);
			}
		}
		#endregion
		//--------------------------------------------
		#region Document Event Handling
		//--------------------------------------------
		/// <summary>
		/// Watch for changes in the document and update the UI.
		/// </summary>
		/// <param name="e">event arguments.</param>
		public void DocumentChanged(MultipleEventArgs e)
		{
			// Covers queued changes that run after Dispose has cleared the host.
			if (_host == null)
			{
				return;
			}
			// A batch that only swaps the active view back and forth is dropped entirely; every
			// other batch is applied event by event.
			if (!IsCircularViewChange(e))
			{
				// Each event is matched against the known argument types in turn. The first match
				// handles it and continues to the next event.
				foreach (SingleEventArgs eventArg in e)
				{
					AppDocViewAddedEventArgs viewAdded = eventArg as AppDocViewAddedEventArgs;
					if (viewAdded != null)
					{
						_host.Add(Doc.CreateView(Doc, viewAdded.View));
						continue;
					}

					AppDocViewRemovedEventArgs viewRemoved = eventArg as AppDocViewRemovedEventArgs;
					if (viewRemoved != null)
					{
						// Views whose physical view is not an IDocTab are ignored. Otherwise the
						// tab is removed from the host first and then disposed if it supports
						// IDisposable.
						IDocTab testTab = viewRemoved.View.PhysicalView as IDocTab;
						if (testTab != null)
						{
							_host.Delete(viewRemoved.View.PhysicalView as IDocTab);
							if (viewRemoved.View.PhysicalView is IDisposable disposableView)
							{
								disposableView.Dispose();
							}
						}
						continue;
					}

					AppDocAllViewsButOneRemovedEventArgs allViewsButOneRemoved = eventArg as AppDocAllViewsButOneRemovedEventArgs;
					if (allViewsButOneRemoved != null)
					{
						IDocTab testTab = allViewsButOneRemoved.View.PhysicalView as IDocTab;
						if (testTab != null)
						{
							_host.DeleteAllButOne(allViewsButOneRemoved.View.PhysicalView as IDocTab);
						}
						continue;
					}

					AppDocAllViewsRemovedEventArgs allViewsRemoved = eventArg as AppDocAllViewsRemovedEventArgs;
					if (allViewsRemoved != null)
					{
						_host.DeleteAll();
						continue;
					}

					AppDocActiveViewChangedEventArgs activeViewChanged = eventArg as AppDocActiveViewChangedEventArgs;
					if (activeViewChanged != null)
					{
						// Activation passes the tab being left as well, or null when there was no
						// previous view.
						_host.MakeActive(activeViewChanged.To.PhysicalView as IDocTab, false, activeViewChanged.From != null ? activeViewChanged.From.PhysicalView as IDocTab : null);
						continue;
					}

					ResultsDocRunningStateChangedEventArgs resultsDocRunningState = eventArg as ResultsDocRunningStateChangedEventArgs;
					if (resultsDocRunningState != null)
					{
						SetImage();
						continue;
					}

					AppDocRunningStateChangedEventArgs runningStateChanged = eventArg as AppDocRunningStateChangedEventArgs;
                    if (runningStateChanged != null)
                    {
						SetImage();
						continue;
                    }

					// The display name may have changed, if so rename the display name
					CalroVex.Common.RenmeDor.IAppDocDisplayNameChangedEventArgs de = eventArg as CalroVex.Common.RenmeDor.IAppDocDisplayNameChangedEventArgs;
					if (de != null)
					{
						// Results documents keep their signed file name as the title; others take
						// the event's short name. Errors while setting the title or tooltip are
						// swallowed.
						string finalDisplayName = Doc is IResultsDoc ? ((IResultsDoc)Doc).DisplaySignedFileName : de.ShortName;
						try
						{
							this.Text = finalDisplayName;
							this.ToolTipText = de.LongName;
						}
						catch(Exception)
						{
						}
					}
				}
			}
		}

		private bool IsCircularViewChange(MultipleEventArgs e)
		{
			// True only for exactly two active-view changes that undo each other. For example, a
			// first event going from view 3 to view 7 and a second going from 7 to 3: 3 equals the
			// second event's To, and 7 equals the first event's To.
			if (e.Count == 2)
			{
				//event on this view, only "view changed", ignore  event
				AppDocActiveViewChangedEventArgs evtA = e[0] as CalroVex.Utils.AppDocActiveViewChangedEventArgs;
				if (evtA != null)
				{
					AppDocActiveViewChangedEventArgs evtB = e[1] as CalroVex.Utils.AppDocActiveViewChangedEventArgs;
					if (evtB != null && evtA.From != null && evtA.To != null && evtB.From != null && evtB.To != null && evtA.From.Id == evtB.To.Id && evtB.From.Id == evtA.To.Id)
					{
						return true;
					}
				}
			}
			return false;
		}
		#endregion

		//--------------------------------------------
		#region Image
		//--------------------------------------------
		/// <summary>
		/// Update the icon on the tab.
		/// </summary>
		public void SetImage()
		{
			try
			{
				// Failures reading or applying the document image are ignored, leaving the old
				// icon.
				this.Image = Doc.Image16;
			}
			catch (Exception)
			{
			}
		}
		#endregion SmallImage
		//--------------------------------------------
		#region IAppDocWindow Members
		//--------------------------------------------
		bool IAppDocWindow.Active
		{
			get
			{
				return this.Active;
			}
		}

		/// <summary>
		/// Conrolled delete of a tab from the host.
		/// </summary>
		/// <param name="tab">The tab to delete.</param>
		/// <returns><c>true</c> on success, <c>false</c> on failure.</returns>
		public bool Delete(IDocTab tab)
		{
			// Tab add and delete go straight to the host, not to the document's view list.
			return _host.Delete(tab);
		}

		/// <summary>
		/// Controlled delete of all tabs in the window except the given one.
		/// </summary>
		/// <param name="tab">The tab to keep.</param>
		/// <returns><c>true</c> on success, <c>false</c> on failure.</returns>
		public bool DeleteAllButOne(IDocTab tab)
		{
			return _host.DeleteAllButOne(tab);
		}

		/// <summary>
		/// Controlled addition of a tab to the window. Call this rather than adding the tab to the <see cref="Controls"/>.
		/// </summary>
		/// <param name="tab">The tab to add, not <c>null</c>.</param>
		/// <returns><c>true</c> if added, <c>false</c> otherwise.</returns>
		public bool Add(IDocTab tab)
		{
			return _host.Add(tab);
		}

		/// <summary>
		/// Controlled delete of all tabs in the window.
		/// </summary>
		/// <returns><c>true</c> on success, <c>false</c> on failure.</returns>
		public bool DeleteAll()
		{
			return _host.DeleteAll();
		}

		/// <summary>
		/// Gets a list of the names of all of the tabs hosted by this window.
		/// </summary>
		/// <returns>The tab names, not <c>null</c> but may be empty.</returns>
		public List<string> TabNames { get { return _host.TabNames; } }

		/// <summary>
		/// The total number of tabs hosted by the host.
		/// </summary>
		/// <returns>The count of tabs.</returns>
		public int Count { get { return _host.Count; } }

		/// <summary>
		/// Get the tab at the specified index.
		/// </summary>
		/// <param name="index">The index of the tab requested. Must be properly bounded.</param>
		/// <returns>The <see cref="IDocTab"/> at the specified index.</returns>
		public IDocTab this[int index] { get { return _host[index]; } }

		/// <summary>
		/// Gets the <see cref="CalroVex.Utils.IAppDoc"/> displayed in this document tab host.
		/// </summary>
		public IAppDoc Doc { get; }
		#endregion

		#region ICmdConsumer Members

		/// <summary>
		/// Tab commands are settled here with handled left true. Unknown commands fall through
		/// first to the active physical view, then to the document.
		/// </summary>
		public bool TweakMenuItem(MenuItemWrapper mi)
		{
			bool handled = true;

			switch (mi.MenuCmd)
			{
				case "NewGraphTab":
					// New graph and spreadsheet commands are shown only when the document allows
					// that view type.
					mi.Enabled = Doc.AllowedNewViewTypes().Contains((int)AppViewType.Graph);
					mi.Visible = mi.Enabled;
					break;

				case "NewSpreadsheetTab":
					mi.Enabled = Doc.AllowedNewViewTypes().Contains((int)AppViewType.Sheet);
					mi.Visible = mi.Enabled;
					break;

				case "TabExportToNewOverlayDocument":
					// Export is offered only when the active tab is a graph and the document is
					// neither an overlay nor a report.
					mi.Enabled = Doc.ActivePhysicalView is GraphTab && !IsOverlayDoc && !IsReportDoc;
					mi.Visible = mi.Enabled;
					break;

				case "TabSelect":
					mi.Enabled = true;
					// The plain TabSelect command opens a chooser and is shown only once there are
					// more than 10 tabs.
					mi.Visible = (_host.Count > 10);
					break;

				default:
				{
					int index;
					// Numbered commands are TabSelect followed by a 1-based number. For
					// "TabSelect3" with five tabs, index becomes 2. The item is shown and checked
					// if that tab is active, and labelled "3 " plus the third tab's title. Numbers
					// past the tab count hide the item.
					if (MenuCmdList.CmdStringToNumber("TabSelect", mi.MenuCmd, out index))
					{
						index--;
						if (index < _host.Count)
						{
							mi.Visible = true;
							mi.Enabled = true;
							mi.Checked = (Doc.ActivePhysicalView == _host[index]);
							StringBuilder builder = new StringBuilder(mi.MenuCmd.Substring("TabSelect".Length) + " ");
							builder.Append(((IAppView)_host[index]).Title);
							mi.Text = builder.ToString();
						}
						else
						{
							mi.Visible = false;
						}
					}
					else
					{
						handled = false;
					}
				}
				break;
			}

			// Only commands not settled above reach the active view, and only those it also leaves
			// unhandled reach the document.
			if (!handled && Doc.ActivePhysicalView != null)
			{
				handled = Doc.ActivePhysicalView.TweakMenuItem(mi);
			}

			if (!handled)
			{
				handled = Doc.TweakMenuItem(mi);
			}

			return handled;
		}

		/// <summary>
		/// The string-command overload never handles anything.
		/// </summary>
		public bool HandleCmd(string command, string options)
		{
			return false;
		}

		public bool HandleCmd(MenuItemWrapper mi)
		{
			bool handled = true;

			switch (mi.MenuCmd)
			{
				case "NewGraphTab":
					AddNewTab(AppViewType.Graph);
					break;

				case "NewSpreadsheetTab":
					AddNewTab(AppViewType.Sheet);
					break;

				case "TabExportToNewOverlayDocument":
					if(Doc.ActivePhysicalView is GraphTab)
					{
						// The active graph view's settings are copied into fresh default graph
						// settings. They are written to a memory stream in the legacy format and
						// read back, and the analysis view settings are then cleared. The new
						// overlay document starts with no views and gets just this one before
						// being registered and displayed.
						ResultsDoc overlayDoc = EuphylliaAppWrap.Instance.NewOverlayDoc();
						overlayDoc.RemoveAllViews();

						IAppViewSettings viewSettings = Doc.ActiveView;
						Trios.Graph.GraphViewSettings gvs = GraphTab.CreateDefaultViewSettings() as Trios.Graph.GraphViewSettings;
						using (var memoryStream = new System.IO.MemoryStream())
						{
							// The BinaryWriter is created with leaveOpen true, so disposing it
							// leaves the memory stream open to be read back below.
							using (var binaryWriter = new System.IO.BinaryWriter(memoryStream, new UTF8Encoding(), true))
							{
								using(var triLegacyWriter = new CalroVex.Common.General.EAVDataFormat.LegacyTriFileFormatWriter(binaryWriter, true))
								{
									viewSettings.Write(triLegacyWriter, null, null, null);
								}
							}
							// The stream must be rewound to the start, or the read would begin at
							// the end of the written data.
							memoryStream.Seek(0, System.IO.SeekOrigin.Begin);
							var binaryReader = new System.IO.BinaryReader(memoryStream);
							gvs.Read(binaryReader, null, null);
							binaryReader = null;
							gvs.AnalysisViewSettings.Clear();
						}

						overlayDoc.AddView(gvs);
						EuphylliaAppWrap.Instance.Add(overlayDoc);
						EuphylliaAppWrap.Instance.WindowManager.DisplayDocumentWindow(overlayDoc);
					}
					break;

				case "TabSelect":
					List<string> names = _host.TabNames;
					int active = _host.ActiveTab;

					using (var dialog = CalroVex.Common.General.ModalDialogSentinel.WinForms.DialogWrapper.CreateFromForm<Dialogs.MoreViewsForm>(new Dialogs.MoreViewsForm(names, active)))
					{
						// Shows the chooser with the tab names and the active tab index. It
						// returns the dialog result and the selected index. The last argument asks
						// the registered default-result provider for a response built from the
						// same names and active index.
						var (res, index) = dialog.ShowDialog(EuphylliaAppWrap.Instance.MainForm, (result, dlg) => dlg.SelectedItem, () => CalroVex.Common.General.ModalDialogSentinel.ModalDialogDefaultResultProviderLocatorSingleton.Instance.Get().Get<ITriosModalDialogDefaultResultProvider>().Trios_AppDocWindow_GetMoreViewsFormResponse(names, active));
						// The index is rechecked against the current tab count before activation.
						if (res == DialogResult.OK && index < _host.Count)
							ActivateView(index);
					}
					break;

				default:
					int which;
					// The number is 1-based, so "TabSelect2" activates the tab at index 1. The
					// break inside the if leaves handled true; a number past the tab count falls
					// to handled = false.
					if (MenuCmdList.CmdStringToNumber("TabSelect", mi.MenuCmd, out which))
					{
						if (which - 1 < _host.Count)
						{
							ActivateView(which - 1);
							break;
						}
					}
					handled = false;
					break;
			}

			if (!handled && Doc.ActivePhysicalView != null)
			{
				handled = Doc.ActivePhysicalView.HandleCmd(mi);
			}

			if (!handled)
			{
				handled = Doc.HandleCmd(mi);
			}

			return handled;
		}

		private void AddNewTab(AppViewType appViewType)
		{
			// Only the document is changed here. The host gets the new tab when a view-added event
			// reaches DocumentChanged.
			IAppViewSettings viewSettings = Doc.CreateViewSettings(appViewType);
			Doc.AddView(viewSettings);
			Doc.ActiveView = viewSettings;
		}
		private void ActivateView(int index)
		{
			try
			{
				// A failure to activate is reported as an error notification, without a dialog,
				// naming the index.
				_host.MakeActive(_host[index], false);
			}
			catch (Exception ex)
			{
				MainAppNotify.NotifyNoDialog(CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error, Properties.NotificationNumber.NotifyFailedToActivateDocTab, string.Format(Properties.Resources.NotifyFailedToActivateDocTabIndex, index), ex, false);
			}
		}

		#endregion

		#region ICmdConsumerExtended
		/// <summary>
		/// The extended consumer calls share one chain: the active view first, if it implements
		/// ICmdConsumerExtended, then the document if it does. A false from both means unhandled.
		/// </summary>
		public bool SelectedItemChanged(MenuItemWrapper mi)
		{
			bool handled = false;
			if(Doc.ActivePhysicalView != null)
			{
				if(Doc.ActivePhysicalView is ICmdConsumerExtended physicalViewExtended)
				{
					handled = physicalViewExtended.SelectedItemChanged(mi);
				}
			}

			if(!handled)
			{
				if (Doc is ICmdConsumerExtended docExtended)
				{
					handled = docExtended.SelectedItemChanged(mi);
				}
			}

			return handled;
		}

		public bool ValueEdited(MenuItemWrapper mi)
		{
			bool handled = false;
			if (Doc.ActivePhysicalView != null)
			{
				if (Doc.ActivePhysicalView is ICmdConsumerExtended physicalViewExtended)
				{
					handled = physicalViewExtended.ValueEdited(mi);
				}
			}

			if (!handled)
			{
				if (Doc is ICmdConsumerExtended docExtended)
				{
					handled = docExtended.ValueEdited(mi);
				}
			}

			return handled;
		}

		public bool BeforeDropDown(MenuItemWrapper mi)
		{
			bool handled = false;
			if (Doc.ActivePhysicalView != null)
			{
				if (Doc.ActivePhysicalView is ICmdConsumerExtended physicalViewExtended)
				{
					handled = physicalViewExtended.BeforeDropDown(mi);
				}
			}

			if (!handled)
			{
				if (Doc is ICmdConsumerExtended docExtended)
				{
					handled = docExtended.BeforeDropDown(mi);
				}
			}

			return handled;
		}

		public bool ColorPicked(MenuItemWrapper mi, System.Drawing.Color color)
		{
			bool handled = false;
			if (Doc.ActivePhysicalView != null)
			{
				if (Doc.ActivePhysicalView is ICmdConsumerExtended physicalViewExtended)
				{
					handled = physicalViewExtended.ColorPicked(mi, color);
				}
			}

			if (!handled)
			{
				if (Doc is ICmdConsumerExtended docExtended)
				{
					handled = docExtended.ColorPicked(mi, color);
				}
			}

			return handled;
		}

		/// <summary>
		/// Here a null operation means unhandled, so the document is asked only when the active
		/// view returns none.
		/// </summary>
		public virtual Divelements.SandRibbon.LivePreviewOperation StartLivePreview(MenuItemWrapper mi)
		{
			Divelements.SandRibbon.LivePreviewOperation lpo = null;
			if (Doc.ActivePhysicalView != null)
			{
				if (Doc.ActivePhysicalView is ICmdConsumerExtended physicalViewExtended)
				{
					lpo = physicalViewExtended.StartLivePreview(mi);
				}
			}

			if (lpo == null)
			{
				if (Doc is ICmdConsumerExtended docExtended)
				{
					lpo = docExtended.StartLivePreview(mi);
				}
			}

			return lpo;
		}

		#endregion
	}
}
