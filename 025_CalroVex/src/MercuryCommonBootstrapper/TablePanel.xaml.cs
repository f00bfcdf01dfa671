using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using CalroVex.Thermal.Mercury.InstrumentSupport;
using CalroVex.MercuryDeviceSupport;
using Unity;
using CalroVex.ThermalResources.Properties;
using CalroVex.MercuryCommonApplicationService;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryCommonTestService.Model.Enums;
using Forms = System.Windows.Forms;

namespace CalroVex.MercuryCommonBootstrapper
{
    /// <summary>
    /// This class manages the tab states and visibility states for
    /// various features in the Mercury application tab control. The class
    /// also handles some of the tab selections by virtue of subscribing
    /// to changes in the test service properties.
    /// There is no ViewModel used by this class.
    /// </summary>
    public partial class TablePanel
    {
        private readonly CalroVex.MercuryCommonTestService.ITestService _testService;
        private readonly IMercuryInstrument _instrumentService;

        // Flag used to track when we show the ConnectBalance tab during a
        // tray configuration.
        private bool _connectedBalanceWasShown = false;

        public TablePanel(IUnityContainer container)
        {
            InitializeComponent();

            // Instantiate required dependencies
            this._testService = container.Resolve<CalroVex.MercuryCommonTestService.ITestService>();
            IApplicationService applicationService = container.Resolve<IApplicationService>();
            this._instrumentService = (IMercuryInstrument)container.Resolve<IMercuryInstrument>();

            // Disable the running queue tab if the instrument isn't connected.
            if (this._instrumentService.ConnectionState == InstrumentConnectionState.Disconnected)
            {
                this.RunningQueue.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Hook up to Test Service events now.
            this._testService.PropertyChanged += this.TestServicePropChanged;

            // Initialize tray view tab state.
            if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.MercuryAT)
            {
                this.TrayConfiguration.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Initialize tab visibility
            this.Tare.Visibility = System.Windows.Visibility.Collapsed;
            this.Preweigh.Visibility = System.Windows.Visibility.Collapsed;
            // This collapse applies to every instrument type, so the MercuryAT check above never
            // changes the start state; the tray tab only appears through a "TrayConfig" request.
            this.TrayConfiguration.Visibility = System.Windows.Visibility.Collapsed;
            this.ConnectBalance.Visibility = System.Windows.Visibility.Collapsed;

            if (this._instrumentService.GetInstrumentType == MercuryInstrumentTypes.MercurySA)
            {
                this.ScheduleTab.Visibility = System.Windows.Visibility.Collapsed;
            }

            // An offline instance hides the schedule tab at start, but later restores through
            // HideTrayConfigurationTab or HideTarePreweighTrayConfig show it again for any non-SA
            // instrument.
            if (applicationService.IsInstanceOffline)
			{
                this.ScheduleTab.Visibility = System.Windows.Visibility.Collapsed;
			}

            // The counts are taken once here; later changes arrive through the NumberOfTests
            // notifications handled in TestServicePropChangedImpl.
            var designCount = this._testService.GetListFilteredTests(FilterType.DesignQueue);
            var runCount = this._testService.GetListFilteredTests(FilterType.QueuedRun);

            DesignQueueLabel.Content = string.Format(ThermalResources.Properties.Resources.DesignQueue, designCount.Count);
            RunningQueueLabel.Content = string.Format(ThermalResources.Properties.Resources.RunningQueue, runCount.Count);

            // Subscribe now to the application service's tab navigation requests.
            applicationService.PropertyChanged += (sender, args) =>
            {
                // Application service notifications may arrive off the UI thread, so every tab
                // change is queued onto the dispatcher before touching controls.
                this.Dispatcher.BeginInvoke(new Forms.MethodInvoker(() =>
                {
                    if (args.PropertyName == "Tare")
                    {
                        // Tare and temperature in the tray definition view don't work
                        // how we'd like, so we need to prevent a second call handling the tab changes.
                        this._testService.PropertyChanged -= this.TestServicePropChanged;

                        // Tare tab
                        this.Tare.Visibility = System.Windows.Visibility.Visible;
                        // Selecting the tab before collapsing the experiment tab keeps a visible
                        // tab selected when the experiment tab disappears.
                        this.Tare.IsSelected = true;
                        this.ExperimentView.Visibility = System.Windows.Visibility.Collapsed;
                        // Disable other tabs
                        this.RunningQueue.Visibility = System.Windows.Visibility.Collapsed;
                        this.TrayConfiguration.Visibility = System.Windows.Visibility.Collapsed;
                        this.Preweigh.Visibility = System.Windows.Visibility.Collapsed;
                        this.ScheduleTab.Visibility = System.Windows.Visibility.Collapsed;
                        this.DesignQueue.Visibility = System.Windows.Visibility.Collapsed;

                        this._testService.PropertyChanged += this.TestServicePropChanged;
                    }
                    if (args.PropertyName == "Preweigh")
                    {
                        // Tare and temperature in the tray definition view don't work
                        // how we'd like, so we need to prevent a second call handling the tab changes.
                        this._testService.PropertyChanged -= this.TestServicePropChanged;

                        // Preweigh tab
                        this.Preweigh.Visibility = System.Windows.Visibility.Visible;
                        this.Preweigh.IsSelected = true;
                        this.ExperimentView.Visibility = System.Windows.Visibility.Collapsed;
                        // Disable other tabs
                        this.RunningQueue.Visibility = System.Windows.Visibility.Collapsed;
                        this.Tare.Visibility = System.Windows.Visibility.Collapsed;
                        this.TrayConfiguration.Visibility = System.Windows.Visibility.Collapsed;
                        this.DesignQueue.Visibility = System.Windows.Visibility.Collapsed;
                        this.ScheduleTab.Visibility = System.Windows.Visibility.Collapsed;

                        this._testService.PropertyChanged += this.TestServicePropChanged;
                    }
                    if (args.PropertyName == "TrayConfig")
                    {
                        // Tare and temperature in the tray definition view don't work
                        // how we'd like, so we need to prevent a second call handling the tab changes.
                        this._testService.PropertyChanged -= this.TestServicePropChanged;

                        // Tray configuration tab
                        this.Preweigh.Visibility = System.Windows.Visibility.Collapsed;
                        this.ExperimentView.Visibility = System.Windows.Visibility.Collapsed;
                        // Disable other tabs
                        this.RunningQueue.Visibility = System.Windows.Visibility.Collapsed;
                        this.Tare.Visibility = System.Windows.Visibility.Collapsed;
                        this.TrayConfiguration.Visibility = System.Windows.Visibility.Visible;
                        // Visibility is set before selecting, since a collapsed tab cannot be
                        // brought to the front.
                        this.TrayConfiguration.IsSelected = true;
                        this.DesignQueue.Visibility = System.Windows.Visibility.Collapsed;
                        this.ScheduleTab.Visibility = System.Windows.Visibility.Collapsed;
                        this.ConnectBalance.Visibility = System.Windows.Visibility.Collapsed;

                        this._testService.PropertyChanged += this.TestServicePropChanged;
                    }
                    if (args.PropertyName == "HideTray")
                    {
                        HideTrayConfigurationTab();
                    }
                    if (args.PropertyName == "ExperimentView")
                    {
                        // Experiment tab
                        this.ExperimentView.IsSelected = true;
                    }
                    if (args.PropertyName == "ScheduleView")
                    {
                        this.ScheduleTab.IsSelected = true;
                    }
                    if (args.PropertyName == "DesignQueue")
                    {
                        this.DesignQueue.IsSelected = true;
                    }
                    if (args.PropertyName == "ConnectBalance")
                    {
                        // Hiding the tray tab first restores the queue and schedule tabs and moves
                        // selection to the experiment tab; the selection below then moves it on to
                        // the balance tab.
                        if (this.TrayConfiguration.Visibility == System.Windows.Visibility.Visible)
                        {
                            HideTrayConfigurationTab();
                        }

                        this.ConnectBalance.Visibility = System.Windows.Visibility.Visible;
                        this.ConnectBalance.IsSelected = true;
                        // Remembered so that closing the tray configuration later brings the
                        // balance tab back.
                        this._connectedBalanceWasShown = true;
                    }
                    if (args.PropertyName == "HideConnectBalanceIfVisible")
                    {
                        if (this.ConnectBalance.Visibility == System.Windows.Visibility.Visible)
                        {
                            // Run user over to design if they cancel from this view.
                            this.DesignQueue.IsSelected = true;

                            // Hidden rather than Collapsed, so the tab header keeps its place in
                            // the strip while invisible.
                            this.ConnectBalance.Visibility = System.Windows.Visibility.Hidden;
                            this._connectedBalanceWasShown = false;
                        }
                    }
                }));
            };
        }

        /// <summary>
        /// Hide the tray configuration tab and restore the queue tabs.
        /// </summary>
        private void HideTrayConfigurationTab()
        {
            // Detached so that selection changes made here do not re-enter TestServicePropChanged
            // through the test service.
            this._testService.PropertyChanged -= this.TestServicePropChanged;

            this.Preweigh.Visibility = System.Windows.Visibility.Collapsed;
            this.ExperimentView.Visibility = System.Windows.Visibility.Visible;

            // The running queue is shown again only when connected; when disconnected it stays in
            // whatever state it already had.
            if (this._instrumentService.ConnectionState == InstrumentConnectionState.Connected)
            {
                this.RunningQueue.Visibility = System.Windows.Visibility.Visible;
            }
            this.Tare.Visibility = System.Windows.Visibility.Collapsed;
            this.TrayConfiguration.Visibility = System.Windows.Visibility.Collapsed;
            this.TrayConfiguration.IsSelected = false;
            this.ExperimentView.IsSelected = true;
            this.DesignQueue.Visibility = System.Windows.Visibility.Visible;
            if (this._instrumentService.GetInstrumentType != MercuryInstrumentTypes.MercurySA)
            {
                this.ScheduleTab.Visibility = System.Windows.Visibility.Visible;
            }

            this._testService.PropertyChanged += this.TestServicePropChanged;

            // Done after reattaching the handler; the balance tab reappears only if it was shown
            // and not cancelled since.
            if (this._connectedBalanceWasShown == true)
			{
                this.ConnectBalance.Visibility = System.Windows.Visibility.Visible;
            }
        }

        // using the call dispatcher didn't work so using the dispatcher to hook back on to the UI thread.
        private void TestServicePropChanged(object sender, PropertyChangedEventArgs e)
        {
            // BeginInvoke queues the work rather than running it inline, so the handler returns at
            // once and the change is applied later on the UI thread, in arrival order.
            this.Dispatcher.BeginInvoke(new System.Action(() => { TestServicePropChangedImpl(sender, e); }));
        }

        private void TestServicePropChangedImpl(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // Several property names are checked independently, so one notification can match
                // at most one branch but none is exclusive by else.
                if (e.PropertyName == "FilterType")
                {
                    //Update tab name on currently selected filter type
                    UpdateExperimentTabText();

                    // If the outer queue's filtered queue changes, update the local
                    // tab names.
                    if (!(sender is CalroVex.MercuryCommonTestService.ITestService service))
                    {
                        return;
                    }

                    // If we are changing the filter type, set the previously selected tab if it didnt come from the selection tab.
                    if (service.FilterType == FilterType.DesignQueue)
                    {
                        // When neither queue tab is selected the user is on another tab such as
                        // Tare or Preweigh, so those tabs are closed and the experiment tab is
                        // selected instead of a queue.
                        if (!this.DesignQueue.IsSelected && !this.RunningQueue.IsSelected)
                        {
                            HideTarePreweighTrayConfig();
                        }
                        else if (!this.DesignQueue.IsSelected)
                        {
                            // Selection moves to the queue matching the new filter only if the
                            // other queue tab was the one selected.
                            this.TestViewTabControl.SelectedItem = this.DesignQueue;

                            //Update tab name
                            UpdateExperimentTabText();
                        }
                    }
                    else
                    {
                        // Any filter other than DesignQueue, including Toolbox, is treated as the
                        // running queue here.
                        if (!this.RunningQueue.IsSelected && !this.DesignQueue.IsSelected)
                        {
                            HideTarePreweighTrayConfig();
                        }
                        else if (!this.RunningQueue.IsSelected)
                        {
                            this.TestViewTabControl.SelectedItem = this.RunningQueue;

                            //Update tab name
                            UpdateExperimentTabText();
                        }
                    }
                }

                if (e.PropertyName == "NumberOfTestsRunningQueue")
                {
                    // The header shows the length of the filtered list, not the value carried by
                    // the notification; for example three queued runs give the RunningQueue
                    // resource formatted with 3.
                    var count = this._testService.GetListFilteredTests(FilterType.QueuedRun);
                    this.RunningQueueLabel.Content = string.Format(ThermalResources.Properties.Resources.RunningQueue, count.Count);
                }

                if (e.PropertyName == "NumberOfTestsDesignQueue")
                {
                    var designCount = this._testService.GetListFilteredTests(FilterType.DesignQueue);
                    this.DesignQueueLabel.Content = string.Format(ThermalResources.Properties.Resources.DesignQueue, designCount.Count);
                }

                if (e.PropertyName == "TestSelected")
                {
                    // If user switches tests while Preweigh, Tare or
                    // Tray Config are selected, hide them.
                    if (this.Preweigh.IsSelected || this.Tare.IsSelected || this.TrayConfiguration.IsSelected)
                    {
                        // Detached while hiding, so the selection change to the experiment tab is
                        // not handled a second time.
                        this._testService.PropertyChanged -= this.TestServicePropChanged;

                        // Hide preweigh and show queue
                        HideTarePreweighTrayConfig();

                        this._testService.PropertyChanged += this.TestServicePropChanged;
                    }
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError(ex.ToString());
            }
        }

        /// <summary>
        /// Restores the normal tab set after Tare, Preweigh or tray configuration; the
        /// ConnectBalance tab is left as it is.
        /// </summary>
        private void HideTarePreweighTrayConfig()
        {
            this.Preweigh.Visibility = System.Windows.Visibility.Collapsed;
            this.Tare.Visibility = System.Windows.Visibility.Collapsed;
            this.TrayConfiguration.Visibility = System.Windows.Visibility.Collapsed;
            this.ExperimentView.Visibility = System.Windows.Visibility.Visible;
            if (this._instrumentService.ConnectionState == InstrumentConnectionState.Connected)
            {
                this.RunningQueue.Visibility = System.Windows.Visibility.Visible;
            }
            this.DesignQueue.Visibility = System.Windows.Visibility.Visible;
            if (this._instrumentService.GetInstrumentType != MercuryInstrumentTypes.MercurySA)
            {
                this.ScheduleTab.Visibility = System.Windows.Visibility.Visible;
            }
            // Selected last, after the experiment tab has been made visible again.
            this.ExperimentView.IsSelected = true;
        }

        #region SelectTab
        private void UpdateExperimentTabText()
        {
            // Only the three listed filter types change the text; any other value leaves the
            // previous header text in place.
            switch (this._testService.FilterType)
            {
                case FilterType.DesignQueue:

                    this.FormViewTabTextBlock.Text = ThermalResources.Properties.Resources.DesignRun;

                    break;
                case FilterType.QueuedRun:

                    this.FormViewTabTextBlock.Text = ThermalResources.Properties.Resources.StringQueuedRun;

                    break;
                case FilterType.Toolbox:

                    this.FormViewTabTextBlock.Text = ThermalResources.Properties.Resources.StringIncompleteRun;

                    break;
                    
                default:

                    break;
            }
        }
        #endregion
    }
}
