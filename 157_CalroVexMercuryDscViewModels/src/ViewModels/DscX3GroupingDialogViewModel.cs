/*
 * The sample-grouping dialog coordinates three panes: ungrouped rows, the three create-group slots
 * and the finished groups. OnDialogOpened builds the panes from the "rows" parameter. It moves
 * reference-pan rows into ReferenceItems and wires the pane events, so rows travel from ungrouped
 * to the slots to a group, and back when a group or slot is removed. Sending writes each group as
 * one queued design test, applies the reference pans to the tray, saves the tray, closes the
 * dialog and shows the design queue. Command state refreshes are queued on the UI dispatcher.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Prism.Services.Dialogs;
using CalroVex.Common.PrismUtility;
using CalroVex.Common.PublicInterfaces.PrismUtility;
using CalroVex.MercuryCommonTestService;
using CalroVex.MercuryDSCTestService;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DscX3GroupingDialogViewModel : DialogAwareViewModel<ITestService>, IDscX3GroupingDialogViewModel
    {
        public DscX3GroupingDialogUngroupedViewModel UngroupedViewModel { get; set; }
        public DscX3GroupingDialogCreateGroupViewModel CreateGroupViewModel { get; set; }
        public DscX3GroupingDialogGroupedViewModel GroupedViewModel { get; set; }

        public ICommand CancelCommand { get; set; }
        public ICommand SendToDesignQueueCommand { get; set; }

        /// <summary>
        /// Turns a slot's location string into the enum used to choose which sample fields of a
        /// test receive a row.
        /// </summary>
        private readonly Dictionary<string, MercurySensorLocation> _sensorLocationTable =
            new Dictionary<string, MercurySensorLocation>
            {
                { "A", MercurySensorLocation.A },
                { "B", MercurySensorLocation.B },
                { "C", MercurySensorLocation.C },
            };

        /// <summary>
        /// Reference-pan rows never enter grouping; they are only used to configure the tray when
        /// sending.
        /// </summary>
        public ObservableCollection<DscX3GroupedItemViewModel> ReferenceItems { get; set; } =
            new ObservableCollection<DscX3GroupedItemViewModel>();

        public DscX3GroupingDialogViewModel()
        {
            SetupCommands();
        }

        public override void Dispose()
        {
            base.Dispose();
            // Events are wired only when a "rows" list was supplied, so a non-null
            // UngroupedViewModel means handlers are attached.
            if (UngroupedViewModel != null)
            {
                UnsubscribeEvents();
            }
        }

        public override void OnDialogOpened(IDialogParameters parameters)
        {
            // With null parameters every pane stays null. When the "rows" entry is absent, the
            // create-group and grouped panes exist but the ungrouped pane stays null and no events
            // are wired.
            if (parameters != null)
            {
                Title = "Sample Grouping";
                CreateGroupViewModel = new DscX3GroupingDialogCreateGroupViewModel();
                GroupedViewModel = new DscX3GroupingDialogGroupedViewModel();

                List<DscConnectedBalanceRowViewModel> rows;
                parameters.TryGetValue("rows", out rows);

                if (rows != null)
                {
                    UngroupedViewModel = new DscX3GroupingDialogUngroupedViewModel(rows.Where(x =>
                        !x.IsReferencePan));
                    // Cleared before refilling, so reopening the dialog does not duplicate
                    // reference rows.
                    ReferenceItems.Clear();
                    foreach (var row in rows)
                    {
                        if (row.IsReferencePan)
                        {
                            ReferenceItems.Add(new DscX3GroupedItemViewModel(row));
                        }
                    }

                    SubscribeEvents();
                }
            }
        }

        private void SubscribeEvents()
        {
            UngroupedViewModel.MoveItemToGrouped += OnMoveItemToCreateGroup;
            CreateGroupViewModel.ItemsAddStateChanged += OnCanItemsBeAdded;
            CreateGroupViewModel.MoveItemToUngrouped += OnMoveItemToUngrouped;
            CreateGroupViewModel.MoveItemsToGrouped += OnMoveItemsToGrouped;
            GroupedViewModel.RemoveGroup += OnRemoveGroup;
        }

        private void UnsubscribeEvents()
        {
            UngroupedViewModel.MoveItemToGrouped -= OnMoveItemToCreateGroup;
            CreateGroupViewModel.ItemsAddStateChanged -= OnCanItemsBeAdded;
            CreateGroupViewModel.MoveItemToUngrouped -= OnMoveItemToUngrouped;
            CreateGroupViewModel.MoveItemsToGrouped -= OnMoveItemsToGrouped;
            GroupedViewModel.RemoveGroup -= OnRemoveGroup;
        }

        /// <summary>
        /// Every row of the removed group returns to the ungrouped pane. The send command is
        /// refreshed because the group count fell.
        /// </summary>
        private void OnRemoveGroup(object sender, IEnumerable<DscX3GroupedItemViewModel> e)
        {
            foreach (var item in e)
            {
                UngroupedViewModel.AddItem(item);
                RaiseCanExecuteChanged((StrongDelegateCommand<object>)SendToDesignQueueCommand);
            }
        }

        private void OnMoveItemsToGrouped(object sender, IEnumerable<DscX3GroupedItemViewModel> e)
        {
            GroupedViewModel.AddGroup(e);
            RaiseCanExecuteChanged((StrongDelegateCommand<object>)SendToDesignQueueCommand);
        }

        private void OnMoveItemToUngrouped(object sender, DscX3GroupedItemViewModel e)
        {
            UngroupedViewModel.AddItem(e);
            RaiseCanExecuteChanged((StrongDelegateCommand<object>)SendToDesignQueueCommand);
        }

        /// <summary>
        /// Forwards "slots full" (false) or "slot freed" (true), so the ungrouped pane can enable
        /// or disable its move actions.
        /// </summary>
        private void OnCanItemsBeAdded(object sender, bool canItemsBeAdded)
        {
            UngroupedViewModel.SetCanMoveRowForAllItems(canItemsBeAdded);
        }

        private void OnMoveItemToCreateGroup(object sender, DscX3GroupedItemViewModel e)
        {
            // The row leaves the ungrouped pane only when a slot accepted it. When all three slots
            // are full it stays where it is.
            if (CreateGroupViewModel.AddItem(e))
            {
                UngroupedViewModel.RemoveItem(e);
            }
        }

        private void SetupCommands()
        {
            CancelCommand = new StrongDelegateCommand<object>(OnCancel);
            SendToDesignQueueCommand =
                new StrongDelegateCommand<object>(OnSendItemsToDesignQueue, CanSendItemsToDesignQueue);
        }

        private bool CanSendItemsToDesignQueue(object arg)
        {
            // Sending is enabled only while at least one finished group exists.
            return GroupedViewModel.Items.Count > 0;
        }

        private void OnSendItemsToDesignQueue(object obj)
        {
            // Tests and tray edits are made before SaveTray so the saved tray includes them. The
            // dialog closes before the design queue is shown.
            AddSamplePansToExperimentsDesignQueueAndTrayConfiguration();
            AddReferencePansToTrayConfiguration();
            Model.TriosPluginDelegate.SaveTray(Model.Tray);
            RaiseRequestClose(null);
            Model.ApplicationService.DisplayDesignQueue();
        }

        /// <summary>
        /// Each group becomes one DscTest. Trace for a group of two: the first item has itemPos 0,
        /// so the test is created and filled, and itemPos becomes 1. The second item has itemPos 1,
        /// which equals numberOfItems - 1, so the test is added; itemPos is reset to 0 and then
        /// incremented.
        /// </summary>
        private void AddSamplePansToExperimentsDesignQueueAndTrayConfiguration()
        {
            foreach (var group in GroupedViewModel.Items)
            {
                var itemPos = 0;
                DscTest firstTest = null;
                var numberOfItems = group.Items.Count;

                foreach (var item in group.Items)
                {
                    var row = item.RowVm;
                    var panNumber = row.PanNumber;
                    var pan = Model.Tray.FirstOrDefault(x =>
                        x.PanNumber == panNumber);
                    MercurySensorLocation sensorLocation = MercurySensorLocation.A;
                    // A missing key does not keep the preset A: TryGetValue overwrites the out
                    // variable with the enum's default value.
                    _sensorLocationTable.TryGetValue(item.SelectedSensorLocation, out sensorLocation);

                    if (pan != null)
                    {
                        pan.SensorPosition = MercurySensorLocation.A;
                    }

                    if (itemPos == 0)
                    {
                        firstTest = (DscTest)Model.CreateTest(MercuryTestStatus.Queued);
                        firstTest.TestType = MercuryProcedureType.Design;
                        firstTest.Status = MercuryTestStatus.Queued;
                    }

                    // The slot location decides which of the test's three name, pan-number and
                    // mass sets receives this row's data.
                    switch (sensorLocation)
                    {
                        case MercurySensorLocation.A:
                            firstTest.SampleName = row.SampleName;
                            firstTest.SamplePanNumber = panNumber;
                            firstTest.SamplePan.PanMass.DoubleValue = row.PanMass;
                            firstTest.SamplePan.SampleMass.DoubleValue = row.SampleMass;
                            break;
                        case MercurySensorLocation.B:
                            firstTest.SampleBName = row.SampleName;
                            firstTest.SampleBPanNumber = panNumber;
                            firstTest.SampleBPan.PanMass.DoubleValue = row.PanMass;
                            firstTest.SampleBPan.SampleMass.DoubleValue = row.SampleMass;
                            break;
                        case MercurySensorLocation.C:
                            firstTest.SampleCName = row.SampleName;
                            firstTest.SampleCPanNumber = panNumber;
                            firstTest.SampleCPan.PanMass.DoubleValue = row.PanMass;
                            firstTest.SampleCPan.SampleMass.DoubleValue = row.SampleMass;
                            break;
                    }

                    if (itemPos == numberOfItems - 1)
                    {
                        Model.Add(firstTest);
                        itemPos = 0;
                    }

                    itemPos++;
                }
            }
        }

        /// <summary>
        /// Copies pan type and masses onto the tray pan with the same number and marks it as
        /// Reference. A row whose pan number is not in the tray is skipped.
        /// </summary>
        private void AddReferencePansToTrayConfiguration()
        {
            foreach (var item in ReferenceItems)
            {
                var row = item.RowVm;
                var panNumber = row.PanNumber;
                var pan = Model.Tray.FirstOrDefault(x =>
                    x.PanNumber == panNumber);

                if (pan != null)
                {
                    pan.PanType = row.SelectedPanType.PanType;
                    pan.PanMass.DoubleValue = row.PanMass;
                    pan.SampleMass.DoubleValue = row.SampleMass;
                    pan.SensorPosition = MercurySensorLocation.Reference;
                }
            }
        }

        /// <summary>
        /// Closes without a result; nothing is written to the tray or the queue.
        /// </summary>
        void OnCancel(object obj)
        {
            RaiseRequestClose(null);
        }

        /// <summary>
        /// BeginInvoke queues the refresh on the application's dispatcher. It therefore runs after
        /// the current handler returns, on the UI thread, and a null command is ignored.
        /// </summary>
        public void RaiseCanExecuteChanged<T>(StrongDelegateCommand<T> command)
        {
            Application.Current.Dispatcher.BeginInvoke((Action)(() => { command?.RaiseCanExecuteChanged(); }));
        }
    }
}
