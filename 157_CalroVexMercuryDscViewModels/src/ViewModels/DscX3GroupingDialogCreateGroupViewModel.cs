/*
 * Manages the three fixed slots that collect rows into one group; a slot counts as empty while its
 * SampleName is null or empty. AddItem fills the first empty slot from an ungrouped row. A slot's
 * MoveRow event sends a copy back through MoveItemToUngrouped and empties the slot. The move
 * command copies every filled slot into MoveItemsToGrouped and then resets all slots.
 * ItemsAddStateChanged reports false once all three slots are full and true after a clear. A
 * sensor-location change that collides with another slot is resolved by swapping.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalroVex.Common.PrismUtility;
using CalroVex.Thermal.Mercury.InstrumentSupport;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    public class DscX3GroupingDialogCreateGroupViewModel : ViewModelBase, IDisposable
    {
        public event EventHandler<bool> ItemsAddStateChanged;
        public event EventHandler<DscX3GroupedItemViewModel> MoveItemToUngrouped;
        public event EventHandler<IEnumerable<DscX3GroupedItemViewModel>> MoveItemsToGrouped;

        public System.Windows.Input.ICommand MoveItemsToGroupedCommand { get; set; }

        public ObservableCollection<DscX3GroupedItemViewModel> Items { get; set; } =
            new ObservableCollection<DscX3GroupedItemViewModel>();

        /// <summary>
        /// These refer to Items[0], Items[1] and Items[2] as they exist after InitItems. They
        /// assume Items keeps those three entries for the life of the object.
        /// </summary>
        private readonly DscX3GroupedItemViewModel _firstSelectedSensorLocation;
        private readonly DscX3GroupedItemViewModel _secondSelectedSensorLocation;
        private readonly DscX3GroupedItemViewModel _thirdSelectedSensorLocation;

        public DscX3GroupingDialogCreateGroupViewModel()
        {
            InitItems();

            // InitItems must run first; these indexes need exactly three entries.
            _firstSelectedSensorLocation = Items[0];
            _secondSelectedSensorLocation = Items[1];
            _thirdSelectedSensorLocation = Items[2];

            _firstSelectedSensorLocation.MoveRow += OnMoveRow;
            _secondSelectedSensorLocation.MoveRow += OnMoveRow;
            _thirdSelectedSensorLocation.MoveRow += OnMoveRow;

            SetupCommands();
            SubscribeEvents();
        }

        private void OnMoveRow(object sender, EventArgs e)
        {
            // Empty slots ignore MoveRow. A new item over the same row is handed out before the
            // slot is cleared, so the owner never receives the slot object itself.
            if (sender is DscX3GroupedItemViewModel item && !string.IsNullOrEmpty(item.SampleName))
            {
                var newItem = new DscX3GroupedItemViewModel(item.RowVm);
                MoveItemToUngrouped?.Invoke(this, newItem);
                ClearItem(item);
            }
        }

        /// <summary>
        /// Keeps locations unique by swapping. Example: slots hold A, B and C, and the user changes
        /// the first slot to B, so prevSensorLocation is A. The second slot also holds B, so it is
        /// set to A. Handlers are detached around that set so the swap does not re-enter this
        /// method.
        /// </summary>
        private void OnSensorLocationChanged(object sender, string prevSensorLocation)
        {
            if (sender is DscX3GroupedItemViewModel vm)
            {
                var othervm = Items.FirstOrDefault(x =>
                    !x.Equals(vm) && x.SelectedSensorLocation == vm.SelectedSensorLocation);
                if (othervm != null)
                {
                    UnsubscribeEvents();
                    othervm.SelectedSensorLocation = prevSensorLocation;
                    SubscribeEvents();
                }
            }
        }

        /// <summary>
        /// Returns false and leaves item untouched when all three slots are filled. The caller uses
        /// the result to decide whether to remove the row from the ungrouped list.
        /// </summary>
        public bool AddItem(DscX3GroupedItemViewModel item)
        {
            DscX3GroupedItemViewModel firstAvailableItem = null;
            for (var i = 0; i < Items.Count; i++)
            {
                if (string.IsNullOrEmpty(Items[i].SampleName))
                {
                    firstAvailableItem = Items[i];
                    break;
                }
            }

            if (firstAvailableItem != null)
            {
                firstAvailableItem.SetDataFromRow(item.RowVm);
                firstAvailableItem.CanMoveRow = true;

                // After this fill, all three slots may be full. In that case the owner is told
                // that no more rows can be added.
                if (Items.All(x => !string.IsNullOrEmpty(x.SampleName)))
                {
                    ItemsAddStateChanged.Invoke(this, false);
                }

                // Copies the slot's location back onto the incoming item.
                item.SelectedSensorLocation = firstAvailableItem.SelectedSensorLocation;
                // The cast requires the command to be a StrongDelegateCommand<object>. The refresh
                // is needed because a filled slot enables the command.
                RaiseCanExecuteChanged((StrongDelegateCommand<object>)MoveItemsToGroupedCommand);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Items that are not among the three slots are ignored. For a slot,
        /// ItemsAddStateChanged(true) is raised twice: once inside ClearItemData and once here.
        /// </summary>
        public void ClearItem(DscX3GroupedItemViewModel vm)
        {
            var index = Items.IndexOf(vm);
            if (index != -1)
            {
                ClearItemData(Items[index]);
                ItemsAddStateChanged.Invoke(this, true);
                RaiseCanExecuteChanged((StrongDelegateCommand<object>)MoveItemsToGroupedCommand);
            }
        }

        public void ClearAllItems()
        {
            foreach (var item in Items)
            {
                ClearItemData(item);
            }

            // Resets each slot to its default position in its own SensorLocations list: index 0, 1
            // and 2 in slot order. The sensor-location handlers stay attached while this runs.
            _firstSelectedSensorLocation.SelectedSensorLocation = _firstSelectedSensorLocation.SensorLocations[0];
            _secondSelectedSensorLocation.SelectedSensorLocation = _secondSelectedSensorLocation.SensorLocations[1];
            _thirdSelectedSensorLocation.SelectedSensorLocation = _thirdSelectedSensorLocation.SensorLocations[2];
        }

        /// <summary>
        /// Removes only the SensorLocationChanged handlers.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeEvents();
        }

        private void SetupCommands()
        {
            MoveItemsToGroupedCommand = new StrongDelegateCommand<object>(OnMoveItemsToGrouped, CanMoveItemsToGrouped);
        }

        private bool CanMoveItemsToGrouped(object arg)
        {
            // Enabled as soon as at least one slot holds a row.
            return Items.Any(x => !string.IsNullOrEmpty(x.SampleName));
        }

        private void OnMoveItemsToGrouped(object obj)
        {
            List<DscX3GroupedItemViewModel> items = new List<DscX3GroupedItemViewModel>();
            foreach (var item in Items)
            {
                if (string.IsNullOrEmpty(item.SampleName))
                {
                    continue;
                }

                // Each filled slot is copied into a new item that keeps its location. Clearing the
                // slots afterwards therefore does not change what the receivers got.
                var copyItem = new DscX3GroupedItemViewModel(null, item.RowVm, false);
                copyItem.SelectedSensorLocation = item.SelectedSensorLocation;

                items.Add(copyItem);
            }

            MoveItemsToGrouped?.Invoke(this, items);
            RaiseCanExecuteChanged((StrongDelegateCommand<object>)MoveItemsToGroupedCommand);
            // Runs after the event so handlers see the filled slots until they return.
            ClearAllItems();
        }

        private void SubscribeEvents()
        {
            _firstSelectedSensorLocation.SensorLocationChanged += OnSensorLocationChanged;
            _secondSelectedSensorLocation.SensorLocationChanged += OnSensorLocationChanged;
            _thirdSelectedSensorLocation.SensorLocationChanged += OnSensorLocationChanged;
        }

        private void UnsubscribeEvents()
        {
            _firstSelectedSensorLocation.SensorLocationChanged -= OnSensorLocationChanged;
            _secondSelectedSensorLocation.SensorLocationChanged -= OnSensorLocationChanged;
            _thirdSelectedSensorLocation.SensorLocationChanged -= OnSensorLocationChanged;
        }

        /// <summary>
        /// Raises ItemsAddStateChanged(true) once per slot cleared, so ClearAllItems raises it
        /// three times.
        /// </summary>
        private void ClearItemData(DscX3GroupedItemViewModel vm)
        {
            if (vm != null)
            {
                vm.SampleName = null;
                vm.PanNumber = null;
                vm.CanMoveRow = false;
                ItemsAddStateChanged?.Invoke(this, true);
            }
        }

        /// <summary>
        /// The order matters: the location fields and ClearAllItems rely on the slot at index 0, 1
        /// and 2 being added in this sequence.
        /// </summary>
        private void InitItems()
        {
            Items.Add(new DscX3GroupedItemViewModel("A", true));
            Items.Add(new DscX3GroupedItemViewModel("B", true));
            Items.Add(new DscX3GroupedItemViewModel("C", true));
        }
    }
}
