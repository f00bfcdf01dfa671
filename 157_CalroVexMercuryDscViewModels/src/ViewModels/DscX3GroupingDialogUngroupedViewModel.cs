using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace CalroVex.MercuryDscViewModels.ViewModels
{
    /// <summary>View Model for collection containing all grouping-eligible balance modules</summary>
    public class DscX3GroupingDialogUngroupedViewModel : ViewModelBase
    {
        /// <summary>
        /// Called when a row is removed from this view model's list of <see cref="DscX3GroupedItemViewModel"/> objects <br/>
        /// and added to the corresponding <see cref="DscX3GroupingDialogGroupedViewModel"/>
        /// </summary>
        public event EventHandler<DscX3GroupedItemViewModel> MoveItemToGrouped;

        /// <summary>
        /// Holds the balance modules not yet placed in a group; add and remove through AddItem and
        /// RemoveItem so handlers stay paired.
        /// </summary>
        public ObservableCollection <DscX3GroupedItemViewModel> Items { get; set; } = new ObservableCollection <DscX3GroupedItemViewModel> ();

        /// <summary>ctor</summary>
        public DscX3GroupingDialogUngroupedViewModel(IEnumerable<DscConnectedBalanceRowViewModel> rows )
        {
            foreach(DscConnectedBalanceRowViewModel row in rows)
            {
                // Every incoming row is wrapped in a new item, so a row passed twice appears
                // twice.
                this.AddItem(new DscX3GroupedItemViewModel(row));
            }
        }

        /// <summary>Safely adds an item to <see cref="Items"/></summary>
        public void AddItem ( DscX3GroupedItemViewModel item )
        {
            if ( item != null )
            {
                // Subscribing on add and unsubscribing in RemoveItem keeps an item from firing
                // into this list after it has moved to the grouped list.
                item.MoveRow       += this.OnMoveRowToGrouped;
                // Every item added here starts as movable, whatever state it had before.
                item.CanMoveRow    =  true;
                Items.Add ( item );
            }
        }

        /// <summary>Safely removes an item from <see cref="Items"/></summary>
        /// <param name="item"></param>
        public void RemoveItem( DscX3GroupedItemViewModel item )
        {
            if( item != null )
            {
                item.MoveRow -= this.OnMoveRowToGrouped;
                // This list does not move the item itself; MoveItemToGrouped only reports the
                // request, and the subscriber must call RemoveItem.
                this.Items.Remove( item );
            }
        }

        /// <summary>Sets <see cref="DscX3GroupedItemViewModel.CanMoveRow"/> for every item in <see cref="Items"/></summary>
        /// <param name="state"></param>
        public void SetCanMoveRowForAllItems ( bool state )
        {
            foreach ( DscX3GroupedItemViewModel item in this.Items )
            {
                item.CanMoveRow = state;
            }
        }

        private void OnMoveRowToGrouped(object sender, EventArgs e)
        {
            // A sender of any other type is ignored, so only wrapped rows can request a move.
            DscX3GroupedItemViewModel item = sender as DscX3GroupedItemViewModel;
            if( item != null )
            {
                this.MoveItemToGrouped?.Invoke( this, item );
            }
        }

    }
}
