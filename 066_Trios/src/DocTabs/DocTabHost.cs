/*
 * Hosts document tabs in a tab strip, where each page wraps one control that implements IDocTab as
 * its first child control. Adding, deleting and activating tabs all go through the strip's Pages
 * collection. When the selection changes, the newly selected tab's view is activated and the
 * selection-text subscription moves to that view, feeding AnalysisUIManager. Context menu items
 * carry command strings in their Tag: a click forwards the string to EuphylliaAppWrap, and each
 * time the menu opens every tagged item's state is refreshed through TweakMenuItem. The
 * _ignoreSelectionChanges flag suppresses activation while Add inserts a page and while the
 * control is disposed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

using ActiproSoftware.UIStudio.TabStrip;
using ActiproSoftware.WinUICore;
using ActiproSoftware.WinUICore.Commands;
using Trios.Analysis;
using Trios.Misc;
using Trios.Properties;
using CalroVex.Utils;
using CalroVex.CommonComponents.General;

namespace Trios.DocTabs
{
	public class DocTabHost : UserControl, IDocTabHost, ICmdConsumer
	{
        /// <summary>
        /// Every lookup here (CurrentTab, Find, the indexer, GetDocTab) reads Controls[0] of a page
        /// and casts it to IDocTab, so a page's doc-tab control must be its first child.
        /// </summary>
        private TATabStrip        _tabStrip;
		private IContainer        components;
        private ContextMenuStrip  _contextMenuStrip1;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemNewSpreedsheetView;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemNewGraph;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemNewOverlay;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemCloseView;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemCloseAll;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect1;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect2;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect3;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect4;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect5;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect6;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect7;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect8;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect9;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelect10;
        private ToolStripMenuItem _spreadsheetViewToolStripMenuItemTabSelectViews;
        private ToolStripSeparator _toolStripSeparator1;
        private ToolStripSeparator _toolStripSeparator2;
        private ToolStripMenuItem _pToolStripMenuItem;
        private ToolStripMenuItem newReportViewToolStripMenuItem;
        private ToolStripMenuItem generateNewReportToolStripMenuItem;
        private ToolStripMenuItem generateNewReportFromTemplateToolStripMenuItem;

		public DocTabHost()
		{
			InitializeComponent();
		}

		/// <summary>
		/// The flag is set before tearing down the strip so that selection changes raised during
		/// teardown do not activate views. Handlers are stripped before the strip is disposed, and
		/// the active view is unsubscribed so it no longer calls back into this host.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if ( disposing )
			{
			    _ignoreSelectionChanges = true;
			    EventFreeHelper.RemoveAllEventHandlers( _tabStrip );
			    _tabStrip.Dispose();
			    _tabStrip = null;
			    DisconnectSelectionTextChanged();
			    ActiveView = null;
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DocTabHost));
			ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer renderer1 = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005ToolWindowTabStripRenderer();
			ActiproSoftware.Drawing.MultiColorLinearGradient linearGradient1 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			ActiproSoftware.Drawing.MultiColorLinearGradient linearGradient2 = new ActiproSoftware.Drawing.MultiColorLinearGradient();
			this._contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this._spreadsheetViewToolStripMenuItemNewSpreedsheetView = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemNewGraph = new System.Windows.Forms.ToolStripMenuItem();
            this._spreadsheetViewToolStripMenuItemNewOverlay = new System.Windows.Forms.ToolStripMenuItem();
            this.generateNewReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newReportViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this._spreadsheetViewToolStripMenuItemCloseView = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this._pToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this._spreadsheetViewToolStripMenuItemTabSelect1 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect2 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect3 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect4 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect5 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect6 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect7 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect8 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect9 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelect10 = new System.Windows.Forms.ToolStripMenuItem();
			this._spreadsheetViewToolStripMenuItemTabSelectViews = new System.Windows.Forms.ToolStripMenuItem();
			this._tabStrip = new Trios.Misc.TATabStrip();
			this.generateNewReportFromTemplateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this._contextMenuStrip1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._tabStrip)).BeginInit();
			this.SuspendLayout();
			// 
			// _contextMenuStrip1
			// 
			this._contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._spreadsheetViewToolStripMenuItemNewSpreedsheetView,
            this._spreadsheetViewToolStripMenuItemNewGraph,
            this._spreadsheetViewToolStripMenuItemNewOverlay,
            this.generateNewReportToolStripMenuItem,
            this.newReportViewToolStripMenuItem,
            this.generateNewReportFromTemplateToolStripMenuItem,
            this._toolStripSeparator1,
            this._spreadsheetViewToolStripMenuItemCloseView,
            this._spreadsheetViewToolStripMenuItemCloseAll,
            this._pToolStripMenuItem,
            this._toolStripSeparator2,
            this._spreadsheetViewToolStripMenuItemTabSelect1,
            this._spreadsheetViewToolStripMenuItemTabSelect2,
            this._spreadsheetViewToolStripMenuItemTabSelect3,
            this._spreadsheetViewToolStripMenuItemTabSelect4,
            this._spreadsheetViewToolStripMenuItemTabSelect5,
            this._spreadsheetViewToolStripMenuItemTabSelect6,
            this._spreadsheetViewToolStripMenuItemTabSelect7,
            this._spreadsheetViewToolStripMenuItemTabSelect8,
            this._spreadsheetViewToolStripMenuItemTabSelect9,
            this._spreadsheetViewToolStripMenuItemTabSelect10,
            this._spreadsheetViewToolStripMenuItemTabSelectViews});
            this._contextMenuStrip1.Name = "_contextMenuStrip1";
			resources.ApplyResources(this._contextMenuStrip1, "_contextMenuStrip1");
			this._contextMenuStrip1.Opened += new System.EventHandler( EuphylliaContextMenu_Update );
			// 
			// _spreadsheetViewToolStripMenuItemNewSpreedsheetView
			// 
			this._spreadsheetViewToolStripMenuItemNewSpreedsheetView.Image = global::Trios.Properties.Resources.spreadTab;
            this._spreadsheetViewToolStripMenuItemNewSpreedsheetView.Name = "_spreadsheetViewToolStripMenuItemNewSpreedsheetView";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemNewSpreedsheetView, "_spreadsheetViewToolStripMenuItemNewSpreedsheetView");
			this._spreadsheetViewToolStripMenuItemNewSpreedsheetView.Tag = "NewSpreadsheetTab";
			this._spreadsheetViewToolStripMenuItemNewSpreedsheetView.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemNewGraph
			// 
			this._spreadsheetViewToolStripMenuItemNewGraph.Image = global::Trios.Properties.Resources.graphTab;
            this._spreadsheetViewToolStripMenuItemNewGraph.Name = "_spreadsheetViewToolStripMenuItemNewGraph";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemNewGraph, "_spreadsheetViewToolStripMenuItemNewGraph");
			this._spreadsheetViewToolStripMenuItemNewGraph.Tag = "NewGraphTab";
			this._spreadsheetViewToolStripMenuItemNewGraph.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemNewOverlay
			// 
			this._spreadsheetViewToolStripMenuItemNewOverlay.Image = global::Trios.Properties.Resources.tonewgraph;
            this._spreadsheetViewToolStripMenuItemNewOverlay.Name = "_spreadsheetViewToolStripMenuItemNewOverlay";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemNewOverlay, "_spreadsheetViewToolStripMenuItemNewOverlay");
			this._spreadsheetViewToolStripMenuItemNewOverlay.Tag = "TabExportToNewOverlayDocument";
			this._spreadsheetViewToolStripMenuItemNewOverlay.Click += new System.EventHandler( EuphylliaMenu_Click );
            // 
            // generateNewReportToolStripMenuItem
            // 
            this.generateNewReportToolStripMenuItem.Name = "generateNewReportToolStripMenuItem";
            resources.ApplyResources(this.generateNewReportToolStripMenuItem, "generateNewReportToolStripMenuItem");
            this.generateNewReportToolStripMenuItem.Tag = "GenerateNewReport";
            this.generateNewReportToolStripMenuItem.Click += new System.EventHandler(this.EuphylliaMenu_Click);
            // 
            // newReportViewToolStripMenuItem
            // 
            this.newReportViewToolStripMenuItem.Name = "newReportViewToolStripMenuItem";
            resources.ApplyResources(this.newReportViewToolStripMenuItem, "newReportViewToolStripMenuItem");
            this.newReportViewToolStripMenuItem.Tag = "NewReportTabFromCurrentView";
            this.newReportViewToolStripMenuItem.Click += new System.EventHandler(this.EuphylliaMenu_Click);
            // 
            // _toolStripSeparator1
            // 
            this._toolStripSeparator1.Name = "_toolStripSeparator1";
            resources.ApplyResources(this._toolStripSeparator1, "_toolStripSeparator1");
			// 
			// _spreadsheetViewToolStripMenuItemCloseView
			// 
			this._spreadsheetViewToolStripMenuItemCloseView.Image = global::Trios.Properties.Resources.delete2;
            this._spreadsheetViewToolStripMenuItemCloseView.Name = "_spreadsheetViewToolStripMenuItemCloseView";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemCloseView, "_spreadsheetViewToolStripMenuItemCloseView");
			this._spreadsheetViewToolStripMenuItemCloseView.Tag = "CloseTab";
			this._spreadsheetViewToolStripMenuItemCloseView.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemCloseAll
			// 
			this._spreadsheetViewToolStripMenuItemCloseAll.Image = global::Trios.Properties.Resources.delete;
            this._spreadsheetViewToolStripMenuItemCloseAll.Name = "_spreadsheetViewToolStripMenuItemCloseAll";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemCloseAll, "_spreadsheetViewToolStripMenuItemCloseAll");
			this._spreadsheetViewToolStripMenuItemCloseAll.Tag = "CloseAllTabsButThis";
			this._spreadsheetViewToolStripMenuItemCloseAll.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _pToolStripMenuItem
			// 
			this._pToolStripMenuItem.Image = global::Trios.Properties.Resources.print;
            this._pToolStripMenuItem.Name = "_pToolStripMenuItem";
			resources.ApplyResources(this._pToolStripMenuItem, "_pToolStripMenuItem");
			this._pToolStripMenuItem.Tag = "FilePrint";
			this._pToolStripMenuItem.Click += new System.EventHandler( EuphylliaMenu_Click );
            // 
            // _toolStripSeparator2
            // 
            this._toolStripSeparator2.Name = "_toolStripSeparator2";
            resources.ApplyResources(this._toolStripSeparator2, "_toolStripSeparator2");
            // 
            // _spreadsheetViewToolStripMenuItemTabSelect1
            // 
            this._spreadsheetViewToolStripMenuItemTabSelect1.Name = "_spreadsheetViewToolStripMenuItemTabSelect1";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect1, "_spreadsheetViewToolStripMenuItemTabSelect1");
			this._spreadsheetViewToolStripMenuItemTabSelect1.Tag = "TabSelect1";
			this._spreadsheetViewToolStripMenuItemTabSelect1.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect2
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect2.Name = "_spreadsheetViewToolStripMenuItemTabSelect2";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect2, "_spreadsheetViewToolStripMenuItemTabSelect2");
			this._spreadsheetViewToolStripMenuItemTabSelect2.Tag = "TabSelect2";
			this._spreadsheetViewToolStripMenuItemTabSelect2.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect3
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect3.Name = "_spreadsheetViewToolStripMenuItemTabSelect3";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect3, "_spreadsheetViewToolStripMenuItemTabSelect3");
			this._spreadsheetViewToolStripMenuItemTabSelect3.Tag = "TabSelect3";
			this._spreadsheetViewToolStripMenuItemTabSelect3.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect4
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect4.Name = "_spreadsheetViewToolStripMenuItemTabSelect4";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect4, "_spreadsheetViewToolStripMenuItemTabSelect4");
			this._spreadsheetViewToolStripMenuItemTabSelect4.Tag = "TabSelect4";
			this._spreadsheetViewToolStripMenuItemTabSelect4.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect5
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect5.Name = "_spreadsheetViewToolStripMenuItemTabSelect5";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect5, "_spreadsheetViewToolStripMenuItemTabSelect5");
			this._spreadsheetViewToolStripMenuItemTabSelect5.Tag = "TabSelect5";
			this._spreadsheetViewToolStripMenuItemTabSelect5.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect6
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect6.Name = "_spreadsheetViewToolStripMenuItemTabSelect6";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect6, "_spreadsheetViewToolStripMenuItemTabSelect6");
			this._spreadsheetViewToolStripMenuItemTabSelect6.Tag = "TabSelect6";
			this._spreadsheetViewToolStripMenuItemTabSelect6.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect7
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect7.Name = "_spreadsheetViewToolStripMenuItemTabSelect7";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect7, "_spreadsheetViewToolStripMenuItemTabSelect7");
			this._spreadsheetViewToolStripMenuItemTabSelect7.Tag = "TabSelect7";
			this._spreadsheetViewToolStripMenuItemTabSelect7.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect8
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect8.Name = "_spreadsheetViewToolStripMenuItemTabSelect8";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect8, "_spreadsheetViewToolStripMenuItemTabSelect8");
			this._spreadsheetViewToolStripMenuItemTabSelect8.Tag = "TabSelect8";
			this._spreadsheetViewToolStripMenuItemTabSelect8.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect9
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect9.Name = "_spreadsheetViewToolStripMenuItemTabSelect9";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect9, "_spreadsheetViewToolStripMenuItemTabSelect9");
			this._spreadsheetViewToolStripMenuItemTabSelect9.Tag = "TabSelect9";
			this._spreadsheetViewToolStripMenuItemTabSelect9.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelect10
			// 
            this._spreadsheetViewToolStripMenuItemTabSelect10.Name = "_spreadsheetViewToolStripMenuItemTabSelect10";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelect10, "_spreadsheetViewToolStripMenuItemTabSelect10");
			this._spreadsheetViewToolStripMenuItemTabSelect10.Tag = "TabSelect10";
			this._spreadsheetViewToolStripMenuItemTabSelect10.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _spreadsheetViewToolStripMenuItemTabSelectViews
			// 
			this._spreadsheetViewToolStripMenuItemTabSelectViews.Image = global::Trios.Properties.Resources.window;
            this._spreadsheetViewToolStripMenuItemTabSelectViews.Name = "_spreadsheetViewToolStripMenuItemTabSelectViews";
			resources.ApplyResources(this._spreadsheetViewToolStripMenuItemTabSelectViews, "_spreadsheetViewToolStripMenuItemTabSelectViews");
			this._spreadsheetViewToolStripMenuItemTabSelectViews.Tag = "TabSelect";
			this._spreadsheetViewToolStripMenuItemTabSelectViews.Click += new System.EventHandler( EuphylliaMenu_Click );
			// 
			// _tabStrip
			// 
            this._tabStrip.AutoSetFocusOnClick = true;
            this._tabStrip.CloseButtonVisible = true;
			this._tabStrip.ContextMenuStrip = this._contextMenuStrip1;
			resources.ApplyResources(this._tabStrip, "VisibleTabStrip");
			this._tabStrip.Name = "VisibleTabStrip";
			linearGradient1.Angle = 90F;
			linearGradient1.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
			linearGradient1.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
				new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255))))) , 0.5F)};
			linearGradient1.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(193)))), ((int)(((byte)(224)))), ((int)(((byte)(255)))));
			renderer1.TabStripButtonHotBackgroundFill = linearGradient1;
			linearGradient2.Angle = 90F;
			linearGradient2.EndColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
			linearGradient2.IntermediateColors = new ActiproSoftware.Drawing.LinearGradientColorPosition[] {
				new ActiproSoftware.Drawing.LinearGradientColorPosition(System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255))))) , 0.5F)};
			linearGradient2.StartColor = System.Drawing.Color.FromArgb(((int)(((byte)(163)))), ((int)(((byte)(209)))), ((int)(((byte)(255)))));
			renderer1.TabStripButtonHotPressedBackgroundFill = linearGradient2;
			this._tabStrip.Renderer = renderer1;
			this._tabStrip.TabAlignment = ActiproSoftware.UIStudio.TabStrip.TabStripTabAlignment.Bottom;
			this._tabStrip.TabContextMenuStrip = null;
			this._tabStrip.Command += new ActiproSoftware.WinUICore.Commands.CommandEventHandler(this.onCommand);
			this._tabStrip.SelectionChanged += new ActiproSoftware.UIStudio.TabStrip.TabStripPageEventHandler(this.onSelectionChanged);
			this._tabStrip.TabStripPageTabToolTipDisplaying += new ActiproSoftware.UIStudio.TabStrip.TabStripPageEventHandler(this.onTabStripToolTipDisplaying);

            this._tabStrip.Resize += new EventHandler( this.onResize );

            // 
			// generateNewReportFromTemplateToolStripMenuItem
			// 
			this.generateNewReportFromTemplateToolStripMenuItem.Name = "generateNewReportFromTemplateToolStripMenuItem";
			resources.ApplyResources(this.generateNewReportFromTemplateToolStripMenuItem, "generateNewReportFromTemplateToolStripMenuItem");
			this.generateNewReportFromTemplateToolStripMenuItem.Tag = "GenerateNewReportFromTemplate";
			this.generateNewReportFromTemplateToolStripMenuItem.Click += new System.EventHandler(this.EuphylliaMenu_Click);
			// 
			// DocTabHost
			// 
			this.Controls.Add(this._tabStrip);
			this.Name = "DocTabHost";
			resources.ApplyResources( this, "$this" );
            this._contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._tabStrip)).EndInit();
            this.ResumeLayout(false);
		}
		#endregion

        /// <summary>
        /// Null when no page is selected, or when the selected page's first control is not an
        /// IDocTab.
        /// </summary>
        private IDocTab CurrentTab
        {
            get
            {
                return _tabStrip.SelectedPage == null ? null :
                   _tabStrip.SelectedPage.Controls[0] as IDocTab;
            }
        }

        /// <summary>
        /// Same Controls[0] lookup as CurrentTab, but for the page carried by a strip event.
        /// </summary>
        private IDocTab GetDocTab( TabStripPageEventArgs e )
        {
            return e.TabStripPage == null ? null : 
                e.TabStripPage.Controls[0] as IDocTab;
        }

        private int Find( IDocTab tab )
        {
            return Find( tab, _tabStrip );
        }

        /// <summary>
        /// A linear scan that compares by reference, ends at the first match through the rst == -1
        /// condition, and returns -1 when the tab is on no page. For example, with three pages and
        /// the tab on page 1, i=0 misses, i=1 sets rst=1, and the loop stops.
        /// </summary>
        private static int Find( IDocTab tab, TATabStrip tabStrip )
        {

            int count = tabStrip.Pages.Count;
            int rst = -1;

            for ( int i = 0; i < count && rst == -1; i++ )
            {
                if ( tabStrip.Pages[i].Controls[0] == tab )
                {
                    rst = i;
                }
            }
            return rst;
        }

        /// <summary>
        /// Only the selected tab is asked to recompute its size when the strip resizes.
        /// </summary>
        private void onResize( object sender, EventArgs e )
        {
            if ( null != CurrentTab )
            {
                CurrentTab.SetSize();
            }
            
        }

        /// <summary>
        /// Reads the tooltip from the tab each time it is about to show, so the text reflects the
        /// tab's current state.
        /// </summary>
        private void onTabStripToolTipDisplaying( object sender, ActiproSoftware.UIStudio.TabStrip.TabStripPageEventArgs e )
        {
            IDocTab tab = GetDocTab( e );
            if ( tab != null )
            {
                e.TabStripPage.ToolTipText = tab.ToolTipText;
            }
        }

        /// <summary>
        /// The close button is synced with CanDeleteTab even while selection changes are being
        /// ignored. Activation itself is skipped in that case. If an exception is thrown before the
        /// title is read, the notification is formatted with an empty name.
        /// </summary>
        private void onSelectionChanged( Object sender, ActiproSoftware.UIStudio.TabStrip.TabStripPageEventArgs e )
        {
            if ( Disposing )
            {
                return;
            }

        	string tabName = string.Empty;

	        try
			{
                if (CurrentTab != null && CurrentTab.CanDeleteTab != _tabStrip.CloseButtonVisible)
                    _tabStrip.CloseButtonVisible = CurrentTab.CanDeleteTab;

                if ( !_ignoreSelectionChanges )
                {
		            // Drops the previous view's subscription before activating the new tab, so at
		            // most one view is connected at a time.
		            DisconnectSelectionTextChanged();
                    IDocTab tab = GetDocTab( e );
                    if ( tab != null )
                    {
            			tabName = tab.Title;

                        // Passes null as the old tab. MakeActive is the path that supplies a real
                        // previous tab.
                        tab.MakeActiveView( null );
                        ConnectSelectionTextChanged( tab as IViewSelectionText );
                    }
                }
			}
			catch ( Exception exc )
			{
				string info = string.Format( Resources.NotifyFailedToActivateDocTab, tabName );

				MainAppNotify.NotifyDialog(
					CalroVex.Common.PublicInterfaces.Utils.Enums.NotificationLevel.Error,
					Properties.NotificationNumber.NotifyFailedToActivateDocTab,
					info,
					exc );
			}
        }

        /// <summary>
        /// The current selection text is pushed to the manager immediately, and only then is the
        /// handler subscribed. For a tab that is not an IViewSelectionText, ActiveView stays null
        /// from the preceding disconnect.
        /// </summary>
        private void ConnectSelectionTextChanged( IViewSelectionText view )
        {
            if ( view != null )
            {
				AnalysisUIManager.Instance.ActiveViewSelectionTextChanged( view );
                view.SelectionTextChanged += ActiveViewSelectionTextChanged;
                ActiveView = view;
            }
        }

        private void DisconnectSelectionTextChanged()
        {
            if ( ActiveView != null )
            {
                ActiveView.SelectionTextChanged -= ActiveViewSelectionTextChanged;
                ActiveView = null;
            }
        }

        /// <summary>
        /// Forwards ActiveView rather than sender; both refer to the same view while the
        /// subscription made in ConnectSelectionTextChanged is live.
        /// </summary>
        private void ActiveViewSelectionTextChanged( object sender, EventArgs e )
        {
            AnalysisUIManager.Instance.ActiveViewSelectionTextChanged( ActiveView );
        }

        /// <summary>
        /// Handles only the strip's "Close" command. Removal is left to the tab's own DeleteTab,
        /// and tabs whose CanDeleteTab is false ignore the close button.
        /// </summary>
        private void onCommand( object sender, CommandEventArgs e)
        {
            Trace.WriteLine( e.ToString() );
            if ( e.Command.Name == "Close" ) 
            {
                IDocTab curtab = CurrentTab;
                if ( curtab != null )
                {
                    if ( curtab.CanDeleteTab )
                    {
                        curtab.DeleteTab();
                    }
                }
            }
		}

        #region IDocTabHost members 

        /// <summary>
        /// True while Add inserts a page and during Dispose. While set, onSelectionChanged does not
        /// activate views or move the selection-text subscription.
        /// </summary>
        private bool _ignoreSelectionChanges = false;

        public bool Delete( IDocTab tab )
        {
            CheckParameter.ForNull( tab, null );
        	bool rst = Delete( tab, _tabStrip );
            return rst;
        }

        /// <summary>
        /// Returns false without change when the tab is not found on the strip.
        /// </summary>
        private static bool Delete( IDocTab tab, TATabStrip tabStrip )
        {
            CheckParameter.ForNull( tab, null );
            bool rst = false;
            int index = Find( tab, tabStrip );
            if ( index != -1 )
            {
                TabStripPage page = tabStrip.Pages[index];
                tabStrip.Pages.Remove( page );
                rst = true;
            }
            return rst;
        }

        /// <summary>
        /// Removes pages from the end so the indices still to be visited, including the kept index,
        /// keep pointing at the original pages. For example, with 4 pages and the kept tab at 1,
        /// pages 3 and 2 are removed, 1 is skipped, and 0 is removed. Returns false when the tab is
        /// not on the strip.
        /// </summary>
        public bool DeleteAllButOne( IDocTab tab )
        {
            CheckParameter.ForNull( tab, null );
            bool rst = false;
            int index = Find( tab );
            if ( index != -1 )
            {
                for ( int i = _tabStrip.Pages.Count - 1; i >= 0; i-- )
                {
                    if ( i != index )
                    {
                        _tabStrip.Pages.RemoveAt( i );
                    }
                }

                rst = true;
            }
            return rst;
        }

        public bool DeleteAll()
        {
            _tabStrip.Pages.Clear();
            return true;
        }

        public bool Add( IDocTab tab )
        {
            return AddImpl( tab );
        }

        /// <summary>
        /// The tab must also be a Control. Exceptions thrown while adding it to the page are
        /// swallowed, and the page is still added.
        /// </summary>
        public bool AddImpl( IDocTab tab )
        {
            CheckParameter.ForNull( tab, null );
            Control control = tab as Control;
            CheckParameter.ForAsFailure( control, null );

            TabStripPage page = new TabStripPage( tab.KeyName, tab.Title, tab.Image );

            try
            {
                page.Controls.Add( control );
            }
            catch ( Exception )
            {
            }

            page.ActiveControl = control;

            // Suppresses activation while the page is inserted, so a selection change raised by
            // Pages.Add does not activate a view; callers activate through MakeActive.
            _ignoreSelectionChanges = true;
            _tabStrip.Pages.Add( page );
            control.Dock = DockStyle.Fill;
            _ignoreSelectionChanges = false;
            return true;
        }

        #endregion


        #region IMenuHandler context menu things

        /// <summary>
        /// Tag holds the command string set in InitializeComponent. It is wrapped and routed to the
        /// application-wide command handler, not to this control's HandleCmd.
        /// </summary>
        private void EuphylliaMenu_Click( System.Object sender, System.EventArgs e )
        {
            Trace.WriteLine( sender );
            ToolStripMenuItem tsm = sender as ToolStripMenuItem;
            if ( tsm != null )
            {
                string cmd = (string)tsm.Tag;
                Trace.WriteLine( cmd );
                MenuItemWrapper miw = new MenuItemWrapper( cmd );
                EuphylliaAppWrap.Instance.HandleCmd( miw );
            }
        }

        /// <summary>
        /// Runs when the menu opens. Separators are skipped because they are not
        /// ToolStripDropDownItems. Each tagged item is mirrored into a temporary OwnerDrawMenuItem,
        /// TweakMenuItem adjusts that copy, and Enabled, Text, Checked (ToolStripMenuItem only) and
        /// Visible are copied back.
        /// </summary>
        private void EuphylliaContextMenu_Update( System.Object sender, System.EventArgs e )
        {
            Trace.WriteLine( sender );

            ContextMenuStrip cms = sender as ContextMenuStrip;
            if ( cms != null )
            {
                foreach ( object o in cms.Items )
                {
                    ToolStripDropDownItem tmi = o as ToolStripDropDownItem;
                    if ( tmi != null )
                    {
                        if ( tmi.Tag != null )
                        {
                            OwnerDrawMenuItem od = new OwnerDrawMenuItem();
                            string cmd = (string)tmi.Tag;
                            ( (System.Windows.Forms.Menu)od ).Tag = cmd;
                            ( (System.Windows.Forms.MenuItem)od ).Text = tmi.Text;
                            MenuItemWrapper miw = new MenuItemWrapper( od );
                            EuphylliaAppWrap.Instance.TweakMenuItem( miw );

                            tmi.Enabled = ( (System.Windows.Forms.MenuItem)od ).Enabled;
                            tmi.Text = ( (System.Windows.Forms.MenuItem)od ).Text;


                            ToolStripMenuItem mi = tmi as ToolStripMenuItem;
                            if ( mi != null )
                            {
                                mi.Checked = ( (System.Windows.Forms.MenuItem)od ).Checked;
                            }

                            tmi.Visible = ( (System.Windows.Forms.MenuItem)od ).Visible;
                        }
                    }
                }
            }
        }

        #endregion

        #region IDocTabHost members 

        /// <summary>
        /// The view is activated with oldTab before selection. If the tab sits on a different page,
        /// setting SelectedIndex relies on onSelectionChanged to reconnect the selection text. If
        /// it is already selected, no selection change is expected, so the subscription is
        /// re-established here. PostMakeActiveView runs only when the tab is found on the strip.
        /// </summary>
        public void MakeActive( IDocTab tab, bool alwaysActivate, IDocTab oldTab = null )
        {
            CheckParameter.ForNull( tab, null );

            if ( tab != null )
            {
                tab.MakeActiveView( oldTab );
                int index = Find( tab );
                
                if ( index != -1 )
                {
                    if ( index != _tabStrip.SelectedIndex )
                    {
                        _tabStrip.SelectedIndex = index;
                    }
                    else
                    {
                        DisconnectSelectionTextChanged();
                        ConnectSelectionTextChanged( tab as IViewSelectionText );
                    }

                    tab.PostMakeActiveView();
                }
            }
        }

        public int ActiveTab
        {
            get
            {
                return _tabStrip.SelectedIndex;
            }
        }

        /// <summary>
        /// Page captions, in strip order.
        /// </summary>
        public List<string> TabNames
        {
            get
            {
                List<string> rst = new List<string>();
                for ( int c = _tabStrip.Pages.Count, i = 0; i < c; i++ )
                {
                    rst.Add( _tabStrip.Pages[i].Text );
                }
                return rst;
            }
        }

        public int Count
        {
            get
            {
                return _tabStrip.Pages.Count;
            }
        }

        /// <summary>
        /// Returns null when the page's first control is not an IDocTab.
        /// </summary>
        public IDocTab this[int index]
        {
            get
            {
                return _tabStrip.Pages[index].Controls[0] as IDocTab;
            }
        }

        /// <summary>
        /// The inverse of the strip's SingleTabVisible.
        /// </summary>
        public bool HideSingleTab
        {
            get { return !_tabStrip.SingleTabVisible; }
            set { _tabStrip.SingleTabVisible = !value; }
        }

        #endregion

        #region ICmdConsumer

        /// <summary>
        /// Each ICmdConsumer member returns false, reporting the command or menu item as not
        /// handled here.
        /// </summary>
        public bool HandleCmd( string command, string options )
        {
            return false;
        }

        public bool HandleCmd( MenuItemWrapper mi )
        {
            return false;
        }

        public bool TweakMenuItem( MenuItemWrapper mi )
        {
            return false;
        }

        #endregion


        /// <summary>
        /// The view whose SelectionTextChanged event is currently subscribed, or null when there is
        /// none.
        /// </summary>
        private IViewSelectionText ActiveView { get; set; }
    }
}
