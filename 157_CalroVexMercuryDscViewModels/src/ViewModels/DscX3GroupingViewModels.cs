/*
 * View models for a dialog that sorts connected balance rows into groups. The dialog model keeps a
 * list of groups. AddGroup wraps items in a group, sorted by sensor location, and subscribes to
 * that group's removal. When a group's remove command runs, the group raises RemoveGroup with its
 * items, and the dialog model passes the event on, unsubscribes and drops the group. Each item
 * copies its sample name and pan label from a row, and raises events when its sensor location
 * changes or its move command runs.
 */
namespace CalroVex.MercuryDscViewModels.ViewModels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Common.PrismUtility;

	/// <summary>
	/// View model for organizing/updating arranging groups,
	/// for use by DscX3GroupingDialog.
	/// </summary>
	public class DscX3GroupingDialogGroupedViewModel
	{
		public DscX3GroupingDialogGroupedViewModel()
		{

		}

		public System.Collections.ObjectModel.ObservableCollection<DscX3GroupViewModel> Items { get; set; } = new System.Collections.ObjectModel.ObservableCollection<DscX3GroupViewModel>();

		/// <summary>
		/// Raised before the group leaves Items, carrying that group's items so a listener can take
		/// them back.
		/// </summary>
		public event System.EventHandler<IEnumerable<DscX3GroupedItemViewModel>> RemoveGroup;		

		public void AddGroup(IEnumerable<DscX3GroupedItemViewModel> items)
		{
			var group = new DscX3GroupViewModel(items);
			group.RemoveGroup += OnRemoveGroup;
			Items.Add(group);
		}

		private void OnRemoveGroup(object sender, IEnumerable<DscX3GroupedItemViewModel> e)
		{
			// A sender that is not a group is ignored, so nothing is forwarded or removed.
			var groupVm = sender as DscX3GroupViewModel;
			if (groupVm != null)
			{
				// Forwarding comes first so listeners see the items while the group still exists;
				// unsubscribing then keeps this model from holding a handler on a discarded group.
				this.RemoveGroup?.Invoke(this, e);
				groupVm.RemoveGroup -= OnRemoveGroup;
				Items.Remove(groupVm);
			}
		}
	}

	/// <summary>
	/// View-model representing a grouping of connected balance rows.
	/// </summary>
	public class DscX3GroupViewModel : ViewModelBase
    {
		public DscX3GroupViewModel(IEnumerable<DscX3GroupedItemViewModel> items)
		{
			// OrderBy is deferred and sorts when the foreach runs, using the default string
			// comparer, so items with a null location come first.
			items = items.OrderBy(x => x.SelectedSensorLocation);
			foreach (var item in items)
			{
				// Each item passed in has its flag cleared, so this changes the caller's objects
				// and not copies.
				item.IsBeingGrouped = false;
				Items.Add(item);
			}
			SetupCommands();
		}

        public System.Collections.ObjectModel.ObservableCollection<DscX3GroupedItemViewModel> Items {get;set;} = new System.Collections.ObjectModel.ObservableCollection<DscX3GroupedItemViewModel>();

        public System.Windows.Input.ICommand RemoveGroupCommand { get; set; }

		/// <summary>
		/// Event raised when this group is to be removed.
		/// </summary>
		public event EventHandler<IEnumerable<DscX3GroupedItemViewModel>> RemoveGroup;

		private void SetupCommands()
		{
			RemoveGroupCommand = new StrongDelegateCommand<object>(OnRemoveGroup);
		}

		private void OnRemoveGroup(object obj)
		{
			// The live Items collection is passed, so listeners see later changes to it.
			this.RemoveGroup?.Invoke(this, this.Items);
		}

	}

	/// <summary>
	/// View model representing a connected balance row used with DSC X2/X3 which may be grouped.
	/// </summary>
	public class DscX3GroupedItemViewModel : ViewModelBase
    {	
		private string _sampleGroup;
		private string _sampleName;
		private string _panNumber;
		private string _selectedSensorLocation;
		private bool _isBeingGrouped;
		private bool _canMoveRow;

		/// <summary>
		/// Chains with a null row, so SetDataFromRow does nothing and the item starts with no
		/// group, row or sensor location.
		/// </summary>
		public DscX3GroupedItemViewModel() : this(null, (DscConnectedBalanceRowViewModel)null, false) 
		{

		}

		/// <summary>
		/// SampleGroup and SelectedSensorLocation stay null with this constructor.
		/// </summary>
		public DscX3GroupedItemViewModel(DscConnectedBalanceRowViewModel rowVm)
		{
			SetDataFromRow(rowVm);
			SetupCommands();
		}

		public DscX3GroupedItemViewModel(string sampleGroup, DscConnectedBalanceRowViewModel rowVm, bool isBeingGrouped)
		{
			this.SampleGroup = sampleGroup;
			SetDataFromRow(rowVm);
			this.IsBeingGrouped = isBeingGrouped;
			SetupCommands();
		}

		public DscX3GroupedItemViewModel(string sampleGroup, bool isBeingGrouped)
		{
			this.SampleGroup = sampleGroup;
			RowVm = null;
			SampleName = null;
			PanNumber = null;
			this.IsBeingGrouped = isBeingGrouped;
			// The sensor location starts as the group name. No handler can be attached yet, so the
			// change event reaches no one here.
			this.SelectedSensorLocation = sampleGroup;
		    SetupCommands();
		}

		/// <summary>
		/// Each instance gets its own list of the three choices.
		/// </summary>
		public System.Collections.ObjectModel.ObservableCollection<string> SensorLocations { get; set; } = new System.Collections.ObjectModel.ObservableCollection<string>() { "A", "B", "C"};

		public string SampleGroup
		{
			get { return this._sampleGroup; }
			set { SetProperty(ref _sampleGroup, value); }
		}
		public string SampleName
		{
			get { return this._sampleName; }

			set { SetProperty(ref _sampleName, value); }
		}
		public string PanNumber
		{
			get
			{
				return this._panNumber;
			}

			set { SetProperty(ref _panNumber, value); }
		}

		public string SelectedSensorLocation
		{
			get { return this._selectedSensorLocation; }
			set
			{
				// The old value is read before SetProperty replaces it, so the event can report
				// it. The event fires on every set, even when the value is unchanged.
				var prevValue = this._selectedSensorLocation;
				SetProperty(ref _selectedSensorLocation, value);
				this.SensorLocationChanged?.Invoke(this, prevValue);
			}
		}

        /// <summary>
        /// Gets the view model of the row assigned this grouping.
        /// </summary>
        public DscConnectedBalanceRowViewModel RowVm { get; private set; }

		/// <summary>
		/// Gets or sets a value indicating whether the row is being grouped.
		/// </summary>
		public bool IsBeingGrouped
		{
			set { this.SetProperty(ref _isBeingGrouped, value); }
			get { return this._isBeingGrouped; }
		}

		/// <summary>
		/// Gets or sets the command to move the row.
		/// </summary>
        public System.Windows.Input.ICommand MoveRowCommand { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this row can be moved.
		/// </summary>		
		public bool CanMoveRow
		{
			get { return this._canMoveRow; }
			set 
			{
				SetProperty(ref _canMoveRow, value);
			}
		}

		public void SetDataFromRow(DscConnectedBalanceRowViewModel rowVm)
		{
			// A null row leaves the current data as it was.
			if (rowVm != null)
			{
				RowVm = rowVm;
				SampleName = rowVm.SampleName;
				// A pan number of 3 gives the label "Pan 3".
				PanNumber = "Pan " + rowVm.PanNumber.ToString();
			}
		}

		/// <summary>
		/// Only the row data is reset; SampleGroup, sensor location and flags keep their values.
		/// </summary>
		public void Clear()
		{
			RowVm = null;
			SampleName = null;
			PanNumber = null;
		}

		public void SetCanMoveRow(bool value)
		{
			this.CanMoveRow = value;
		}

		private void SetupCommands()
		{
			MoveRowCommand = new Common.PrismUtility.StrongDelegateCommand<object>(OnMoveRow);
		}

		private void OnMoveRow(object obj)
		{
			// No data is passed, so a handler identifies the item from the sender.
			this.MoveRow?.Invoke(this, EventArgs.Empty);
		}

		public event EventHandler<string> SensorLocationChanged;
		public event EventHandler MoveRow;

	}
}
